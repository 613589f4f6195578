/*
 * Plays a random clip from the list through one AudioSource with random pitch and volume. Callers
 * only request a sound through Play on the static instance, and Update starts it at most once per
 * cooldown window.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour {

    public bool onMute;

    public Vector2 pitchSource = new Vector2(0.9f, 1.1f);

    public Vector2 volumeSource = new Vector2(0.3f, 1f);

    public float timeSpeed = 2f;

    public List<AudioClip> clips;

    public AudioSource source;

    bool enableTimeAudio;

    float timeAudio;

    public static AudioManager manager;

    private void Awake() {

        manager = this;
    }
	
	// Update is called once per frame
	void Update () {

        // timeAudio keeps growing between sounds. With timeSpeed 2, a request plays on the next
        // frame if 0.5 s have passed since the last sound, and extra requests in that window merge
        // into one.
        if (enableTimeAudio && timeAudio >= 1f) {
            PlaySound();
            enableTimeAudio = false;
            timeAudio = 0f;
        }

        timeAudio += Time.deltaTime * timeSpeed;
	}

    void PlaySound() {
        source.pitch = Random.Range(pitchSource[0], pitchSource[1]);
        source.volume = Random.Range(volumeSource[0], volumeSource[1]);
        // The int overload excludes its upper bound, so any index from 0 to Count-1 can be picked.
        source.clip = clips[Random.Range(0, clips.Count)];
        source.Play();
    }

    public void Play() {

        enableTimeAudio = true;
    }
}
