/*
 * Runs the death screen that offers an ad. setListeners looks up the buttons, three texts and the
 * Ufo1 object by name, then wires the buttons to restart the level, restart from the checkpoint,
 * open level selection, or play an ad. showButtonsAfter schedules showButtons, and hideButtons
 * looks the buttons up again and hides three of them. showButtons uses the stored fields, so
 * setListeners or hideButtons must run first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DeathAdCanvasScript : MonoBehaviour {

    public GameObject btnAdReplayLevel;
    public GameObject btnAdLevels;
    public GameObject btnAdPlayAd;
    public GameObject awesomeText;
    public GameObject buddhaText;
    public GameObject pleaseWatchText;
    public GameObject btnAdCheckpoint;
    public GameObject ufo;


    // Use this for initialization
    void Start() {

    }

    /// <summary>
    /// Each button gets a new listener on every call, so calling this twice makes one click run its
    /// action twice.
    /// </summary>
    public void setListeners() {

        btnAdCheckpoint = GameObject.Find("deathBtnAdCheckpoint");
        btnAdReplayLevel = GameObject.Find("deathBtnAdReplayLevel");
        btnAdLevels = GameObject.Find("deathBtnAdLevels");
        btnAdPlayAd = GameObject.Find("deathBtnAdPlayAd");

        awesomeText = GameObject.Find("awesomeText");
        buddhaText = GameObject.Find("buddhaQuote");
        pleaseWatchText = GameObject.Find("pleaseWatchText");


        ufo = GameObject.Find("Ufo1");

        btnAdCheckpoint.GetComponent<Button>().onClick.AddListener(() => {
            ufo.GetComponent<UfoScript>().restartLevelFromCheckpoint();
        });
        btnAdLevels.GetComponent<Button>().onClick.AddListener(() => {
            loadLevelSelectionScene();
        });
        btnAdReplayLevel.GetComponent<Button>().onClick.AddListener(() => {
            ufo.GetComponent<UfoScript>().restartLevel();
        });
        // The play-ad button hides itself and the levels button takes its spot. awesomeText then
        // replaces the two prompt texts.
        btnAdPlayAd.GetComponent<Button>().onClick.AddListener(() => {
            playAd();
            btnAdPlayAd.SetActive(false);
            // The hidden button keeps its transform, so its position can still be copied after
            // SetActive(false).
            btnAdLevels.transform.position = btnAdPlayAd.transform.position;
            awesomeText.SetActive(true);
            buddhaText.SetActive(false);
            pleaseWatchText.SetActive(false);
        });
    }

    public void loadLevelSelectionScene() {
        SceneManager.LoadScene("ufoLevels");
    }

    public void playAd() {
        AdsManagerScript.adsControl.ShowAd();
    }

    public void showButtonsAfter(float delay) {
        // Invoke finds the method by its name string, so renaming showButtons would quietly stop
        // the buttons from appearing.
        Invoke("showButtons", delay);
    }

    public void showButtons() {
        btnAdPlayAd.SetActive(true);
        btnAdReplayLevel.SetActive(true);
        // A reached checkpoint swaps the levels button for the checkpoint button; otherwise the
        // levels button shows instead.
        if (CrossSceneScript.crossSceneDataControl.checkpointReached) {
            btnAdCheckpoint.SetActive(true);
            btnAdLevels.SetActive(false);
        } else {
            btnAdCheckpoint.SetActive(false);
            btnAdLevels.SetActive(true);
        }
    }

    public void hideButtons() {
        // GameObject.Find only returns active objects, so these lookups must run while the buttons
        // are visible. The stored references are what later let showButtons turn them back on.
        btnAdCheckpoint = GameObject.Find("deathBtnAdCheckpoint");
        btnAdReplayLevel = GameObject.Find("deathBtnAdReplayLevel");
        btnAdLevels = GameObject.Find("deathBtnAdLevels");
        btnAdPlayAd = GameObject.Find("deathBtnAdPlayAd");
        btnAdCheckpoint.SetActive(false);
        btnAdLevels.SetActive(false);
        btnAdReplayLevel.SetActive(false);
    }

    // Update is called once per frame
    void Update() {

    }
}
