/*
 * Runs the settings screen and shares its state through CrossSceneScript.crossSceneDataControl.
 * Start finds the scene objects and loads the shared volume, track and invert flag into the
 * slider, the track buttons and the toggle. Moving the slider changes the playing volume at once.
 * A track button swaps and plays the clip and highlights only its own button. closeSettings writes
 * the slider and toggle back, calls saveSettings and returns to the start screen. FixedUpdate
 * spins the bh_ objects.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;
 
public class SettingsScript : MonoBehaviour {
    GameObject bhTop;
    GameObject bhCenter;
    GameObject bhBottom;
    public bool rotateTop;
    public float rotationSpeedTop;
    public bool rotateCenter;
    public float rotationSpeedCenter;
    public bool rotateBottom;
    public float rotationSpeedBottom;
    public GameObject track1;
    public GameObject track2;
    public GameObject track3;
    public GameObject slider;
    public GameObject invertToggle;
    public GameObject CrossSceneData;
    public Sprite btnOn;
    public Sprite btnOff;
 
    // Use this for initialization
    void Start () {
        bhTop = GameObject.Find("bh_top");
        bhCenter = GameObject.Find("bh_center");
        bhBottom = GameObject.Find("bh_bottom");
        // slider and invertToggle are public, but these Find calls replace whatever was assigned
        // in the inspector.
        slider = GameObject.Find("slider");
        invertToggle = GameObject.Find("invertToggle");
        CrossSceneData = GameObject.Find("crossSceneData");
        // The value is set before the listener is added on the next line, so this first assignment
        // does not call ValueChangeCheck.
        slider.GetComponent<Slider>().value = CrossSceneData.GetComponent<AudioSource>().volume;
        slider.GetComponent<Slider>().onValueChanged.AddListener(delegate { ValueChangeCheck(); });
        // All three buttons start off so that at most one of the checks below turns one on.
        track1.GetComponent<Image>().sprite = btnOff;
        track2.GetComponent<Image>().sprite = btnOff;
        track3.GetComponent<Image>().sprite = btnOff;
        // A stored track of 0 is treated as unset and defaults to 1. Values above 3 leave every
        // button off.
        if (CrossSceneScript.crossSceneDataControl.track == 0)
        {
            CrossSceneScript.crossSceneDataControl.track = 1;
        }
        if (CrossSceneScript.crossSceneDataControl.track == 1) { track1.GetComponent<Image>().sprite = btnOn; }
        if (CrossSceneScript.crossSceneDataControl.track == 2) { track2.GetComponent<Image>().sprite = btnOn; }
        if (CrossSceneScript.crossSceneDataControl.track == 3) { track3.GetComponent<Image>().sprite = btnOn; }
        if (CrossSceneScript.crossSceneDataControl.invertControls)
        {
            invertToggle.GetComponent<Toggle>().isOn = true;
        } else
        {
            invertToggle.GetComponent<Toggle>().isOn = false;
        }
    }
 
    public void closeSettings()
    {
        // Values are stored before saveSettings so that the save includes the slider and toggle as
        // they are now.
        CrossSceneScript.crossSceneDataControl.volume = slider.GetComponent<Slider>().value;
        CrossSceneScript.crossSceneDataControl.invertControls = invertToggle.GetComponent<Toggle>().isOn;
        CrossSceneScript.crossSceneDataControl.saveSettings();
        SceneManager.LoadScene("ufoStartScreen");
    }
 
    public void ValueChangeCheck()
    {
        // The AudioSource makes the change audible right away. The shared copy keeps closeSettings
        // and other scenes in step.
        CrossSceneData.GetComponent<AudioSource>().volume = slider.GetComponent<Slider>().value;
        CrossSceneScript.crossSceneDataControl.volume = slider.GetComponent<Slider>().value;
    }
 
    /// <summary>
    /// The track number and the resource name match: track 2 loads "track2". If no such AudioClip
    /// exists, the `as` cast gives a null clip. Play restarts the clip even if it was already
    /// playing.
    /// </summary>
    public void setTrack1()
    {
        CrossSceneScript.crossSceneDataControl.track = 1;
        CrossSceneData.GetComponent<AudioSource>().clip = Resources.Load("track1") as AudioClip;
        CrossSceneData.GetComponent<AudioSource>().Play();
        track1.GetComponent<Image>().sprite = btnOn;
        track2.GetComponent<Image>().sprite = btnOff;
        track3.GetComponent<Image>().sprite = btnOff;
    }
    public void setTrack2()
    {
        CrossSceneScript.crossSceneDataControl.track = 2;
        CrossSceneData.GetComponent<AudioSource>().clip = Resources.Load("track2") as AudioClip;
        CrossSceneData.GetComponent<AudioSource>().Play();
        track1.GetComponent<Image>().sprite = btnOff;
        track2.GetComponent<Image>().sprite = btnOn;
        track3.GetComponent<Image>().sprite = btnOff;
    }
    public void setTrack3()
    {
        CrossSceneScript.crossSceneDataControl.track = 3;
        CrossSceneData.GetComponent<AudioSource>().clip = Resources.Load("track3") as AudioClip;
        CrossSceneData.GetComponent<AudioSource>().Play();
        track1.GetComponent<Image>().sprite = btnOff;
        track2.GetComponent<Image>().sprite = btnOff;
        track3.GetComponent<Image>().sprite = btnOn;
    }
 
    // Update is called once per frame
    void Update () {
    }
 
    /// <summary>
    /// Speeds are degrees per fixed step, not per second. At a 0.02 s step, a speed of 2 turns an
    /// object 100 degrees each second. Subtracting from z turns all three objects the same way.
    /// </summary>
    void FixedUpdate()
    {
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
