/*
 * Moves objects between collision layers as they enter or leave this trigger, and takes their
 * rigidbodies out of kinematic mode depending on the game version and level flags. In the closed
 * version it also collects cubes: each one is counted through LevelBased, shrunk and retagged, and
 * the level is won once no Player-tagged object remains. StartCorBoom starts the loss sequence,
 * which looks up every collected object in Magnite's rigidbody cache, so that cache must be filled
 * first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public class ObjectsCtrl : MonoBehaviour
{
    public int LayerOnEnter;
    public int LayerOnExit;
    [Header("ROBIN")]
    public bool onEnableBombParentNull = true;
    LevelBased lb;
    List<GameObject> objs;
    public static LevelInfo li;
    bool closed;
    GameObject bomb;
    Vector3 scaleMinus;
    public static ObjectsCtrl objectsCtrl;
    bool kinematicOff = false;
    public GameObject boom;
    bool startKinematic;

    private void Awake()
    {
        ObjectsCtrl.objectsCtrl = this;
    }

    void Start()
    {
        // GetInt returns 0 for a missing key, so kinematic release is also on when "v" was never
        // saved.
        if (PlayerPrefs.GetInt("v") == 0) kinematicOff = true;
        if (GameController.gameController.version == Vers.bb1Closed)
        {
            closed = true;
        }
        else
        {
            closed = false;
        }
        objs = new List<GameObject>();
        lb = FindObjectOfType<LevelBased>();
        scaleMinus = new Vector3(0.02f, 0.02f, 0.02f);
    }

    void Update()
    {
        
    }

    /// <summary>
    /// After one second the bomb is removed. If the round is not already won or lost, every
    /// collected object is thrown upward, moved to layer 27 and retagged so the trigger code skips
    /// it. One second later LevelBased.PMSStarter runs either way.
    /// </summary>
    IEnumerator BombBoom()
    {
        yield return new WaitForSeconds(1);
        Destroy(bomb);
        if (!Admins.ads.win && !Admins.ads.lose)
        {
            Admins.ads.lose = true;
            foreach (GameObject ob in objs)
            {
                Magnite.rbDictionary[ob].AddForce(Vector3.up * 25f, ForceMode.Impulse);
                ob.layer = 27;
                ob.tag = "Destoyed";
                ob.AddComponent<CubeScaller>();
            }
        }
        yield return new WaitForSeconds(1);
       lb.PMSStarter();
    }

    public void StartCorBoom(Collider other)
    {
        other.gameObject.layer = LayerOnEnter;
        // Only the latest bomb is kept; BombBoom destroys whatever this field holds when it fires.
        bomb = other.gameObject;
        StartCoroutine(BombBoom());
    }

    void OnTriggerEnter(Collider other)
    {
        // Parents tagged PlayerInside or Destoyed are skipped, so a cube retagged below is not
        // counted again, and nothing is counted after a loss.
        if (closed && other.tag == "change" && other.transform.parent.tag != "PlayerInside" && other.transform.parent.tag != "Destoyed" && !Admins.ads.lose)
        {
            lb.CubeAdd();
            objs.Add(other.transform.parent.gameObject);
            // At most 120 collected objects are kept; the 121st entry destroys the oldest one.
            if (objs.Count > 120)
            {
                Destroy(objs[0]);
                objs.RemoveAt(0);
            }
            // Each counted entry shrinks the object to 88 percent of its scale, e.g. 1.0 to 0.88.
            other.transform.parent.localScale *= 0.88f;
            if (other.transform.parent.tag != "Bomb") other.transform.parent.tag = "PlayerInside";
            other.transform.parent.gameObject.layer = LayerOnEnter;
            // Retagging takes cubes off the Player tag, so this search finds none once the last
            // one has entered.
            if (GameObject.FindWithTag("Player") == null) lb.WinStart();
        }

        if (other.gameObject.tag == "transBall")
        {
            Magnite.rbDictionary[other.gameObject].isKinematic = false;
        }

        if (other.gameObject.tag == "childLayer")
        {
            other.gameObject.layer = LayerOnEnter;
        }

        if (other.gameObject.tag == "change")
        {
            other.transform.parent.gameObject.layer = LayerOnEnter;
            // Any one of these flags takes the cube out of kinematic mode so physics can move it.
            if ((ObjectsCtrl.li != null && ObjectsCtrl.li.bigLevel) || GameController.gameController.version == Vers.bb2 || (ObjectsCtrl.li != null && ObjectsCtrl.li.hasKinematic) || kinematicOff || GameController.gameController.version == Vers.android)
            {
                Magnite.rbDictionary[other.transform.parent.gameObject].isKinematic = false;
            }
        }
        else if (other.gameObject.tag == "Bomb")
        {
            if (!closed && !Admins.ads.win)
            {
                if (GameController.gameController.version == Vers.bb1ControldAndLevels || GameController.gameController.version == Vers.bb1 || kinematicOff)
                {
                    other.gameObject.layer = LayerOnEnter;
                }
                else
                {
                    other.gameObject.layer = LayerOnEnter;
                    Magnite.rbDictionary[other.gameObject].isKinematic = false;
                    if (onEnableBombParentNull) other.gameObject.transform.SetParent(null);
                }
            }
        }
        else if (other.gameObject.tag == "Player")
        {
            // Player objects that have children keep their layer.
            if (other.transform.childCount == 0)
                other.gameObject.layer = LayerOnEnter;
        }
        else if (other.gameObject.tag == "coin")
        {
            Magnite.rbDictionary[other.gameObject].isKinematic = false;
            other.gameObject.layer = LayerOnEnter;
        }
        else if (other.gameObject.tag == "power")
        {
            // Power objects use layers 19 inside and 18 outside, and detonatorRun is off while one
            // is inside.
            other.gameObject.layer = 19;
            Admins.ads.detonatorRun = false;
            if (GameController.gameController.version == Vers.bb2 || GameController.gameController.version == Vers.android)
            {
                Magnite.rbDictionary[other.gameObject].isKinematic = false;
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Thrown-out objects are skipped so they keep the layer 27 set by BombBoom.
        if (other.gameObject.tag == "change" && other.transform.parent.tag != "Destoyed")
        {
            other.transform.parent.gameObject.layer = LayerOnExit;
        }
        else if (other.gameObject.tag == "Bomb")
        {
            other.gameObject.layer = LayerOnExit;
        }else if (other.gameObject.tag == "Player")
        {
            if (other.transform.childCount == 0)
            {
                other.gameObject.layer = LayerOnExit;
            }
        }
        else if (other.gameObject.tag == "coin")
        {
            other.gameObject.layer = LayerOnExit;
        }
        else if (other.gameObject.tag == "power")
        {
            other.gameObject.layer = 18;
            Admins.ads.detonatorRun = true;
        }
        if (other.gameObject.tag == "childLayer")
        {
            other.gameObject.layer = LayerOnExit;
        }


    }
}
