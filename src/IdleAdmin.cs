/*
 * Runs one level of the block-collecting mode. Other scripts report the block count through
 * CurrentBlocks, whose setter updates the progress display and ends the level as passed or failed,
 * setting stopGame. Upgrade state (capacity "max", "time" and two prices) persists in PlayerPrefs
 * and is seeded on the first run. Each upgrade spends money, raises the next price and adds to a
 * stored stat, then refreshes the buttons through UpdatePrice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IdleAdmin : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last instance to wake is the one IdleEnterExit reports to.
    /// </summary>
    public static IdleAdmin instance;
    public float money;
    public bool stopGame;

    [Header("Panels")]
    public GameObject levelPassed;
    public GameObject levelFailed;
    public GameObject upgrade;

    [Header("Bttn")]
    public Button upgrHole;
    public Button upgrTime;

    [Header("Price upgrade")]
    public Text holePrice;
    public Text timePrice;

    [Header("Progress")]
    public TextMeshPro countText;
    public Text finishText;
    public Image progressBar;
    /// <summary>
    /// Static, so it survives scene reloads: Start adds 10 each time, giving a target of 10 on the
    /// first load and 20 after one reload.
    /// </summary>
    public static int countToFinish = 0;

    public int maxBlocks;

    int currentBlocks;

    public int CurrentBlocks
    {
        get => currentBlocks;
        set
        {
            currentBlocks = value;

            // The count is clamped at zero before the end checks run.
            if (currentBlocks < 0)
                currentBlocks = 0;


            // The level fails when the count reaches capacity without equalling the target, and
            // passes when the count is at or above the target.
            if (currentBlocks == maxBlocks && currentBlocks != countToFinish)
            {
                levelFailed.SetActive(true);
                upgrade.SetActive(true);
                stopGame = true;
                Debug.LogError("корзина полная");
            }
            if (currentBlocks >= countToFinish)
            {
                levelPassed.SetActive(true);
                upgrade.SetActive(true);
                stopGame = true;
                Debug.LogError("Уровень пройден");
            }

            // The fill is the share of the target, not of capacity: 5 blocks with a target of 10
            // gives 0.5.
            progressBar.fillAmount = (float)currentBlocks / countToFinish;
            countText.text = currentBlocks + "/" + maxBlocks;
        }
    }

    private void Awake()
    {
        instance = this;

        // On the first run the stats are seeded and maxBlocks keeps its serialized value; after
        // that, capacity is read from "max".
        if (!PlayerPrefs.HasKey("max"))
        {
            PlayerPrefs.SetInt("max", 15);
            PlayerPrefs.SetFloat("time", 1.6f);

            PlayerPrefs.SetInt("priceHole", 10);
            PlayerPrefs.SetInt("priceTime", 10);
        }
        else
        {
            maxBlocks = PlayerPrefs.GetInt("max");
        }
    }

    void Start()
    {
        countToFinish += 10;
        UpdatePrice();
        finishText.text = countToFinish.ToString();
        progressBar.fillAmount = (float)currentBlocks / countToFinish;
        countText.text = currentBlocks + "/" + maxBlocks;
    }

    public void UpdatePrice()
    {
        // Each button is enabled only while money covers its stored price.
        if (money < PlayerPrefs.GetInt("priceHole"))
            upgrHole.interactable = false;
        else
            upgrHole.interactable = true;

        if (money < PlayerPrefs.GetInt("priceTime"))
            upgrTime.interactable = false;
        else
            upgrTime.interactable = true;


        holePrice.text = "+7 hollow capacity" + Environment.NewLine + "Price: " + PlayerPrefs.GetInt("priceHole");
        timePrice.text = "+10 Blocks" + Environment.NewLine + "Price: " + PlayerPrefs.GetInt("priceTime");
    }

    public void UpgradeHole()
    {
        // This method does not check money; only the button state set by UpdatePrice guards it.
        // Each purchase multiplies the price by 1.8 and truncates: 10, then 18, then 32.
        float price = PlayerPrefs.GetInt("priceHole");
        money -= price;
        PlayerPrefs.SetInt("priceHole", (int)(price * 1.8f));
        PlayerPrefs.SetInt("max", PlayerPrefs.GetInt("max") + 7);


        UpdatePrice();
    }

    public void Play()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void UpgradeTime()
    {
        float price = PlayerPrefs.GetInt("priceTime");
        money -= price;
        PlayerPrefs.SetInt("priceTime", (int)(price * 1.8f));

        // The stored "time" drops by 0.1 per purchase only while it is above 1, starting from the
        // seeded 1.6.
        if (PlayerPrefs.GetFloat("time") > 1)
        {
            PlayerPrefs.SetFloat("time", PlayerPrefs.GetFloat("time") - 0.1f);
        }


        UpdatePrice();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

        if (Input.GetKeyDown(KeyCode.C))
            SceneManager.LoadScene(0);

        if (Input.GetKeyDown(KeyCode.H))
        {
            PlayerPrefs.SetInt("fakeLevel2", 120);
            PlayerPrefs.SetInt("fakelevel", 120);
            PlayerPrefs.SetInt("level", 110);
        }
    }

    Coroutine cor;

    public void Shake()
    {
        // cor is non-null while the 0.1-second timer runs, so calls made in that window do
        // nothing.
        if (cor == null)
        {
            TapticManager.Notification(NotificationFeedback.Error);
            CameraShaker.Instance.ShakeOnce(3f, 2f, .1f, 1f);
            cor = StartCoroutine(timer());
        }
    }

    IEnumerator timer()
    {
        yield return new WaitForSeconds(.1f);
        cor = null;
    }
}
