/*
 * Moves a brick every frame, either on a straight path that wraps across the sides and bounces
 * between a bottom and a top limit, or in an orbit around a center point. Awake works out the
 * limits from the collider size, the scale and GameManager's dimensions. Brick drives it through
 * the setters and InvertDirection.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(BoxCollider2D))]
public class BrickMoving : MonoBehaviour {

    public float hDirection = 1f;
    public float speed = 1f;
    public float radius = 2f;
    public bool circleMode = false;
    public bool ignoreWallsCollision;
    public float vDirection = 0f;
    public Vector3 center;
    public float rotationSpeed = 30f;
    public GameManager.MovingMode mode;
    /// <summary>
    /// Side wrap limit and top bounce limit, recomputed in Awake; minHeigth is the fixed bottom
    /// bounce limit.
    /// </summary>
    private float width = 10f;
    private float heigth = 25f;
    private int minHeigth = 4;

    //Calculates width and heigth given brick size and GameManager.width
    void Awake()
    {
        // Takes half the scaled collider size. A collider of size 1 at x scale 2 gives 1, so with
        // GameManager.width 8 the brick wraps at ±9, after its whole width has passed the edge.
        BoxCollider2D boxCollider2D = (BoxCollider2D)GetComponent(typeof(BoxCollider2D));
        float brickWidth = boxCollider2D.size.x * transform.localScale.x/2; // Scale is diamaeter, not radius.
        float brickHeigth = boxCollider2D.size.y * transform.localScale.y/2;

        width = GameManager.width + brickWidth;
        // This top limit keeps the brick's upper edge at GameManager.heigth.
        heigth = (GameManager.heigth - brickHeigth);
    }

    public void InvertDirection()
    {
        hDirection = -hDirection;
        vDirection = -vDirection;
    }
    public void InvertHDirection()
    {
         hDirection = -hDirection;
    }

    public void InvertVDirection()
    {
        vDirection = -vDirection;
    }

    public void setCircleMode(bool enable)
    {
        circleMode = enable;
    }

    public void setIgnoreWallsCollisions(bool enable)
    {
        ignoreWallsCollision = enable;
    }

    public void setHDirection(float hDir)
    {
        hDirection = hDir;
    }

    public void setVDirection(float vDir)
    {
        vDirection = vDir;
    }

    public void setCenter(Vector3 _center)
    {
        center = _center;
    }

    public void setRadius(float _radius)
    {
        radius = _radius;
    }

    public void setSpeed(float _speed)
    {
        speed = _speed;
    }
    /// <summary>
    /// The sign follows hDirection at the time of the call, so setHDirection must come first: with
    /// hDirection -1, 30 becomes -30 and the spin reverses.
    /// </summary>
    public void setRotationSpeed(float _speed)
    {
        rotationSpeed = _speed*hDirection; //invert clockwise
    }

    void Update()
    {
        if (!circleMode)
        {

            // Wraps only when moving toward the edge it crossed, so a brick just placed at -width
            // and moving right is not sent back.
            if (transform.position.x >= width && hDirection > 0)
            {
                transform.position = new Vector3(-width, transform.position.y, transform.position.z);

            }
            else if (transform.position.x <= -width && hDirection < 0)
            {
                transform.position = new Vector3(width, transform.position.y, transform.position.z);
            }
            //check Vertial Position
            if (transform.position.y >= heigth && vDirection > 0)
            {
                vDirection = -vDirection;
            }
            else if (transform.position.y <= minHeigth && vDirection < 0)
            {
                vDirection = -vDirection;
            }

            // In world space, so the brick's own rotation does not bend its path.
            transform.Translate(new Vector3(hDirection, vDirection, 0) * speed * Time.deltaTime, Space.World);
            transform.Rotate(Vector3.back, rotationSpeed * Time.deltaTime);
        } else
        {
            // Orbits center at rotationSpeed degrees per second. RotateAround also turns the
            // brick, and the orbit radius is its current distance to center.
            transform.RotateAround(center,Vector3.back,rotationSpeed * Time.deltaTime);

        }
        

    }

}
