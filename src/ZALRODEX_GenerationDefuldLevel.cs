/*
 * Edit-mode level builder: Generation copies each child of childrenGeneration into a new "PARENT"
 * object placed beside this one. Bomb-tagged copies can be swapped for the bomb prefab, and
 * Player-tagged copies become "Sphere" pieces with optional default material, mesh and rigidbody
 * settings. Afterwards the source group is hidden and the new parent is tagged "Child".
 */
using UnityEngine;
[ExecuteInEditMode]
public class ZALRODEX_GenerationDefuldLevel : MonoBehaviour
{
    public bool onEnableTransform;
    public Transform childrenGeneration;

    [Header("Cube")]
    public bool onMaterial;

    public Material materialCubeDefault;
    public Mesh meshCubeDefault;
    public bool onMesh = true;
    public bool onRigidbody = true;
    public float massCube = 0.5f;
    public float dragCube = 0.2f;
    public float angularDrag = 0.2f;

    [Header("Bomb")]
    public bool onEnableBomb = true;

    public GameObject bomb;


    Transform currentTransform;
    // Start is called before the first frame update
    void Awake()
    {
    }

    public void Generation()
    {

        // The new group goes under this object's parent, so this object must have one.
        Transform parent = new GameObject("PARENT").transform;
        parent.parent = transform.parent.transform;

        // Setting parent keeps the world position, so without onEnableTransform the group stays at
        // the world origin with no rotation.
        if (onEnableTransform)
        {
            parent.eulerAngles = childrenGeneration.eulerAngles;
            parent.position = childrenGeneration.position;
        }

        

        foreach (Transform child in childrenGeneration)
        {

            // Copies keep their local transforms under the new group, so with onEnableTransform
            // they line up with the originals.
            Instantiate(child, parent);

        }

        foreach (Transform child in parent)
        {
 
            

            if (child.tag == "Bomb")
            {

                if (onEnableBomb)
                {
                    // The prefab takes the marker's world position, rotation and local scale
                    // before the marker is destroyed; with onEnableBomb off, the marker copy is
                    // kept.
                    GameObject newBomb = Instantiate(bomb, parent);

                    newBomb.transform.position = child.transform.position;
                    newBomb.transform.eulerAngles = child.transform.eulerAngles;
                    newBomb.transform.localScale = child.transform.localScale;

                    Destroy(child.gameObject);
                }

            }
            else if(child.tag == "Player")
            {
                // Layer 22 and the Sphere tag mark the piece; ZALRODEX_Magnite pulls objects with
                // the Sphere tag.
                child.gameObject.layer = 22;
                child.tag = "Sphere";

                if (onMaterial)
                {
                    child.GetComponent<MeshRenderer>().material = materialCubeDefault;
                }
                if (onMesh)
                {
                    child.GetComponent<MeshFilter>().mesh = meshCubeDefault;
                }

                // Every converted piece gets ZALRODEX_Sphere even when the rigidbody options are
                // off.
                child.gameObject.AddComponent<ZALRODEX_Sphere>();
                if (onRigidbody)
                {
                    // These lines need a Rigidbody on the piece, and onRigidbody is their only
                    // guard. ContinuousDynamic stops fast pieces from passing through colliders.
                    child.GetComponent<Rigidbody>().mass = massCube;
                    child.GetComponent<Rigidbody>().drag = dragCube;
                    child.GetComponent<Rigidbody>().angularDrag = angularDrag;
                    child.GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
                }

                // All children of a converted piece are deactivated.
                foreach (Transform child2 in child.transform)
                {
                    child2.gameObject.SetActive(false);
                }


            }



        }

                

        Debug.Log("GENERATION!!");

        childrenGeneration.gameObject.SetActive(false);

        parent.tag = "Child";
        currentTransform = parent;
    }

    void Update()
    {

    }
}
