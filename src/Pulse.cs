/*
 * When Admins.ads.pulse is on at Start, adds a child that draws the object's own mesh with a
 * see-through material. Every frame that child grows toward a mesh-specific size while fading,
 * then snaps back to scale 1 to repeat. Once the object has moved more than one unit from its
 * start, it also gets mass 50 and a pulsing child sphere, unless its mesh is the Lightning one.
 * Objects tagged power read their mesh from the first child and get no sphere copy.
 */
using UnityEngine;

public class Pulse : MonoBehaviour
{

    Vector3 startPos, vectorOne;
    Vector3 scale;
    Vector3 scaleOfMesh;
    public GameObject bigSphere, bigSphereGo, transparentGo, transparent;
    Mesh meshOfParent;
    bool ping;
    float radius;
    Vector3 radiusVector, scaleOfPulse;
    float min;
    bool big = true;
    MeshRenderer mr;
    Material mat;
    bool mass;
    Rigidbody rb;
    Vector3 velocity;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        if (Admins.ads.pulse)
        {
            vectorOne = new Vector3(1, 1, 1);
            startPos = transform.position;
            if (gameObject.tag != "power")
            {
                scale = bigSphere.transform.localScale;
                bigSphereGo = Instantiate(bigSphere, transform);
                bigSphereGo.transform.localScale = Vector3.zero;
            }

            string meshName = null;
            if (gameObject.tag != "power")
            {
                // Reading .mesh gives an instanced copy whose name ends in " Instance", which is
                // why the names compared below carry that suffix.
                meshName = GetComponent<MeshFilter>().mesh.name;
            }
            else
            {
                meshName = transform.GetChild(0).GetComponent<MeshFilter>().mesh.name;
            }

            if (meshName == "Объект_Куб Instance")
            {
                scaleOfMesh = vectorOne * 1.55f;
                min = 1.5f;
                mat = Admins.ads.bombTransparent;
            }
            else if (meshName == "1 Instance")
            {
                min = 1.2f;
                scaleOfMesh = vectorOne * 1.54f;
                mat = Admins.ads.bombTransparent;
            }
            else if (meshName == "Объект_Пирамида Instance")
            {
                min = 3f;
                scaleOfMesh = vectorOne * 1.8f;
                mat = Admins.ads.bombTransparent;
            }
            else if (meshName == "Lightning Instance")
            {
                min = 3;
                scaleOfMesh = vectorOne * 1.5f;
                Debug.Log("Detonator");
                // Clearing big skips the sphere pulse and the mass change for this mesh.
                big = false;
                mat = Admins.ads.detorMaterial;
            }
            else
            {
                // Other meshes keep the default scale and take the bomb's transparent material.
                min = 1;
                mat = Admins.ads.bombTransparent;
            }
            InstantiateTransparent();
        }
    }

    void InstantiateTransparent()
    {
        if (gameObject.tag != "power")
        {
            meshOfParent = transform.GetComponent<MeshFilter>().mesh;
        } 
        else
        {
            meshOfParent = transform.GetChild(0).GetComponent<MeshFilter>().mesh;
        }
        // Only the instantiated copy is used as the visual; the empty template is removed.
        transparentGo = new GameObject();
        transparent = Instantiate(transparentGo, transform);
        Destroy(transparentGo);
        transparent.name = "PulseVisual";
        transparent.AddComponent<MeshFilter>().mesh = meshOfParent;
        mr = transparent.AddComponent<MeshRenderer>();
        mr.material = mat;
        mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
    }

    void Update()
    {
        if (Admins.ads.pulse) { 
            if (Vector3.Distance(startPos, transform.position) > 1)
            {
                ping = true;
            }
            // Eases the scale toward the target at a rate of 2 per second; close to the target it
            // jumps back to 1, restarting the cycle.
            transparent.transform.localScale = Vector3.Lerp(transparent.transform.localScale, scaleOfMesh, Time.deltaTime * 2);
            if (Mathf.Abs(transparent.transform.localScale.x - scaleOfMesh.x) < 0.05f)
            {
                transparent.transform.localScale = vectorOne;
            }
            // The transparency is the gap to the target minus 0.07: for the cube size 1.55 it is
            // 0.48 right after a reset and drops below zero near the end.
            mr.material.SetFloat("_Transparency", Mathf.Abs(transparent.transform.localScale.x - scaleOfMesh.x) - 0.07f);
            if (ping && big)
            {
                if (!mass)
                {
                    gameObject.GetComponent<Rigidbody>().mass = 50;
                    mass = true;
                }
                // PingPong climbs from 0 to min and back; with min 1.5 and speed 3, one full cycle
                // takes one second.
                radius = Mathf.PingPong(Time.time * 3f, min);
                radiusVector.x = radiusVector.y = radiusVector.z = radius;
                bigSphereGo.transform.localScale = radiusVector;
            }
        }

    }

    
}
