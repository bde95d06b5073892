/*
 * Stores one brick's editor settings (role, colour, hits needed, physics flag and movement
 * parameters for linear, circular and "around" motion) behind get/set pairs, and keeps the child
 * "body" SpriteRenderer showing the sprite for its role or colour. Awake caches that renderer, so
 * the sprite setters only work after it has run. When isMenu is true, the role and sprite setters
 * leave this brick unchanged and instead copy its current role or sprite into the
 * LE_UserBricksManager's actualRole/actualSprite fields.
 */
using UnityEngine;

//Class to manage a brick, given its state / type 
public class LE_UserBrick : MonoBehaviour {
    public GameManager.BrickRole role;
    public GameManager.BrickSprite sprite;

    public Sprite inactiveSprite;
    public Sprite indestructibleSprite;
    public Sprite magneticAtractiveSprite;
    public Sprite magneticRepulsiveSprite;
    public Sprite flameSprite;
    public Sprite ExplosionSprite;
    public Sprite ExplosionForceSprite;
    public Sprite multiplySprite;
    public Sprite hardBrickSprite;

    public Sprite redSprite;
    public Sprite greenSprite;
    public Sprite blueSprite;
    public Sprite yellowSprite;
    public Sprite orangeSprite;
    public Sprite randomSprite;

    public bool isMenu;
    public bool physics;

    LE_UserBricksManager bricksManager;

    /// <summary>
    /// Number of hits this brick is configured to need; defaults to 2 until setNHits overrides it.
    /// </summary>
    public int nHitsNeeded = 2;

    private SpriteRenderer ren;

	public bool isMoving = false;
    public bool ignoreWallsCollision = false; //ignore collisions with horizontal walls and collider at the top
    /// <summary>
    /// Starts at 1 so a brick made moving without a set direction already has a horizontal
    /// direction; vDirection defaults to 0.
    /// </summary>
    public float hDirection = 1;
    public float vDirection;
    public GameManager.MovingMode mode;

    //Circular path
    public bool circleMode = false;
    Object semaphore = new Object();
    /// <summary>
    /// Last angle applied by setRotation; it is used as the baseline for the next call, so it must
    /// match the transform's actual rotation.
    /// </summary>
    public float startRotation = 0;
    /// <summary>
    /// Overwritten in Awake with the brick's spawn position, so an inspector value does not
    /// survive.
    /// </summary>
    public Vector3 center;
    public float speed = 1f;
    public float rotationSpeed = 30f;
    public float radius = 2f;

    //Around
    public int nBricksAround = 1;
    public bool helice = false;

    //Rotation
    public void setRotation(float angle) {
        // Rotates only by the difference from the stored angle, so each call sets an absolute
        // angle instead of adding to it. Example: stored 30 and a call with 90 gives a 60-degree
        // turn about Vector3.back. Menu bricks skip the rotation but still record the angle.
        if (!isMenu)
            transform.Rotate(Vector3.back, angle - startRotation);

        startRotation = angle;
    }

    //Rotation
    public float getRotation(){
        return startRotation;
    }

    public void setMoving(bool enable){
        isMoving = enable;
    }

    public void setHelice(bool enable){
        helice = enable;
    }


    public void setCircleMode(bool enable){
        circleMode = enable;
    }

    public void setIgnoreWallsCollisions(bool enable){
        ignoreWallsCollision = enable;
    }

    public void setHDirection(float hDir){
        hDirection = hDir;
    }

    public void setVDirection(float vDir){
        vDirection = vDir;
    }

    public void setCenter(Vector3 _center){
        center = _center;
    }

    public void setRadius(float _radius){
        radius = _radius;
    }

    public void setSpeed(float _speed){
        speed = _speed;
    }

    public void setRotationSpeed(float _speed){
        rotationSpeed = _speed;
    }

    public void setMovingMode(GameManager.MovingMode _mode){
        mode = _mode;
    }

    public void setNBricksAround(int nBricks){
        nBricksAround = nBricks;
    }

    public int getNBricksAround(){
        return nBricksAround;
    }
    

    //Moving?
    public bool getIsMoving(){
        return isMoving;
    }

    public bool getHelice(){
        return helice;
    }

    //Ignore horizontal walls collisions?
    public bool getIgnoreWallsCollisions(){
        return ignoreWallsCollision;
    }

    //Horizontal direction of the movement
    public float getHDirection(){
        return hDirection;
    }

    //Vertical direction of the movement
    public float getVDirection(){
        return vDirection;
    }

    public Vector3 getCenter(){
        return center;
    }

    public float getRadius(){
        return radius;
    }

    public float getMovingSpeed(){
        return speed;
    }

    public float getRotationSpeed(){
        return rotationSpeed;
    }

    public GameManager.MovingMode getMovingMode(){
        return mode;
    }

    public bool getCircleMode(){
        return circleMode;
    }

    private void setMenu(bool enable) {
        isMenu = enable;
    }

    //NHits
    public void setNHits(int nHits){
        nHitsNeeded = nHits;
    }

    public int getNHitsNeeded(){
        return nHitsNeeded;
    }

    //Physics?
    public void setPhysics(bool enable){
        physics = enable;
    }

    public bool getPhysics(){
        return physics;
    }

    //Role
    public int getRole(){
        // Returns the enum's underlying value, so stored numbers depend on the declaration order
        // of GameManager.BrickRole.
        return (int) role;
    }

    //Sprite
    public int getSprite(){
        return (int) sprite;
    }


    private void OnCollisionEnter2D(Collision2D coll) {
        if (coll.gameObject.tag == "Ball") {
        }
    }

    private void OnTriggerEnter2D(Collider2D coll){
        if (coll.gameObject.tag == "Ball") {
        }else if (coll.gameObject.tag == "Missile") {
            // Only missiles react here: they receive a "Destroy" message on trigger contact. Ball
            // contacts do nothing in this class.
            coll.gameObject.SendMessage("Destroy");
        }
    }

    private void setRole(GameManager.BrickRole iRole) {
        // In menu mode the argument is ignored and this brick's own role goes to the manager. That
        // needs setBricksManager to have been called first, or bricksManager is null.
        if (!isMenu) {
            role = iRole;
            setSpriteR (role);
        } else
            bricksManager.actualRole = role;
    }
     // Change the sprite of the brick given its color
    private void setSpriteS(GameManager.BrickSprite iSprite) {
        if (isMenu) {
            // Menu bricks publish their own sprite to the manager and ignore iSprite.
            bricksManager.actualSprite =sprite;
        } else {
            // A Normal brick keeps both its sprite field and its renderer unchanged. For every
            // other role the colour is stored, but special roles keep the sprite that setSpriteR
            // chose. Example: an Explosion brick given Red stores Red, logs "specific", and still
            // shows ExplosionSprite.
            if (role != GameManager.BrickRole.Normal){
                sprite = iSprite;
                if (role == GameManager.BrickRole.Explosion || role == GameManager.BrickRole.ExplosionForce || role == GameManager.BrickRole.Flame
                || role == GameManager.BrickRole.MagneticAtractive || role == GameManager.BrickRole.MagneticRepulsive || role == GameManager.BrickRole.Multiply || role == GameManager.BrickRole.Indestructible || role == GameManager.BrickRole.HardBrick)
                    Debug.Log("specific");
                else
                if (iSprite == GameManager.BrickSprite._Random){
                    ren.sprite = randomSprite;
                }else if (iSprite == GameManager.BrickSprite.Red){
                    ren.sprite = redSprite;
                }else if (iSprite == GameManager.BrickSprite.Green){
                    ren.sprite = greenSprite;
                }else if (iSprite == GameManager.BrickSprite.Blue){
                    ren.sprite = blueSprite;
                }else if (iSprite == GameManager.BrickSprite.Yellow){
                    ren.sprite = yellowSprite;
                }else if (iSprite == GameManager.BrickSprite.Orange){
                    ren.sprite = orangeSprite;
                }
            }
        }
    }

    /// <summary>
    /// Maps each role to its sprite; any role not listed falls back to redSprite.
    /// </summary>
    private void setSpriteR(GameManager.BrickRole iRole) {
        if (iRole == GameManager.BrickRole.Normal){
            ren.sprite = inactiveSprite;
        }else if (iRole == GameManager.BrickRole.Indestructible ){
            ren.sprite = indestructibleSprite;
        }else if (iRole == GameManager.BrickRole.Multiply ){
            ren.sprite = multiplySprite;
        }else if (iRole == GameManager.BrickRole.Flame){
            ren.sprite = flameSprite;
        }else if (iRole == GameManager.BrickRole.Explosion){
            ren.sprite = ExplosionSprite;
        }else if (iRole == GameManager.BrickRole.ExplosionForce){
            ren.sprite = ExplosionForceSprite;
        }else if (iRole == GameManager.BrickRole.MagneticAtractive){
            ren.sprite = magneticAtractiveSprite;
        }else if (iRole == GameManager.BrickRole.MagneticRepulsive){
            ren.sprite = magneticRepulsiveSprite;
        }else if (iRole == GameManager.BrickRole.HardBrick){
            ren.sprite = hardBrickSprite;
        }else{ //Default brick
            ren.sprite = redSprite;
        }
    }

    private void Start()
    {
    }

    private void Awake()
    {
        // Requires a child named "body" with a SpriteRenderer; setSpriteR and setSpriteS write to
        // this cached renderer.
        ren = transform.Find("body").GetComponent<SpriteRenderer>();
        //Save the initial position (Default position)
        center = transform.position;
    }

    private void setBrickScale(Vector3 scale){
        transform.localScale = scale;
    }
    
    
    private void setBricksManager(LE_UserBricksManager script){
        bricksManager = script;
    }
    /// <summary>
    /// Integer overload of setRole: it casts without a range check, so an undefined value ends up
    /// in setSpriteR's redSprite fallback. Menu behaviour is the same as the enum version.
    /// </summary>
    private void setRole(int iRole) {
        if (!isMenu) {
            role =(GameManager.BrickRole) iRole;
            setSpriteR (role);
        } else
            bricksManager.actualRole = role;
    }
}
