using UnityEngine;
using UnityEngine.UI;

public class levelIndicatorScript : MonoBehaviour {
	public GameObject crossSceneData;
	private int currentLevel = 1;

	void Start () {
		currentLevel = CrossSceneScript.crossSceneDataControl.currentLevel;
		
		GetComponent<Text>().text = currentLevel.ToString();
	}
	
	void Update () {
		if(Time.frameCount%30 != 0) {	//Update indicator every 30 frames
			return;
		}
		
		if(!CrossSceneScript.crossSceneDataControl.exploreMode){	//In case of mission mode
			currentLevel = CrossSceneScript.crossSceneDataControl.currentLevel;
			GetComponent<Text>().text = currentLevel.ToString();
		} else {	//In case of explore mode
			GetComponent<Text>().text = "Xplore";	//In case there's not enough space
		}
	}
}
