/*
 * Drives an in-game tuning panel. Sliders offset the camera's position, rotation and field of view
 * and the player hole's size and height from baselines taken at startup, and a colour picker
 * recolours background and platform materials. Buttons step through levels, colour schemes, skins
 * and UI layers. Slider values are applied every LateUpdate while the settings panel is open, so a
 * slider at zero restores its baseline on the next frame. currentIDButton ties the picker to one
 * of four buttons and is -1 while no picker is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ZALRODEX_TESTING : MonoBehaviour {

    /// <summary>
    /// Converts a camera slider value into world units, degrees or field of view; for example,
    /// slider 2 with size 2.5 adds 5 degrees.
    /// </summary>
    public float size = 2.5f;

    [Header("SETTINGS")]
    public List<GameObject> panels;

    public GameObject panelSettings;

    [Header("CAMERA")]
    public Camera mainCamera;

    public Transform cameraTransform;

    public ZALRODEX_Follow cameraFollow;

    public List<Slider> slidersCamera;

    public List<Text> textsCamera;

    /// <summary>
    /// Baselines are filled in Awake. Sliders add to these, never to the current values, so offsets
    /// don't build up from frame to frame.
    /// </summary>
    public Vector3 startPosition;

    public Vector3 startRotation;

    public float startFov;

    [Header("COLORS")]
    public ColorPicker colorPicker;

    public ZALRODEX_ONOFF h8_ONOFF;

    public List<Image> imageButtons;

    public List<MeshRenderer> backgroundColor;

    public List<MeshRenderer> platformColor;

    /// <summary>
    /// Start colours are read once in Start; the picker opens on these rather than on the colour
    /// last chosen.
    /// </summary>
    Color startBackgroundColor;

    Color startPlatformColor1;

    Color startPlatformColor2;

    Color startPlatformColor3;   

    /// <summary>
    /// Index into imageButtons of the open picker; -1 means closed and stops Update from writing
    /// colours.
    /// </summary>
    int currentIDButton = -1;

    [Header("LEVEL")]
    public Text textLevelID;

    public Text textColorSchemeID;

    public ZALRODEX_GameBehavior ZALRODEX_GameBehavior;

    [Header("UI")]
    public GameObject shadowUI;

    public GameObject menuUI;

    public GameObject gameUI;

    public GameObject particle;

    public List<Toggle> toggles;

    [Header("PLAYER SETTINGS")]
    ZALRODEX_Control controller;

    /// <summary>
    /// Runs from 0 to skins.Count, where the value Count stands for all skins hidden.
    /// </summary>
    public int idSkins;

    /// <summary>
    /// Hole scale and height captured in Start, used as baselines for the player sliders.
    /// </summary>
    public Vector3 startHoleScale;

    public Vector3 startPositionHole;

    public float sizePlayerSettings = 1f;

    public List<Slider> slidersPLAYER;

    public List<Text> textsPLAYER;

    public void OnEnableUI(int id) {

        // Each id from 0 to 3 flips the active state of one UI layer; other ids change nothing.
        if (id == 0) {
            if (shadowUI.activeSelf) {
                shadowUI.SetActive(false);
            } else {
                shadowUI.SetActive(true);
            }
        }

        if (id == 1) {
            if (menuUI.activeSelf) {
                menuUI.SetActive(false);
            } else {
                menuUI.SetActive(true);
            }
        }

        if (id == 2) {
            if (gameUI.activeSelf) {
                gameUI.SetActive(false);
            }
            else {
                gameUI.SetActive(true);
            }
        }

        if (id == 3) {
            if (particle.activeSelf) {
                particle.SetActive(false);
            } else {
                particle.SetActive(true);
            }
        }
    }

    public void NextSkin() {

        idSkins++;

        // With 3 skins, 2 becomes 3 and hides them all; the next call makes 4, which wraps to 0.
        if (idSkins == controller.skins.Count) {

            for (int i = 0; i < controller.skins.Count; i++) {
                controller.skins[i].SetActive(false);
            }
             
            return;
        }

        if (idSkins > controller.skins.Count) {
            idSkins = 0;
        }

        controller.SetSkin(idSkins);
    }

    public void BackSkin() {

        idSkins--;

        if(idSkins == controller.skins.Count) {

            for (int i = 0; i < controller.skins.Count; i++) {
                controller.skins[i].SetActive(false);
            }

            return;
        }
        
        // Going below 0 lands on the all-hidden value, so with 3 skins 0 becomes 3; the next call
        // gives 2.
        if(idSkins < 0) {
            idSkins = controller.skins.Count;
        }

        if(idSkins == controller.skins.Count) {
            for (int i = 0; i < controller.skins.Count; i++) {
                controller.skins[i].SetActive(false);
            }

            return;
        }

        controller.SetSkin(idSkins);
    }

    /// <summary>
    /// Shows all four layers and sets every toggle on.
    /// </summary>
    public void ResetUI() {

        shadowUI.SetActive(true);

        menuUI.SetActive(true);

        gameUI.SetActive(true);

        particle.SetActive(true);

        for (int i = 0; i < toggles.Count; i++) {

            toggles[i].isOn = true;
        }
    }

    public void NextLevel() {

        // The level changes first, and levelID and currentLevel are read only after it.
        ZALRODEX_GameBehavior.NextLevel();       

        textLevelID.text = ZALRODEX_GameBehavior.levelID.ToString();

        // The hole sliders now act on this level's hole, while startHoleScale and
        // startPositionHole still hold the values taken in Start.
        controller = ZALRODEX_GameBehavior.currentLevel.controller;

        // Adds this level's two meshes to the recolour list; entries from earlier levels stay in
        // it.
        platformColor.Add(ZALRODEX_GameBehavior.currentLevel.controllerMeshColor);
        platformColor.Add(ZALRODEX_GameBehavior.currentLevel.controllerMeshColor2);
    }

    public void BackLevel() {

        ZALRODEX_GameBehavior.BackLevel();

        textLevelID.text = ZALRODEX_GameBehavior.levelID.ToString();

        controller = ZALRODEX_GameBehavior.currentLevel.controller;

        platformColor.Add(ZALRODEX_GameBehavior.currentLevel.controllerMeshColor);
        platformColor.Add(ZALRODEX_GameBehavior.currentLevel.controllerMeshColor2);
    }

    public void ResetLevel() {

        ZALRODEX_GameBehavior.ResetLevel();

        textLevelID.text = ZALRODEX_GameBehavior.levelID.ToString();

        // Of the level methods, only ResetLevel also refreshes the colour scheme label.
        textColorSchemeID.text = ZALRODEX_GameBehavior.idColorScheme.ToString();

        controller = ZALRODEX_GameBehavior.currentLevel.controller;

        platformColor.Add(ZALRODEX_GameBehavior.currentLevel.controllerMeshColor);
        platformColor.Add(ZALRODEX_GameBehavior.currentLevel.controllerMeshColor2);
    } 

    public void BackColorScheme() {

        ZALRODEX_GameBehavior.BackColorScheme();

        textColorSchemeID.text = ZALRODEX_GameBehavior.idColorScheme.ToString();

    }

    public void NextColorScheme() {

        ZALRODEX_GameBehavior.NextColorScheme();

        textColorSchemeID.text = ZALRODEX_GameBehavior.idColorScheme.ToString();
    }

    private void Awake() {

        // Baselines are taken in Awake, before LateUpdate first applies the sliders.
        startPosition = cameraFollow.center;
        startRotation = cameraTransform.eulerAngles;
        startFov = mainCamera.fieldOfView;

        // Panel 1 is the view with the picker closed; OpenPicker switches to panel 0.
        h8_ONOFF.OpenPanel(1);

        textLevelID.text = ZALRODEX_GameBehavior.levelID.ToString();
        textColorSchemeID.text = ZALRODEX_GameBehavior.idColorScheme.ToString();
    }

    // Use this for initialization
    void Start () {

        // The background start colour comes only from the first background renderer's _MidColor.
        startBackgroundColor = backgroundColor[0].material.GetColor("_MidColor");

        platformColor.Add(ZALRODEX_GameBehavior.instance.currentLevel.controllerMeshColor);

        platformColor.Add(ZALRODEX_GameBehavior.instance.currentLevel.controllerMeshColor2);

        // All three platform start colours are read from the first platformColor entry. That is
        // the first inspector entry if there is one, otherwise the level's controllerMeshColor.
        startPlatformColor1 = platformColor[0].material.GetColor("_ColorMain");
        startPlatformColor2 = platformColor[0].material.GetColor("_MidColor");
        startPlatformColor3 = platformColor[0].material.GetColor("_SpecColor");

        imageButtons[0].color = startBackgroundColor;
        imageButtons[1].color = startPlatformColor1;
        imageButtons[2].color = startPlatformColor2;
        imageButtons[3].color = startPlatformColor3;

        controller = ZALRODEX_GameBehavior.currentLevel.controller;

        startHoleScale = controller.scaleHole.localScale;

        startPositionHole = controller.bottomHole.position;

        // One listener shows the picked colour on the open picker's button.
        colorPicker.onValueChanged.AddListener(color => {
            imageButtons[currentIDButton].color = color;
        });
    }

    public void OpenPicker(int id) {

        // Setting the id before the panel and colour lets Update and the change listener write to
        // the right button.
        currentIDButton = id;

        h8_ONOFF.OpenPanel(0);

        // Each opening starts from the colour read in Start for that button.
        if (id == 0) {
            colorPicker.CurrentColor = startBackgroundColor;
        }

        if (id == 1) {
            colorPicker.CurrentColor = startPlatformColor1;
        }

        if (id == 2) {
            colorPicker.CurrentColor = startPlatformColor2;
        }

        if (id == 3) {
            colorPicker.CurrentColor = startPlatformColor3;
        }
    }

    public void ClosePicker() {

        // Setting -1 stops Update from applying the picker; colours already applied stay.
        currentIDButton = -1;

        h8_ONOFF.OpenPanel(1);
    }
	
	// Update is called once per frame
	void Update () {

        // While a picker is open, its colour is copied to the button and the materials every
        // frame.
        if (currentIDButton >= 0) {

            // Button 0 writes all three shader colours of each background renderer with one value.
            // Buttons 1 to 3 each write a single colour on every platform renderer.
            if (currentIDButton == 0) {

                imageButtons[currentIDButton].color = colorPicker.CurrentColor;

                for (int i = 0; i < backgroundColor.Count; i++) {

                    backgroundColor[i].material.SetColor("_ColorMain", imageButtons[currentIDButton].color);
                    backgroundColor[i].material.SetColor("_MidColor", imageButtons[currentIDButton].color);
                    backgroundColor[i].material.SetColor("_SpecColor", imageButtons[currentIDButton].color);
                }  
            }

            if(currentIDButton == 1) {

                imageButtons[currentIDButton].color = colorPicker.CurrentColor;

                for (int i = 0; i < platformColor.Count; i++) {

                    platformColor[i].material.SetColor("_ColorMain", imageButtons[currentIDButton].color);
                }               
            }

            if (currentIDButton == 2) {

                imageButtons[currentIDButton].color = colorPicker.CurrentColor;

                for (int i = 0; i < platformColor.Count; i++) {

                    platformColor[i].material.SetColor("_MidColor", imageButtons[currentIDButton].color);
                }
            }

            if (currentIDButton == 3) {

                imageButtons[currentIDButton].color = colorPicker.CurrentColor;

                for (int i = 0; i < platformColor.Count; i++) {

                    platformColor[i].material.SetColor("_SpecColor", imageButtons[currentIDButton].color);
                }
            }
        }
    }

    private void LateUpdate() {

        // Sliders apply only while the settings panel is shown; changes made elsewhere are left
        // alone at other times.
        if (!panelSettings.activeSelf) {
            return;
        }

        textsCamera[0].text = cameraTransform.position.x.ToString("F1");
        textsCamera[1].text = cameraTransform.position.y.ToString("F1");
        textsCamera[2].text = cameraTransform.position.z.ToString("F1");

        // Writes the follow center rather than the camera, because ZALRODEX_Follow sets the
        // position in its own LateUpdate as (center + offcet) * (distance + distanceMargins).
        // Slider 0.4 with size 2.5 moves center.x by 1.
        cameraFollow.center = new Vector3(startPosition.x + slidersCamera[0].value * size,
            startPosition.y + slidersCamera[1].value * size,
            startPosition.z + slidersCamera[2].value * size);

        // The labels read the rotation before this frame's write, so they show the previous
        // frame's values; the field of view label does the same.
        textsCamera[3].text = cameraTransform.eulerAngles.x.ToString("F1");
        textsCamera[4].text = cameraTransform.eulerAngles.y.ToString("F1");
        textsCamera[5].text = cameraTransform.eulerAngles.z.ToString("F1");

        // Rotation is set on the camera directly; ZALRODEX_Follow only moves it.
        cameraTransform.eulerAngles = new Vector3(startRotation.x + slidersCamera[3].value * size,
            startRotation.y + slidersCamera[4].value * size,
            startRotation.z + slidersCamera[5].value * size);

        textsCamera[6].text = mainCamera.fieldOfView.ToString("F1");

        mainCamera.fieldOfView = startFov + slidersCamera[6].value * size;

        textsPLAYER[0].text = controller.scaleHole.localScale.x.ToString("F1");
        textsPLAYER[1].text = controller.bottomHole.position.y.ToString("F1");

        // The all-hidden skin state is displayed as 0.
        if(idSkins == controller.skins.Count) {
            textsPLAYER[2].text = 0.ToString();
        }
        else {
            textsPLAYER[2].text = idSkins.ToString();
        }
        
        // Slider 0 widens the hole in x and z together, so start 2 plus slider 0.5 gives 2.5; y
        // keeps its start value.
        controller.scaleHole.localScale = new Vector3(startHoleScale.x + slidersPLAYER[0].value * sizePlayerSettings,
            startHoleScale.y,
            startHoleScale.z + slidersPLAYER[0].value * sizePlayerSettings);

        // Only the height follows the slider; x and z stay where the hole currently is.
        controller.bottomHole.position = new Vector3(controller.bottomHole.position.x,
            startPositionHole.y + slidersPLAYER[1].value * sizePlayerSettings,
            controller.bottomHole.position.z);
    }

    /// <summary>
    /// Zeroed sliders restore the start scale and height on the next LateUpdate.
    /// </summary>
    public void ResetHole() {

        slidersPLAYER[0].value = 0f;
        slidersPLAYER[1].value = 0f;
    }

    public void ResetColor() {

        // Restores the background's start colour through the button currentIDButton points at,
        // writing all three shader colours in the same way as button 0 in Update.
        colorPicker.CurrentColor = startBackgroundColor;

        imageButtons[currentIDButton].color = startBackgroundColor;

        for (int i = 0; i < backgroundColor.Count; i++) {

            backgroundColor[i].material.SetColor("_ColorMain", imageButtons[currentIDButton].color);
            backgroundColor[i].material.SetColor("_MidColor", imageButtons[currentIDButton].color);
            backgroundColor[i].material.SetColor("_SpecColor", imageButtons[currentIDButton].color);
        }
    }

    /// <summary>
    /// Zeroing every camera slider returns the follow center, rotation and field of view to their
    /// baselines on the next LateUpdate.
    /// </summary>
    public void CameraReset() {

        for (int i = 0; i < slidersCamera.Count; i++) {

            slidersCamera[i].value = 0f;
        }
    }

    /// <summary>
    /// Same show-one, hide-the-rest rule as ZALRODEX_ONOFF.OpenPanel, applied to the settings tabs.
    /// </summary>
    public void OpenPanel(int id) {

        for (int i = 0; i < panels.Count; i++) {
            panels[i].SetActive(false);
        }

        panels[id].SetActive(true);

    }

    public void ExitSettings() {

        // Opening and exiting both return to tab 0 first, so the settings always reopen on it.
        OpenPanel(0);

        panelSettings.SetActive(false);
    }

    public void OpenSettings() {

        OpenPanel(0);

        panelSettings.SetActive(true);
    }
}
