/*
 * Runs an in-game tuning panel. Sliders offset the camera's position, rotation and field of view
 * from the values captured at startup, and another slider scales the hole uniformly. A colour
 * picker edits thirteen swatch images; once painting is on, Update copies their colours every
 * frame into the block, plane, pipe and background materials and the fog. Bar opens one menu
 * panel. For panel 3 it reads the swatches from the current materials and then calls OpenColorist,
 * which swaps in the materials Bar just built. The level and room buttons hand off to Admins.ads
 * or reload the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EditorForMarketing : MonoBehaviour
{
    [Header("CAMERA")]
    public Camera camera;
    public Transform cam;
    public Slider[] sliderCam;
    public Text[] cameraValues;

    Vector3 startCamPos;
    Vector3 startCamRot;

    float fov;

    [Header("menu")]
    public GameObject[] menu;
    public GameObject hole;
    public Slider holeSlider;
    public Text holeText;

    float startSize;

    [Header("COLORS")]
    public GameObject picker;
    public ColorPicker colorPicker;
    public Image[] blocks;
    public Material[] blocksMaterial;
    public MeshRenderer[] plane;
    public MeshRenderer[] pipe;
    public MeshRenderer[] bg;

    Material planeMat;
    Material pipeMat;
    Material bgMat;


    bool paint;
    // Start is called before the first frame update
    void Start()
    {
        paint = false;
        // The stored crystal balance is overwritten with 500 on every start of this component.
        PlayerPrefs.SetInt("crystals", 500);
        // The camera pose and field of view are captured once so the sliders act as offsets from
        // them; CameraDefault restores these values.
        startCamPos = cam.position;
        startCamRot = cam.eulerAngles;
        fov = camera.fieldOfView;

        // Only the x scale is read, and Update applies startSize plus the slider value to all
        // three axes.
        startSize = hole.transform.localScale.x;

        // One listener writes the picked colour into the swatch chosen by OpenPicker.
        colorPicker.onValueChanged.AddListener(color =>
        {
            // pickID defaults to 0, so until OpenPicker is called the picked colour goes to the
            // first swatch.
            blocks[pickID].color = color;
        });
    }

    /// <summary>
    /// Assigns the materials built in Bar to every plane, pipe and background renderer and turns on
    /// per-frame painting. The material fields stay null until Bar has run, so this must follow
    /// Bar.
    /// </summary>
    public void OpenColorist()
    {
        for (int i = 0; i < plane.Length; i++)
        {
            plane[i].material = planeMat;
        }

        for (int i = 0; i < pipe.Length; i++)
        {
            pipe[i].material = pipeMat;
        }

        for (int i = 0; i < bg.Length; i++)
        {
            bg[i].material = bgMat;
        }

        paint = true;
    }

    public void Bar(int id)
    {
        // Each call builds a new set of materials from the shaders now on the first plane, pipe
        // and background renderers.
        planeMat = new Material(plane[0].material.shader);
        pipeMat = new Material(pipe[0].material.shader);
        bgMat = new Material(bg[0].material.shader);

        // Admins.ads.lose is set true whenever a panel opens; OffSettings and CMEditor(false)
        // clear it.
        Admins.ads.lose = true;
        for (int i = 0; i < menu.Length; i++)
        {
            menu[i].SetActive(false);
        }
        menu[id].SetActive(true);

        // Panel 3 is the colour panel. The swatches are read from the current materials and fog
        // before OpenColorist replaces the materials, so Update writes these same colours into the
        // new ones.
        if (id == 3)
        {
            Color color1 = blocksMaterial[0].GetColor("_ColorMain");
            color1.a = 255;

            Color color2 = blocksMaterial[0].GetColor("_MidColor");
            color2.a = 255;

            Color color3 = blocksMaterial[0].GetColor("_SpecColor");
            color3.a = 255;

            blocks[0].color = color1;
            blocks[1].color = color2;
            blocks[2].color = color3;

            // Only the first renderer of each group is sampled; Update later writes the colours to
            // all renderers in that group.
            blocks[3].color = plane[0].material.GetColor("_ColorMain");
            blocks[4].color = plane[0].material.GetColor("_MidColor");
            blocks[5].color = plane[0].material.GetColor("_SpecColor");

            blocks[6].color = pipe[0].material.GetColor("_ColorMain");
            blocks[7].color = pipe[0].material.GetColor("_MidColor");
            blocks[8].color = pipe[0].material.GetColor("_SpecColor");

            blocks[9].color = bg[0].material.GetColor("_ColorMain");
            blocks[10].color = bg[0].material.GetColor("_MidColor");
            blocks[11].color = bg[0].material.GetColor("_SpecColor");

            blocks[12].color = RenderSettings.fogColor;

            OpenColorist();
            picker.SetActive(true);
        }

        // Seeds the picker with swatch id, so id must also be a valid swatch index; for id 3 that
        // is the first plane colour.
        colorPicker.CurrentColor = blocks[id].color;
    }

    /// <summary>
    /// Index of the swatch the picker listener writes to; only OpenPicker sets it.
    /// </summary>
    int pickID;


    private void Update()
    {
        // While Admins.ads.win is false, the labels show the values from the previous frame, and
        // then the pose is rebuilt as start plus slider. For example, start y 10 with slider 2.5
        // gives y 12.5.
        if (!Admins.ads.win)
        {
            cameraValues[0].text = cam.position.x.ToString("F1");
            cameraValues[1].text = cam.position.y.ToString("F1");
            cameraValues[2].text = cam.position.z.ToString("F1");
            cam.position = new Vector3(startCamPos.x + sliderCam[0].value, startCamPos.y + sliderCam[1].value, startCamPos.z + sliderCam[2].value);

            // Unity reports Euler angles in the range 0 to 360, so a label can differ from start
            // plus slider when that sum is negative or above 360.
            cameraValues[3].text = cam.eulerAngles.x.ToString("F1");
            cameraValues[4].text = cam.eulerAngles.y.ToString("F1");
            cameraValues[5].text = cam.eulerAngles.z.ToString("F1");
            cam.eulerAngles = new Vector3(startCamRot.x + sliderCam[3].value, startCamRot.y + sliderCam[4].value, startCamRot.z + sliderCam[5].value);

            cameraValues[6].text = camera.fieldOfView.ToString("F1");
            camera.fieldOfView = fov + sliderCam[6].value;
        }

        // The hole is rescaled every frame regardless of win state; start 1 with slider 0.5 gives
        // 1.5 on each axis.
        hole.transform.localScale = new Vector3(startSize + holeSlider.value, startSize + holeSlider.value, startSize + holeSlider.value);

        holeText.text = holeSlider.value.ToString();

        // Swatches 0 to 2 go to all three block materials, 3 to 5 to the planes, 6 to 8 to the
        // pipes, 9 to 11 to the backgrounds, and 12 to the fog.
        if (paint)
        {
            blocksMaterial[0].SetColor("_ColorMain", blocks[0].color);
            blocksMaterial[0].SetColor("_MidColor", blocks[1].color);
            blocksMaterial[0].SetColor("_SpecColor", blocks[2].color);

            blocksMaterial[1].SetColor("_ColorMain", blocks[0].color);
            blocksMaterial[1].SetColor("_MidColor", blocks[1].color);
            blocksMaterial[1].SetColor("_SpecColor", blocks[2].color);

            blocksMaterial[2].SetColor("_ColorMain", blocks[0].color);
            blocksMaterial[2].SetColor("_MidColor", blocks[1].color);
            blocksMaterial[2].SetColor("_SpecColor", blocks[2].color);

            for (int i = 0; i < plane.Length; i++)
            {
                plane[i].material.SetColor("_ColorMain", blocks[3].color);
                plane[i].material.SetColor("_MidColor", blocks[4].color);
                plane[i].material.SetColor("_SpecColor", blocks[5].color);
            }

            for (int i = 0; i < pipe.Length; i++)
            {
                pipe[i].material.SetColor("_ColorMain", blocks[6].color);
                pipe[i].material.SetColor("_MidColor", blocks[7].color);
                pipe[i].material.SetColor("_SpecColor", blocks[8].color);
            }

            for (int i = 0; i < bg.Length; i++)
            {
                bg[i].material.SetColor("_ColorMain", blocks[9].color);
                bg[i].material.SetColor("_MidColor", blocks[10].color);
                bg[i].material.SetColor("_SpecColor", blocks[11].color);
            }

            RenderSettings.fogColor = blocks[12].color;

        }
    }

    public void CMEditor(bool state)
    {
        menu[0].SetActive(state);
        Admins.ads.lose = state;
    }

    /// <summary>
    /// paint is not reset here, so Update keeps writing the swatch colours after the panel closes.
    /// </summary>
    public void OffSettings()
    {
        for (int i = 0; i < menu.Length; i++)
        {
            menu[i].SetActive(false);
        }
        picker.SetActive(false);
        Admins.ads.lose = false;
    }

    public void CameraDefault()
    {
        cam.position = startCamPos;
        cam.eulerAngles = startCamRot;
        camera.fieldOfView = fov;

        // Zeroing the sliders stops Update from reapplying the old offsets on the next frame.
        for (int i = 0; i < sliderCam.Length; i++)
        {
            sliderCam[i].value = 0;
        }
    }

    /// <summary>
    /// Only records the target swatch; the picker's current colour is left as it is.
    /// </summary>
    public void OpenPicker(int id)
    {
        pickID = id;
        
    }

    public void NextLevel()
    {
        Admins.ads.RestartNext();
    }

    public void PrevLevel()
    {
        Admins.ads.RestartPrev();
    }
    
    public void NextRoom()
    {
        // The stored room index is kept within 0 to 8, and the active scene is then reloaded.
        if(PlayerPrefs.GetInt("scene2") < 8)PlayerPrefs.SetInt("scene2",PlayerPrefs.GetInt("scene2")+1);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void PrevRoom()
    {
        if(PlayerPrefs.GetInt("scene2") > 0)PlayerPrefs.SetInt("scene2",PlayerPrefs.GetInt("scene2")-1);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex); 
    }
}
