/*
 * Drives the about screen: button handlers load the start or settings scene by name or open
 * external links, and each physics step spins up to three cog sprites that Start finds by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class aboutScreenScript : MonoBehaviour
{
    GameObject bhTop;
	GameObject bhCenter; 
	GameObject bhBottom;
    public bool rotateTop = false;
	public float rotationSpeedTop = 0;
    public bool rotateCenter = false;
	public float rotationSpeedCenter = 0;
    public bool rotateBottom = false;
	public float rotationSpeedBottom = 0;

	void Start () {
		// Searches the whole scene rather than this object's children, so the first active object
		// with each name is used.
		bhTop = GameObject.Find("bh_top");
		bhCenter = GameObject.Find("bh_center");
		bhBottom = GameObject.Find("bh_bottom");
	}

	public void closeCredits() {

        SceneManager.LoadScene("ufoStartScreen");																	//load next scene
	}

    public void rateThisGame()
    {
        // Hands an app-store link to the platform to open outside the game.
        Application.OpenURL("market://details?id=com.example.UFO");
    }

    public void visitOurWebsite()
    {
        Application.OpenURL("http://studio.example/ufoexplorer/privacy_policy.html");
    }

    public void openSettings()
    {

        SceneManager.LoadScene("ufoSettings");																	//load next scene
    }

    void FixedUpdate () {
		if (rotateTop==true) {																//does this cog rotate
			// z drops by rotationSpeedTop each fixed step, so at 50 fixed steps per second a speed
			// of 1 turns 50 degrees a second.
			bhTop.transform.localEulerAngles = new Vector3(bhTop.transform.localEulerAngles.x, bhTop.transform.localEulerAngles.y, bhTop.transform.localEulerAngles.z - rotationSpeedTop);
		}
		if (rotateCenter==true) {																//does this cog rotate
			bhCenter.transform.localEulerAngles = new Vector3(bhCenter.transform.localEulerAngles.x, bhCenter.transform.localEulerAngles.y, bhCenter.transform.localEulerAngles.z - rotationSpeedCenter);
		}
		if (rotateBottom==true) {																//does this cog rotate
			bhBottom.transform.localEulerAngles = new Vector3(bhBottom.transform.localEulerAngles.x, bhBottom.transform.localEulerAngles.y, bhBottom.transform.localEulerAngles.z - rotationSpeedBottom);
		}
	}
}
