/*
 * Picks the room for the scene and applies its look. Awake stores a static reference and maps the
 * saved "scene2" slot through roomsIDs to a room index. Start activates that room, sets the fog
 * color and, outside build index 3, calls SetColors. SetColors finds pipe renderers by tag and,
 * outside the Maps scene, puts the room's materials on planes, cut-outs, pipes and hole planes. It
 * also writes the room's colors and lighting values into three block materials and tints the
 * finish particles.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RoomS : MonoBehaviour
{
    public static RoomS inst;

    [Header("Rooms")]
    public int roomID = 0;
    public RoomInfo[] rooms;
    public string[] roomsLoad;
    public MeshRenderer[] planes1, planes2;

    [Header("Scene Edited")]
    public MeshRenderer mrPlane;
    [Header("Scene Edited")]
    public MeshRenderer mrVirez;
    public MeshRenderer mrPlane1;
    public MeshRenderer mrVirez2;
    public GameObject[] mrHoleTube;
    public GameObject[] mrHoleTube1;
    public ParticleSystem ps;
    public int[] roomsIDs;

    [Header("Blocks Material")]
    public Material[] blocksMaterial;

    int stupen;
    private void Awake()
    {
        inst = this;
        // The saved slot must be a valid index into roomsIDs; e.g. slot 1 with roomsIDs {0, 2}
        // gives room 2.
        roomID = roomsIDs[PlayerPrefs.GetInt("scene2")];
    }

    private void Start()
    {
        rooms[roomID].InitilizationRoom();
        RenderSettings.fogColor = rooms[roomID].fogColor;
        if (SceneManager.GetActiveScene().buildIndex != 3) SetColors();
    }
    public void SetColors()
    {
        mrHoleTube = GameObject.FindGameObjectsWithTag("pipeMR");
        mrHoleTube1 = GameObject.FindGameObjectsWithTag("pipeMR2");
        // On the Maps scene only the pipe lookups above happen.
        if (SceneManager.GetActiveScene().name != "Maps")
        {
            mrPlane.material = rooms[roomID].plane;
            mrPlane1.material = rooms[roomID].plane;
            mrVirez.material = rooms[roomID].plane;
            mrVirez2.material = rooms[roomID].plane;
            foreach (GameObject g in mrHoleTube) g.GetComponent<MeshRenderer>().material = rooms[roomID].holeTube;
            foreach (GameObject g in mrHoleTube1) g.GetComponent<MeshRenderer>().material = rooms[roomID].holeTube;
            // planes2 is read with the planes1 index, so it must be at least as long.
            for (int i = 0; i < planes1.Length; i++)
            {
                planes1[i].material = rooms[roomID].hole;
                planes2[i].material = rooms[roomID].hole;
            }
            RenderSettings.fogColor = rooms[roomID].fogColor;
            // Values written to these Material assets reach every renderer that uses them;
            // shininess, ambient and global are the same for all three.
            blocksMaterial[0].SetColor("_ColorMain", rooms[roomID].diffuseMaterialColor);
            blocksMaterial[0].SetColor("_MidColor", rooms[roomID].semishadowMaterialColor);
            blocksMaterial[0].SetColor("_SpecColor", rooms[roomID].specularMaterialColor);
            blocksMaterial[0].SetFloat("_Shininess", rooms[roomID].shininess);
            blocksMaterial[0].SetFloat("_AOFactor", rooms[roomID].ambient);
            blocksMaterial[0].SetFloat("_GlobalLightIntensity", rooms[roomID].global);

            blocksMaterial[1].SetColor("_ColorMain", rooms[roomID].diffuseMaterialColor2);
            blocksMaterial[1].SetColor("_MidColor", rooms[roomID].semishadowMaterialColor2);
            blocksMaterial[1].SetColor("_SpecColor", rooms[roomID].specularMaterialColor2);
            blocksMaterial[1].SetFloat("_Shininess", rooms[roomID].shininess);
            blocksMaterial[1].SetFloat("_AOFactor", rooms[roomID].ambient);
            blocksMaterial[1].SetFloat("_GlobalLightIntensity", rooms[roomID].global);

            blocksMaterial[2].SetColor("_ColorMain", rooms[roomID].diffuseMaterialColor3);
            blocksMaterial[2].SetColor("_MidColor", rooms[roomID].semishadowMaterialColor3);
            blocksMaterial[2].SetColor("_SpecColor", rooms[roomID].specularMaterialColor3);
            blocksMaterial[2].SetFloat("_Shininess", rooms[roomID].shininess);
            blocksMaterial[2].SetFloat("_AOFactor", rooms[roomID].ambient);
            blocksMaterial[2].SetFloat("_GlobalLightIntensity", rooms[roomID].global);
            ps.startColor = rooms[roomID].finPart;
        }
    }

}
