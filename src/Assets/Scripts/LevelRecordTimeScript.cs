/*
 * Shows the stored best time for the current level on this Text, refreshed every 30 frames: blank
 * in explore mode, "--" when no record exists, otherwise seconds with two-digit hundredths,
 * prefixed by minutes once the time reaches a minute.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelRecordTimeScript : MonoBehaviour {
	decimal levelRecordTime;
	int minutes;
	int seconds;
	int hundreds;
	private string levelRecordTimeString;
	private bool levelHasRecord;
	
	void SetRecordText(){
		if(CrossSceneScript.crossSceneDataControl.exploreMode){	//In case of explore mode
			GetComponent<Text>().text = string.Empty;
			return;
		}
		
		levelRecordTime = CrossSceneScript.crossSceneDataControl.levelRecordTime;
		// Values of -1 or below count as no record. Example: 75.07 gives minutes 1, seconds 15 and
		// hundreds 7, so "15.07" becomes "1:15.07".
		if(levelRecordTime > -1){	//In case record exists
			levelRecordTime = CrossSceneScript.crossSceneDataControl.levelRecordTime;
			minutes = (int)decimal.Floor(levelRecordTime/60);
			seconds = (int)decimal.Floor(levelRecordTime)%60;
			hundreds = (int)decimal.Floor((levelRecordTime-decimal.Floor(levelRecordTime))*100);
			levelRecordTimeString = seconds + ".";
			if(hundreds < 10){
				levelRecordTimeString = levelRecordTimeString + "0" + hundreds;
			} else {
				levelRecordTimeString += hundreds;
			}
			
			if(minutes > 0){	//Add minutes
				if(seconds < 10){
					levelRecordTimeString = "0" + levelRecordTimeString;
				}
				levelRecordTimeString = minutes + ":" + levelRecordTimeString;
			}
			
			GetComponent<Text>().text = levelRecordTimeString;
		} else {	//No best time
			GetComponent<Text>().text = "--";
		}
	}
	
	void Update () {
		if(Time.frameCount%30 == 0) {
			SetRecordText();
		}
	}
}
