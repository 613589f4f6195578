using UnityEngine;

/// <summary>
/// The map step reached, which RoomSMain seeds in PlayerPrefs "stupen".
/// </summary>
public class CountDownSystem : MonoBehaviour
{
    public int stupen;

    void Awake()
    {
        stupen = PlayerPrefs.GetInt("stupen", 1);
    }
}
