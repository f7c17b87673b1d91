/*
 * Keeps one ad controller alive across scene loads and stores each ad request's outcome in
 * lastAdStatus, with the time in lastAdTime, for other scripts to poll after calling ShowAd.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManagerScript : MonoBehaviour
{
	public static AdsManagerScript adsControl;
	public int lastAdStatus = 0; // 0 not seen YET / 1 seen (or skiped / 2 - error or not ready)
	public float lastAdTime = 0;
	void Awake() {
		if (adsControl == null) {
			DontDestroyOnLoad(gameObject);	
			adsControl = this;
		} else if (adsControl != this) {
			Destroy (gameObject);
		}
	}
	public void ShowAd() {
		if (Advertisement.IsReady()) {
			ShowOptions options = new ShowOptions();
			options.resultCallback = HandleShowResult;
			Advertisement.Show(options);
		} else {
			// When no ad is ready, status 2 is set at once and no callback follows.
			lastAdStatus = 2;
			lastAdTime = Time.time;
		}
	}

	void HandleShowResult(ShowResult result) {
		if (result == ShowResult.Failed) {
			lastAdStatus = 2;
		} else {
			// Any result other than Failed, such as Skipped, counts as seen.
			lastAdStatus = 1;
		}
		lastAdTime = Time.time;
	}

	public bool adReady() {
		return Advertisement.IsReady();
	}
}
