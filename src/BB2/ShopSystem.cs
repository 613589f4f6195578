/*
 * Runs a skin shop on top of PlayerPrefs. "crystals" holds the balance, "skin"+i marks index i as
 * owned, and "selectSkinId" holds the chosen index. The parallel arrays buy, select and selected
 * hold the per-index buttons, which these methods switch on and off. The chosen entry of skins is
 * instantiated under parent and replaces the previous instance. SkinPrice must be called before
 * BuySkin, because BuySkin spends the price it stored.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BB2 {
    public class ShopSystem : MonoBehaviour {
        public GameObject[] buy;
        public GameObject[] select;
        public GameObject[] selected;
        public SpriteRenderer sr;
        public GameObject[] skins;
        public GameObject skinGO;
        private int skinPrice;
        public Text crystalsTxt;
        public Transform parent;
        GameObject skin;

        void Start() {

        }
        /// <summary>
        /// Acts only once a selection has been saved; without one, the current skin instance is
        /// left as it is.
        /// </summary>
        public void SetSkin2() {
            if (PlayerPrefs.HasKey("selectSkinId"))
            {
                Destroy(skin);
                if (skins[PlayerPrefs.GetInt("selectSkinId")] != null) {
                    skin = Instantiate(skins[PlayerPrefs.GetInt("selectSkinId")], parent);
                
                }
            }
        }
        /// <summary>
        /// Always marks index 0 as owned, so the first skin costs nothing. With no saved selection,
        /// PlayerPrefs.GetInt returns 0, so skin 0 is the one shown.
        /// </summary>
        public void CheckToBuy() {
            PlayerPrefs.SetInt("skin" + 0.ToString(), 1);
            Destroy(skin);
            if (skins[PlayerPrefs.GetInt("selectSkinId")] != null) {
                skin = Instantiate(skins[PlayerPrefs.GetInt("selectSkinId")], parent);
                
            }
            // Each owned index shows its select button; the selected index is then switched to its
            // selected marker below.
            for (int i = 0; i < buy.Length; i++)
            {
                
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
        public void SetSkin(int id)
        {
            PlayerPrefs.SetInt("selectSkinId", id);

            CheckToBuy();
            selected[id].SetActive(true);
            select[id].SetActive(false);
            Destroy(skin);
            if (skins[PlayerPrefs.GetInt("selectSkinId")] != null) {
                skin = Instantiate(skins[PlayerPrefs.GetInt("selectSkinId")], parent);
                
            }
        }
        public void SkinPrice(int price) {
            skinPrice = price;
        }
        public void BuySkin(int id) {
            // Example: 500 crystals and a price of 300 leave 200. With fewer than 300, nothing
            // changes and the purchase is skipped.
            if (PlayerPrefs.GetInt("crystals") >= skinPrice) {
                PlayerPrefs.SetInt("crystals", PlayerPrefs.GetInt("crystals") - skinPrice);
                crystalsTxt.text = PlayerPrefs.GetInt("crystals").ToString();
                PlayerPrefs.SetInt("selectSkinId", id);
                PlayerPrefs.SetInt("skin" + id, 1);
                CheckToBuy();
                buy[id].SetActive(false);
                selected[id].SetActive(true);
                select[id].SetActive(false);
                Destroy(skin);
                if (skins[PlayerPrefs.GetInt("selectSkinId")] != null) {
                    skin = Instantiate(skins[PlayerPrefs.GetInt("selectSkinId")], parent);
                    
                }
            }
        }
    }
}
