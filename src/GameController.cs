/*
 * Publishes itself as a static instance in Awake and maps the stored PlayerPrefs value "v" to a
 * Vers member. In Start, outside build index 3, it reconfigures the scene for the bb2 version or
 * hides the bb2 object otherwise.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public Vers version;
    /// <summary>
    /// Set in Awake so that other scripts' Start can read version, as ZentetraTransition does.
    /// </summary>
    public static GameController gameController;

    public MeshFilter bb1Replace;
    public GameObject meshSize;
    public GameObject camera;
    public GameObject bb1;
    public GameObject bb2;
    public float bb2MeshSize;

    public GameObject goMesh1;
    public GameObject goMesh2;
    public Mesh meshForGo;
    public Mesh bb2Plane;

    private void Awake()
    {
        gameController = this;
        // Several codes map to revolution, including 0, the PlayerPrefs default for a missing key.
        // Any code not listed leaves version at its serialized value.
        if (PlayerPrefs.GetInt("v") == 11)
        {
            version = Vers.android;
        }
        else if (PlayerPrefs.GetInt("v") == 2)
        {
            version = Vers.oldBase;
        }
        else if (PlayerPrefs.GetInt("v") == 4)
        {
            version = Vers.bb1ControldAndLevels;
        }
        else if (PlayerPrefs.GetInt("v") == 5)
        {
            version = Vers.revolution;
        }
        else if (PlayerPrefs.GetInt("v") == 22)
        {
            version = Vers.revolution;
        }       
        else if (PlayerPrefs.GetInt("v") == 8)
        {
            version = Vers.bigLevelsBB1;
        }
        else if (PlayerPrefs.GetInt("v") == 10)
        {
            version = Vers.zentetraTransition;
        } 
        else if (PlayerPrefs.GetInt("v") == 12 || PlayerPrefs.GetInt("v") == 0)
        {
            version = Vers.revolution;
        }
        else if (PlayerPrefs.GetInt("v") == 6)
        {
            version = Vers.bb2;
        }
    }

    private void Start()
    {
        if(SceneManager.GetActiveScene().buildIndex != 3)
        {
            if (gameController.version == Vers.bb2)
            {
                // For bb2, the camera animator is disabled and the camera is placed at a fixed
                // pose. bb1 and fog are turned off, and meshSize is scaled uniformly by
                // bb2MeshSize.
                camera.GetComponent<Animator>().enabled = false;
                bb1Replace.mesh = bb2Plane;
                camera.transform.position = new Vector3(0f, 15.7f, -13.29f);
                camera.transform.rotation = Quaternion.Euler(58, 0, 0);
                bb1.SetActive(false);
                RenderSettings.fog = false;
                meshSize.transform.localScale = new Vector3(bb2MeshSize, bb2MeshSize, bb2MeshSize);

            }
            else
            {
                bb2.SetActive(false);
            }
        }
    }
}
