/*
 * Runs the level-complete panel. Start caches the child panel, the stars, the level timer and the
 * cross-scene level table, and hides the fade panel. setListeners then finds the buttons by name
 * and wires them, and setStars compares the finished time with the level's star thresholds. Button
 * actions fade the screen before loading a scene, and the share actions open prefilled web links
 * built from the level number and the timer's text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class levelCompleteCanvasScript : MonoBehaviour {
	//FACEBOOK AND TWITTER INTENTS
	const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";
    const string TWEET_LANGUAGE = "en";
    const string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";
    const string FACEBOOK_URL = "http://www.facebook.com/dialog/feed";

	//VARIABLES
	public GameObject btnContinue;
	public GameObject btnReplay;
	public GameObject btnLevels;
	public GameObject btnTwitter;
	public GameObject btnFacebook;
	public GameObject btnRateGame;
	
	public GameObject ufo;
	public bool landed;
	
	private GameObject fadePanel;
	private GameObject star1;
	private GameObject star2;
	private GameObject star3;
	private GameObject levelCompletePanel;
	private GameObject twoStarsText;
	private GameObject threeStarsText;
	private GameObject levelTimer;
	private decimal levelTime;
	/// <summary>
	/// Rows are indexed by level number minus one. Column 1 holds the two-star time limit and
	/// column 2 the three-star limit, as setStars reads them.
	/// </summary>
	private decimal[,] levelsList;
	private int currentLevel;

	void Start () {
		levelCompletePanel = transform.Find("levelCompletePanel").gameObject;
		
		star1 = levelCompletePanel.transform.Find("star1").gameObject;
		star2 = levelCompletePanel.transform.Find("star2").gameObject;
		star3 = levelCompletePanel.transform.Find("star3").gameObject;
		
		levelTimer = GameObject.Find("levelTimer");
		
		levelsList = CrossSceneScript.crossSceneDataControl.levelsList;
		currentLevel = CrossSceneScript.crossSceneDataControl.currentLevel;
		
		fadePanel = transform.Find("fadePanel").gameObject;
		landed = false;
		fadePanel.SetActive(false);
	}
	
	/// <summary>
	/// Must run after the buttons exist in the scene, since each is found by name. Calling it twice
	/// adds a second listener to each button, so one press would run its action twice.
	/// </summary>
	public void setListeners(){
		//GETTING OBJECTS
		ufo = GameObject.Find("Ufo1");
		btnContinue = GameObject.Find("btnContinue");
		btnReplay = GameObject.Find("btnReplay");
		btnLevels = GameObject.Find("btnLevels");
		btnTwitter = GameObject.Find("twitter");
		btnFacebook = GameObject.Find("facebook");
		btnRateGame = GameObject.Find("btnRateThisGame");
		
		//ADDING EVENTS TO BUTTONS
		btnContinue.GetComponent<Button>().onClick.AddListener(() => {
			fadeScreen();
			CrossSceneScript.crossSceneDataControl.checkpointReached = false;
			if(CrossSceneScript.crossSceneDataControl.currentLevel == 105){	//In case it's a split screen level
				SceneManager.LoadScene("ufoXnet");
			} else {
				ufo.GetComponent<UfoScript>().loadNextLevel();
			}
		});
		btnReplay.GetComponent<Button>().onClick.AddListener(() => {
			fadeScreen();
			ufo.GetComponent<UfoScript>().restartLevel();
		});
		btnLevels.GetComponent<Button>().onClick.AddListener(() => {
			loadLevelSelectionScene();
		});
		
		btnTwitter.GetComponent<Button>().onClick.AddListener(() => {
			shareToTwitter();
		});
		btnFacebook.GetComponent<Button>().onClick.AddListener(() => {
			shareToFacebook();
		});
		btnRateGame.GetComponent<Button>().onClick.AddListener(() => {
			rateThisGame();
		});
	}
	
	/// <summary>
	/// Must run after Start, which fills levelTimer, levelsList and currentLevel. A time of zero or
	/// less leaves the stars and the threshold texts untouched.
	/// </summary>
	public void setStars(){
		levelTime = levelTimer.GetComponent<LevelTimerScript>().levelTime;
		
		Sprite allStarOn = star1.GetComponent<Image>().sprite;
		Sprite noStarOn = star1.GetComponent<Image>().sprite;
		
		twoStarsText = GameObject.Find("twoStarsText");
		threeStarsText = GameObject.Find("threeStarsText");
		
		if(!CrossSceneScript.crossSceneDataControl.exploreMode){	//In case of mission mode
			if(levelTime > 0){	//Old level solved, it has to show the record
				twoStarsText.GetComponent<Text>().text = formatGameTime(levelsList[currentLevel-1,1]);
				threeStarsText.GetComponent<Text>().text = formatGameTime(levelsList[currentLevel-1,2]);
			
				// A lower time is better. With thresholds 40 and 30, a time of 35 passes the
				// two-star check but not the three-star one, so only star2 changes.
				if(levelTime <= levelsList[currentLevel-1,1]){	//Two stars
					star2.GetComponent<Image>().sprite = noStarOn;
					star2.GetComponent<Image>().SetNativeSize();
					
					if(levelTime <= levelsList[currentLevel-1,2]){	//Three stars
						star3.GetComponent<Image>().sprite = noStarOn;
						star3.GetComponent<Image>().SetNativeSize();
					}
				}
			}
		} else {	//In case of explore mode
			star1.GetComponent<Image>().sprite = allStarOn;
			star2.GetComponent<Image>().sprite = allStarOn;
			star3.GetComponent<Image>().sprite = allStarOn;
		}
	}
	
	/// <summary>
	/// The text is percent-encoded by hand (%20 for spaces, %23 for #), so only the language goes
	/// through EscapeURL. The level number and timer text are inserted as they are.
	/// </summary>
	void shareToTwitter(){
		string shareText = "Playing%20UFO%20Explorer.%20Just%20finished%20level%20"+currentLevel+"%20in%20"+levelTimer.GetComponent<Text>().text+"%20seconds.%20Check%20it%20out%20www.bellanor.example%20%23mobilegames%20%23indiegames%20%23ufoexplorer";
		Debug.Log(shareText);
		Application.OpenURL(TWITTER_ADDRESS + "?text=" + shareText + "&amp;lang=" + WWW.EscapeURL(TWEET_LANGUAGE));
	}
	
	void rateThisGame(){
		Debug.Log("RATE PRESSED");
		Application.OpenURL("market://details?id=com.bellanor.UFO");
	}
	
	void shareToFacebook(){
		// Each query value is escaped separately with EscapeURL before joining, so spaces and
		// punctuation in the caption and description stay inside their own parameter.
		Application.OpenURL("http://www.facebook.com/dialog/feed?app_id=" + FACEBOOK_APP_ID + "&link=" + WWW.EscapeURL ("www.bellanor.example") + "&name=" + WWW.EscapeURL ("I'm playing UFO Explorer") + "&caption=" + WWW.EscapeURL ("Just finished level "+currentLevel) + "&description=" + WWW.EscapeURL ("I'm playing UFO Explorer. Just finished level "+currentLevel+" in " + levelTimer.GetComponent<Text>().text + " seconds. ") + "&picture=" + WWW.EscapeURL ("http://i.imgur.com/uFbf53B.png") + "&redirect_uri=" + WWW.EscapeURL("http://www.facebook.com/"));
	}
	
	public void loadLevelSelectionScene(){
		fadeScreen();
		SceneManager.LoadScene("ufoLevels");
	}
	
	void fadeScreen(){
		fadePanel.SetActive(true);
	}
	
	/// <summary>
	/// Uses the same layout as the record display. For example, 125.5 gives minutes 2, seconds 5
	/// and hundreds 50, so "5.50" becomes "05.50" and then "2:05.50".
	/// </summary>
	string formatGameTime(decimal timeInSeconds){
		//Truncate ms
		int minutes = (int)decimal.Floor(timeInSeconds/60);
		int seconds = (int)decimal.Floor(timeInSeconds)%60;
		int hundreds = (int)decimal.Floor((timeInSeconds-decimal.Floor(timeInSeconds))*100);
		string levelTimeString = seconds + ".";
		
		if(hundreds < 10){
			levelTimeString = levelTimeString + "0" + hundreds;
		} else {
			levelTimeString += hundreds;
		}
		
		if(minutes > 0){	//Add minutes
			if(seconds < 10){
				levelTimeString = "0" + levelTimeString;
			}
			levelTimeString = minutes + ":" + levelTimeString;
		}
		
		return levelTimeString;
	}
}
