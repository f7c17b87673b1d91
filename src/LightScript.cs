/*
 * Each frame, moves this object to sit 0.9 units left or right of the object named Ufo1 and 0.8
 * units below it, keeping its own z.
 */
using UnityEngine;
 
public class LightScript : MonoBehaviour {
    GameObject myUfo;
    float newX;
    float newY;
 
    public bool leftThruster;
    public bool rightThruster;
	// Use this for initialization
	void Start () {
        myUfo = GameObject.Find("Ufo1");
    }
	
	// Update is called once per frame
	void Update () {
        newX = myUfo.transform.position.x;
        newY = myUfo.transform.position.y;
        if (leftThruster) {
            transform.position = new Vector3(newX - .9f, newY - .8f, transform.position.z);
        }
        if (rightThruster)
        {
            // If both flags are set, this write comes second and wins, so the object sits on the
            // right.
            transform.position = new Vector3(newX + .9f, newY - .8f, transform.position.z);
        }
    }
}
