using UnityEngine;
/// <summary>
/// Follows Ufo1 with easing and a look-ahead taken from its velocity, and keeps the view inside the
/// bounds of the map tiles.
/// </summary>
public class CameraScript : MonoBehaviour
{
	public bool cameraFollow = true;
	GameObject myUfo;
	Rigidbody2D myUfoRB2d;
	float camX, camY, ufoX, ufoY, newX, newY, targetX, targetY;
	float changeX, changeY, camMirrorX, camMirrorY;
	Vector3 ufoVelocity;
    float mapMinX, mapMinY, mapMaxX, mapMaxY;
	float cameraHalfWidth;
	float cameraHalfHeight;
    GameObject levelWrapper;       // gets path to the level wrapper - root of all the map tiles.
	GameObject mapTile;            // loops children of levelWrapper

    void Start()
    {
		myUfo = GameObject.Find("Ufo1");
		myUfoRB2d = myUfo.GetComponent<Rigidbody2D>();
		// Snaps to the UFO first, so the eased follow does not start from the camera's scene
		// position.
		transform.position = myUfoRB2d.position;											// move camera stright to ufo location.

        // find the map boundaries and save them to the variables
        mapMinX = myUfoRB2d.position.x;
        mapMaxX = myUfoRB2d.position.x;
        mapMinY = myUfoRB2d.position.y;
        mapMaxY = myUfoRB2d.position.y;

        // Only the first child of "map" is scanned. Every tile under it except col1 and col2 needs
        // a SpriteRenderer, or GetComponent returns null and Start throws.
        levelWrapper = GameObject.Find("map").transform.GetChild(0).gameObject;         // get level wrapper 
#region FIND MAP BOUNDARIES

        foreach (Transform child in levelWrapper.transform)
        {                 // loop all children of wrapper - tiles.
            mapTile = child.gameObject;                                                 // get a tile - gameObject
			if (mapTile.name == "col1" || mapTile.name == "col2") {                     // ignore collider tiles as it does not have sprite.
				continue;
			}

			if (mapTile.GetComponent<SpriteRenderer>().bounds.min.x < mapMinX)			// check for min X
			{
                mapMinX = mapTile.GetComponent<SpriteRenderer>().bounds.min.x;
			}
			if (mapTile.GetComponent<SpriteRenderer>().bounds.min.y < mapMinY)			// check for min Y
			{
                mapMinY = mapTile.GetComponent<SpriteRenderer>().bounds.min.y;
			}
			if (mapTile.GetComponent<SpriteRenderer>().bounds.max.x > mapMaxX)			// check for max X
			{
                mapMaxX = mapTile.GetComponent<SpriteRenderer>().bounds.max.x;
			}
			if (mapTile.GetComponent<SpriteRenderer>().bounds.max.y > mapMaxY)			// check for max Y
			{
                mapMaxY = mapTile.GetComponent<SpriteRenderer>().bounds.max.y;
			}
		}
        #endregion
        calculateCamera();
	}

	void calculateCamera(){
		cameraHalfHeight = Camera.main.orthographicSize;															// get camera height - orthographic
		// With orthographicSize 5 on a 1920x1080 screen, the half width is 5 * 1920 / 1080, about
		// 8.89.
		cameraHalfWidth = cameraHalfHeight * Screen.width / Screen.height;											// width is base for every device - device specific width
	}

	void FixedUpdate () {
		// Picks up resolution or orientation changes. frameCount counts rendered frames, so in a
		// matching frame this may run on several fixed steps or on none.
		if( Time.frameCount % 30 == 0 ) 												// perform only every 30 frames.
		{
			calculateCamera();
		}
		camX = transform.position.x;                                            // camera current position X
		camY = transform.position.y;                                            // camera current position Y
		ufoX = myUfoRB2d.position.x;                                                // ufo current position X
		ufoY = myUfoRB2d.position.y;                                                // ufo current position Y
		ufoVelocity = myUfoRB2d.velocity;                                           // ufo velocity vector (distance travelled based on physics)
		// With a velocity of 3 on X, the target sits 2 units ahead of the UFO.
		targetX = ufoX + (ufoVelocity.x  / 1.5f);                               // move target position based on where ufo is targeting
		targetY = ufoY + (ufoVelocity.y / 1.7f);                                // move target position based on where ufo is targeting


		camMirrorX = ufoX - ( ufoX - camX );                                // work out cam position in mirror position to ufo (if the ufo is to the right of the cam then the same distance its back to left) so if ufo is losing mass then cam come back to him.
		camMirrorY = ufoY - ( ufoY - camY );                                // work out cam position in mirror position to ufo (if the ufo is to the right of the cam then the same distance its back to left) so if ufo is losing mass then cam come back to him.
		changeX = camMirrorX - targetX;                                     // how far aprut is the mirror position to the target - speed of change required id speed of variable
		changeY = camMirrorY - targetY;
		// This works out to camX - changeX/20, so the camera closes one twentieth of the gap to
		// the target each tick. With the camera at 0 and the target at 10, that gives 0.5.
		newX = ufoX - ( ufoX - (camX - changeX/20));                           // calculate new camera position in the right direction
		newY = ufoY - ( ufoY - (camY - changeY/20));

		if (cameraFollow) {																// check if the camera is supposed to follow ufo (or different object)
			// The map must be at least one full view wide and high, or the lower clamp bound
			// exceeds the upper. Z stays fixed at -10.
			transform.position = new Vector3 (Mathf.Clamp(newX, mapMinX+cameraHalfWidth, mapMaxX-cameraHalfWidth), Mathf.Clamp(newY, mapMinY+cameraHalfHeight, mapMaxY-cameraHalfHeight), -10);	// move the camera to the new position (on the right axis) - clamped to the playable area
		}
    }
}
