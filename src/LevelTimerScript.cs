/*
 * Drives an on-screen level clock. Start resumes from the stored checkpoint time when a checkpoint
 * was reached, otherwise from zero, and leaves the clock stopped. Each frame, Update adds
 * Time.deltaTime while timerActive is true and writes the time to the Text on the same object as
 * s.hh, or m:ss.hh from one minute on.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class LevelTimerScript : MonoBehaviour {
    public decimal levelTime;
    public string levelTimeString;
    public bool timerActive;
    private int minutes;
    private int seconds;
    private int hundreds;
	// Use this for initialization
	void Start () {
        if (CrossSceneScript.crossSceneDataControl.checkpointReached)
        {
            levelTime = CrossSceneScript.crossSceneDataControl.checkpointTime;
        } else
        {
            levelTime = 0;
        }
        // Nothing here sets timerActive to true, so the clock stays still until another script
        // does.
        timerActive = false;
    }
	
	// Update is called once per frame
	void Update () {
        if (timerActive)
        {
            levelTime = levelTime+(decimal)Time.deltaTime;
        }
        minutes = (int)decimal.Floor(levelTime / 60);
        seconds = ((int)decimal.Floor(levelTime)) % 60; 
        hundreds = (int)decimal.Floor((levelTime - decimal.Floor(levelTime)) * 100);

        levelTimeString = seconds + ".";
        if (hundreds < 10)
        {
            levelTimeString = levelTimeString + "0" + hundreds;
        } else
        {
            levelTimeString = levelTimeString + hundreds;
        }
        
        if (minutes > 0)
        {
            if (seconds < 10)
            {
                levelTimeString = "0"+levelTimeString ;
            }
            levelTimeString = minutes + ":" + levelTimeString;
        }
        this.GetComponent<Text>().text = levelTimeString;
    }
}
