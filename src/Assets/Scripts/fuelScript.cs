/*
 * Drives the fuel HUD from the UfoScript on Ufo1. Every 5 frames it slides a mask to show the fuel
 * level, and every 30 frames it tints the fuel icon below 50 fuel and sets the fuelLow animator
 * flag below 30.
 */
using UnityEngine;
using UnityEngine.UI;

public class fuelScript : MonoBehaviour {
	private GameObject myUfo;
	private float fuel;
	public GameObject fuelLow;
	private GameObject fuel_mask;
	private GameObject fuel_bar;
	private GameObject hud_left;
	private GameObject fuel_img;
	
	void Start () {
		myUfo = GameObject.Find("Ufo1");
		fuel_mask = GameObject.Find("fuel_mask");
		fuel_bar = GameObject.Find("fuel_bar");
		hud_left = GameObject.Find("hud_left");
		fuel_img = GameObject.Find("fuel_img");
	}
	void Update () {	
		
		if(Time.frameCount%5 == 0){	//Update fuel hud in frames
			fuel = myUfo.GetComponent<UfoScript>().fuel;
			// The bar leaves the mask while the mask moves and keeps its world position, so only
			// the mask shifts and it reveals less of the bar.
			fuel_bar.transform.SetParent(hud_left.transform, true);
			
			// Fuel 100 gives x 15, 50 gives -120, and 0 gives -255.
			fuel_mask.GetComponent<RectTransform>().anchoredPosition = new Vector2(15-((100-fuel)*2.7f), 0f);
			
			fuel_bar.transform.SetParent(fuel_mask.transform, true);
		}
		if(Time.frameCount%30 == 0){	//Blinking fuel img in frames
			if(fuel < 50f){
				Color myColor = fuel_img.GetComponent<Image>().color;
				// Green and blue fall toward 0.2 at empty while red stays 1, so the icon reddens.
				myColor.g = ((fuel*2)/110)+0.2f;
				myColor.b = ((fuel*2)/110)+0.2f;
				myColor.r = 1;
				fuel_img.GetComponent<Image>().color = myColor;
			}
			
			if(fuel < 30f){
				fuelLow.GetComponent<Animator>().SetBool("fuelLow", true);
			} else {
				fuelLow.GetComponent<Animator>().SetBool("fuelLow", false);
			}
		}
	}
}
