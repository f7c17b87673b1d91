using UnityEngine;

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
	}

	public bool adReady() {
		return false;
	}
}
