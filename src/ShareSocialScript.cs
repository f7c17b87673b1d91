using UnityEngine;
using UnityEngine.UI;
 
public class ShareSocialScript : MonoBehaviour {
 
	// Twitter API docs: https://dev.twitter.com/web/intents
	private const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";
 
	// Tweet language (ISO 639-1): http://www.loc.gov/standards/iso639-2/php/code_list.php
	private const string TWEET_LANGUAGE = "en";
    public int level;
    public int timer;
 
 
	// Use this for initialization
	void Start () {
	 	
	}
 
 
	private void ShareToTwitter() {
		string tweetText = "Playing UFO Explorer. Just finished level " + level + " in "+timer+"seconds. Check it out www.gamestudio.example #mobilegames #indiegames";
		Application.OpenURL(TWITTER_ADDRESS +
			"?text=" + WWW.EscapeURL(tweetText) +
			"&lang=" + WWW.EscapeURL(TWEET_LANGUAGE));
	}
 
	// Update is called once per frame
	void Update () {
	 	
	}
}
