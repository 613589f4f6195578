/*
 * The central game manager, reached through the static instance. It loads the saved level prefab,
 * keeps level progress in PlayerPrefs, and switches UI panels. It also turns
 * currentCountLevelBlock, which the hole raises per swallowed sphere, into the slider and percent
 * text. When that count reaches the level's sphere total during play, the pass sequence runs;
 * bombs start the death sequence through GameOverFun. Both sequences end by showing an
 * interstitial and reloading scene build index 2, whose Awake then reads the saved level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;
public class ZALRODEX_GameBehavior : MonoBehaviour
{
    public int frameRate = 120;

    [Header("Game Manager")]
    public GameState gameState;
    public float gravity;
    public bool onVisibleCursor;

    [Header("Score")]
    public float scores;
    public float money;

    /// <summary>
    /// A value of -1 means the active panel is unknown, and GetIDActivePanel rescans the list.
    /// </summary>
    private int IDActiveDefaultPanel = -1;
    private int IDActiveAdditionalPanel = -1;
    [Header("UI Manager")]
    [Header("Panels")]
    public int IDStartPanel;
    public List<GameObject> panels;
    public List<GameObject> additionalPanels;

    [Header("Score")]
    public Text scoreText;
    public Text moneyText;

    [Header("Level"),Space(5)]
    public Slider sliderLevel;
    public Image imageSlider;
    public Text thisLevelText;
    public Text nextLevelText;
    public Text menuLevelText;
    public Text passedLevelText;
    public Text passedText;
    public Text procent;
    public Text loseProcent;

    [Header("Level Settings"), Space(10)]
    public bool onEnable = true;
    /// <summary>
    /// levelID indexes this prefab list and wraps to 0 past its end, while levelIDText keeps
    /// counting for display.
    /// </summary>
    public List<ZALRODEX_Level> levels;
    public ZALRODEX_Level currentLevel;
    public int levelID;
    public int levelIDText;
    public int countLevel;
    public int countLevelBlock;
    /// <summary>
    /// The hole controller raises this once per swallowed sphere.
    /// </summary>
    public int currentCountLevelBlock;

    [Header("Audio")]
    public AudioSource sourceClick;
    public AudioSource sourceSwipe;

    [Header("Particle")]
    public ParticleSystem particlePassed;
    public ParticleSystem particleDeath;

    public Material materialDestroy;

    public ZALRODEX_Rewive ZALRODEX_Rewive;

    public GameObject gdpr;

    public ZALRODEX_ManagerColor managerColor;

	public static ZALRODEX_GameBehavior instance;

	/// <summary>
	/// time grows by 5 per second, so Timer's threshold of 1 is reached about 0.2 seconds after a
	/// reset.
	/// </summary>
	private float timeSpeed = 5f;
	private float time;
    public bool onEnableTimer;
    public int idColorScheme;

    public bool reviveVideoCheck;
    public GameObject ReviveVideo;
    private void Awake ()
	{
		// After a scene reload, the old instance is destroyed and compares equal to null under
		// Unity's overloaded operator, so the new manager takes over.
		if(instance == null)
		{
			instance = this;
		}

		Application.targetFrameRate = frameRate;

        // GetInt returns 0 for a missing key, so a first launch starts at level 0.
        levelID = PlayerPrefs.GetInt("level_id");
        levelIDText = PlayerPrefs.GetInt("level_id_text");

        // Past the last prefab, levels repeat from index 0 while the shown number keeps rising.
        // With 5 prefabs, levelID 5 becomes 0 but levelIDText 5 shows "6".
        if (levelID >= levels.Count)
        {
            levelID = 0;
        }

        LoadLevel();

        // The labels are 1-based: the current level and the one after it.
        thisLevelText.text = "" + (levelIDText + 1);
        nextLevelText.text = "" + (levelIDText + 2);
        menuLevelText.text = "Level " + (levelIDText + 1);
        passedLevelText.text = "Level " + (levelIDText + 1);

    }

	private void Start ()
    {
        VoodooSauce.ShowCrossPromo();

        GameAnalytics.Initialize();

        VoodooSauce.OnGameStarted();

        // The GDPR panel object is destroyed when the service reports that GDPR does not apply.
        VoodooSauce.RequestGdprApplicability((bool is_applicable) => {
            if (is_applicable == false)
            {
                Destroy(gdpr);
            }
        });

        // The slider runs from 0 to the level's sphere count, matching currentCountLevelBlock in
        // LateUpdate.
        sliderLevel.maxValue = currentLevel.spheres.Count;
		sliderLevel.value = 0;		
	}

    /// <summary>
    /// Plays Effect when a caller has set onEnableTimer and at least one unit of time has built up,
    /// then clears the flag whether or not Effect ran, so requests closer together than that are
    /// dropped.
    /// </summary>
    public void Timer()
    {
        if (onEnableTimer)
        {
            if (time >= 1)
            {
                Effect();

                time = 0;
            }

            onEnableTimer = false;
        }

        time += Time.deltaTime * timeSpeed;
    }

	/// <summary>
	/// Writes zeros and reads them back. The old level instance is only deactivated, not destroyed,
	/// before a new one is instantiated.
	/// </summary>
	public void ResetLevel()
    {
        PlayerPrefs.SetInt("level_id", 0);
        PlayerPrefs.SetInt("level_id_text", 0);

        levelID = PlayerPrefs.GetInt("level_id");
        levelIDText = PlayerPrefs.GetInt("level_id_text");

        if (levelID >= levels.Count)
        {
            levelID = 0;
        }

        if (currentLevel)
        {
            currentLevel.gameObject.SetActive(false);
        }

        LoadLevel();

        thisLevelText.text = "" + (levelIDText + 1);
        nextLevelText.text = "" + (levelIDText + 2);
        menuLevelText.text = "Level " + (levelIDText + 1);
        passedLevelText.text = "Level " + (levelIDText + 1);
    }

    /// <summary>
    /// The incremented index is saved before wrapping. With 3 prefabs, levelID 2 saves 3 and loads
    /// 0, and later reads wrap again.
    /// </summary>
    public void NextLevel()
    {
        levelID++;
        levelIDText++;

        PlayerPrefs.SetInt("level_id", levelID);
        PlayerPrefs.SetInt("level_id_text", levelIDText);

        levelID = PlayerPrefs.GetInt("level_id");
        levelIDText = PlayerPrefs.GetInt("level_id_text");

        if (levelID >= levels.Count)
        {
            levelID = 0;
        }

        if (currentLevel)
        {
            currentLevel.gameObject.SetActive(false);
        }

        LoadLevel();

        thisLevelText.text = "" + (levelIDText + 1);
        nextLevelText.text = "" + (levelIDText + 2);
        menuLevelText.text = "Level " + (levelIDText + 1);
        passedLevelText.text = "Level " + (levelIDText + 1);
    }

    /// <summary>
    /// Unlike NextLevel, a wrapped index is written back here.
    /// </summary>
    public void BackLevel()
    {
        levelID--;
        levelIDText--;

        PlayerPrefs.SetInt("level_id", levelID);
        PlayerPrefs.SetInt("level_id_text", levelIDText);

        levelID = PlayerPrefs.GetInt("level_id");
        levelIDText = PlayerPrefs.GetInt("level_id_text");

        // Going back below 0 wraps to the last prefab, which is saved, but levelIDText may go
        // negative and show "0" or less.
        if (levelID < 0)
        {
            levelID = (levels.Count - 1);
            PlayerPrefs.SetInt("level_id", levelID);
        }

        if (currentLevel)
        {
            currentLevel.gameObject.SetActive(false);
        }

        LoadLevel();

        thisLevelText.text = "" + (levelIDText + 1);
        nextLevelText.text = "" + (levelIDText + 2);
        menuLevelText.text = "Level " + (levelIDText + 1);
        passedLevelText.text = "Level " + (levelIDText + 1);
    }

    /// <summary>
    /// Steps forward through the color schemes and wraps to 0; with 4 schemes, 3 becomes 0. The
    /// hole's two meshes then get the scheme's hole material.
    /// </summary>
    public void NextColorScheme()
    {
        idColorScheme++;

        if(idColorScheme >= managerColor.colors.Count)
        {
            idColorScheme = 0;
        }

        if (idColorScheme < 0)
        {
            idColorScheme = (managerColor.colors.Count - 1);
        }

        managerColor.ColorSet(idColorScheme);

        currentLevel.controllerMeshColor.material = managerColor.colors[idColorScheme].colorHole;
        currentLevel.controllerMeshColor2.material = managerColor.colors[idColorScheme].colorHole;
    }

    /// <summary>
    /// Steps backward and wraps to the last scheme; with 4 schemes, 0 becomes 3.
    /// </summary>
    public void BackColorScheme()
    {
        idColorScheme--;

        if (idColorScheme >= managerColor.colors.Count)
        {
            idColorScheme = 0;
        }

        if (idColorScheme < 0)
        {
            idColorScheme = (managerColor.colors.Count - 1);
        }

        managerColor.ColorSet(idColorScheme);

        currentLevel.controllerMeshColor.material = managerColor.colors[idColorScheme].colorHole;
        currentLevel.controllerMeshColor2.material = managerColor.colors[idColorScheme].colorHole;
    }

    void Effect()
    {
        sourceClick.Play();

        CameraShaker.Instance.ShakeOnce(0.5f, 2f, 0.2f, 0.3f);

        TapticManager.Impact(ImpactFeedback.Midium);
    }

    /// <summary>
    /// Does nothing when onEnable is false. Otherwise it instantiates the prefab, counts its
    /// spheres, and picks a random color scheme on each load.
    /// </summary>
    void LoadLevel()
    {
        if (onEnable)
        {
            currentLevel = Instantiate(levels[levelID]);
            countLevelBlock = currentLevel.spheres.Count;

            idColorScheme = Random.Range(0, managerColor.colors.Count);

            managerColor.ColorSet(idColorScheme);

            currentLevel.controllerMeshColor.material = managerColor.colors[idColorScheme].colorHole;
            currentLevel.controllerMeshColor2.material = managerColor.colors[idColorScheme].colorHole;
        }
    }

    public void SaveLevel()
    {
        PlayerPrefs.SetInt("level_id", levelID);
        PlayerPrefs.SetInt("level_id_text", levelIDText);
    }

    private void LateUpdate ()
	{
		if (onVisibleCursor)
		{
			Cursor.visible = false;
		}

		sliderLevel.value = currentCountLevelBlock;
        // The integer cast truncates: 7 of 9 spheres gives 77.7, shown as "77%".
        procent.text = ((int)((float)currentCountLevelBlock / currentLevel.spheres.Count * 100)).ToString() + "%";

        if(gameState != GameState.Game)
        {
            return;
        }

        // LevelPassed sets the state to Passed before its first yield, so the state check above
        // keeps this from starting a second coroutine on the next frame.
        if (currentCountLevelBlock >= currentLevel.spheres.Count)
        {
            StartCoroutine(LevelPassed());
        }
	}

	/// <summary>
	/// SetScores adds to the score, while UpdateScores replaces it.
	/// </summary>
	public void SetScores (float count = 0)
    {
		scores += count;
	}

	public void UpdateScores (float count = 0)
    {
		scores = count;
	}

	public void SetMoney (float count = 0)
    {
		money += count;
	}

	/// <summary>
	/// Calls in the first 0.1 seconds after a scene load are ignored. Otherwise it shows default
	/// panel 1 and enables input by entering the Game state.
	/// </summary>
	public void StartGame ()
	{
		if(Time.timeSinceLevelLoad > 0.1f)
		{
			ShowPanel(1);
			gameState = GameState.Game;
            VoodooSauce.HideCrossPromo();
        }
	}

	public void Restart ()
    {
		Application.LoadLevel(2);
	}

    public void RestartGameADS()
    {
        ADS();
        Application.LoadLevel(2);
    }

    void ADS()
    {
        AdsManager.instance.ShowInterstitial();
        Debug.Log("ADS!");
    }

    /// <summary>
    /// Skipped once the game is in Death. It saves the advanced level before the delays so the
    /// reloaded scene loads the next level. Three haptic pulses 0.12 seconds apart and a 7 second
    /// wait put the reload about 7.4 seconds after the pass.
    /// </summary>
    public IEnumerator LevelPassed()
    {
        if (gameState != GameState.Death)
        {
            ShowPanel(0, Panel.Additional);
            gameState = GameState.Passed;

            levelID++;
            levelIDText++;
            
            SaveLevel();

            particlePassed.gameObject.SetActive(true);
            

            PlayerPrefs.SetInt("level_id_random", Random.Range(0 ,levels.Count));
            PlayerPrefs.SetInt("level_id_random_color", Random.Range(0, managerColor.colors.Count));

            for (int i = 0; i < 3; i++)
            {
                yield return new WaitForSeconds(0.12f);

                TapticManager.Impact(ImpactFeedback.Midium);
            }

            yield return new WaitForSeconds(7);

            RestartGameADS();
        }
    }

    /// <summary>
    /// Runs the coroutine on this manager, so it keeps going after the calling bomb deactivates
    /// itself.
    /// </summary>
    public void GameOverFun()
    {
        StartCoroutine(GameOver());
    }

    /// <summary>
    /// Setting Death before the first wait makes repeated calls, and any later LevelPassed, skip.
    /// The wait is 2 seconds if the hole held spheres and 0.5 seconds otherwise. Then a revive
    /// video is offered if one is ready, or the lose panel is shown, and the scene reloads after
    /// another 8 seconds either way.
    /// </summary>
    public IEnumerator GameOver()
    {
        if (gameState != GameState.Death)
        {
            VoodooSauce.OnGameFinished(currentCountLevelBlock);

            loseProcent.text = ((int)((float)currentCountLevelBlock / currentLevel.spheres.Count * 100)).ToString() + "% Completed!";

            gameState = GameState.Death;

            if (ZALRODEX_Control.controll.spheres.Count > 0)
            {
                yield return new WaitForSeconds(2);
            }
            else
            {
                yield return new WaitForSeconds(.5f);
            }

            if (AdsManager.instance.IsVideoReady())
            {
                ReviveVideo.SetActive(true);
                ZALRODEX_Rewive.ShowAd();
            }
            else
            {
                ShowPanel(1, Panel.Additional);
            }

            gameState = GameState.Death;

            yield return new WaitForSeconds(8);

            RestartGameADS();
        }
    }

	/// <summary>
	/// Only the state changes here; the Menu state makes the hole ignore input.
	/// </summary>
	public void RestartGame ()
	{
		gameState = GameState.Menu;
	}

	public void UpdateScore (object count)
	{
		scoreText.text = count.ToString();
	}

	public void UpdateMoney (object count)
	{
		moneyText.text = count.ToString();
	}

	/// <summary>
	/// Returns the cached index. When the cache is -1, it scans the list and keeps the last active
	/// panel found, staying -1 if none is active. Enum values outside Default and Additional return
	/// 0.
	/// </summary>
	public int GetIDActivePanel (Panel panel = Panel.Default)
	{
		switch (panel)
		{
			case Panel.Default:
				if (IDActiveDefaultPanel < 0)
				{
					for (int i = 0; i < panels.Count; i++)
					{
						if (panels[i].activeSelf)
						{
							IDActiveDefaultPanel = i;
						}
					}
				}
				return IDActiveDefaultPanel;
			case Panel.Additional:
				if (IDActiveAdditionalPanel < 0)
				{
					for (int i = 0; i < additionalPanels.Count; i++)
					{
						if (additionalPanels[i].activeSelf)
						{
							IDActiveAdditionalPanel = i;
						}
					}
				}
				return IDActiveAdditionalPanel;
		}
		return 0;
	}

	/// <summary>
	/// For default panels, only the tracked active one is hidden before the new one is shown. For
	/// additional panels, every panel is hidden first.
	/// </summary>
	public void ShowPanel (int IDPanel, Panel panel = Panel.Default)
	{
		switch (panel)
		{
			case Panel.Default:
				panels[GetIDActivePanel(Panel.Default)].SetActive(false);
				panels[IDPanel].SetActive(true);
				IDActiveDefaultPanel = IDPanel;
				break;
			case Panel.Additional:
				foreach (GameObject pan in additionalPanels)
				{
					pan.SetActive(false);
				}
				additionalPanels[IDPanel].SetActive(true);
				IDActiveAdditionalPanel = IDPanel;
				break;
		}
	}

	public void HidePanel (Panel panel = Panel.Default)
	{
		switch (panel)
		{
			case Panel.Default:
				panels[GetIDActivePanel(Panel.Default)].SetActive(false);
				IDActiveDefaultPanel = -1;
				break;
			case Panel.Additional:
				additionalPanels[GetIDActivePanel(Panel.Additional)].SetActive(false);
				IDActiveAdditionalPanel = -1;
				break;
		}
	}

    /// <summary>
    /// Hides the given panel and clears the cache even if another panel is still active, so the
    /// next lookup rescans.
    /// </summary>
    public void HidePanel(int IDPanel, Panel panel = Panel.Default)
    {
        switch (panel)
        {
            case Panel.Default:
                panels[IDPanel].SetActive(false);
                IDActiveDefaultPanel = -1;
                break;
            case Panel.Additional:
                additionalPanels[IDPanel].SetActive(false);
                IDActiveAdditionalPanel = -1;
                break;
        }
    }
}
