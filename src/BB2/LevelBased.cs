/*
 * Runs one level: it picks and instantiates a level prefab from saved progress, applies its
 * colours, movement and special objects, then reacts to objects passing through its trigger.
 * Objects entering the trigger spawn particles and feed a burst counter that can switch Magnite
 * into range mode. Player objects leaving it score points and count down toward a win. PlayerPrefs
 * carry level, score, best score and crystals between scenes. Flags on Admins.ads are checked by
 * Dead, PMS, Win and the trigger handlers so that only one end screen appears.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System;
namespace BB2 {
    public class LevelBased : MonoBehaviour {
        public MeshRenderer[] polya;
        public Transform plane1;
        public Transform plane2;
        /// <summary>
        /// Static, so it survives scene loads; PMS cycles it 1 through 5 and back to 0, and Win
        /// resets it.
        /// </summary>
        public static int countlose;
        public GameObject sphere;
        public Text levelStart;
        public Text scoreStart;
        public Animator camAnimator;
        public Animator canvasAnimator;
        public GameObject camParPar;
        public GameObject boomwave;
        public GameObject standardHole;
        public GameObject unitaz;
        public GameObject pointForPar;
        public ParticleSystem stolbPs;
        public ParticleSystem endPs;
        public Image sl;
        public Text numlevel;
        public Text scoreTxt;
        public Text currentScore;
        public Text crystalsTxt;
        public Text bestScore;
        public Text loseScore;
        public Text loseBest;
        public Text loseCleared;
        float score = 0;
        private Vector3 normalSize;
        private Vector3 x2Size;
        [HideInInspector]
        public float currentBlock = 0;
        [HideInInspector]
        public float maxBlock = 0;
        private int crystals;
        public static int studyCount;
        /// <summary>
        /// Player objects still to clear; when OnTriggerExit takes it below 1, Win starts.
        /// </summary>
        private int count = 0;
        public int revCount = 0;

        public GameObject[] levelPrefabs;
        public GameObject[] studyLevels;
        [SerializeField]
        public static int level;
        [SerializeField]
        public static int levels;
        public Transform invRot;
        public Rigidbody planeFloor;
        private Vector3 scale;
        private Vector3 scaleX2;
        private Vector3 sa;
        private Vector3 particlePos;
        private Coroutine cor;
        public Material particles;
        private LevelInfo li;
        public ParticleSystem ps;
        private BoomBomb[] bombs;
        private MeshFilter mf;
        bool moveCamPar;
        bool sc = true;
        private float planeSpacing;
        private Coroutine sCorutine;
        /// <summary>
        /// Recent-hit counter: raised by each entering object, lowered every 0.02 s by Range.
        /// </summary>
        private int rangeCube;
        bool rangeModeActive;
        /// <summary>
        /// On a first run the level index starts at 0 and the displayed level number at 1.
        /// </summary>
        void Awake() {
            if (!PlayerPrefs.HasKey("scene")) {
                PlayerPrefs.SetInt("scene", 0);
            }
            if (!PlayerPrefs.HasKey("level")) {
                PlayerPrefs.SetInt("level", 0);
                PlayerPrefs.SetInt("fakelevel", 1);
            }
        }
        // Start is called before the first frame update
        void Start() {
            planeSpacing = Vector3.Distance(plane1.position, plane2.position);
            studyCount = studyLevels.Length;
            if (!PlayerPrefs.HasKey("crystals")) {
                PlayerPrefs.SetInt("crystals", 0);
            }
            crystals = PlayerPrefs.GetInt("crystals");
            crystalsTxt.text = crystals.ToString();
            // Score carried over from the previous level; Win saves it and PMS zeroes it.
            score = PlayerPrefs.GetFloat("score");
            currentScore.text = score.ToString();
            scoreStart.text = PlayerPrefs.GetFloat("bestScore").ToString();
            normalSize = currentScore.transform.localScale;
            // The score text pops to 1.4 times its size on each point, and Update eases it back.
            x2Size = normalSize * 1.4f;
            levelStart.text = "Level " + PlayerPrefs.GetInt("fakelevel").ToString();
            level = PlayerPrefs.GetInt("level");
            // Highest valid index into levelPrefabs, not the count.
            levels = levelPrefabs.Length - 1;
            // The hole type is read from levelPrefabs[level], whichever prefab list is
            // instantiated below.
            if (levelPrefabs[level].GetComponent<LevelInfo>().hole == Hole.standard) {
                unitaz.SetActive(false);
                standardHole.SetActive(true);
            }
            else if (levelPrefabs[level].GetComponent<LevelInfo>().hole == Hole.unitaz) {
                unitaz.SetActive(true);
                standardHole.SetActive(false);
            }
            GameObject levelPrefab = null;
            // Study levels are used while stored fakeLevel2 minus one is below their count; with 3
            // study levels, values up to 3 pick studyLevels[level], and an absent key reads 0 and
            // picks one too.
            if (PlayerPrefs.GetInt("fakeLevel2") - 1 < studyLevels.Length) {
                levelPrefab = Instantiate(studyLevels[level]);
            }
            else if (level < levelPrefabs.Length) {
                levelPrefab = Instantiate(levelPrefabs[level]);
            }
            // levelPrefab stays null if neither branch ran, and this line would then fail.
            li = levelPrefab.GetComponent<LevelInfo>();
            // Every ring renderer takes the level's ring material.
            for (int i = 0; i < polya.Length; i++) {
                polya[i].material = li.ringColor;
            }
            if (!li.bonus) {
                Admins.ads.SetMaterialParametrs(li.cubesColor);
            }
            else {
                GameObject.FindGameObjectWithTag("bonusLevel").GetComponent<Animation>().Play();
            }
            // DetonatorControl.GetPoints reads pointsParent and rb from li, so li has to be
            // assigned first.
            if (li.detonate == Detonator.yes) {
                li.pointsParent.GetComponent<DetonatorControl>().li = li;
                li.pointsParent.GetComponent<DetonatorControl>().GetPoints();
            }
            // Counted after instantiation, so it covers the new level's blocks and becomes both
            // the countdown and maxBlock.
            count = GameObject.FindGameObjectsWithTag("Player").Length;
            GameObject[] bomb = GameObject.FindGameObjectsWithTag("Bomb");

            // bombPulse is read from a LevelInfo found in the scene rather than from li.
            if (FindObjectOfType<LevelInfo>().bombPulse) {
                for (int i = 0; i < bomb.Length; i++) {
                    // Each bomb gets a shock-wave child and a Pulse component wired to the shared
                    // sphere.
                    Instantiate(boomwave, bomb[i].transform);
                    bomb[i].AddComponent<Pulse>().bigSphere = sphere;
                }
            }
            // Init registers the Player and Bomb objects present now, so it has to run after the
            // level exists, and only once.
            FindObjectOfType<Magnite>().Init();

            GameObject power = GameObject.FindGameObjectWithTag("power");
            if (power != null) {
                power.AddComponent<Pulse>();
            }
            maxBlock = count;
            scaleX2 = scale * 1.5f;
            sa = scale;
            // Particles spawned in OnTriggerEnter sit one unit below this object in its local
            // space.
            particlePos = new Vector3(0, -1, 0);
            StartCoroutine(Range());
            // Cached once; OnTriggerEnter detonates these when a power object arrives.
            bombs = FindObjectsOfType<BoomBomb>();
        }

        public void CrystalPlus() {
            crystals += 1;
            // Each crystal is saved at once, so the total survives leaving mid-level.
            PlayerPrefs.SetInt("crystals", crystals);
            crystalsTxt.text = crystals.ToString();
            crystalsTxt.gameObject.GetComponent<Animator>().SetTrigger("anim");
        }

        // Update is called once per frame
        void Update() {
            // Rotation adds li.speed degrees around Y per frame; MoveRotation makes the physics
            // floor follow invRot.
            if(li.rotation == Rotation.yes) {
                invRot.Rotate(new Vector3(0, li.speed, 0));
                planeFloor.MoveRotation(invRot.rotation);
            }
            if (li.move == Move.vertical) {
                // PingPong sweeps between 0 and li.range; with moveSpeed 0.3 and range 0.3 the
                // floor reaches 0.3 after one second and is back at 0 after two.
                invRot.position = new Vector3(0, 0, Mathf.PingPong(Time.time * li.moveSpeed, li.range));
                planeFloor.MovePosition(invRot.position);
            }else if(li.move == Move.horizontal) {
                invRot.position = new Vector3(Mathf.PingPong(Time.time * li.moveSpeed, li.range),0,0);
                planeFloor.MovePosition(invRot.position);
            }
            // Holding A wipes every saved key, and holding M adds one crystal per frame.
            if (Input.GetKey(KeyCode.A)) {
                PlayerPrefs.DeleteAll();
            }
            if (Input.GetKey(KeyCode.M)) {
                CrystalPlus();
            }
            currentScore.transform.localScale = Vector3.Lerp(currentScore.transform.localScale, normalSize, Time.deltaTime * 5);
        }

        IEnumerator SoundCor() {
            yield return new WaitForSeconds(0.05f);
            sCorutine = null;
        }
        IEnumerator Range() {
            // Ticking every 0.02 s, the counter can fall by up to 50 per second, so only a dense
            // burst of entries pushes it past 34. The loop ends once range mode is on, and nothing
            // in this class resets rangeModeActive.
            while (!rangeModeActive) {
                if(rangeCube > 0) {
                    rangeCube--;
                }
                yield return new WaitForSeconds(0.02f);
            }
        }
        private void OnTriggerEnter(Collider other) {
            // A power object detonates every cached bomb, using the level's blast radius.
            if(other.tag == "power") {
                foreach(BoomBomb bomb in bombs) {
                    bomb.radius = li.radiusOfBoom;
                    bomb.Boom();
                }
            }
            if (other.tag == "Player" || other.tag == "coin" || other.tag == "Bomb" || other.tag == "power") {
                rangeCube++;
                // More than 34 recent entries switch Magnite into range mode, at most once per
                // level.
                if (rangeCube > 34 && !rangeModeActive) {
                    FindObjectOfType<Magnite>().RangeActive = true;
                    rangeModeActive = true;
                }
                // Player blocks spawn particles only while this object has fewer than six
                // children; coins, bombs and power objects always do.
                if (transform.childCount < 6 || other.tag == "coin" ||
                    other.tag == "Bomb" || other.tag == "power") {
                    ParticleSystem particlesForBlock = Instantiate(ps, transform);
                    // Particles take the material of the touched object, or of its first child for
                    // power objects.
                    if (other.tag != "power") {
                        particlesForBlock.GetComponent<ParticleSystemRenderer>().material = other.GetComponent<MeshRenderer>().material;
                    }
                    else {
                        particlesForBlock.GetComponent<ParticleSystemRenderer>().material =
                            other.transform.GetChild(0).GetComponent<MeshRenderer>().material;
                    }
                    particlesForBlock.transform.localPosition = particlePos;
                }
            }
            if (other.tag == "coin") {
                CrystalPlus();
                stolbPs.Play();
            }
            // A bomb kills only while the next-level UI is hidden, so bombs arriving after the win
            // screen do nothing.
            if(other.tag == "Bomb" && !Admins.ads.nextUI.activeSelf) {
                Dead();
            }
        }
        public void Dead() {
            // The lose flag makes Dead act once even if several bombs arrive.
            if (!Admins.ads.lose) {
                Admins.ads.lose = true;
                StartCoroutine(PMS());
                CameraShaker.Instance.ShakeOnce(3, 2, 0.1f, 1);
            }
        }
        IEnumerator PMS() {
            if (Admins.ads.vibro) {
                TapticManager.Notification(NotificationFeedback.Error);
            }
            yield return new WaitForSeconds(0.7f);
            if (PlayerPrefs.GetFloat("bestScore") < score) {
                PlayerPrefs.SetFloat("bestScore", score);
            }
            loseBest.text = "Best: " + PlayerPrefs.GetFloat("bestScore");
            loseScore.text = score.ToString();
            // Cleared percent is currentBlock / maxBlock * 100, with up to two decimals; 30 of 40
            // blocks gives 75%.
            loseCleared.text = "CLEARED: " + ((currentBlock / maxBlock * 100)).ToString("0.##")+"%";
            // A loss drops the carried score, so the next attempt starts from 0.
            PlayerPrefs.SetFloat("score", 0);
            // The lose screen is skipped if a win or another end screen started during the 0.7 s
            // wait.
            if (!Admins.ads.nextUI.activeSelf && !Admins.ads.loseUI.activeSelf && !Admins.ads.win) {
                countlose++;
                // Over successive losses countlose runs 1, 2, 3, 4, 5, then 0 on the sixth.
                if (countlose > 5) {
                    countlose = 0;
                }
                Admins.ads.StartUISEt(false);
                Admins.ads.loseUI.SetActive(true);
                canvasAnimator.SetTrigger("menu");
                Admins.ads.ResetMenu();
            }
        }
        private void OnTriggerExit(Collider other) {
            // A block counts only when it leaves the trigger, after passing through.
            if (other.tag == "Player") {
                PerfectManager.manager.AddPerfect();
                score += 10;
                currentScore.transform.localScale = x2Size;
                currentScore.text = score.ToString();
                currentBlock++;
                count--;
                revCount++;

                // Haptics and SpawnOne fire at most once per 0.1 s, since ScaleCh clears cor to
                // reopen the gate; score still counts every block.
                if (cor == null) {
                    if (Admins.ads.vibro) {
                        TapticManager.Impact(ImpactFeedback.Light);
                    }
                    Admins.ads.SpawnOne();
                    cor = StartCoroutine(ScaleCh());
                }

                // Objects on layer 15 stay active after scoring; all others are hidden.
                if (other.gameObject.layer != 15) {
                    other.gameObject.SetActive(false);
                }
                // The win starts once every counted block has left, unless the lose screen is
                // already up.
                if (count < 1 && !Admins.ads.loseUI.activeSelf) {
                    endPs.Play();
                    StartCoroutine(Win());
                }
            }
        }

        public void StartAnim() {
            Admins.ads.RestartNext();
        }
        IEnumerator Win() {
            // win is set before the 1 s wait, so a bomb arriving meanwhile reaches PMS with win
            // already true and no lose screen appears.
            Admins.ads.win = true;
            yield return new WaitForSeconds(1.0f);
            if (Admins.ads.vibro) {
                TapticManager.Notification(NotificationFeedback.Success);
            }
            numlevel.text = "Level " + PlayerPrefs.GetInt("fakelevel").ToString();
            if (PlayerPrefs.GetFloat("bestScore") < score) {
                PlayerPrefs.SetFloat("bestScore", score);
            }
            bestScore.text = "Best: " + PlayerPrefs.GetFloat("bestScore");
            scoreTxt.text = score.ToString();
            // Saving the score carries it into the next level, where Start reads it back.
            PlayerPrefs.SetFloat("score", score);
            countlose = 0;
            Admins.ads.nextUI.SetActive(true);
        }
        IEnumerator ScaleCh() {
            yield return new WaitForSeconds(0.1f);
            cor = null;
        }   
    }
}
