/*
 * Acts as the scene's central controller: Awake publishes the instance through the static ads
 * field, Start restores progress from PlayerPrefs and decides whether to show the start UI or go
 * straight to the game, and the Restart methods reload the active scene. Static fields (isMenu,
 * arr, and LevelBased.level) outlive those reloads, so they carry the restart mode and level state
 * into the next Start. RestartNext advances the level counters and stores a scene index in
 * PlayerPrefs before reloading. The remaining methods toggle menu objects, step a three-page
 * selector, swap materials on Player-tagged objects and spawn floating score text.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


namespace BB2 {
    public class Admins : MonoBehaviour {


        [Header("ColorBlock Settings")]
        public Material[] blocksMaterial;
        public Material bombTransparent;
        public Material detorMaterial;
        public Color diffuseMaterialColor;
        public Color semishadowMaterialColor;
        public Color specularMaterialColor;
        public Color diffuseMaterialColor2;
        public Color semishadowMaterialColor2;
        public Color specularMaterialColor2;
        public Color diffuseMaterialColor3;
        public Color semishadowMaterialColor3;
        public Color specularMaterialColor3;
        [Header("other")]
        public GameObject plusScore;
        [Header("other")]
        public GameObject canvas;
        [HideInInspector]
        public Color colorForText;

        public GameObject startUI;
        public GameObject bg;

        public Transform pages;
        public Transform firstPage;
        public Transform secondPage;
        public Transform thirdPage;

        public GameObject menu;
        public GameObject game;
        Transform posPage;

        /// <summary>
        /// One-based page index, kept between 1 and 3 by PageRight and PageLeft.
        /// </summary>
        int page = 1;

        public GameObject rightArrow;
        public GameObject leftArrow;
        /// <summary>
        /// Static handle to the instance; each Awake overwrites it, so the most recently awakened
        /// Admins wins.
        /// </summary>
        public static Admins ads;
        public bool lose = false;
        public bool win = false;
        public bool move = false;
        public GameObject loseUI;
        public GameObject nextUI;
        public bool sound;
        public bool vibro;
        public bool detonatorRun;

        public float shininess = 1.0f;
        public float ambient = 1f;
        public float global = 1.0f;

        public ShopSystem ss;

        /// <summary>
        /// Either 0 or 1, taken from whether the "plusScene" key exists, and added to the scene
        /// index computed in RestartNext.
        /// </summary>
        int plusScene;

        /// <summary>
        /// Static, so it survives scene reloads; every restart path except Restart clears it, as
        /// does reaching a level that is a multiple of 9.
        /// </summary>
        public static int[] arr = null;
        public AudioSource asource;

        void Awake() {

            ads = this;

        }

        void Start() {
            if (!PlayerPrefs.HasKey("fakeLevel2"))
            {
                PlayerPrefs.SetInt("fakeLevel2", 1);
            }

            ss.CheckToBuy();
            // Only the key's presence is checked, not its stored value.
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
            // isMenu is false after RestartLose or RestartNext, so the reloaded scene skips the
            // menu and enters gameplay directly.
            if (isMenu == false) {

                SetMenu();

                return;
            }

            StartUISEt(true); 
        }

        /// <summary>
        /// Static fields are not reset by SceneManager.LoadScene, which lets this flag pass the
        /// restart mode to the next Start.
        /// </summary>
        private static bool isMenu = true;

        public void SpawnOne() {

            GameObject prefabScore = Instantiate(plusScore, canvas.transform);
            prefabScore.GetComponentInChildren<Text>().color = colorForText;
            // The integer overload of Random.Range excludes the upper bound, so the offset is a
            // whole number from -20 to 19.
            float x = Random.Range(-20, 20);
            prefabScore.transform.position = new Vector2(prefabScore.transform.position.x + x, prefabScore.transform.position.y);
           

        }

        void Update() { 

            if (Input.GetKeyDown(KeyCode.P)) {
                SpawnOne();
            }

            if (Input.GetKeyDown(KeyCode.C))
            {
                SceneManager.LoadScene(0);
            }           
          
            if (Input.GetKeyDown(KeyCode.L))
            {
                asource.Play();
            }           
          
            // Runs the same next-level flow as a completed level, then also clears arr.
            if (Input.GetKeyDown(KeyCode.Space))
            {
                RestartNext();
                arr = null;
            }


            if (Input.GetKeyDown(KeyCode.I)) {
                // Reads the "fakelevel" key, which is separate from "fakeLevel2".
                Debug.Log("WORLD: " + PlayerPrefs.GetInt("world") +  
                    " fakeLevel: " + PlayerPrefs.GetInt("fakelevel") + " level " + PlayerPrefs.GetInt("level")); 
            }

        }

        public void SetMaterialParametrs(Material col) {
            // Every Player-tagged object is assumed to carry a MeshRenderer, and all of them
            // receive the same material.
            GameObject[] player = GameObject.FindGameObjectsWithTag("Player");

            foreach (GameObject ob in player) {
                ob.GetComponent<MeshRenderer>().material = col;
            } 
        }

        public void StartUISEt(bool set) {
            startUI.SetActive(set);
        }

        public void SetMenu() {
            bg.SetActive(false);
            menu.SetActive(false);
            game.SetActive(true);
        }

        public void ResetMenu() {
            bg.SetActive(true);
            menu.SetActive(true);
        }

        public void SoundPlay() {
            asource.Play();
        }

        public void SetMove() {
            move = true;
        }

        /// <summary>
        /// The arrows change only on boundary pages: page 2 shows the left arrow and page 3 hides
        /// the right arrow.
        /// </summary>
        public void PageRight() {

            if (page < 3) {
                page += 1; 
            }
            if (page == 1) {
                posPage = firstPage;
                
            } else if (page == 2) {
                posPage = secondPage;
                leftArrow.SetActive(true);
            } else if (page == 3) {
                posPage = thirdPage;
                rightArrow.SetActive(false);
            }

        }

        public void PageLeft() {

            if (page > 1) {
                page -= 1; 
            }
            if (page == 1) {
                posPage = firstPage;
                leftArrow.SetActive(false);
            } else if (page == 2) {
                posPage = secondPage;
                rightArrow.SetActive(true);
            } else if ( page == 3) {
                posPage = thirdPage;
            }
        }

        public void Restart() {

            isMenu = true;
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
        public void RestartLose()
        {
            arr = null;
            isMenu = false;
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
        public void RestartZero() {
            PlayerPrefs.DeleteAll();
            arr = null;
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            // The assignment still runs because LoadScene finishes loading on a later frame, not
            // during this call.
            LevelBased.level = 0;
        }

        public void RestartNext() {

            // Starts at 1 in Start and grows by one per completed level, so it is one more than
            // the number of completions.
            PlayerPrefs.SetInt("fakeLevel2", PlayerPrefs.GetInt("fakeLevel2") + 1);

            isMenu = false;
            LevelBased.level++;
            PlayerPrefs.SetInt("fakelevel", PlayerPrefs.GetInt("fakelevel") + 1);

            // With studyCount 5, the fifth completion raises fakeLevel2 from 5 to 6; since 6 - 1
            // equals 5, level restarts at 0 and plusScene becomes 1.
            if (PlayerPrefs.GetInt("fakeLevel2") - 1 == LevelBased.studyCount)
            {
                Debug.Log("VVVVVVVVVVVV");
                LevelBased.level = 0;
                PlayerPrefs.SetInt("level", LevelBased.level);
                PlayerPrefs.SetInt("plusScene", 1);
                plusScene = 1;
                PlayerPrefs.SetInt("scene", 1);
                Debug.Log("SceneChange");

            }
         

            PlayerPrefs.SetInt("level", LevelBased.level);
            // Wraps to 0 once level exceeds LevelBased.levels.
            if (LevelBased.level > LevelBased.levels) {
                LevelBased.level = 0;
                PlayerPrefs.SetInt("level", LevelBased.level);
            }

            if (!PlayerPrefs.HasKey("scene")) {
                PlayerPrefs.SetInt("scene", 0);
            }
            
       

            int scene = PlayerPrefs.GetInt("scene");

            // Level 0 also passes this check. For example, level 18 with plusScene 1 stores 18 / 9
            // + 1 = 3, and a reset to level 0 stores 0 + 1 = 1.
            if (PlayerPrefs.GetInt("level") % 9 == 0) {
                arr = null;
                scene = PlayerPrefs.GetInt("level") / 9;
                PlayerPrefs.SetInt("scene", scene + plusScene);
            }

            // Stored scene indices above 12 wrap back to 0.
            if (PlayerPrefs.GetInt("scene") > 12) {

                PlayerPrefs.SetInt("scene", 0);
                scene = 0;
            }

              
            Debug.Log(PlayerPrefs.GetInt("scene") + " Scene");
          

            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }
}
