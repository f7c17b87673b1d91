using UnityEngine;

/// <summary>
/// Moves the block back and forth along the direction of its own z rotation and spins its cog
/// children. Every step is applied per physics tick and is not scaled by time.
/// </summary>
public class BrickBlock : MonoBehaviour
{
    float rotation;                                                 // current block rotation angle
    public bool reverse;                                            // currently moving forward/backward
    float currentX, currentY, newX, newY, startX, startY, currentDistance;
    public bool moveHorizontal;                                     // does the block move
    public float moveDistance;                                      // distance travelled
    public float moveSpeed;
    public bool rotateInnerCog;
    public float rotationSpeedInner;
    public bool rotateOutterCog;
    public float rotationSpeedOutter;
    Transform innerCog, outterCog;
    Rigidbody2D rb;

    void Start()
    {
        // Read only once, so rotating the block after Start does not change its travel direction.
        rotation = transform.rotation.eulerAngles.z;                //get block rotation z angle - x,y always 0
        startX = transform.position.x;
        startY = transform.position.y;
        // get inner and outter cogs
        innerCog = transform.Find("block_inner");
        // If a rotate flag is set, its child must exist. Find returns null otherwise, and
        // FixedUpdate then throws.
        outterCog = transform.Find("block_outter");
        rb = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        if (moveHorizontal)
        {                   // move - only if needed. 
            currentX = transform.position.x;                                                                // current X of the block
            currentY = transform.position.y;                                                                // current Y of the block
            newX = currentX;
            newY = currentY;

            if (reverse)
            {                                             // is moving backwards, use rotation angle of block
                // Converts degrees to radians. At a rotation of 90, cos is 0 and sin is 1, so the
                // block moves only along Y, by moveSpeed per tick.
                newX = currentX - Mathf.Cos((Mathf.PI / 180) * rotation) * moveSpeed;                       // calculate new X
                newY = currentY - Mathf.Sin((Mathf.PI / 180) * rotation) * moveSpeed;                       // calculate new Y
            }
            else
            {
                newX = currentX + Mathf.Cos((Mathf.PI / 180) * rotation) * moveSpeed;                       // calculate new X
                newY = currentY + Mathf.Sin((Mathf.PI / 180) * rotation) * moveSpeed;                       // calculate new Y
            }

            // update block position
            rb.MovePosition(new Vector2(newX, newY));

            // Measured from the start point to the target position, not to the body's actual
            // position. The block turns at about moveDistance on each side of its start, so it
            // travels about twice moveDistance end to end.
            currentDistance = Vector2.Distance(new Vector2(startX, startY), new Vector2(newX, newY));   // calculate distance from start position
            if (currentDistance > moveDistance)
            {                                     // does currentposition exceedes moveDistance
                if (reverse)
                {                                                               // change block direction
                    reverse = false;
                }
                else
                {
                    reverse = true;
                }
            }
        }

        // rotation/spin - only if needed.
        if (rotateInnerCog)
        {               //does the cog rotate
            // Adds rotationSpeedInner degrees per physics tick; a negative speed spins the cog the
            // other way.
            innerCog.localEulerAngles = new Vector3(innerCog.localEulerAngles.x, innerCog.localEulerAngles.y, innerCog.localEulerAngles.z + rotationSpeedInner); // spin the cog
        }

        if (rotateOutterCog)
        {               //does the cog rotate
            outterCog.localEulerAngles = new Vector3(outterCog.localEulerAngles.x, outterCog.localEulerAngles.y, outterCog.localEulerAngles.z + rotationSpeedOutter);
        }
    }
}
