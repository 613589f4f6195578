/*
 * A bomb that turns red once something collides with it and explodes two seconds later. Boom
 * spawns the particle and explosion prefabs at the bomb's position, swaps in a fresh material and
 * hides the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IdleBoom : MonoBehaviour
{
    public GameObject ps;
    public GameObject explosion;
    public MeshRenderer bomb;
    Material tempMaterial;

    Vector3 size;

    public Coroutine corBoom;

    public void Boom()
    {
        Instantiate(ps, transform.position, Quaternion.identity);
        Instantiate(explosion, transform.position, Quaternion.identity);
        // A new material built from the same shader replaces the reddened one, so its colors
        // return to the shader defaults.
        tempMaterial = new Material(bomb.material.shader);
        bomb.material = tempMaterial;

        gameObject.SetActive(false);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.B))
        {
            Boom();
        }

        if (detonate)
        {
            // Each frame moves every color a deltaTime fraction of the way toward red, so red is
            // approached gradually.
            bomb.material.SetColor("_ColorMain", Color.Lerp(bomb.material.GetColor("_ColorMain"), Color.red, Time.deltaTime));
            bomb.material.SetColor("_MidColor", Color.Lerp(bomb.material.GetColor("_MidColor"), Color.red, Time.deltaTime));
            bomb.material.SetColor("_SpecColor", Color.Lerp(bomb.material.GetColor("_SpecColor"), Color.red, Time.deltaTime));
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        // detonate is set when the coroutine starts, so later collisions never start a second
        // countdown.
        if (!detonate)
        {
            corBoom = StartCoroutine(skoroBoom());
        }
    }

    bool detonate;

    IEnumerator skoroBoom()
    {
        detonate = true;

        yield return new WaitForSeconds(2f);

        Boom();

        TapticManager.Impact(ImpactFeedback.Light);
    }
}
