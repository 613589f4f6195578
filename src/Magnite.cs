/*
 * Pulls objects tagged Player or power toward a point below this trigger while they stay inside
 * it. It finds their rigidbodies through a static cache that Awake empties and Init fills. Setting
 * RangeActive re-runs Start, which either enlarges the trigger and starts looping particles and a
 * fever flash, or restores the normal size. rangeOff later clears the flag through the same
 * setter, so one power-up lasts about 4.2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Magnite : MonoBehaviour
{
    public static Dictionary<GameObject, Rigidbody> rbDictionary = new Dictionary<GameObject, Rigidbody>();
    public GameObject ps, fever;
    /// <summary>
    /// Only rangePower gets a value here; rangeNormal is taken from the scene scale in Awake.
    /// </summary>
    Vector3 rangeNormal, rangePower = new Vector3(1.9f, 0.09f, 1.9f);
    bool rangeActive;
    private bool holeKriv;

    public bool RangeActive { 
        get { return rangeActive; }
        set {
            rangeActive = value;
            Start();
        }
    }

    void Awake()
    {
        Magnite.rbDictionary.Clear();
        rangeNormal = transform.localScale;
    }

    void Start()
    {
        if (rangeActive)
        {
            transform.localScale = rangePower;
            ps.SetActive(true);
            // A new power-up restarts the timers and the particle loops of an earlier one.
            StopAllCoroutines();
            ps.GetComponent<ParticleSystem>().loop = true;
            ps.transform.GetChild(0).GetComponent<ParticleSystem>().loop = true;
            StartCoroutine(rangeOff());
            StartCoroutine(feverSystem());
        }
        else
        {
            transform.localScale = rangeNormal;
            ps.SetActive(false);
        }
        if (PlayerPrefs.GetInt("CurrentHole") == 6) holeKriv = true;
    }

    IEnumerator feverSystem()
    {
        fever.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        fever.SetActive(false);
        yield return new WaitForSeconds(0.01f);
        fever.SetActive(true);
        yield return new WaitForSeconds(0.03f);
        fever.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        fever.SetActive(true);
        yield return new WaitForSeconds(1.3f);
        fever.SetActive(false);

    }
    
    /// <summary>
    /// Particles stop looping after 2.7 s so they run out, and 1.5 s later the setter restores the
    /// normal scale.
    /// </summary>
    IEnumerator rangeOff()
    {
        yield return new WaitForSeconds(2.7f);
        ps.GetComponent<ParticleSystem>().loop = false;
        ps.transform.GetChild(0).GetComponent<ParticleSystem>().loop = false;
        yield return new WaitForSeconds(1.5f);
        RangeActive = false;
    }

    /// <summary>
    /// Dictionary.Add throws on a key already present, so this runs once after each Awake clear.
    /// </summary>
    public void Init()
    {
        Rigidbody[] children = FindObjectsOfType<Rigidbody>();
        for (int i = 0; i < children.Length; i++)
        {
            rbDictionary.Add(children[i].gameObject, children[i]);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // Only Player and power objects whose z scale is still below 3.5 are pulled.
        if (other.tag == "Player" || other.tag == "power")
            if (other.transform.localScale.z < 3.5f)
            {
                Rigidbody otherRB;

                if (!rbDictionary.TryGetValue(other.gameObject, out otherRB)) {
                    otherRB = other.GetComponent<Rigidbody>();
                }
                else
                {
                    otherRB = rbDictionary[other.gameObject];
                }
                // The target is 0.5 below the trigger center, or 3 below on hole 6; norma is the
                // unit direction from the object toward it.
                Vector3 thisPos = transform.position;
                if (!holeKriv) thisPos.y = transform.position.y - 0.5f;
                else thisPos.y = transform.position.y - 3f;
                Vector3 norma = (thisPos - other.transform.position) / (thisPos - other.transform.position).magnitude;

                if (other.tag == "Bomb") 
                    otherRB.AddForce(norma * 5f);
                else
                { 
                    // Acceleration mode ignores mass, so the 70 or 170 pull moves light and heavy
                    // objects alike.
                    if (rangeActive) otherRB.AddForce(norma * 170f, ForceMode.Acceleration);
                    else otherRB.AddForce(norma * 70f, ForceMode.Acceleration);
                }
            }
    }


}
