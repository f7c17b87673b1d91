/*
 * Runs the start menu. Awake caps the frame rate and shows the build version. When adsEnabled is
 * set, Start copies the ad settings into the shared crossSceneDataControl. It then finds the
 * rotating objects and the fade panel, hides the panel and the alsoAvailableText object, and
 * clears the checkpoint flag. The button handlers load scenes or open external links. play starts
 * at the first unplayed playable level. FixedUpdate spins the bh_ objects.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;
 
public class StartGameScreenScript : MonoBehaviour {
    public Animator ufoAnimator;
    private GameObject fadePanel;
    GameObject bhTop;
    GameObject bhCenter;
    GameObject bhBottom;
    public bool rotateTop;
    public float rotationSpeedTop;
    public bool rotateCenter;
    public float rotationSpeedCenter;
    public bool rotateBottom;
    public float rotationSpeedBottom;
 
    public bool adsEnabled = true;
    public int adsDisplayDeathsCounter = 10;
 
    public Text debugText;
    public Text versionText;
    // Use this for initialization
    void Awake () {
        Application.targetFrameRate = 60;
        versionText.text = "v" + Application.version;
    }
    
    void Start () {
        // When adsEnabled is false, the shared ad fields are left as they were rather than turned
        // off.
        if (adsEnabled)
        {
            CrossSceneScript.crossSceneDataControl.adsEnabled = true;
            CrossSceneScript.crossSceneDataControl.adsDisplayDeathsCounter = adsDisplayDeathsCounter;
        }
        
        bhTop = GameObject.Find("bh_top");
        bhCenter = GameObject.Find("bh_center");
        bhBottom = GameObject.Find("bh_bottom");
        fadePanel = GameObject.Find("fadePanel");
        // GameObject.Find only returns active objects, so the panel is found before it is hidden.
        // fadeScreen depends on this stored reference.
        fadePanel.SetActive(false);
        CrossSceneScript.crossSceneDataControl.checkpointReached = false;
        GameObject.Find("alsoAvailableText").SetActive(false);
    }
 
    public void play ()
    {
        // The scene name is built from the level number: level 3 loads "ufoLevel3". Clearing
        // checkpointReached makes the level start from its beginning.
        CrossSceneScript.crossSceneDataControl.setLastPlayableLevel();
        CrossSceneScript.crossSceneDataControl.currentLevel = CrossSceneScript.crossSceneDataControl.firstUnplayedPlayableLevel;
        CrossSceneScript.crossSceneDataControl.checkpointReached = false;
        // The panel is shown before LoadScene so that it covers the screen during the switch.
        fadeScreen();
        SceneManager.LoadScene("ufoLevel" + CrossSceneScript.crossSceneDataControl.firstUnplayedPlayableLevel);
    }
    public void levels()
    {
        CrossSceneScript.crossSceneDataControl.setLastPlayableLevel();
        fadeScreen();
        SceneManager.LoadScene("ufoLevels");
    }
    public void openLink()
    {
        Application.OpenURL("http://www.gamestudio.example");
    }
    public void openLinkIOS()
    {
        Application.OpenURL("https://itunes.apple.com/us/app/ufo-explorer/idYOUR_APP_ID");
    }
    public void openLinkAndroid()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.UFO");
    }
    public void openAbout()
    {
        SceneManager.LoadScene("ufoAboutCredits");
    }
    public void openSettings()
    {
        SceneManager.LoadScene("ufoSettings");
    }
    private void fadeScreen()
    {
        fadePanel.SetActive(true);
    }
    /// <summary>
    /// Spins the bh_ objects the same way as the settings screen, by a fixed angle on each physics
    /// step.
    /// </summary>
    void FixedUpdate () {
        if (rotateTop)
        {
            bhTop.transform.localEulerAngles = new Vector3(bhTop.transform.localEulerAngles.x, bhTop.transform.localEulerAngles.y, bhTop.transform.localEulerAngles.z - rotationSpeedTop);
        }

        if (rotateCenter)
        {
            bhCenter.transform.localEulerAngles = new Vector3(bhCenter.transform.localEulerAngles.x, bhCenter.transform.localEulerAngles.y, bhCenter.transform.localEulerAngles.z - rotationSpeedCenter);
        }

        if (rotateBottom)
        {
            bhBottom.transform.localEulerAngles = new Vector3(bhBottom.transform.localEulerAngles.x, bhBottom.transform.localEulerAngles.y, bhBottom.transform.localEulerAngles.z - rotationSpeedBottom);
        }
    }
}
