/*
 * Runs the revive offer. ShowAd opens the window and starts a 4 second countdown that ends on the
 * lose screen. Lose ends it at once, and ShowAndRevive cancels it, resets the player, shows a
 * video ad and returns the game to the Game state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ZALRODEX_Rewive : MonoBehaviour
{

    public GameObject rewiveWindow;

    public GameObject LoseScene;

    public GameObject TextNEWLife;

    Coroutine cor;

    void Start() {
        
    }

    public void ShowAd() {

        rewiveWindow.SetActive(true);

        // The handle is kept so that both Lose and ShowAndRevive can stop this countdown.
        cor = StartCoroutine(RewTime());
    }

    public void Lose() {

        StopCoroutine(cor);

        rewiveWindow.SetActive(false);

        LoseScene.SetActive(true);
    }

    public void ShowAndRevive() {

        StopCoroutine(cor);

        ZALRODEX_Control.controll.OnStartPosition();

        rewiveWindow.SetActive(false);

        AdsManager.instance.ShowVideo(null);

        // All of the game behaviour's coroutines are stopped before its state is set back to Game.
        ZALRODEX_GameBehavior.instance.StopAllCoroutines();

        ZALRODEX_GameBehavior.instance.gameState = GameState.Game;

        TextNEWLife.SetActive(true);
    }

    IEnumerator RewTime() {

        // Plays this object's default animation alongside the countdown.
        GetComponent<Animation>().Play();

        yield return new WaitForSeconds(4f);

        rewiveWindow.SetActive(false);

        LoseScene.SetActive(true);
    }
}
