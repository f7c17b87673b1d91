/*
 * Runs the plain death screen. setListeners finds Ufo1 and four buttons by name and wires two of
 * them to restart the level, one to restart from the checkpoint and one to load level selection.
 * Each of these first shows a child fade panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DeathCanvasScript : MonoBehaviour {
    public GameObject btnReplay;
    public GameObject btnReplay2;
    public GameObject btnCheckpoint;
    public GameObject btnLevels;
    public GameObject ufo;

    public bool crashed;

    private GameObject fadePanel;



    // Use this for initialization
    void Start () {
        crashed = false;
        // The fade panel starts hidden and is only turned on by fadeScreen, just before a restart
        // or scene load.
        fadePanel = transform.Find("fadePanel").gameObject;
        fadePanel.SetActive(false);
    }

    public void setListeners() {
        ufo = GameObject.Find("Ufo1");
        btnReplay = GameObject.Find("deathBtnReplay");
        btnReplay2 = GameObject.Find("deathBtnReplay2");
        btnLevels = GameObject.Find("deathBtnLevels");
        btnCheckpoint = GameObject.Find("deathBtnCheckpoint");

        btnCheckpoint.GetComponent<Button>().onClick.AddListener(() => {
            fadeScreen();
            ufo.GetComponent<UfoScript>().restartLevelFromCheckpoint();
        });

        btnReplay.GetComponent<Button>().onClick.AddListener(() => {
            fadeScreen();
            ufo.GetComponent<UfoScript>().restartLevel();
        });

        btnReplay2.GetComponent<Button>().onClick.AddListener(() => {
            fadeScreen();
            ufo.GetComponent<UfoScript>().restartLevel();
        });

        btnLevels.GetComponent<Button>().onClick.AddListener(() => {
            loadLevelSelectionScene();
        });
    }

    public void loadLevelSelectionScene() {
        fadeScreen();
        SceneManager.LoadScene("ufoLevels");
    }

    private void fadeScreen() {
        fadePanel.SetActive(true);
    }
}
