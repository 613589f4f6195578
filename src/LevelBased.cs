/*
 * Runs one level of play. Start picks a level prefab by game version and saved progress, loads it
 * from Resources, and hands its LevelInfo to other controllers. Trigger callbacks on this object
 * count the cubes passing through, award score and crystals, detonate bombs, and start a loss when
 * a bomb enters. When the last Player cube leaves, WinStart preloads the next level one plane
 * spacing ahead, Win shows the result UI, and StartAnim begins the move. Progress is kept in
 * PlayerPrefs keys such as level, fakeLevel2, score, bestScore and crystals, and in public static
 * fields.
 */
using GameAnalyticsSDK;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PresageStudio;
using BoomBomb = BB2.BoomBomb;

public class LevelBased : MonoBehaviour
{
    /// <summary>
    /// Counts losses in a row. PMS wraps it to 0 once it passes 5, and Win resets it to 0.
    /// </summary>
    public static int countlose = 0;

    /// <summary>
    /// Index into the current version's regular level array. Start loads it from the level key, and
    /// it wraps to 0 when it is past the end.
    /// </summary>
    [SerializeField]
    public static int level;
    /// <summary>
    /// In SpawnLevel this is the length of the regular level array, but in WinStart it is one less
    /// than that length.
    /// </summary>
    [SerializeField]
    public static int levels;

    /// <summary>
    /// Incremented for every Player object that leaves the trigger, alongside currentBlock.
    /// </summary>
    public int revCount = 0;



    private Vector3 scale;
    private Vector3 scaleX2;
    private Vector3 sa;
    
    
    /// <summary>
    /// Renderers that Start gives the level's ring material.
    /// </summary>
    public MeshRenderer[] polya;


    /// <summary>
    /// Local position, set in Start, where block particle bursts appear relative to this object.
    /// </summary>
    private Vector3 particlePos;

    public GameObject prefabForSmallBlocks;
    public Transform plane1;
    public Transform plane2;
    public GameObject[] levelPrefabs;
    public GameObject[] studyLevels;
    public GameObject[] levelPrefabs2;
    public GameObject[] studyLevels2;
    public GameObject[] bb2Pref;
    public GameObject[] bb2Study;
    public Material particles;

    private float score;
    /// <summary>
    /// Resting scale of the score label. CubeAdd snaps the label to x2Size (1.4 times this), and
    /// Update eases it back.
    /// </summary>
    private Vector3 normalSize;
    private Vector3 x2Size;
    public GameObject camParPar;
    public GameObject pointForPar;
    public Animator camAnimator;
    public GameObject sphere;

    public ParticleSystem stolbPs;
    public ParticleSystem endPs;
    public ParticleSystem endKonfeti;
    /// <summary>
    /// Throttle handle for CubeAdd. While ScaleCh runs (0.05 s) it is non-null, and the haptic tap
    /// and SpawnOne are skipped.
    /// </summary>
    Coroutine cor;
    public Transform invRot;
    public Rigidbody planeFloor;
    public Text levelStart;
    public Text scoreStart;
    public Animator canvasAnimator;

    public GameObject boomwave;
    /// <summary>
    /// Settings of the spawned level. Start sets it and hands it to Admins.ads and ObjectsCtrl, and
    /// Update, the trigger callbacks and the win logic read it.
    /// </summary>
    LevelInfo li;

    /// <summary>
    /// Cubes cleared so far. PMS divides this by maxBlock to get the cleared percentage on the lose
    /// screen.
    /// </summary>
    [HideInInspector] public float currentBlock = 0;
    [HideInInspector] public float maxBlock = 0; //count
    public GameObject standardHole;

    public Image sl;
    public Text numlevel;
    public Text scoreTxt;
    public Text currentScore;
    public Text crystalsTxt;
    public Text bestScore;
    int crystals;
    public ParticleSystem ps;
    public ParticleSystem pslittle;
    public Text loseScore;
    public Text loseBest;
    public Text loseCleared;

    /// <summary>
    /// Number of tutorial levels for the active version. While fakeLevel2 is below it (or below it
    /// plus one in SpawnLevel), a tutorial level is chosen.
    /// </summary>
    public static int studyCount;
    /// <summary>
    /// Player-tagged objects still in play. When it drops below 1, OnTriggerExit starts the win.
    /// </summary>
    int count;      





    /// <summary>
    /// Cached in Start so that BombBang can detonate every bomb without searching the scene.
    /// </summary>
    BoomBomb[] bombs;
    public GameObject unitaz;

    MeshFilter mf;
    private bool moveCamPar = false;
    /// <summary>
    /// Distance between plane1 and plane2, used to offset the preloaded next level.
    /// </summary>
    float planeSpacing;

    public MeshRenderer planeMR;
    public MeshRenderer pipeMR;

    /// <summary>
    /// Seeds a level index of zero on first run, before Start reads it.
    /// </summary>
    private void Awake()
    {
        if (!PlayerPrefs.HasKey("level"))
        {
            PlayerPrefs.SetInt("level", 0);
            PlayerPrefs.SetInt("fakelevel", 1);
        }
    }

    /// <summary>
    /// Polls the ResourceRequest once per frame until it finishes, then instantiates the loaded
    /// prefab. It logs the path and the instantiation at error level.
    /// </summary>
    IEnumerator loadLevelAsync(string path)
    {
        var asyncLoad = Resources.LoadAsync<GameObject>(path);
        Debug.LogError(path);
        while (!asyncLoad.isDone)
        {
            yield return 0;
        }
        Instantiate(asyncLoad.asset as GameObject);
        Debug.LogError("INSTANTIATE");
    }
    /// <summary>
    /// Order matters here: the level must be spawned and li assigned before any later step reads
    /// li. Bombs, cube counts and kinematic flags are gathered only after the level prefab is in
    /// the scene.
    /// </summary>
    void Start()
    {
        planeSpacing = Vector3.Distance(plane1.position, plane2.position);

        if (!PlayerPrefs.HasKey("crystals"))
        {
            PlayerPrefs.SetInt("crystals", 0);
        }

        crystals = PlayerPrefs.GetInt("crystals");
        // At 5000 or more crystals the label shows INFINITY instead of the number, and CrystalPlus
        // applies the same rule.
        if (crystals < 5000)
        {
            crystalsTxt.text = crystals.ToString();
        }
        else
        {
            crystalsTxt.text = "INFINITY";
        }

        // The score carries over from the last win, because Win saves it and PMS resets it to 0.
        score = PlayerPrefs.GetFloat("score");
        currentScore.text = score.ToString();
        scoreStart.text = PlayerPrefs.GetFloat("bestScore").ToString();

        normalSize = currentScore.transform.localScale;
        x2Size = normalSize * 1.4f;

        levelStart.text = "Level " + PlayerPrefs.GetInt("fakeLevel2");

        level = PlayerPrefs.GetInt("level");


        GameObject levelPrefab = null;
        // Each version points SpawnLevel at its own tutorial and regular name arrays and Resources
        // folders. A version not listed here leaves levelPrefab null.
        if (GameController.gameController.version == Vers.android)
        {
            levelPrefab = SpawnLevel(AsyncArrays.async.learnLevelsBB1,AsyncArrays.async.levelsBB1, "LevelPrefabs/android/", "LevelPrefabs/android/");
        }
        else if (GameController.gameController.version == Vers.bb2)
        {
            // The bb2 version uses strong downward gravity (200 units per second squared) and the
            // small particle system for block bursts.
            Physics.gravity = -Vector3.up * 200;
            ps = pslittle;
            levelPrefab = SpawnLevel(AsyncArrays.async.learnLevelsBB2, AsyncArrays.async.levelsBB2, "LevelPrefabs/LevelsLabirinth/");
        }
        else if (GameController.gameController.version == Vers.bb1ControldAndLevels || GameController.gameController.version == Vers.ochoDefault || GameController.gameController.version == Vers.zentetraTransition)
        {
            levelPrefab = SpawnLevel(AsyncArrays.async.bigLearnBase, AsyncArrays.async.bigLevelsBase, "LevelPrefabs/LevelsBB2/learnLevel/", "LevelPrefabs/LevelsBB2/");
        }
        else if (GameController.gameController.version == Vers.bigLevelsBB1)
        {
            levelPrefab = SpawnLevel(AsyncArrays.async.bigLearnLevelsBB1, AsyncArrays.async.bigLevelsBB1, "LevelPrefabs/LevelsBB2/learnLevel/", "LevelPrefabs/LevelsBB2/");
        }
        else if (GameController.gameController.version == Vers.revolution || GameController.gameController.version == Vers.highGravity)
        {
            levelPrefab = SpawnLevel(AsyncArrays.async.revolutionLearn, AsyncArrays.async.revolution, "LevelPrefabs/blocksbuster levels/");
        }
        else if (GameController.gameController.version == Vers.oldBase)
        {
            levelPrefab = SpawnLevel(AsyncArrays.async.oldLearn, AsyncArrays.async.oldBase, "LevelPrefabs/blocksbuster levelsOld/");
        }

        li = levelPrefab.GetComponent<LevelInfo>();
        Admins.ads.li = li;
        ObjectsCtrl.li = li;
        // On big levels, every collision detector in the scene is destroyed except those on coin
        // objects.
        if (li.bigLevel)
        {
            foreach (var d in FindObjectsOfType<ZALRODEX_DetectCollision>())
            {
                if (d.gameObject.tag != "coin")
                {
                    Destroy(d.gameObject);
                }
            }
        }

        // Non-bonus levels reset the material parameters, and bb2 then overrides them with the
        // level's cube material.
        if (!li.bonus)
        {
            Admins.ads.SetMaterialParametrs(true);
        }

        if (GameController.gameController.version == Vers.bb2 && !li.bonus)
        {
            Admins.ads.SetMaterialParametrs(li.cubesColor);
        }

        if (li.bonus)
        {
            GameObject.FindGameObjectWithTag("bonusLevel").GetComponent<Animation>().Play();
        }

        // On detonator levels, li is passed to the DetonatorControl on pointsParent before it is
        // asked to gather its points.
        if (li.detonate == Detonator.yes)
        {
            li.pointsParent.GetComponent<DetonatorControl>().li = li;
            li.pointsParent.GetComponent<DetonatorControl>().GetPoints();
        }

        for (int i = 0; i < polya.Length; i++)
        {
            polya[i].material = li.ringColor;
        }

        GameObject[] allBombs = GameObject.FindGameObjectsWithTag("Bomb");

        // When pulsing is on, each bomb gets a boomwave child and a Pulse component tied to the
        // shared sphere.
        if (FindObjectOfType<LevelInfo>().bombPulse)
        {
            foreach (GameObject b in allBombs)
            {
                Instantiate(boomwave, b.transform);
                b.AddComponent<Pulse>().bigSphere = sphere;
            }
        }

        FindObjectOfType<Magnite>().Init();

        GameObject power = GameObject.FindGameObjectWithTag("power");
        if (power != null)
        {
            power.AddComponent<Pulse>();
        }
        // Counted after the level prefab is instantiated, so its Player-tagged cubes are included.
        // maxBlock keeps this starting total for the percentage.
        count = GameObject.FindGameObjectsWithTag("Player").Length;
        maxBlock = count;
        // scale is never assigned, so it stays zero, and scaleX2 and sa are both zero as well.
        scaleX2 = scale * 1.5f;
        sa = scale;
        particlePos = new Vector3(0, -1, 0);

        if (GameController.gameController.version == Vers.bb2)
        {
            if (li.planeColor != null)
            {
                planeMR.material = li.planeColor;
            }

            if (li.holeColor != null)
            {
                pipeMR.material = li.holeColor;
            }
        }
        // Starts the decay loop for the rangeCube counter that OnTriggerEnter fills.
        StartCoroutine(Range());

        // Makes every rigidbody kinematic for big levels, bb2, android, or when the v preference
        // is 0, so physics does not move them.
        if (li.bigLevel || GameController.gameController.version == Vers.bb2 || PlayerPrefs.GetInt("v") == 0 || GameController.gameController.version == Vers.android)
        {
            foreach (var d in FindObjectsOfType<Rigidbody>())
            {
                d.isKinematic = true;
            }
        }

        // With v at 0 or on android, collision detectors not tagged coin are deactivated rather
        // than destroyed.
        if ((PlayerPrefs.GetInt("v") == 0 || GameController.gameController.version == Vers.android) )
        {
            ZALRODEX_DetectCollision[] allDC = FindObjectsOfType<ZALRODEX_DetectCollision>();

            for (int i = 0; i < allDC.Length; i++)
            {
                if (allDC[i].tag != "coin")
                {
                    allDC[i].gameObject.SetActive(false);
                }
            }
        }

        bombs = FindObjectsOfType<BoomBomb>();
    }

    /// <summary>
    /// Loads and instantiates the level for the saved progress, taking tutorial names from
    /// pathToLearn and regular names from pathToLevels. It first wraps level to 0 and saves that if
    /// level is past the last regular index. A tutorial is chosen while fakeLevel2 minus 1 is below
    /// studyCount, indexed by the same level value. With three tutorial levels, fakeLevel2 3 gives
    /// 2 &lt; 3 and a tutorial, while fakeLevel2 4 gives a regular level. It returns null when
    /// alllevels is empty and no tutorial applies.
    /// </summary>
    GameObject SpawnLevel(string[] learnLevels, string[] alllevels, string pathToLearn, string pathToLevels)
    {
        studyCount = learnLevels.Length;
        levels = alllevels.Length;
        GameObject levelPrefab = null;
        if (level > (levels - 1))
        {
            level = 0;
            PlayerPrefs.SetInt("level", 0);
        }
        if ((PlayerPrefs.GetInt("fakeLevel2") - 1) < studyCount)
        {
            levelPrefab = Instantiate(Resources.Load(pathToLearn + learnLevels[level]) as GameObject);
        }
        else if (level < levels)
        {
            levelPrefab = Instantiate(Resources.Load(pathToLevels + alllevels[level]) as GameObject);
        }

        return levelPrefab;
    }
    /// <summary>
    /// Works like the four-argument overload, except that tutorial and regular prefabs share the
    /// single folder pathToLevels.
    /// </summary>
    GameObject SpawnLevel(string[] learnLevels, string[] alllevels, string pathToLevels)
    {
        studyCount = learnLevels.Length;
        levels = alllevels.Length;
        GameObject levelPrefab = null;
        if (level > (levels - 1))
        {
            level = 0;
            PlayerPrefs.SetInt("level", 0);
        }
        if ((PlayerPrefs.GetInt("fakeLevel2") - 1) < studyCount)
        {
            levelPrefab = Instantiate(Resources.Load(pathToLevels + learnLevels[level]) as GameObject);
        }
        else if (level < levels)
        {
            levelPrefab = Instantiate(Resources.Load(pathToLevels + alllevels[level]) as GameObject);
        }

        return levelPrefab;
    }

    /// <summary>
    /// Adds one crystal, saves it at once, and plays the label's anim trigger, then applies the
    /// INFINITY rule for 5000 or more.
    /// </summary>
    public void CrystalPlus()
    {
        crystals++;
        PlayerPrefs.SetInt("crystals", crystals);
        crystalsTxt.text = crystals.ToString();
        crystalsTxt.gameObject.GetComponent<Animator>().SetTrigger("anim");

        if (crystals < 5000)
        {
            crystalsTxt.text = crystals.ToString();
        }
        else
        {
            crystalsTxt.text = "INFINITY";
        }
    }

    void Update()
    {
        // Rotates invRot by li.speed degrees about Y each frame. It then moves the floor body to
        // match through MoveRotation, so the motion goes through physics.
        if (li.rotation == Rotation.yes)
        {
            invRot.Rotate(new Vector3(0, li.speed, 0));
            planeFloor.MoveRotation(invRot.rotation);
        }

        // Only these two versions slide the floor. Mathf.PingPong bounces between 0 and li.range:
        // with moveSpeed 0.3 and range 0.3, the offset is 0.3 at 1 s and back to 0 at 2 s.
        if (GameController.gameController.version == Vers.bb1ControldAndLevels || GameController.gameController.version == Vers.bb1)
        {
            if (li.move == Move.vertical)
            {
                invRot.position = new Vector3(0, 0, Mathf.PingPong(Time.time * li.moveSpeed, li.range));
                planeFloor.MovePosition(invRot.position);
            }
            else if (li.move == Move.horizontal)
            {
                invRot.position = new Vector3(Mathf.PingPong(Time.time * li.moveSpeed, li.range), 0, 0);
                planeFloor.MovePosition(invRot.position);
            }
        }


        // Holding A clears every saved preference each frame, and holding M adds one crystal per
        // frame.
        if (Input.GetKey(KeyCode.A))
        {
            PlayerPrefs.DeleteAll();
        }

        if (Input.GetKey(KeyCode.M))
        {
            CrystalPlus();
        }

        // Eases the score label back from the enlarged size that CubeAdd sets, closing about 5
        // times deltaTime of the gap each frame.
        currentScore.transform.localScale = Vector3.Lerp(currentScore.transform.localScale, normalSize, Time.deltaTime * 5);
    }

    bool sc = true;


    Coroutine sCorutine;

    /// <summary>
    /// Clears sCorutine after 0.05 s.
    /// </summary>
    IEnumerator SoundCor()
    {
        yield return new WaitForSeconds(0.05f);
        sCorutine = null;
    }

    /// <summary>
    /// rangeCube is a leaky hit counter: each hit in OnTriggerEnter adds one, and Range removes one
    /// every 0.1 s. rangeModeActive latches once the threshold is crossed.
    /// </summary>
    int rangeCube;
    bool rangeModeActive;

    /// <summary>
    /// The loop, and with it the decay, ends once magnet mode is switched on. The flag is checked
    /// only after each 0.1 s wait.
    /// </summary>
    IEnumerator Range()
    {
        while (!rangeModeActive)
        {
            if (rangeCube > 0)
            {
                rangeCube--;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Sets each cached bomb's radius from the level settings before detonating it, so all bombs
    /// use the same radius.
    /// </summary>
    public void BombBang()
    {
        for (int i = 0; i < bombs.Length; i++)
        {
            bombs[i].radius = li.radiusOfBoom;
            bombs[i].Boom();
        }
    }

    /// <summary>
    /// Keys count toward the chest in every version, while every other tag is ignored in the
    /// bb1Closed version.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "key")
        {
            GameObject.FindObjectOfType<ChestSystem>().PlusKey();
        }

        if (GameController.gameController.version != Vers.bb1Closed)
        {
            if (other.tag == "power")
            {
                BombBang();
            }

            if (other.tag == "Player" || other.tag == "coin" || other.tag == "Bomb" || other.tag == "bomb" || other.tag == "power")
            {
                rangeCube++;
                // More than 34 hits that outpace the decay in Range turn on the magnet power mode.
                if (rangeCube > 34 && !rangeModeActive)
                {
                    FindObjectOfType<Magnite>().RangeActive = true;
                    rangeModeActive = true;
                }
                if (GameController.gameController.version != Vers.bb1Closed)
                {
                    // Bursts are parented to this object, so a Player cube only spawns one while
                    // this object has fewer than 6 children, while coins, bombs and power objects
                    // spawn one regardless, except in bb2. Each burst takes the material of the
                    // hit object, or of its first child for power objects.
                    if (transform.childCount < 6 || other.tag == "coin" || other.tag == "Bomb" || other.tag == "bomb" || other.tag == "power")
                    {

                        if (GameController.gameController.version != Vers.bb2)
                        {
                            ParticleSystem particlesForBlock = Instantiate(ps, transform);
                            if (other.tag != "power")
                            {
                                particlesForBlock.GetComponent<ParticleSystemRenderer>().material = other.GetComponent<MeshRenderer>().material;

                            }
                            else
                            {
                                particlesForBlock.GetComponent<ParticleSystemRenderer>().material = other.transform.GetChild(0).GetComponent<MeshRenderer>().material;

                            }
                            particlesForBlock.transform.localPosition = particlePos;
                        }
                    }
                }
            }

            if (other.tag == "coin")
            {
                CrystalPlus();
                stolbPs.Play();
            }

            // A bomb starts the loss only once. oneShake, a visible next screen or a loss already
            // in progress blocks any repeat.
            if (other.tag == "Bomb" || other.tag == "bomb")
            {
                if (!Admins.ads.nextUI.activeSelf && !Admins.ads.lose && !oneShake)
                {
                    if (Admins.ads.vibro)
                    {
                        TapticManager.Notification(NotificationFeedback.Error);
                    }

                    Rewive rew = FindObjectOfType<Rewive>();

                    // If no rewarded video is ready, the lose screen comes after 0.7 s. Otherwise
                    // ADPMS offers the revive ad after the same delay.
                    if (!AdsManager.instance.IsVideoReady())
                    {
                        StartCoroutine(PMS(0.7f, other.gameObject));
                    }
                    else
                    {
                        StartCoroutine(ADPMS(rew));
                    }

                    CameraShaker.Instance.ShakeOnce(3f, 2f, 0.1f, 1f);

                    oneShake = true;
                }
            }
        }
    }

    /// <summary>
    /// Marks the run as lost, then offers a revive through the ad only if no next or lose screen is
    /// showing and the level is not won.
    /// </summary>
    IEnumerator ADPMS(Rewive rew)
    {
        yield return new WaitForSeconds(0.7f);

        Admins.ads.lose = true;

        if (!Admins.ads.nextUI.activeSelf && !Admins.ads.loseUI.activeSelf && !Admins.ads.win)
        {
            rew.ShowAd();
        }
    }

    public void PMSStarter(GameObject bomb)
    {
        StartCoroutine(PMS(0, bomb));
    }

    /// <summary>
    /// PMS destroys its bomb argument after a second, so this overload passes a fresh empty
    /// GameObject to be destroyed instead.
    /// </summary>
    public void PMSStarter()
    {
        StartCoroutine(PMS(0, new GameObject()));
    }

    private bool oneShake;

    /// <summary>
    /// Shows the loss after time seconds. It records the best score and clears the saved score, so
    /// the next run starts at zero. The lose screen and menu appear only if no next or lose screen
    /// is up and the level is not won.
    /// </summary>
    IEnumerator PMS(float time, GameObject bomb)
    {
        yield return new WaitForSeconds(time);

        Admins.ads.lose = true;

        if (PlayerPrefs.GetFloat("bestScore") < score)
        {
            PlayerPrefs.SetFloat("bestScore", score);
        }

        loseBest.text = "Best: " + PlayerPrefs.GetFloat("bestScore");

        loseScore.text = score.ToString();

        // If maxBlock is 0, this gives NaN. If nothing was cleared, the label reads "CLEANED: 0%".
        loseCleared.text = "CLEANED: " + ((currentBlock / maxBlock) * 100).ToString("0.##") + "%";
        PlayerPrefs.SetFloat("score", 0);

        if (!Admins.ads.nextUI.activeSelf && !Admins.ads.loseUI.activeSelf && !Admins.ads.win)
        {
            VoodooSauce.ShowCrossPromo();
            // countlose runs from 1 to 5, then wraps to 0 on the sixth loss.
            countlose++;
            if (countlose > 5)
                countlose = 0;
            Admins.ads.StartUISEt(false);
            Admins.ads.loseUI.SetActive(true);

            canvasAnimator.SetTrigger("menu");

            Admins.ads.ResetMenu();
        }
        yield return new WaitForSeconds(1f);
        Destroy(bomb);
    }
        
    /// <summary>
    /// Every call adds 10 points and enlarges the label, but the haptic tap and SpawnOne happen at
    /// most once per 0.05 s, while cor is set.
    /// </summary>
    public void CubeAdd()
    {        
        PerfectManager.manager.AddPerfect();

        score += 10;

        currentScore.transform.localScale = x2Size;

        currentScore.text = score.ToString();
        if (cor == null)
        {
            if (Admins.ads.vibro)
            {
                TapticManager.Impact(ImpactFeedback.Light);
            }
            Admins.ads.SpawnOne();

            cor = StartCoroutine(ScaleCh());
        }
    }
    
    /// <summary>
    /// Player cubes score when they leave the trigger, not when they enter it.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "transBall")
        {
            TapticManager.Impact(ImpactFeedback.Light);
        }

        if (other.tag == "Player")
        {
            if (GameController.gameController.version != Vers.bb1Closed)
            {
                CubeAdd();
                currentBlock = currentBlock + 1;
                count = count - 1;
                revCount++;
                // Objects on layer 15 stay active after scoring.
                if (other.gameObject.layer != 15)
                {
                    other.gameObject.SetActive(false);
                }
                // Winning needs count below 1 and no loss in progress.
                if (count < 1 && !Admins.ads.loseUI.activeSelf && !Admins.ads.lose)
                {
                    WinStart();
                }
            }
        }
    }

    /// <summary>
    /// The regular level preloaded after this one: the first after the last tutorial level
    /// (RestartNext sets level 0 there), else the one after level.
    /// </summary>
    int NextLevel => PlayerPrefs.GetInt("fakeLevel2") == studyCount ? 0 : level + 1;

    /// <summary>
    /// Marks the win, then preloads the next level beside this one unless the saved level plus one
    /// is a multiple of 9 or the level sets nextSetting. Saved level 8 gives 9 % 9 = 0, so nothing
    /// is preloaded, except in revolution and android without nextSetting. bb2 never preloads here.
    /// Win runs in every case.
    /// </summary>
    public void WinStart()
    {
        Admins.ads.win = true;
        endPs.Play();


        if (((PlayerPrefs.GetInt("level") + 1) % 9 != 0) || (GameController.gameController.version == Vers.revolution && !li.nextSetting) || (GameController.gameController.version == Vers.android && !li.nextSetting))
        {
            if(GameController.gameController.version != Vers.bb2 && !li.nextSetting)
            {
                GameObject levelPrefab = null;
                if (GameController.gameController.version == Vers.android)
                {
                    // Here levels is the array length minus 1, so the wrap keeps level at most
                    // length minus 2, and level + 1 stays a valid index. With 10 regular levels,
                    // level 8 is kept and level 9 wraps to 0.
                    levels = AsyncArrays.async.levelsBB1.Length - 1;
                    studyCount = AsyncArrays.async.learnLevelsBB1.Length;
                    if (level > (levels - 1))
                    {
                        level = 0;
                        PlayerPrefs.SetInt("level", 0);
                    }
                    // Unlike SpawnLevel, this tutorial test uses fakeLevel2 without subtracting 1
                    // and loads the entry after level. With three tutorial levels, fakeLevel2 2
                    // loads learnLevelsBB1[level + 1], while fakeLevel2 3 moves to the regular
                    // array through NextLevel.
                    if (PlayerPrefs.GetInt("fakeLevel2") < studyCount)
                    {
                        levelPrefab = Instantiate(Resources.Load("LevelPrefabs/android/" + AsyncArrays.async.learnLevelsBB1[level+1]) as GameObject);
                    }
                    else if (level < levels)
                    {
                        levelPrefab = Instantiate(Resources.Load("LevelPrefabs/android/" + AsyncArrays.async.levelsBB1[NextLevel]) as GameObject);
                    }
                }
                else if (GameController.gameController.version == Vers.bb1ControldAndLevels || GameController.gameController.version == Vers.ochoDefault || GameController.gameController.version == Vers.zentetraTransition)
                {
                    studyCount = AsyncArrays.async.bigLearnBase.Length;
                    levels = AsyncArrays.async.bigLevelsBase.Length - 1;
                    if (level > (levels - 1))
                    {
                        level = 0;
                        PlayerPrefs.SetInt("level", 0);
                    }
                    if (PlayerPrefs.GetInt("fakeLevel2") < studyCount)
                    {
                        levelPrefab = Instantiate(Resources.Load("LevelPrefabs/LevelsBB2/learnLevel/" + AsyncArrays.async.bigLearnBase[level + 1]) as GameObject);
                    }
                    else if (level < levels)
                    {
                        levelPrefab = Instantiate(Resources.Load("LevelPrefabs/LevelsBB2/" + AsyncArrays.async.bigLevelsBase[NextLevel]) as GameObject);
                    }
                }
                else if (GameController.gameController.version == Vers.bb1Big)
                {
                    // bb1Big has no wrap and loads BigLevels[level + 1] in both branches.
                    studyCount = AsyncArrays.async.BigLevels.Length;
                    levels = AsyncArrays.async.BigLevels.Length - 1;
                    if ((PlayerPrefs.GetInt("fakeLevel2") - 1) < studyCount)
                    {
                        levelPrefab = Instantiate(Resources.Load("LevelPrefabs/LevelsBB2/" + AsyncArrays.async.BigLevels[level + 1]) as GameObject);
                    }
                    else if (level < levels)
                    {
                        levelPrefab = Instantiate(Resources.Load("LevelPrefabs/LevelsBB2/" + AsyncArrays.async.BigLevels[level + 1]) as GameObject);
                    }
                }
                else if (GameController.gameController.version == Vers.bigLevelsBB1)
                {
                    studyCount = AsyncArrays.async.bigLearnLevelsBB1.Length;
                    levels = AsyncArrays.async.bigLevelsBB1.Length - 1;
                    if (level > (levels - 1))
                    {
                        level = 0;
                        PlayerPrefs.SetInt("level", 0);
                    }
                    if (PlayerPrefs.GetInt("fakeLevel2") < studyCount)
                    {
                        levelPrefab = Instantiate(Resources.Load("LevelPrefabs/LevelsBB2/learnLevel/" + AsyncArrays.async.bigLearnLevelsBB1[level + 1]) as GameObject);
                    }
                    else if (level < levels)
                    {
                        levelPrefab = Instantiate(Resources.Load("LevelPrefabs/LevelsBB2/" + AsyncArrays.async.bigLevelsBB1[NextLevel]) as GameObject);
                    }
                }
                else if (GameController.gameController.version == Vers.revolution || GameController.gameController.version == Vers.highGravity)
                {
                    studyCount = AsyncArrays.async.revolutionLearn.Length;
                    levels = AsyncArrays.async.revolution.Length - 1;
                    if (level > (levels - 1))
                    {
                        level = 0;
                        PlayerPrefs.SetInt("level", 0);
                    }
                    if (PlayerPrefs.GetInt("fakeLevel2") < studyCount)
                    {
                        levelPrefab = Instantiate(Resources.Load("LevelPrefabs/blocksbuster levels/" + AsyncArrays.async.revolutionLearn[level+1]) as GameObject);
                    }
                    else if (level < levels)
                    {
                        levelPrefab = Instantiate(Resources.Load("LevelPrefabs/blocksbuster levels/" + AsyncArrays.async.revolution[NextLevel]) as GameObject);
                    }
                }
                else if (GameController.gameController.version == Vers.oldBase)
                {
                    studyCount = AsyncArrays.async.oldLearn.Length;
                    levels = AsyncArrays.async.oldBase.Length - 1;
                    if (level > (levels - 1))
                    {
                        level = 0;
                        PlayerPrefs.SetInt("level", 0);
                    }
                    if (PlayerPrefs.GetInt("fakeLevel2") < studyCount)
                    {
                        levelPrefab = Instantiate(Resources.Load("LevelPrefabs/blocksbuster levelsOld/" + AsyncArrays.async.oldLearn[level + 1]) as GameObject);
                    }
                    else if (level < levels)
                    {
                        levelPrefab = Instantiate(Resources.Load("LevelPrefabs/blocksbuster levelsOld/" + AsyncArrays.async.oldBase[NextLevel]) as GameObject);
                    }
                }
                // The next level is placed one planeSpacing (measured between plane1 and plane2 in
                // Start) further along, where the camera animation moves to.
                levelPrefab.transform.position = new Vector3(levelPrefab.transform.position.x, levelPrefab.transform.position.y, levelPrefab.transform.position.z + planeSpacing);

                // The preloaded level's particle systems are stopped. Every rigidbody in the
                // scene, the new level's included, is made kinematic so nothing moves during the
                // transition.
                foreach (var d in levelPrefab.GetComponentsInChildren<ParticleSystem>())
                {
                    d.Stop();
                }

                if (!levelPrefab.GetComponent<LevelInfo>().bonus)
                {
                    Admins.ads.SetMaterialParametrs(false);
                }

                foreach (var d in FindObjectsOfType<Rigidbody>())
                {
                    d.isKinematic = true;
                }
            }
        }        

        StartCoroutine(Win());
    }

    /// <summary>
    /// Starts the move to the next level according to version. bb2 restarts through RestartNext.
    /// Most other versions play the camera animation with an interstitial when the multiple-of-9
    /// test from WinStart passes, and call RestartNext2 otherwise. Revolution and android decide by
    /// nextSetting instead. zentetraTransition sets the transition flag, or restarts on non-bonus
    /// levels.
    /// </summary>
    public void StartAnim()
    {
        if (GameController.gameController.version == Vers.bb2)
        {
            Admins.ads.RestartNext();
        }
        else if (GameController.gameController.version != Vers.zentetraTransition && GameController.gameController.version != Vers.revolution && GameController.gameController.version != Vers.android)
        {
            if ((PlayerPrefs.GetInt("level") + 1) % 9 != 0)
            {
                moveCamPar = true;
                camAnimator.SetTrigger("play");
                AdsManager.instance.ShowInterstitial();
                Admins.ads.nextUI.SetActive(false);
            }
            else
            {
                Admins.ads.RestartNext2();
            }

            VoodooSauce.HideCrossPromo();
        }
        if((GameController.gameController.version == Vers.revolution || GameController.gameController.version == Vers.android) && li.nextSetting)
        {            
            Admins.ads.RestartNext2();
        }
        else if (GameController.gameController.version == Vers.revolution || GameController.gameController.version == Vers.android)
        {
            moveCamPar = true;
            camAnimator.SetTrigger("play");
            AdsManager.instance.ShowInterstitial();
            Admins.ads.nextUI.SetActive(false);
        }

        if (GameController.gameController.version == Vers.zentetraTransition && (PlayerPrefs.GetInt("level") + 1) % 9 != 0)
        {
            Admins.ads.transition = true;
            Admins.ads.nextUI.SetActive(false);
        }
        else if (GameController.gameController.version == Vers.zentetraTransition && !li.bonus)
        {
            Admins.ads.RestartNext2();
        }
    }


    /// <summary>
    /// After a 1 s pause, shows the win: confetti, the best score, and the score saved for the next
    /// level. With the v preference at 2, bonus levels get the wheel of fortune; otherwise the
    /// level's wheelOfFortune flag decides.
    /// </summary>
    IEnumerator Win()
    {
        yield return new WaitForSeconds(1f);

        endKonfeti.Play();

        if (Admins.ads.vibro)
        {
            TapticManager.Notification(NotificationFeedback.Success);
        }

        numlevel.text = "Level " + PlayerPrefs.GetInt("fakeLevel2");

        if (PlayerPrefs.GetFloat("bestScore") < score)
        {
            PlayerPrefs.SetFloat("bestScore", score);
        }

        bestScore.text = "Best: " + PlayerPrefs.GetFloat("bestScore");

        scoreTxt.text = score.ToString();

        PlayerPrefs.SetFloat("score", score);

        countlose = 0;
        VoodooSauce.ShowCrossPromo();
        if (PlayerPrefs.GetInt("v") == 2)
        {
            if (li.bonus)
            {
                Admins.ads.fortune.SetActive(true);
            }
            else
            {
                Admins.ads.nextUI.SetActive(true);
            }
        }
        else
        {
            if (li.wheelOfFortune)
            {
                Admins.ads.fortune.SetActive(true);
            }
            else
            {
                Admins.ads.nextUI.SetActive(true);
            }

        }
    }

    /// <summary>
    /// Clears cor after 0.05 s, which allows CubeAdd's next haptic tap and SpawnOne.
    /// </summary>
    IEnumerator ScaleCh()
    {
        yield return new WaitForSeconds(0.05f);
        cor = null;
    }
}
