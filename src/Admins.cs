/*
 * Runs a scene's menu, HUD and level progression. Start sets gravity, enables one of two RoomS
 * components by GameController version, then opens the start UI or the game view according to the
 * static isMenu flag. The Restart methods rewrite PlayerPrefs progress counters, report to
 * VoodooSauce and load a scene. That scene's Start reads isMenu again, so the flag decides whether
 * the reloaded scene skips the menu. The static arr carries block colour indices across those
 * loads for SetMaterialParametrs(bool).
 */
using GoogleMobileAds;
using GoogleMobileAds.Api;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VoodooSauceInternal;

public class Admins : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives scene loads. It is true at first so the start UI shows. RestartLose,
    /// RestartNext, RestartPrev and RestartNext2 set it false so the reload opens straight into
    /// play, and Restart sets it true again.
    /// </summary>
    static bool isMenu = true;
    public GameObject buttonForChests;
    public GameObject otherButtons;
    public Image nextLevelPanel;
    public RoomS room;
    public RoomS roomTrans;
    public Text crystalsText;
    public Text crystalsTextMaps;

    //RGPD 
    public GameObject rgpd;
    [Header("ColorBlock Settings")]
    public GameObject fortune;
    public float shininess = 1, ambient = 1, global = 1;
    public Material[] blocksMaterial;
    public Material bombTransparent, detorMaterial;

    public Color diffuseMaterialColor, semishadowMaterialColor, specularMaterialColor;
    public Color diffuseMaterialColor2, semishadowMaterialColor2, specularMaterialColor2;
    public Color diffuseMaterialColor3, semishadowMaterialColor3, specularMaterialColor3;

    [Header("other")]
    public GameObject plusScore;

    [Header("other")]
    public GameObject canvas;
    public GameObject startUI;

    public GameObject bg;
    public Transform pages, firstPage, secondPage, thirdPage;
    public GameObject menu, game;
    private Transform posPage;
    /// <summary>
    /// One-based page index, kept within 1 to 3 by PageRight and PageLeft.
    /// </summary>
    private int page = 1;
    public GameObject rightArrow;
    public GameObject leftArrow;
    public static Admins ads;  //Для попадания в другие классы
    public bool lose,
               win,
               move,
               transition;
    public GameObject loseUI;
    public GameObject nextUI;

    public bool sound;
    public bool vibro;

    public bool detonatorRun;

    public ShopSystem ss;

    /// <summary>
    /// 0 until PlayerPrefs holds "plusScene", then 1; it is added to the scene indices computed
    /// every ninth level.
    /// </summary>
    int plusScene;

    public bool newUpdate;

    public Image loadImg;
    public GameObject loadScreen;

    [HideInInspector]
    public bool pulse;
    public GameObject holeApart;
    public GameObject holeClosed;

    public LevelInfo li;

    public Text crystalsTxt;

    [Header("CYLEDOR")]
    public bool enableCyledor;

    /// <summary>
    /// One colour index per "Player"-tagged block, in FindGameObjectsWithTag order. Setting it to
    /// null makes the next SetMaterialParametrs(bool) call roll fresh colours.
    /// </summary>
    public static int[] arr;
    private void Awake()
    {
        ads = this;
    }


    public AudioSource asource;

    // Use this for initialization
    void Start()
    {

        if (SceneManager.GetActiveScene().buildIndex != 3)
        {


            // GetInt returns 0 for a missing key, so with no "v" stored gravity is -100; any other
            // stored value gives -27.
            if (PlayerPrefs.GetInt("v") == 0)
            {
                Physics.gravity = new Vector3(0, -100, 0);
            }
            else
            {
                Physics.gravity = new Vector3(0, -27, 0);
            }
            if (GameController.gameController.version == Vers.zentetraTransition)
            {
                roomTrans.enabled = true;
            }
            else
                room.enabled = true;

        }


        if (SceneManager.GetActiveScene().name != "Maps")
        {
            pulse = true;
        }
        // Seeded once so both counters start at 1 before the Restart methods step them.
        if (!PlayerPrefs.HasKey("fakeLevel2"))
        {
            PlayerPrefs.SetInt("fakeLevel2", 1);
            PlayerPrefs.SetInt("fakeReverse", 1);
        }

        if (!PlayerPrefs.HasKey("plusScene"))
        {
            plusScene = 0;
        }
        else
        {
            plusScene = 1;
        }

        detonatorRun = true;

        posPage = firstPage;

        Application.targetFrameRate = 60;
        // Counts of 5000 or more show "INFINITY", for example after the 9999999 crystal pack; 4999
        // shows "4999".
        if (SceneManager.GetActiveScene().buildIndex == 3)
        {
            if (PlayerPrefs.GetInt("crystals") < 5000)
            {
                crystalsTxt.text = PlayerPrefs.GetInt("crystals").ToString();
            }
            else
            {
                crystalsTxt.text = "INFINITY";
            }
        }

        // Scene 3 always takes the start UI branch, whatever isMenu holds.
        if (!isMenu && SceneManager.GetActiveScene().buildIndex != 3)
        {
            SetMenu();
        }
        else
        {
            StartUISEt(true);
            VoodooSauce.ShowCrossPromo();
        }
        // The GDPR panel is destroyed only when the callback reports that GDPR does not apply.
        VoodooSauce.RequestGdprApplicability((bool is_applicable) => {
            if (!is_applicable)
            {
                Destroy(rgpd);
            }
        });

        
    }
    /// <summary>
    /// AdsManager calls this after a purchase. Any scene other than build index 1 or 4 writes
    /// crystalsTextMaps, with the same 5000 cap, and returns early.
    /// </summary>
    public void UpdateCrystals()
    {
        if(SceneManager.GetActiveScene().buildIndex == 1 || SceneManager.GetActiveScene().buildIndex == 4)
        {
            crystalsText.text = PlayerPrefs.GetInt("crystals").ToString();
        }
        else
        {
            crystalsTextMaps.text = PlayerPrefs.GetInt("crystals") < 5000 ? PlayerPrefs.GetInt("crystals").ToString() : "INFINITY";
            return;
        }
        
        // Scenes 1 and 4 show "INFINITY" at 5000 crystals or more.
        if (PlayerPrefs.GetInt("crystals") < 5000)
        {
            crystalsText.text = PlayerPrefs.GetInt("crystals").ToString();
        }
        else
        {
            crystalsText.text = "INFINITY";
        }
    }
    /// <summary>
    /// Random.Range with int arguments excludes the maximum, so the popup's horizontal offset is a
    /// whole number from -20 to 19, and its y is reset to 0.
    /// </summary>
    public void SpawnOne()
    {
        var plus = Instantiate(plusScore, canvas.transform);
        float rand = Random.Range(-20, 20);
        plus.transform.localPosition = new Vector2(plus.transform.localPosition.x + rand, 0);
    }

    /// <summary>
    /// Every "Player"-tagged object needs a MeshRenderer, or the assignment throws on a null
    /// component.
    /// </summary>
    public void SetMaterialParametrs(Material col)
    {
        var objs = GameObject.FindGameObjectsWithTag("Player");
        foreach (var item in objs)
        {
            item.GetComponent<MeshRenderer>().material = col;
        }
    }

    private void Update()
    {

        
        if (Input.GetKeyDown(KeyCode.R))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }

        if(Input.GetKeyDown(KeyCode.P))
        {
            SpawnOne();
        }
        if (Input.GetKeyDown(KeyCode.L))
        {
            asource.Play();
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            SceneManager.LoadScene(0);
        }
        if (Input.GetKeyDown(KeyCode.H))
        {
            PlayerPrefs.SetInt("fakeLevel2",120);
            PlayerPrefs.SetInt("fakelevel", 120);
            PlayerPrefs.SetInt("level", 110);
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            RestartNext();
            // LoadScene switches only at the next frame, so clearing arr after RestartNext still
            // reaches the reloaded scene.
            arr = null;
        }
        if (Input.GetKeyDown(KeyCode.I))
        {
            Debug.Log("WORLD: " + PlayerPrefs.GetInt("world") + " fakeLevel: " + PlayerPrefs.GetInt("fakelevel") + " level " + PlayerPrefs.GetInt("level"));
        }

    }

    /// <summary>
    /// Paints each "Player"-tagged block with one of RoomS.inst.blocksMaterial entries 0 to 2,
    /// either rolling new indices and recording them in arr or reading them back. Example: arr
    /// holds 10 indices and the level has 6 blocks, so with paintRandom true the first 6 are
    /// reused. An exception is only logged, so blocks after the failing one keep their current
    /// material.
    /// </summary>
    public void SetMaterialParametrs(bool paintRandom)
    {
        try
        {
            var objs = GameObject.FindGameObjectsWithTag("Player");
            // The stored colours are reused only when paintRandom is true and arr exists with an
            // entry for every block; a level with more blocks rolls new colours.
            if (!paintRandom || arr == null || arr.Length < objs.Length)
            {
                arr = new int[objs.Length];
                int j = 0;
                foreach (var item in objs)
                {
                    // Integer Random.Range excludes 3, so the index is 0, 1 or 2.
                    int rand = Random.Range(0, 3);
                    arr[j] = rand;
                    item.GetComponent<MeshRenderer>().material = RoomS.inst.blocksMaterial[rand];
                    j++;
                }
            }
            else
            {
                int j = 0;
                foreach (var item in objs)
                {
                    item.GetComponent<MeshRenderer>().material = RoomS.inst.blocksMaterial[arr[j]];
                    j++;
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex);
        }
    }


    public void StartUISEt(bool set)
    {
        startUI.SetActive(set);
    }

    public void HideCross()
    {
        VoodooSauce.HideCrossPromo();
    }
    public void ShowCross()
    {
        VoodooSauce.ShowCrossPromo(null, null);
    }
    /// <summary>
    /// Turns the start UI, background and menu off and the game view on; ResetMenu turns only the
    /// background and menu back on.
    /// </summary>
    public void SetMenu()
    {
        StartUISEt(false);

        bg.SetActive(false);
        menu.SetActive(false);
        game.SetActive(true);
    }

    public void ResetMenu()
    {
        bg.SetActive(true);
        menu.SetActive(true);
    }


    public void SoundPlay()
    {
        asource.Play();
    }

    public void SetMove()
    {
        move = true;
        VoodooSauce.HideCrossPromo();
    }


    /// <summary>
    /// Example: from page 2 the index becomes 3, posPage becomes thirdPage and the right arrow
    /// hides; on page 3 it stays 3. Reaching page 2 shows the left arrow.
    /// </summary>
    public void PageRight()
    {
        if (page < 3)
        {
            page++;
        }
        if (page == 1)
        {
            posPage = firstPage;
        }
        else if (page == 2)
        {
            posPage = secondPage;
            leftArrow.SetActive(true);
        }
        else if (page == 3)
        {
            posPage = thirdPage;
            rightArrow.SetActive(false);
        }
    }

    /// <summary>
    /// Mirror of PageRight: going from 2 to 1 hides the left arrow, going from 3 to 2 shows the
    /// right arrow, and page 1 stays 1.
    /// </summary>
    public void PageLeft()
    {
        if (page > 1)
        {
            page--;
        }
        if (page == 1)
        {
            posPage = firstPage;
            leftArrow.SetActive(false);
        }
        else if (page == 2)
        {
            posPage = secondPage;
            rightArrow.SetActive(true);
        }
        else if (page == 3)
        {
            posPage = thirdPage;
        }
    }

    public void Play()
    {
        loadScreen.SetActive(true);
        StartCoroutine(SceneLoader());
    }

    IEnumerator SceneLoader()
    {
        AsyncOperation ao = SceneManager.LoadSceneAsync(1);
        while (!ao.isDone)
        {
            yield return new WaitForEndOfFrame();
            // Each frame the fill closes a Time.deltaTime fraction of the gap to the load
            // progress. At 60 fps, moving from 0 toward 0.9 it gains about 0.015 per frame, so the
            // bar trails the real progress.
            loadImg.fillAmount = Mathf.Lerp(loadImg.fillAmount, ao.progress, Time.deltaTime);
            Debug.Log(ao.progress);
        }
    }

    /// <summary>
    /// Sets isMenu so the next Start shows the start UI; versions other than bb2 load build index
    /// 3, while bb2 reloads the current scene.
    /// </summary>
    public void Restart()
    {
        if (GameController.gameController.version != Vers.bb2)
        {
            isMenu = true;
            SceneManager.LoadScene(3);
        }
        else
        {
            isMenu = true;
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }

    /// <summary>
    /// With a "loseNext" key stored, a loss advances through RestartNext; otherwise the current
    /// level reloads.
    /// </summary>
    public void RestartLose()
    {
        arr = null ;
        isMenu = false;
        AdsManager.instance.ShowInterstitial();
        VoodooSauce.HideCrossPromo();

        if (!PlayerPrefs.HasKey("loseNext"))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
        else
        {
            RestartNext();
        }

    }

    /// <summary>
    /// Deletes every PlayerPrefs key, including crystals and AdsManager's "NoAds" and hole keys, so
    /// the next Start seeds the counters again. Resetting LevelBased.level after LoadScene still
    /// counts, since the switch happens at the next frame.
    /// </summary>
    public void RestartZero()
    {
        PlayerPrefs.DeleteAll();
        arr = null;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        LevelBased.level = 0;
    }

    /// <summary>
    /// A stored "v" of 22 hands over to RestartNext2. Otherwise fakeLevel2, fakeReverse, fakelevel
    /// and LevelBased.level each rise by one, the scene indices are recomputed and the current
    /// scene reloads.
    /// </summary>
    public void RestartNext()
    {
        if (PlayerPrefs.GetInt("v") == 22)
        {
            RestartNext2();
            return;
        }

        PlayerPrefs.SetInt("fakeLevel2", PlayerPrefs.GetInt("fakeLevel2") + 1);
        PlayerPrefs.SetInt("fakeReverse", PlayerPrefs.GetInt("fakeReverse") + 1);

        isMenu = false;
        LevelBased.level++;

        Dictionary<string, object> levelParams = new Dictionary<string, object>();
        // The event carries fakelevel from before its increment.
        levelParams["Level"] = PlayerPrefs.GetInt("fakelevel");
        PlayerPrefs.SetInt("fakelevel", PlayerPrefs.GetInt("fakelevel") + 1);
        VoodooSauce.TrackCustomEvent("Level Passed", levelParams);

        VoodooSauce.OnGameFinished(true, PlayerPrefs.GetFloat("score"));

        // End of the study levels. With a studyCount of 5, fakeLevel2 going from 5 to 6 gives 6 -
        // 1 == 5, so level restarts at 0, plusScene becomes 1 and is saved, and scene2 returns to
        // 0.
        if(PlayerPrefs.GetInt("fakeLevel2") - 1 == LevelBased.studyCount)
        {
            LevelBased.level = 0;
            PlayerPrefs.SetInt("level", LevelBased.level);
            PlayerPrefs.SetInt("plusScene", 1);
            plusScene = 1;
            PlayerPrefs.SetInt("scene2", 0);
        }
        PlayerPrefs.SetInt("level", LevelBased.level);

        if (!PlayerPrefs.HasKey("scene"))
        {
            PlayerPrefs.SetInt("scene", 0);
        }

        int scene = PlayerPrefs.GetInt("scene");

        // Every ninth level outside the revolution version clears arr and recomputes both indices.
        // Example: plusScene 1, level 18 and fakeLevel2 30 give scene2 = 18 / 9 + 1 = 3 and scene
        // = 30 / 9 + 1 = 4. Level 0 passes too, so right after the study reset scene2 becomes 1.
        if ((PlayerPrefs.GetInt("level") % 9 == 0) && (GameController.gameController.version != Vers.revolution))
        {
            arr = null;
            scene = PlayerPrefs.GetInt("level") / 9;
            PlayerPrefs.SetInt("scene2", scene + plusScene);
            scene = PlayerPrefs.GetInt("fakeLevel2") / 9;
            PlayerPrefs.SetInt("scene", scene + plusScene);
        }

        // The revolution version steps scene2 by one when li.nextSetting is set, wrapping 13 back
        // to 0.
        if(GameController.gameController.version == Vers.revolution && li.nextSetting){
            PlayerPrefs.SetInt("scene2", PlayerPrefs.GetInt("scene2") + 1);
            if (PlayerPrefs.GetInt("scene2") > 12)
            {
                PlayerPrefs.SetInt("scene2", 0);
            }
        }

        if (PlayerPrefs.GetInt("scene2") > 12)
        {
            PlayerPrefs.SetInt("scene2", 0);
            scene = 0;
        }

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Reverses RestartNext: the counters fall, LevelBased.level stops at 0 and is reset to 0 once
    /// level + 1 exceeds LevelBased.levels, and the study boundary also stores "scene" as 1. The
    /// event sends fakelevel from before the decrement.
    /// </summary>
    public void RestartPrev()
    {
        PlayerPrefs.SetInt("fakeLevel2", PlayerPrefs.GetInt("fakeLevel2") - 1);
        PlayerPrefs.SetInt("fakeReverse", PlayerPrefs.GetInt("fakeReverse") - 1);

        isMenu = false;
        if (LevelBased.level > 0)
        {
            LevelBased.level--;
        }

        Dictionary<string, object> levelParams = new Dictionary<string, object>();
        levelParams["Level"] = PlayerPrefs.GetInt("fakelevel");
        PlayerPrefs.SetInt("fakelevel", PlayerPrefs.GetInt("fakelevel") - 1);
        VoodooSauce.TrackCustomEvent("Level Passed", levelParams);

        VoodooSauce.OnGameFinished(true, PlayerPrefs.GetFloat("score"));

      
        // This is tested after the decrement, so it matches when stepping back leaves fakeLevel2
        // at studyCount + 1.
        if(PlayerPrefs.GetInt("fakeLevel2") - 1 == LevelBased.studyCount)
        {
            LevelBased.level = 0;
            PlayerPrefs.SetInt("level", LevelBased.level);
            PlayerPrefs.SetInt("plusScene", 1);
            plusScene = 1;
            PlayerPrefs.SetInt("scene2", 0);
            PlayerPrefs.SetInt("scene", 1);
        }

        PlayerPrefs.SetInt("level", LevelBased.level);
        if(LevelBased.level+1 > LevelBased.levels)
        {
            LevelBased.level = 0;
            PlayerPrefs.SetInt("level", LevelBased.level);
        }

        if (!PlayerPrefs.HasKey("scene"))
        {
            PlayerPrefs.SetInt("scene", 0);
        }

        int scene = PlayerPrefs.GetInt("scene");

        if ((PlayerPrefs.GetInt("level") % 9 == 0) && (GameController.gameController.version != Vers.revolution))
        {
            arr = null;
            scene = PlayerPrefs.GetInt("level") / 9;
            PlayerPrefs.SetInt("scene2", scene + plusScene);
            scene = PlayerPrefs.GetInt("fakeLevel2") / 9;
            PlayerPrefs.SetInt("scene", scene + plusScene);
        }

        if (PlayerPrefs.GetInt("scene2") > 12)
        {
            PlayerPrefs.SetInt("scene2", 0);
            scene = 0;
        }

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Works like RestartNext, but the revolution scene2 step runs after the general wrap, and
    /// build index 3 loads instead of the current scene.
    /// </summary>
    public void RestartNext2()
    {
        PlayerPrefs.SetInt("fakeLevel2", PlayerPrefs.GetInt("fakeLevel2") + 1);
        PlayerPrefs.SetInt("fakeReverse", PlayerPrefs.GetInt("fakeReverse") + 1);

        isMenu = false;
        LevelBased.level++;

        Dictionary<string, object> levelParams = new Dictionary<string, object>();
        levelParams["Level"] = PlayerPrefs.GetInt("fakelevel");
        PlayerPrefs.SetInt("fakelevel", PlayerPrefs.GetInt("fakelevel") + 1);
        VoodooSauce.TrackCustomEvent("Level Passed", levelParams);

        VoodooSauce.OnGameFinished(true, PlayerPrefs.GetFloat("score"));

        if (PlayerPrefs.GetInt("fakeLevel2") - 1 == LevelBased.studyCount)
        {
            LevelBased.level = 0;
            PlayerPrefs.SetInt("level", LevelBased.level);
            PlayerPrefs.SetInt("plusScene", 1);
            plusScene = 1;
            PlayerPrefs.SetInt("scene2", 0);
            Debug.Log("SceneChange");
        }
        PlayerPrefs.SetInt("level", LevelBased.level);

        if (!PlayerPrefs.HasKey("scene"))
        {
            PlayerPrefs.SetInt("scene", 0);
        }
        int scene = PlayerPrefs.GetInt("scene");

        if ((PlayerPrefs.GetInt("level") % 9 == 0) && (GameController.gameController.version != Vers.revolution))
        {
            arr = null;
            scene = PlayerPrefs.GetInt("level") / 9;
            PlayerPrefs.SetInt("scene2", scene + plusScene);
            scene = PlayerPrefs.GetInt("fakeLevel2") / 9;
            PlayerPrefs.SetInt("scene", scene + plusScene);
        }

        if (PlayerPrefs.GetInt("scene2") > 12)
        {
            PlayerPrefs.SetInt("scene2", 0);
            scene = 0;
        }

        if (GameController.gameController.version == Vers.revolution && li.nextSetting)
        {
            PlayerPrefs.SetInt("scene2", PlayerPrefs.GetInt("scene2") + 1);
            if (PlayerPrefs.GetInt("scene2") > 12)
            {
                PlayerPrefs.SetInt("scene2", 0);
            }
        }
        SceneManager.LoadScene(3);
    }
}
