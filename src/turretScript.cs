/*
 * Moves a projectile fired by a turret. Start schedules fire every rateOfFire seconds after
 * firstShotDelay and records the start position and the firing angle once. fire puts the object
 * back at the start and activates it, FixedUpdate moves it each physics step, and any trigger
 * contact returns it to the start and deactivates it.
 */
using UnityEngine;
 
public class turretScript : MonoBehaviour {
 
    public GameObject turretHead;
    public GameObject turretBase;
    public GameObject turretWrapper;
    bool bulletActive;
    float bulletX;
    float bulletY;
    float newBulletX;
    float newBulletY;
    float bulletStartX;
    float bulletStartY;
    float rotation;
    public float rateOfFire;
    public float firstShotDelay;
    public float bulletSpeed;
	// Use this for initialization
	void Start ()
    {
        InvokeRepeating("fire", firstShotDelay, rateOfFire);
        bulletActive = false;
        rotation = turretWrapper.transform.rotation.eulerAngles.z + turretHead.transform.localRotation.eulerAngles.z;
        bulletStartX = this.transform.position.x;
        bulletStartY = this.transform.position.y;
    }
	
    public void fire()
    {
        transform.position = new Vector3(bulletStartX, bulletStartY, 0);
        this.gameObject.SetActive(true);
        bulletActive = true;
    }
	void OnTriggerEnter2D(Collider2D coll)
    {
        transform.position = new Vector3(bulletStartX, bulletStartY, 0);
        this.gameObject.SetActive(false);
        bulletActive = false;
    }
	void FixedUpdate () {
        if (bulletActive)
        {
            bulletX = transform.position.x;
            bulletY = transform.position.y;
            // The direction is rotation plus 90 degrees, so at angle 0 the bullet moves up by
            // bulletSpeed units per step, and at 90 it moves left.
            newBulletX = bulletX + Mathf.Cos(Mathf.Deg2Rad * (rotation + 90))*bulletSpeed;
            newBulletY = bulletY + Mathf.Sin(Mathf.Deg2Rad * (rotation + 90))*bulletSpeed;
            transform.position = new Vector3(newBulletX,newBulletY,0);
        }
	}
}
