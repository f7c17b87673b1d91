/*
 * Keeps a 2D landing pad bobbing in place. Each physics step pushes it with a force of 30 whose
 * direction turns 2 degrees per frame, a full circle every 180 frames, while a strong spring force
 * pulls it back toward its starting local position.
 */
using UnityEngine;

public class LandingPadScript : MonoBehaviour {
	private Transform padTransform;
	private Rigidbody2D padRB2d;
	private Vector3 direction;
	private Vector3 origin;
	private Vector3 currentPosition;
	private float angle;
	
	void Start () {
		padTransform = GetComponent<Transform>();
		padRB2d = GetComponent<Rigidbody2D>();
		origin = padTransform.localPosition;
	}
	
	void FixedUpdate () {
		angle = (Time.frameCount%180)*2;	//Rotation
		padRB2d.AddForce((Vector3.right * Mathf.Sin((Mathf.Deg2Rad) * angle) + Vector3.up * Mathf.Cos((Mathf.Deg2Rad) * angle)) * 30);
		
		//Goes back to his spot
		currentPosition = padTransform.localPosition;
		direction = origin - currentPosition;
		padRB2d.AddForce(direction*1000);
	}
}
