/*
 * Each physics step, pulls the object named Ufo1 toward this black hole while it is within
 * pullDistance, and spins up to three child sprites by a fixed angle. Start looks up Ufo1 in the
 * scene and bh_top, bh_center and bh_bottom among this object's children, so all of them must
 * exist before FixedUpdate runs.
 */
using UnityEngine;
public class BlackHoleScript : MonoBehaviour
{
	GameObject ufo; 
	Rigidbody2D uforb;
	float distance;
	float bhforce;
	public float pullDistance = 0;
	public float forceMultiplier = 0;
	GameObject bhTop;
	GameObject bhCenter;
	GameObject bhBottom;
	public bool rotateTop = false;
	public float rotationSpeedTop = 0;
	public bool rotateCenter = false;
	public float rotationSpeedCenter = 0;
	public bool rotateBottom = false;
	public float rotationSpeedBottom = 0;

	void Start () {
		ufo = GameObject.Find("Ufo1");
		uforb = ufo.GetComponent<Rigidbody2D>();
		bhTop = transform.Find("bh_top").gameObject;
		bhCenter = transform.Find("bh_center").gameObject;
		bhBottom = transform.Find("bh_bottom").gameObject;
	}

	void FixedUpdate () {
		distance = Vector3.Distance (ufo.transform.position, transform.position);	// calculate distance between BH and ufo
        if (distance <= pullDistance) {												// check if ufo inside BH area
			// Inverse-square pull: with forceMultiplier 8, distance 2 gives 8/4 = 2 and distance 1
			// gives 8, so the pull grows sharply near the centre.
			bhforce = forceMultiplier / (distance * distance);						// calculate force
			uforb.AddForce((transform.position-ufo.transform.position).normalized*bhforce);


		}

		if (rotateTop==true) {																//does this cog rotate
				// The angle changes per fixed step rather than per second, so the visible speed
				// depends on the physics rate; subtracting from z turns the sprite clockwise.
				bhTop.transform.localEulerAngles = new Vector3(bhTop.transform.localEulerAngles.x, bhTop.transform.localEulerAngles.y, bhTop.transform.localEulerAngles.z - rotationSpeedTop);
		}
		if (rotateCenter==true) {																//does this cog rotate
			bhCenter.transform.localEulerAngles = new Vector3(bhCenter.transform.localEulerAngles.x, bhCenter.transform.localEulerAngles.y, bhCenter.transform.localEulerAngles.z - rotationSpeedCenter);
		}
		if (rotateBottom==true) {																//does this cog rotate
			bhBottom.transform.localEulerAngles = new Vector3(bhBottom.transform.localEulerAngles.x, bhBottom.transform.localEulerAngles.y, bhBottom.transform.localEulerAngles.z - rotationSpeedBottom);
		}
	}
}
