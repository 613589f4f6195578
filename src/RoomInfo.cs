/*
 * Holds one room's look: the materials and colors that RoomS applies, and marker materials for the
 * map. On the Maps scene, Start paints the level markers around the index LevelsText found: passed
 * up to it, current at it, next after it. It then moves the animation onto the current marker.
 */
using UnityEngine;

public class RoomInfo : MonoBehaviour
{
    [Header("Settings matterial(hole)")]
    public Material hole;
    public Material plane;
    public Material holeTube;

    [Header("Color fog and finishParticles")]
    public Color fogColor;
    public Color finPart;

    [Header("Blocks settings")]
    public Color diffuseMaterialColor;
    public Color semishadowMaterialColor;
    public Color specularMaterialColor;

    public Color diffuseMaterialColor2;
    public Color semishadowMaterialColor2;
    public Color specularMaterialColor2;

    public Color diffuseMaterialColor3;
    public Color semishadowMaterialColor3;
    public Color specularMaterialColor3;

    public float shininess = 1, ambient = 1, global = 1;

    public Material currentLevel;
    public Material nextLevel;
    public Material passedLevel;

    public MeshRenderer[] mrCollider;
    public GameObject animation;

    public void InitilizationRoom()
    {
        gameObject.SetActive(true);
    }

    private void Start()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Maps")
        {
            int i = FindObjectOfType<LevelsText>().index;
            for (int k = i; k < mrCollider.Length; k++)
            {
                mrCollider[k].material = nextLevel;
            }
            // Order matters: this loop overwrites index i, which the next line then sets to
            // current; e.g. index 2 of 5 gives 0 and 1 passed, 2 current, 3 and 4 next.
            for(int k = i; k >= 0; k--)
            {
                mrCollider[k].material = passedLevel;
            }
            mrCollider[i].material = currentLevel;
            animation.transform.SetParent(mrCollider[i].transform);
            animation.transform.localPosition = Vector3.zero;
        }
    }
}
