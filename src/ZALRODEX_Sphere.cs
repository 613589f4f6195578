/*
 * A collectible sphere. After its Explosion method is called, it blends three shader colors toward
 * the manager's destroy material, then shrinks and deactivates itself. Renderer.material gives
 * each sphere its own material instance, so one sphere's fade does not recolor the others.
 */
using UnityEngine;

public class ZALRODEX_Sphere : MonoBehaviour
{
    [HideInInspector]
    public MeshRenderer meshRenderer;
    [HideInInspector]
    public Rigidbody rb;

    bool onColor;

    Color destroyMain, destroyMid, destroySpec;
    Color startMain, startMid, startSpec;

    ZALRODEX_GameBehavior game;

    bool onDeath;
    private void Awake()
    {
        meshRenderer = GetComponent<MeshRenderer>();
        rb = GetComponent<Rigidbody>();
    }

    // Start is called before the first frame update
    void Start()
    {
        game = ZALRODEX_GameBehavior.instance;

        // Read in Start because the manager's instance is assigned in its Awake.
        destroyMain = game.materialDestroy.GetColor("_ColorMain");
        destroyMid = game.materialDestroy.GetColor("_MidColor");
        destroySpec = game.materialDestroy.GetColor("_SpecColor");

        startMain = meshRenderer.material.GetColor("_ColorMain");
        startMid = meshRenderer.material.GetColor("_MidColor");
        startSpec = meshRenderer.material.GetColor("_SpecColor");
    }

    float time;
    // Update is called once per frame
    void Update()
    {
        if (onColor)
        {
            meshRenderer.material.SetColor("_ColorMain", Color.Lerp(startMain, destroyMain, time));
            meshRenderer.material.SetColor("_MidColor", Color.Lerp(startMid, destroyMid, time));
            meshRenderer.material.SetColor("_SpecColor", Color.Lerp(startSpec, destroySpec, time));

            // time rises by 3 per second, so the color blend is complete after about a third of a
            // second.
            time += Time.deltaTime * 3;
        }

        // The threshold is re-rolled every frame between 0.5 and 1. Shrinking therefore starts at
        // some point after time reaches 0.5 and by the time it passes 1. time stays 0 until
        // Explosion is called.
        if (time > Random.Range(0.5f, 1))
        {
            onDeath = true;
        }

        if (onDeath)
        {
            // Each frame keeps about (1 - deltaTime) of the scale, so going from 1 to 0.25 takes
            // roughly 1.4 seconds.
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime * 1f);
        }

        // Any sphere whose x scale is under 0.25 is hidden, including one that starts that small.
        if (transform.localScale.x < 0.25f)
        {
            gameObject.SetActive(false);
        }
    }

    public void Explosion()
    {
        onColor = true;
    }

    private void OnCollisionEnter(Collision collision)
    {
    }
}
