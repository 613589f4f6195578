using UnityEngine;

public class ZALRODEX_Sphere : MonoBehaviour
{
    [HideInInspector]
    public MeshRenderer meshRenderer;
    [HideInInspector]
    public Rigidbody rb;

    bool onColor;

    Color color1, color2, color3;
    Color color11, color22, color33;

    ZALRODEX_GameBehavior ZALRODEX_Controll;

    bool onDeath;
    private void Awake()
    {
        meshRenderer = GetComponent<MeshRenderer>();
        rb = GetComponent<Rigidbody>();
    }

    // Start is called before the first frame update
    void Start()
    {
        ZALRODEX_Controll = ZALRODEX_GameBehavior.instance;

        color1 = ZALRODEX_Controll.materialDestroy.GetColor("_ColorMain");
        color2 = ZALRODEX_Controll.materialDestroy.GetColor("_MidColor");
        color3 = ZALRODEX_Controll.materialDestroy.GetColor("_SpecColor");

        // Start values are read from the instance material, which creates a per-sphere material
        // copy.
        color11 = meshRenderer.material.GetColor("_ColorMain");
        color22 = meshRenderer.material.GetColor("_MidColor");
        color33 = meshRenderer.material.GetColor("_SpecColor");
    }

    float time;
    // Update is called once per frame
    void Update()
    {
        if (onColor)
        {
            meshRenderer.material.SetColor("_ColorMain", Color.Lerp(color11, color1, time));
            meshRenderer.material.SetColor("_MidColor", Color.Lerp(color22, color2, time));
            meshRenderer.material.SetColor("_SpecColor", Color.Lerp(color33, color3, time));

            time += Time.deltaTime * 3;
        }

        // The threshold is drawn again each frame, so shrinking starts at some random point once
        // time passes 0.5 and is certain after 1; time only grows while recolouring.
        if (time > Random.Range(0.5f, 1))
        {
            onDeath = true;
        }

        if (onDeath)
        {
            // Each frame shrinks by a share of about deltaTime; below 0.25 on x the sphere is
            // deactivated. This applies to small spheres even without an explosion.
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime * 1f);
        }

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
