/*
 * Shows the frame rate in a UI Text by averaging the frames over each span longer than half a
 * second and rounding down; for example, 31 frames in 0.52 s shows 59 FPS.
 */
using UnityEngine;
using UnityEngine.UI;

public class fpsScript : MonoBehaviour {
	private float fps;
	private int frameCount = 0;
	private float timeCount = 0.0f;
	private Text fpsText;
	
	void Start () {
		fpsText = GetComponent<Text>();
		fpsText.text = "0 FPS";
	}
	void Update () {
		// Dividing by timeScale undoes game-speed scaling.
		timeCount += Time.deltaTime / Time.timeScale;
		frameCount++;
		if(timeCount > 0.5) {
			fps = frameCount / timeCount;  
			fps = Mathf.Floor(fps);
			fpsText.text = fps.ToString();  
			fpsText.text += " FPS";  
			timeCount = 0.0f;
			frameCount = 0;
		} 
	}
}
