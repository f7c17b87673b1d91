/*
 * Drives an EMP effect on a tesla coil. While empActivate keeps being called, the coil animates,
 * the UFO named Ufo1 loses its thrusters, and two field sprites crossfade with flashes of
 * lightning. FixedUpdate clears the active flag at the end of every physics step, so the effect
 * stays on only if empActivate is called again before the next step. Otherwise empDeactivate runs
 * and restores the thrusters. Start must find all the child objects by name first, because every
 * other method uses them.
 */
using UnityEngine;

public class EmpScript : MonoBehaviour {
	public GameObject teslaCogUpper;
	public GameObject teslaCogBottom;
	public GameObject teslaCoilParent;
	public Animator teslaAnimator;
	public GameObject ufo;
	public bool empActive = false;
	public GameObject empFieldParent;
	GameObject fieldActive1;
	GameObject fieldActive2;
	GameObject fieldLightning;
	float alpha;
	bool alphaUp = false;

	void Start () {
		teslaCoilParent = transform.Find("teslaCoil").gameObject;
		teslaCogUpper = teslaCoilParent.transform.Find("tesla_cog_upper").gameObject;
		teslaCogBottom = teslaCoilParent.transform.Find("tesla_cog_bottom").gameObject;
		teslaAnimator = teslaCoilParent.transform.Find("tesla_coil").GetComponent<Animator>();
		ufo = GameObject.Find("Ufo1");

		empFieldParent = transform.Find("empCloud").gameObject;
		fieldActive1 = empFieldParent.transform.Find("emp_field_active1").gameObject;
		fieldActive2 = empFieldParent.transform.Find("emp_field_active2").gameObject;
		fieldLightning = empFieldParent.transform.Find("emp_field_lightning").gameObject;
	}
	void FixedUpdate () {
		if(!empActive){	//Emp off	
			empDeactivate();
		}
		
		if(empActive){	//Emp on	
			// The pulse reads back the sprite's current alpha on each step, so it carries on from
			// wherever the sprite was. It bounces between about 0.1 and 0.9 in steps of 0.05; for
			// example, 0.9 turns downward to 0.85.
			alpha = fieldActive1.GetComponent<SpriteRenderer>().color.a;
			if(alpha >= 0.9f){alphaUp = false;}
			if(alpha <= 0.1f){alphaUp = true;}
			
			if(alphaUp){
				alpha += 0.05f;
			} else {
				alpha -= 0.05f;
			}
			Color activeAlpha = fieldActive1.GetComponent<SpriteRenderer>().color;
			activeAlpha.a = alpha;
			fieldActive1.GetComponent<SpriteRenderer>().color = activeAlpha;
			
			activeAlpha = fieldActive2.GetComponent<SpriteRenderer>().color;
			// The second field gets the inverse alpha, so the two sprites crossfade.
			activeAlpha.a = 1-alpha;
			fieldActive2.GetComponent<SpriteRenderer>().color = activeAlpha;
			
			// Lightning shows only in two alpha bands. Outside them it is hidden and flipped 180
			// degrees each step, so successive flashes can face different ways.
			if(alpha > 0.3f && alpha < 0.4f || alpha > 0.7f && alpha < 0.8f){
				activeAlpha = fieldLightning.GetComponent<SpriteRenderer>().color;
				activeAlpha.a = 0.7f;
				fieldLightning.GetComponent<SpriteRenderer>().color = activeAlpha;
			} else {
				fieldLightning.transform.localEulerAngles = new Vector3(fieldLightning.transform.localEulerAngles.x,fieldLightning.transform.localEulerAngles.y,fieldLightning.transform.localEulerAngles.z+180);
				activeAlpha = fieldLightning.GetComponent<SpriteRenderer>().color;
				activeAlpha.a = 0f;
				fieldLightning.GetComponent<SpriteRenderer>().color = activeAlpha;
			}


			// While active, the cogs turn 10 and 4 degrees per physics step.
			teslaCogBottom.transform.localEulerAngles = new Vector3(teslaCogBottom.transform.localEulerAngles.x,teslaCogBottom.transform.localEulerAngles.y,teslaCogBottom.transform.localEulerAngles.z+10);
			teslaCogUpper.transform.localEulerAngles = new Vector3(teslaCogUpper.transform.localEulerAngles.x,teslaCogUpper.transform.localEulerAngles.y,teslaCogUpper.transform.localEulerAngles.z+4);
		}
		
		empActive = false;
	}
	public void empActivate(){
		empActive = true;
		teslaAnimator.SetBool("tesla_active", true);
		ufo.GetComponent<UfoScript>().thrustersOperational = false;
		
		fieldActive2.SetActive(true);
		fieldActive1.SetActive(true);
		fieldLightning.SetActive(true);
	}
	public void empDeactivate(){
		empActive = false;
		teslaAnimator.SetBool("tesla_active", false);
		ufo.GetComponent<UfoScript>().thrustersOperational = true;
		
		fieldActive2.SetActive(false);
		fieldActive1.SetActive(false);
		fieldLightning.SetActive(false);
	}
}
