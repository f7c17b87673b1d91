/*
 * Drives a fuel-zone effect frame by frame: the child fuel_outter sprite spins one degree per
 * frame, fading in with rising audio while rotate is set and fading out with falling audio
 * otherwise, and activateCheckpoint turns a child label white.
 */
using UnityEngine;

public class FuelUpZoneScript : MonoBehaviour {
	private GameObject fuel_outter;
	public bool rotate;
	
	void Start () {
		fuel_outter = transform.Find("fuel_outter").gameObject;
	}
	
	public void activateCheckpoint(){
		transform.Find("Canvas").Find("checkpointActive").gameObject.GetComponent<UnityEngine.UI.Text>().color = Color.white;
	}
	
	void Update () {
		if(!rotate){
			if(fuel_outter.GetComponent<SpriteRenderer>().color.a > 0){
				fuel_outter.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,fuel_outter.GetComponent<SpriteRenderer>().color.a - 0.2f);
			}
			GetComponent<AudioSource>().volume -= 0.1f;
		} else {
			// Cleared every frame, so the zone stays lit only while rotate is set true again each
			// frame; one missed frame starts the fade-out.
			rotate = false;
			if(fuel_outter.GetComponent<SpriteRenderer>().color.a < 1f){
				fuel_outter.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,fuel_outter.GetComponent<SpriteRenderer>().color.a + 0.1f);
			}
				
			GetComponent<AudioSource>().volume += 0.1f;
			if(GetComponent<AudioSource>().volume >= 0.4f){
				GetComponent<AudioSource>().volume = 0.4f;
			}
		}
		
		fuel_outter.transform.eulerAngles = new Vector3(0,0,transform.Find("fuel_outter").transform.eulerAngles.z+1);
	}
}
