/*
 * A bomb that is set off by the B key or by the hole swallowing it. It plays a color animation,
 * starts the game-over sequence at once, and later deactivates itself. If the hole holds collected
 * spheres, a 1.4 second timer blasts them away from the gravity point, starts each sphere's own
 * fade, and moves them to layer 23. Otherwise a 0.5 second timer only shows particles, haptics and
 * camera shake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZALRODEX_Bomb : MonoBehaviour
{
    public Transform wick;
    public GameObject particle;
    float radius = 20f;
    float power = 50f;

    private void Awake()
    {
        // Gives each bomb's wick a random yaw so that copies do not look identical.
        wick.transform.eulerAngles += new Vector3(0, Random.Range(0, 360), 0);
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.B))
        {
            Explosion();
        }
    }

    public void Explosion()
    {
        // The branch chooses between blasting collected spheres and the plain timer. Both branches
        // play the same animation.
        if (ZALRODEX_Control.controll.spheres.Count > 0)
        {
            gameObject.GetComponent<Animation>().Play("BombColor");

            StartCoroutine(ExplosionTimer());
        }
        else
        {
            gameObject.GetComponent<Animation>().Play("BombColor");

            StartCoroutine(ExplosionTimer2());
        }
    }

    void Force()
    {
        CameraShaker.Instance.ShakeOnce(2f, 7f, .2f, .5f);

        // Colliders are copied first because the loop below removes entries from the spheres list,
        // and removing while indexing that list would skip items.
        List<Collider> colliders = new List<Collider>();

        for (int i = 0; i < ZALRODEX_Control.controll.spheres.Count; i++)
        {
            colliders.Add(ZALRODEX_Control.controll.spheres[i].GetComponent<Collider>());
        }

        // explosion force
        foreach (Collider col in colliders)
        {
            Rigidbody rb = col.GetComponent<Rigidbody>();

            // Removing the sphere takes it out of the hole's gravity pull and out of the count
            // used for hiding.
            ZALRODEX_Control.controll.spheres.Remove(col.GetComponent<ZALRODEX_Sphere>());

            // adding explosion force to each rigidbody
            if (rb != null)
            {
                // The blast is centered on the hole's gravity point with upward modifier 1 and
                // impulse mode, so every collected sphere is flung outward together.
                rb.AddExplosionForce(power, ZALRODEX_Control.controll.transformObjectGravity.position, radius, 1, ForceMode.Impulse);
            }

            if (col.GetComponent<ZALRODEX_Sphere>())
            {
                col.GetComponent<ZALRODEX_Sphere>().Explosion();
            }

            col.gameObject.layer = 23;
        }

        TapticManager.Impact(ImpactFeedback.Heavy);

        gameObject.SetActive(false);
    }
    IEnumerator ExplosionTimer()
    {
        if (ZALRODEX_GameBehavior.instance.gameState != GameState.Passed)
        {
            ZALRODEX_GameBehavior.instance.GameOverFun();
        }

        // The game manager's death sequence waits 2 seconds when spheres exist, which gives this
        // 1.4 second blast time to play before the revive or lose screen appears.
        yield return new WaitForSeconds(1.4f);

        Force();

        particle.transform.parent = null;
        particle.SetActive(true);

        gameObject.SetActive(false);
    }

    IEnumerator ExplosionTimer2()
    {
        if (ZALRODEX_GameBehavior.instance.gameState != GameState.Passed)
        {
            ZALRODEX_GameBehavior.instance.GameOverFun();
        }

        yield return new WaitForSeconds(.5f);

        // Unparenting keeps the particle object active, because deactivating the bomb would
        // otherwise also deactivate its children.
        particle.transform.parent = null;
        particle.SetActive(true);

        TapticManager.Impact(ImpactFeedback.Heavy);

        gameObject.SetActive(false);

        CameraShaker.Instance.ShakeOnce(2f, 7f, .2f, .5f);
    }
}
