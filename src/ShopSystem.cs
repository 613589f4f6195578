/*
 * Runs the skin and hole-shape shop and keeps all choices in PlayerPrefs: "skinN" marks an owned
 * skin, the hole keys ending in N mark owned holes, and "selectSkinId" and "CurrentHole" hold the
 * selections. Start seeds a default hole and finds the skin parents, then rebuilds the skin rows
 * with CheckToBuy, the hole rows with ChekShapes and the active hole with SetHoleShapes. Each
 * row's buy, select and selected objects share one index. The selected skin is spawned twice,
 * under parent and parent2, and is destroyed before every respawn. Hole slot 6 is stored under key
 * 8 and mapped back when read.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class ShopSystem : MonoBehaviour
{
    //Win Skins
    public GameObject scinsPage;
    public GameObject ochoBlock;
    public GameObject winFortune;
    public GameObject WinSprite;
    public GameObject winPanel;
    //Shop
    public GameObject[] buy;
    /// <summary>
    /// buy, select and selected are parallel per-skin arrays indexed by skin id; the parent of
    /// buy[i] is that skin's row, and the random prize paths copy the row's fourth child as a
    /// preview.
    /// </summary>
    public GameObject[] select;
    public GameObject[] selected;
    public SpriteRenderer sr;
    public GameObject[] skins;
    public GameObject skinGO;
    public GameObject[] skins2;
    /// <summary>
    /// buy2, select2 and selected2 are parallel per-hole arrays indexed by slot, not by stored key.
    /// </summary>
    public GameObject[] buy2;
    public GameObject[] select2;
    public GameObject[] selected2;
    /// <summary>
    /// Price charged by the next BuySkin; SkinPrice sets it and the random prize paths set it to 0,
    /// and it keeps its value after a purchase.
    /// </summary>
    int skinPrice;
    public Text crystalsTxt;
    /// <summary>
    /// Spawn points for the two skin copies; outside build indexes 3 and 4, Start looks them up by
    /// tag, and in the zentetraTransition version parent2 keeps its assigned value.
    /// </summary>
    public Transform parent;
    public Transform parent2;
    /// <summary>
    /// Live skin instances, destroyed before each respawn so that a respawn replaces the old pair
    /// instead of adding to it.
    /// </summary>
    GameObject skin;
    GameObject skin2;

    public GameObject skinsBtn;
    public GameObject skinsAct;

    public GameObject hole;
    public GameObject holeAct;

    public GameObject diamond;
    public GameObject diamondAct;

    public GameObject skinsPage;
    public GameObject holesPage;
    public GameObject diamondsPage;

    void Start()
    {
        // Profile "v" 7 puts the Ocho block first, hides the first hole shape entry and defaults
        // to hole slot 6, owned under key 8 as the shop reads that slot; every other profile
        // defaults to hole 0.
        if (PlayerPrefs.GetInt("v") != 7)
        {
            if(!PlayerPrefs.HasKey("CurrentHole"))
            {
                PlayerPrefs.SetInt("com.lantavik.blocksbuster.hole0", 1);
                PlayerPrefs.SetInt("CurrentHole", 0);
            }
        }
        else
        {
            ochoBlock.transform.SetAsFirstSibling();
            buy2[0].transform.parent.gameObject.SetActive(false);
            if (!PlayerPrefs.HasKey("CurrentHole"))
            {
                PlayerPrefs.SetInt("com.lantavik.blocksbuster.hole8", 1);
                PlayerPrefs.SetInt("CurrentHole", 6);
            }
        }

        // Build indexes 3 and 4 have no skin parents, so the tag lookups run only in other scenes,
        // before CheckToBuy spawns the saved skin under the parents.
        if (SceneManager.GetActiveScene().buildIndex != 3 && SceneManager.GetActiveScene().buildIndex != 4)
        {
            parent = GameObject.FindWithTag("SkinParent").transform;
            if (GameController.gameController.version != Vers.zentetraTransition)
            {
                parent2 = GameObject.FindWithTag("SkinParent2").transform;
            }
        }

        // CheckToBuy instantiates under parent and parent2, so it has to run after the tag lookups
        // above.
        CheckToBuy();

        ChekShapes();

        // Reapplying the saved hole sets the Control hole type, writes CurrentHole back and
        // refreshes the hole rows again.
        SetHoleShapes(PlayerPrefs.GetInt("CurrentHole"));
    }

    /// <summary>
    /// Removes both skin copies and leaves the saved selection unchanged.
    /// </summary>
    public void SkinDelete()
    {
        Destroy(skin);
        Destroy(skin2);
    }

    /// <summary>
    /// Grants a random skin once a rewarded video has played to the end. Setting the price to zero
    /// lets BuySkin pass its crystal check, and a copy of the row's fourth child is shown on the
    /// win panel as a preview.
    /// </summary>
    public void BuyRandomSkin()
    {
        if(AdsManager.instance.IsVideoReady() == true)
        {
            VoodooSauce.ShowRewardedVideo(delegate (bool onComplete)
                {
                    if (onComplete)
                    {
                        winPanel.SetActive(true);
                        skinPrice = 0;
                        // The int overload of Random.Range excludes its upper bound, so with 10
                        // skins the index falls in 1 to 8 and never picks skin 0 or the last skin.
                        int index = Random.Range(1, skins.Length - 1);
                        BuySkin(index);
                        
                        // GetChild(3) requires the skin row to have at least four children.
                        GameObject go = Instantiate(buy[index].transform.parent.GetChild(3).gameObject);
                        go.transform.SetParent(WinSprite.transform);
                        go.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                        // The preview is tilted 39 degrees about X in every scene except build
                        // index 3.
                        if (SceneManager.GetActiveScene().buildIndex != 3)
                        {
                            go.transform.rotation = Quaternion.Euler(39,0,0);
                        }
                        go.transform.position = WinSprite.transform.position;
                        // Hides the win panel and removes the preview copy after two seconds.
                        StartCoroutine(offGO(winPanel, go));
                    }


                });           
        }


    }

    /// <summary>
    /// Grants a random skin in the same way as BuyRandomSkin but with no video, placing the preview
    /// under winFortune.
    /// </summary>
    public void FortuneSkin()
    {          
        skinPrice = 0;
        int index = Random.Range(1, skins.Length - 1);
        BuySkin(index);
        GameObject go = Instantiate(buy[index].transform.parent.GetChild(3).gameObject);
        go.transform.SetParent(winFortune.transform);
        go.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        if (SceneManager.GetActiveScene().buildIndex != 3)
        {
            go.transform.rotation = Quaternion.Euler(39, 0, 0);
        }
        go.transform.position = winFortune.transform.position;       
    }

    IEnumerator offGO(GameObject panel, GameObject preview)
    {
        yield return new WaitForSeconds(2);        
        panel.SetActive(false);
        Destroy(preview);
    }

    /// <summary>
    /// Respawns both copies of the saved skin. With no selectSkinId key it does nothing, and in
    /// build index 3 the old copies are destroyed and none replace them.
    /// </summary>
    public void SetSkin2()
    {
        if (PlayerPrefs.HasKey("selectSkinId"))
        {
            Destroy(skin);
            Destroy(skin2);
            // A null entry in skins means that selection has no model, so the old copies go and
            // nothing is spawned.
            if(skins[PlayerPrefs.GetInt("selectSkinId")] != null)
            {
                if (SceneManager.GetActiveScene().buildIndex != 3)
                {
                    skin = Instantiate(skins[PlayerPrefs.GetInt("selectSkinId")], parent);
                    skin2 = Instantiate(skins[PlayerPrefs.GetInt("selectSkinId")], parent2);
                }
            }
        }
    }

    /// <summary>
    /// Shows select on every owned hole row, then flags the CurrentHole slot as selected.
    /// </summary>
    public void ChekShapes()
    {
        for (int i = 0; i < buy2.Length; i++)
        {
            int iPlus = i;

            // Slot 6 reads key 8, the same mapping that BuyHole and the profile-7 default use.
            if (i == 6) iPlus = 8;

            if (PlayerPrefs.HasKey("com.lantavik.blocksbuster.hole" + iPlus.ToString()))
            {
                buy2[i].SetActive(false);
                selected2[i].SetActive(false);
                select2[i].SetActive(true);
            }
        }

        // CurrentHole is used as an array index here, so it must be a slot number; SetHoleShapes
        // turns key 8 back into 6 before saving it.
        selected2[PlayerPrefs.GetInt("CurrentHole")].SetActive(true);
        select2[PlayerPrefs.GetInt("CurrentHole")].SetActive(false);
    }

    /// <summary>
    /// Maps slot 6 to key 8 and forwards only unowned holes to AdsManager as id minus one, so slot
    /// 1 is sent as 0 and slot 6 as 7.
    /// </summary>
    public void BuyHole(int id)
    {
        Control control = FindObjectOfType<Control>();

        if (id == 6) id = 8;

        if (!PlayerPrefs.HasKey("com.lantavik.blocksbuster.hole" + id.ToString()))
        {
            AdsManager.instance.BuyHole(id - 1);
        }
    }

    public void BuyAll()
    {
        AdsManager.instance.BuyAllHoles();
    }

    /// <summary>
    /// Applies a hole slot: maps key 8 to slot 6, sets the matching HoleType on the scene's Control
    /// and calls ChangeHole, saves the slot, refreshes the rows and recolours through RoomS. The
    /// Control and RoomS steps are skipped in build index 3 and in the bb2 version. A slot outside
    /// 0 to 7 leaves holeType as it was but still calls ChangeHole.
    /// </summary>
    public void SetHoleShapes(int id)
    {
        if (id == 8) id = 6;

        if (SceneManager.GetActiveScene().buildIndex != 3 && GameController.gameController.version != Vers.bb2)
        {
            Control control = FindObjectOfType<Control>();

            if (id == 0)
            {
                control.holeType = HoleType.Default;
            }
            else if (id == 1)
            {
                control.holeType = HoleType.Star;
            }
            else if (id == 2)
            {
                control.holeType = HoleType.Double;
            }
            else if (id == 3)
            {
                control.holeType = HoleType.Vpadina;
            }
            else if (id == 4)
            {
                control.holeType = HoleType.Triangle;
            }
            else if (id == 5)
            {
                control.holeType = HoleType.Box;
            }
            else if (id == 6)
            {
                control.holeType = HoleType.Ocho;
            }
            else if (id == 7)
            {
                control.holeType = HoleType.SixAngles;
            }

            control.ChangeHole();
        }

        PlayerPrefs.SetInt("CurrentHole", id);
        // ChekShapes reads CurrentHole, so it has to run after the save.
        ChekShapes();

        if (SceneManager.GetActiveScene().buildIndex != 3 && GameController.gameController.version != Vers.bb2)
        {
            RoomS rm = FindObjectOfType<RoomS>();
            rm.SetColors();
        }
    }

    public void SetHole()
    {
        Disactive();

        holeAct.SetActive(true);
        holesPage.SetActive(true);
    }

    /// <summary>
    /// Switches off every tab highlight and page so that each Set method can turn on exactly one
    /// pair.
    /// </summary>
    void Disactive()
    {
        skinsAct.SetActive(false);
        holeAct.SetActive(false);
        diamondAct.SetActive(false);

        skinsPage.SetActive(false);
        holesPage.SetActive(false);
        diamondsPage.SetActive(false);
    }

    public void SetSkins()
    {
        Disactive();

        skinsAct.SetActive(true);
        skinsPage.SetActive(true);
    }

    public void SetDiamonds()
    {
        Disactive();

        diamondAct.SetActive(true);
        diamondsPage.SetActive(true);
    }

    public void PageOff()
    {
        scinsPage.SetActive(false);
    }

    public void PageOn()
    {
        scinsPage.SetActive(true);
    }

    /// <summary>
    /// Rebuilds skin state from saved keys: marks skin 0 as owned, respawns the selected skin,
    /// shows select on each owned row and then flags the selected row if it is owned. When no
    /// selectSkinId is saved, GetInt returns 0, so skin 0 is used.
    /// </summary>
    public void CheckToBuy()
    {

        PlayerPrefs.SetInt("skin" + 0.ToString(), 1);

        Destroy(skin);
        Destroy(skin2);
        if (skins[PlayerPrefs.GetInt("selectSkinId")] != null)
        {
            if (SceneManager.GetActiveScene().buildIndex != 3)
            {
                skin = Instantiate(skins[PlayerPrefs.GetInt("selectSkinId")], parent);
                skin2 = Instantiate(skins[PlayerPrefs.GetInt("selectSkinId")], parent2);
            }
        }

        for (int i = 0; i < buy.Length; i++)
        {
            // Owned rows get selected hidden and select shown, which clears any earlier selected
            // flag before the current one is set below.
            if (PlayerPrefs.HasKey("skin" + i.ToString()))
            {
                buy[i].SetActive(false);
                selected[i].SetActive(false);
                select[i].SetActive(true);
            }

        }

        if (PlayerPrefs.HasKey("skin" + PlayerPrefs.GetInt("selectSkinId").ToString()))
        {
            selected[PlayerPrefs.GetInt("selectSkinId")].SetActive(true);
            select[PlayerPrefs.GetInt("selectSkinId")].SetActive(false);
        }

    }

    /// <summary>
    /// Saves id as the selection and rebuilds the rows through CheckToBuy, then flags id as
    /// selected whether or not its skin key is set, and respawns its copies.
    /// </summary>
    public void SetSkin(int id)
    {
        PlayerPrefs.SetInt("selectSkinId", id);
        CheckToBuy();

        selected[id].SetActive(true);
        select[id].SetActive(false);

        Destroy(skin);
        Destroy(skin2);
        if (skins[PlayerPrefs.GetInt("selectSkinId")] != null)
        {
            if (SceneManager.GetActiveScene().buildIndex != 3)
            {
                skin = Instantiate(skins[PlayerPrefs.GetInt("selectSkinId")], parent);
                skin2 = Instantiate(skins[PlayerPrefs.GetInt("selectSkinId")], parent2);
            }
        }

    }

    public void BuyDiamonds(int id)
    {
        AdsManager.instance.BuyDiamonds(id);
    }

    /// <summary>
    /// Has to be called before BuySkin for a priced purchase.
    /// </summary>
    public void SkinPrice(int price)
    {
        skinPrice = price;
    }

    /// <summary>
    /// Charges skinPrice, then owns and selects id; with too few crystals nothing changes. For
    /// example, 50 crystals and a price of 30 save 20 before Admins.ads.UpdateCrystals runs.
    /// </summary>
    public void BuySkin(int id)
    {

        if (PlayerPrefs.GetInt("crystals") >= skinPrice)
        {
            PlayerPrefs.SetInt("crystals", PlayerPrefs.GetInt("crystals") - skinPrice);
            Admins.ads.UpdateCrystals();

            PlayerPrefs.SetInt("selectSkinId", id);
            
            // The ownership key has to be written before CheckToBuy so that the row for id
            // switches from buy to select.
            PlayerPrefs.SetInt("skin" + id.ToString(), 1);

            CheckToBuy();

            buy[id].SetActive(false);
            selected[id].SetActive(true);
            select[id].SetActive(false);

            Destroy(skin);
            Destroy(skin2);
            if (skins[PlayerPrefs.GetInt("selectSkinId")] != null)
            {
                if (SceneManager.GetActiveScene().buildIndex != 3)
                {
                    skin = Instantiate(skins[PlayerPrefs.GetInt("selectSkinId")], parent);
                    skin2 = Instantiate(skins[PlayerPrefs.GetInt("selectSkinId")], parent2);
                }
            }
        }

    }

}
