/*
 * Drives a single brick in a breakout-style game: it receives its role, sprite, scale, container
 * and motion settings through method calls or messages, and reacts when balls or missiles hit it.
 * Every hit goes through decideWhatToDo, which by role spawns a prize, sets a ball on fire, clones
 * it, blasts neighbours, cracks a hard brick or ignores the hit. It then scores, removes the brick
 * from BricksContainer and destroys it. Blasts reach other bricks on the "Bricks" layer through
 * SendMessage to Death or ApplyExplosionDamage, and the destroied flag keeps a brick from scoring
 * twice. Motion settings go to a BrickMoving component that stays disabled until setMovingBrick.
 */
using UnityEngine;
using System.Collections;
using BrickRole = GameManager.BrickRole;
using BrickSprite = GameManager.BrickSprite;

public class Brick : MonoBehaviour
{

    /// <summary>
    /// Lock token that decideWhatToDo holds for the whole handling of a hit.
    /// </summary>
    private Object semaphore = new Object();
    public GameObject prize;
    public int basePoints = 100;
    /// <summary>
    /// Remaining hits for a HardBrick. Each ordinary hit lowers it by one, and the brick is
    /// destroyed at zero or below; cracked sprites exist only for 3, 2 and 1 remaining.
    /// </summary>
    public int hardBrickHits = 2;
    /// <summary>
    /// Hard bricks score basePoints times this, truncated to int: 100 * 2.0 gives 200.
    /// </summary>
    public float hardBrickMultiplier = 2.0f;
    /// <summary>
    /// ExplosionForce bricks reach every brick within this radius; those within 1.5 times
    /// explosionDeathRadius die and the rest are pushed.
    /// </summary>
    public float explosionForceRadius = 4f;
    /// <summary>
    /// Kill radius for Explosion bricks; scaled by 1.5, it is also the kill radius in
    /// ApplyExplosionDamage.
    /// </summary>
    public float explosionDeathRadius = 2.0f;        //Explosion radius
    /// <summary>
    /// Size of the push given to bricks outside the kill radius, along the direction away from the
    /// blast.
    /// </summary>
    public float bombForce = 100.0f;                //Bomb Force
    /// <summary>
    /// One particle system found by tag in Awake and shared by all bricks; each blast moves it to
    /// the exploding brick before playing it.
    /// </summary>
    private ParticleSystem explosionFX;        //explosion FX
    /// <summary>
    /// Upper bound on the x scale that LastBrickScale grows toward.
    /// </summary>
    public float maxWidthScale = 5f;
    public BrickRole role = BrickRole.Normal;
    public BrickSprite actualSprite = BrickSprite.Red;
    /// <summary>
    /// Indestructible bricks move to this layer, so the "Bricks" layer masks used by blasts no
    /// longer find them.
    /// </summary>
    public string indestructibleBricksLayer = "IndestructibleBricks";
    //Sprites posibles:
    public Sprite indestructibleSprite;
    public Sprite magneticAtractiveSprite;
    public Sprite magneticRepulsiveSprite;
    public Sprite flameSprite;
    public Sprite explosionSprite;
    public Sprite explosionForceSprite;
    public Sprite multiplySprite;
    public Sprite hardBrickSprite;
    public Sprite hardBrickCracked1Sprite;
    public Sprite hardBrickCracked2Sprite;
    public Sprite hardBrickCracked3Sprite;
    public Sprite redSprite;
    public Sprite greenSprite;
    public Sprite blueSprite;
    public Sprite yellowSprite;
    public Sprite orangeSprite;
    //PRIVATE

    private BallsContainer ballsContainer;
    private BricksContainer bricksContainer;
    /// <summary>
    /// Set once the brick starts dying, by decideWhatToDo or Death; later non-hard hits and Death
    /// calls then do nothing.
    /// </summary>
    private bool destroied;
    private Score score;
    /// <summary>
    /// Seconds within which an exit by the same ball as the last contact does not count as another
    /// hit.
    /// </summary>
    private float timeBetweenCollision = 0.05f;
    private SpriteRenderer ren;
    private AudioManager audioManager;
    /// <summary>
    /// Cleared by any wall or brick contact, which stops LastBrickScale from growing the brick
    /// further.
    /// </summary>
    private bool canScale = true;
    private bool isMovingBrick = false;
    private BrickMoving brickMovingScript;
    public float rotation;
    private Rigidbody2D rigidbody_2d;
    /// <summary>
    /// Instance id and time of the last ball contact, which OnCollisionExit2D uses to skip
    /// duplicate hits.
    /// </summary>
    private int lastCollisionId;
    private int actualCollisionId;
    private float collisionTimer = 0f;

    /// <summary>
    /// Adds to the current rotation about -Z instead of setting an absolute angle, so repeated
    /// calls add up.
    /// </summary>
    public void setRotation(float angle)
    {
        transform.Rotate(Vector3.back, angle);
    }

    /// <summary>
    /// Turns on the BrickMoving script that Awake disabled, and zeroes gravity so only that script
    /// moves the body.
    /// </summary>
    private void setMovingBrick()
    {
        isMovingBrick = true;
        brickMovingScript.enabled = isMovingBrick;
        rigidbody_2d.gravityScale = 0f;
    }

    /// <summary>
    /// This and the setters below pass their values to BrickMoving. They need the component Awake
    /// found, and they work while it is still disabled.
    /// </summary>
    public void setIgnoreWallsCollisions(bool enable)
    {
        brickMovingScript.setIgnoreWallsCollisions(enable);
    }

    public void setHDirection(float hDir)
    {
        brickMovingScript.setHDirection(hDir);
    }

    public void setVDirection(float vDir)
    {
        brickMovingScript.setVDirection(vDir);

    }

    public void setCenter(Vector3 _center)
    {
        brickMovingScript.setCenter(_center);
    }

    public void setRadius(float _radius)
    {
        brickMovingScript.setRadius(_radius);
    }

    public void setSpeed(float _speed)
    {
        brickMovingScript.setSpeed(_speed);
    }

    public void setRotationSpeed(float _rspeed)
    {
        brickMovingScript.setRotationSpeed(_rspeed);
    }

    public void setCircleMode(bool enable)
    {
        brickMovingScript.setCircleMode(enable);
    }

    private void setNHits(int neededHits)
    {
        hardBrickHits = neededHits;
    }

    //Esta estructura permitirá brickjear si se invoca con BricksContainer
    private void setRole(BrickRole iRole)
    {

        // Sets the role and the matching look; the RandomRole draw below replaces the stored value
        // before any other check.
        role = iRole;
        if (role == BrickRole.RandomRole)
        {

            // Draws from 0-99: 0-70 Normal (71%), 71-80 Coin (10%), then 2% each for
            // InvisiblePlayer through HalfSize, and 97-99 ExtraPoints (3%). For example, 85 passes
            // 84, stops at 86 and gives Missile.
            int rnd = Random.Range(0, 100);
            if (rnd <= 70)
            {
                role = BrickRole.Normal;
            }
            else if (rnd <= 80)
            {
                role = BrickRole.Coin;
            }
            else if (rnd <= 82)
            {
                role = BrickRole.InvisiblePlayer;
            }
            else if (rnd <= 84)
            {
                role = BrickRole.IBallSize;
            }
            else if (rnd <= 86)
            {
                role = BrickRole.Missile;
            }
            else if (rnd <= 88)
            {
                role = BrickRole.BottomBlock;
            }
            else if (rnd <= 90)
            {
                role = BrickRole.DoubleSpeed;
            }
            else if (rnd <= 92)
            {
                role = BrickRole.HalfSpeed;
            }
            else if (rnd <= 94)
            {
                role = BrickRole.DoubleSize;
            }
            else if (rnd <= 96)
            {
                role = BrickRole.HalfSize;
            }
            else
            {
                role = BrickRole.ExtraPoints;
            }
        }

        // Magnetic roles switch on a child named MagneticField and send it the role as its mode,
        // so that child must exist.
        if (role == BrickRole.MagneticAtractive ||
            role == BrickRole.MagneticRepulsive)
        {
            GameObject magneticField =
                   transform.gameObject.transform.FindChild("MagneticField").gameObject;
            magneticField.SetActive(true);
            magneticField.SendMessage("setMode", role);
        }

        // NoneSelected removes the brick at once, so setBricksContainer must run first. Destroy
        // takes effect at the end of the frame, so RemoveBrick still gets a live object.
        if (role == BrickRole.NoneSelected)
        {

            Destroy(gameObject);
            bricksContainer.RemoveBrick(gameObject);

        }
        else if (role == BrickRole.Indestructible)
        {
            gameObject.layer = LayerMask.NameToLayer(indestructibleBricksLayer);
            setSpriteR(role);
        }
        else
        {

            setSpriteR(role);
        }
    }


    //Set role from numeric value
    private void setRole(int iRole)
    {
        // The int is cast to BrickRole as is; a value that matches no role reaches setSpriteR and
        // leaves the sprite unchanged.
        setRole((BrickRole)iRole);

    }

    private void setBrickScale(Vector3 scale)
    {
        transform.localScale = scale;
    }

    private void setBricksContainer(BricksContainer script)
    {
        bricksContainer = script;
    }

    /// <summary>
    /// Sets a colour only for roles without a sprite of their own, so it cannot replace a role
    /// sprite. _Random draws from 0-99: red 0-20, green 21-40, blue 41-60, yellow 61-80 and orange
    /// 81-99.
    /// </summary>
    private void setSpriteS(BrickSprite iSprite)
    {

        if (role != BrickRole.Explosion && role != BrickRole.ExplosionForce
             && role != BrickRole.Flame && role != BrickRole.MagneticAtractive
             && role != BrickRole.MagneticRepulsive && role != BrickRole.Multiply
             && role != BrickRole.Indestructible && role != BrickRole.HardBrick)
        {
            if (iSprite == BrickSprite._Random)
            {
                int rnd = Random.Range(0, 100);
                if (rnd <= 20)
                {
                    ren.sprite = redSprite;
                }
                else if (rnd <= 40)
                {
                    ren.sprite = greenSprite;
                }
                else if (rnd <= 60)
                {
                    ren.sprite = blueSprite;
                }
                else if (rnd <= 80)
                {
                    ren.sprite = yellowSprite;
                }
                else
                {
                    ren.sprite = orangeSprite;
                }
            }
            else if (iSprite == BrickSprite.Red)
            {
                ren.sprite = redSprite;
            }
            else if (iSprite == BrickSprite.Green)
            {
                ren.sprite = greenSprite;
            }
            else if (iSprite == BrickSprite.Blue)
            {
                ren.sprite = blueSprite;
            }
            else if (iSprite == BrickSprite.Yellow)
            {
                ren.sprite = yellowSprite;
            }
            else if (iSprite == BrickSprite.Orange)
            {
                ren.sprite = orangeSprite;
            }

        }

    }

    /// <summary>
    /// Roles not listed here, such as Normal and the prize roles, keep whatever sprite they already
    /// had.
    /// </summary>
    private void setSpriteR(BrickRole iRole)
    {

        if (iRole == BrickRole.Indestructible)
        {
            ren.sprite = indestructibleSprite;
        }
        else if (iRole == BrickRole.Multiply)
        {
            ren.sprite = multiplySprite;
        }
        else if (iRole == BrickRole.Flame)
        {
            ren.sprite = flameSprite;
        }
        else if (iRole == BrickRole.Explosion)
        {
            ren.sprite = explosionSprite;
        }
        else if (iRole == BrickRole.ExplosionForce)
        {
            ren.sprite = explosionForceSprite;
        }
        else if (iRole == BrickRole.MagneticAtractive)
        {
            ren.sprite = magneticAtractiveSprite;
        }
        else if (iRole == BrickRole.MagneticRepulsive)
        {
            ren.sprite = magneticRepulsiveSprite;
        }
        else if (iRole == BrickRole.HardBrick)
        {
            ren.sprite = hardBrickSprite;
        }
    }

    /// <summary>
    /// Kinematic bodies ignore forces. With physics off, ApplyExplosionDamage pushes have no effect
    /// and OnCollisionEnter2D does not reverse the movement.
    /// </summary>
    private void setPhysics(bool enable)
    {

        rigidbody_2d.isKinematic = (!enable);
    }

    private void setGravity(float gravityS)
    {
        rigidbody_2d.gravityScale = gravityS;
    }

    /// <summary>
    /// Coroutine started by ApplyExplosionDamage and reached by messages from exploding neighbours.
    /// Explosion and ExplosionForce bricks pass the blast on after a short wait; every role then
    /// scores basePoints, leaves the container and is destroyed.
    /// </summary>
    IEnumerator Death()
    {
        // Set first so a second Death before Destroy takes effect at frame end neither scores
        // twice nor removes the brick twice.
        if (destroied)
        {
            yield break;
        }
        destroied = true;
        if (role == BrickRole.Explosion)
        {
            yield return new WaitForSeconds(0.075f);
            // The delay lets chained explosions ripple outward instead of all bricks dying in one
            // frame. The overlap also returns this brick, whose repeated Death is then ignored.
            Collider2D[] enemies = Physics2D.OverlapCircleAll(transform.position, explosionDeathRadius, 1 << LayerMask.NameToLayer("Bricks"));
            foreach (Collider2D en in enemies)
            {
                en.gameObject.SendMessage("Death", transform.position);
            }
            audioManager.PlayExplosion();
            explosionFX.transform.position = transform.position;
            explosionFX.Play();

        }
        else if (role == BrickRole.ExplosionForce)
        {
            // Same delay as above. Neighbours within explosionForceRadius decide in
            // ApplyExplosionDamage whether they die or are pushed.
            yield return new WaitForSeconds(0.075f);
            Collider2D[] enemies = Physics2D.OverlapCircleAll(transform.position, explosionForceRadius, 1 << LayerMask.NameToLayer("Bricks"));
            foreach (Collider2D en in enemies)
            {
                en.gameObject.SendMessage("ApplyExplosionDamage", transform.position);
            }
            audioManager.PlayExplosion();
            explosionFX.transform.position = transform.position;
            explosionFX.Play();
        }

        score.IncrementScore(basePoints);
        bricksContainer.RemoveBrick(gameObject);
        Destroy(gameObject);
    }

    /// <summary>
    /// Immediate blast used when a ball hits an Explosion brick. The blast also reaches this brick,
    /// but decideWhatToDo has already set destroied, so that Death returns at once and the scoring
    /// happens in decideWhatToDo.
    /// </summary>
    private void Explode()
    {

        audioManager.PlayExplosion();

        //Fx explosion
        explosionFX.transform.position = transform.position;
        explosionFX.Play();

        Collider2D[] enemies = Physics2D.OverlapCircleAll(transform.position, explosionDeathRadius, 1 << LayerMask.NameToLayer("Bricks"));
        foreach (Collider2D en in enemies)
        {
            en.gameObject.SendMessage("Death", transform.position);
        }
    }

    /// <summary>
    /// Immediate form of the ExplosionForce blast. This brick is in range at distance 0, so it
    /// starts its own Death, which returns because destroied is already set.
    /// </summary>
    private void ExplodeForce()
    {

        audioManager.PlayExplosion();

        explosionFX.transform.position = transform.position;
        explosionFX.Play();

        Collider2D[] enemies = Physics2D.OverlapCircleAll(transform.position, explosionForceRadius, 1 << LayerMask.NameToLayer("Bricks"));
        foreach (Collider2D en in enemies)
        {
            en.gameObject.SendMessage("ApplyExplosionDamage", transform.position);
        }
    }

    //Used if exploded
    void ApplyExplosionDamage(Vector3 explosionPos)
    {
        // The kill radius is 1.5 times explosionDeathRadius. With the defaults 2 and 4, bricks up
        // to 3 units away die, and those between 3 and 4 units are pushed with bombForce 100
        // straight away from the blast.
        Vector3 dist = transform.position - explosionPos;
        if (Vector3.Distance(explosionPos, transform.position) <= explosionDeathRadius * 1.5f)
        {
            StartCoroutine("Death");
        }
        else
        {
            Vector3 force = dist.normalized * bombForce;
            rigidbody_2d.AddForceAtPosition(force, transform.position);
        }

    }

    /// <summary>
    /// Single entry point for a hit by a ball or missile. Hard bricks are checked before destroied,
    /// so they count their own hits, while other destructible bricks act only once. Each path that
    /// destroys the brick scores, calls RemoveBrick and then Destroy.
    /// </summary>
    private void decideWhatToDo(GameObject other)
    {
        lock (semaphore)
        {
            if (role == BrickRole.HardBrick)
            {
                audioManager.PlayHardBrickCollision();
                if (other.CompareTag("FireBall"))
                {
                    score.IncrementScore((int)(basePoints * hardBrickMultiplier));
                    bricksContainer.RemoveBrick(gameObject);
                    Destroy(gameObject);
                } else if (other.CompareTag("Missile"))
                {
                    score.IncrementScore((int)(basePoints * hardBrickMultiplier));
                    other.SendMessage("Explode");
                    bricksContainer.RemoveBrick(gameObject);
                    Destroy(gameObject);
                }
                else
                {
                    // With the default of 2, the first hit leaves 1 and shows cracked1, and the
                    // second leaves 0 and destroys the brick for 200 points. A start of 4 would
                    // show cracked3, cracked2 and cracked1, then destroy.
                    hardBrickHits--;
                    if (hardBrickHits == 1)
                    {
                        ren.sprite = hardBrickCracked1Sprite;
                    }
                    else if (hardBrickHits == 2)
                    {
                        ren.sprite = hardBrickCracked2Sprite;
                    }
                    else if (hardBrickHits == 3)
                    {
                        ren.sprite = hardBrickCracked3Sprite;
                    }
                    else if (hardBrickHits <= 0)
                    {

                        score.IncrementScore((int)(basePoints * hardBrickMultiplier));
                        bricksContainer.RemoveBrick(gameObject);
                        Destroy(gameObject);
                    }
                }
            }
            else if (!destroied && role != BrickRole.Indestructible)
            {
                // Set before the role actions, because Explode and ExplodeForce send Death back to
                // this brick and that call must find it already dying.
                destroied = true;
                if (role == BrickRole.Normal)
                {

                }
                else if (role == BrickRole.Coin)
                {
                    GameObject aPrize = (GameObject)Instantiate(prize,
                                                                transform.position,
                                                                Quaternion.identity);
                    aPrize.SendMessage("setRole", Prize.PrizeRole.Coin);
                }
                else if (role == BrickRole.DoubleSpeed)
                {
                    GameObject aPrize = (GameObject)Instantiate(prize,
                                                                transform.position,
                                                                Quaternion.identity);
                    aPrize.SendMessage("setRole", Prize.PrizeRole.DoubleSpeed);

                }
                else if (role == BrickRole.HalfSpeed)
                {
                    GameObject aPrize = (GameObject)Instantiate(prize,
                                                                transform.position,
                                                                Quaternion.identity);
                    aPrize.SendMessage("setRole", Prize.PrizeRole.HalfSpeed);

                }
                else if (role == BrickRole.IBallSize)
                {
                    GameObject aPrize = (GameObject)Instantiate(prize,
                                                                transform.position,
                                                                Quaternion.identity);
                    aPrize.SendMessage("setRole", Prize.PrizeRole.IBallSize);
                }
                else if (role == BrickRole.InvisiblePlayer)
                {
                    GameObject aPrize = (GameObject)Instantiate(prize,
                                                                transform.position,
                                                                Quaternion.identity);
                    aPrize.SendMessage("setRole", Prize.PrizeRole.InvisiblePlayer);

                }
                else if (role == BrickRole.DoubleSize)
                {
                    GameObject aPrize = (GameObject)Instantiate(prize,
                                                                transform.position,
                                                                Quaternion.identity);
                    aPrize.SendMessage("setRole", Prize.PrizeRole.DoubleSize);
                }
                else if (role == BrickRole.HalfSize)
                {
                    GameObject aPrize = (GameObject)Instantiate(prize,
                                                                transform.position,
                                                                Quaternion.identity);
                    aPrize.SendMessage("setRole", Prize.PrizeRole.HalfSize);
                }
                else if (role == BrickRole.Flame)
                {

                    // Flame and Multiply act on the other object only when it is tagged as a ball;
                    // a missile still destroys the brick, with no such effect.
                    if (other.CompareTag("Ball") || other.CompareTag("FireBall"))
                    {
                        other.SendMessage("setOnFire", true);
                    }
                }
                else if (role == BrickRole.Explosion)
                {

                    Explode();
                }
                else if (role == BrickRole.ExplosionForce)
                {

                    ExplodeForce();
                }
                else if (role == BrickRole.Multiply)
                {
                    if (other.CompareTag("Ball") || other.CompareTag("FireBall"))
                    {
                        other.SendMessage("Clone", 1);
                    }
                }
                else if (role == BrickRole.ExtraPoints)
                {
                    GameObject aPrize = (GameObject)Instantiate(prize,
                                                                transform.position,
                                                                Quaternion.identity);
                    aPrize.SendMessage("setRole", Prize.PrizeRole.Points);
                }
                else if (role == BrickRole.BottomBlock)
                {
                    GameObject aPrize = (GameObject)Instantiate(prize,
                                                                transform.position,
                                                                Quaternion.identity);
                    aPrize.SendMessage("setRole", Prize.PrizeRole.BottomBlock);
                }
                else if (role == BrickRole.Missile)
                {
                    GameObject aPrize = (GameObject)Instantiate(prize,
                                                                transform.position,
                                                                Quaternion.identity);
                    aPrize.SendMessage("setRole", Prize.PrizeRole.Missile);
                }

                score.IncrementScore(basePoints);
                bricksContainer.RemoveBrick(gameObject);
                // A missile is told to Explode, and in that case the brick sound does not play.
                if (!other.CompareTag("Missile"))
                {
                    audioManager.PlayBrickCollision();
                } else
                {
                    other.SendMessage("Explode");
                }
                Destroy(gameObject);
            }
            else if (role == BrickRole.Indestructible)
            {
                // Only a missile destroys an indestructible brick; a ball just plays the collision
                // sound.
                if (other.CompareTag("Missile"))
                {
                    score.IncrementScore(basePoints);
                    bricksContainer.RemoveBrick(gameObject);
                    other.SendMessage("Explode");
                    Destroy(gameObject);
                }
                else audioManager.PlayBrickCollision();
            }

        }

    }

    /// <summary>
    /// Lets the brick fall under physics and grow, starting LastBrickScale with a step of 0.05 s.
    /// </summary>
    private void LastBrick()
    {
        canScale = true;
        rigidbody_2d.isKinematic = false;
        StartCoroutine("LastBrickScale", 0.05f);
    }

    /// <summary>
    /// Each step adds 0.05 to the x and y scale while canScale holds and x is at most
    /// maxWidthScale. From x = 1 with the default 5, that takes about 81 steps, ends just above 5
    /// and lasts roughly four seconds.
    /// </summary>
    IEnumerator LastBrickScale(float time)
    {
        while (canScale && transform.localScale.x <= maxWidthScale)
        {
            yield return new WaitForSeconds(time);
            transform.localScale = new Vector3(transform.localScale.x + 0.05f, transform.localScale.y + 0.05f, transform.localScale.z);
        }
    }

    /// <summary>
    /// A ball hit is handled on entry, and its id and time are recorded for the exit check. Walls
    /// and bricks stop the growth and, for a non-kinematic body, reverse BrickMoving even while
    /// that script is disabled.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("Ball"))
        {
            decideWhatToDo(coll.gameObject);
            lastCollisionId = coll.gameObject.GetInstanceID();
            collisionTimer = Time.time;
        }
        else if (coll.gameObject.CompareTag("Wall") || coll.gameObject.CompareTag("Brick"))
        {
            canScale = false;
            if (!rigidbody_2d.isKinematic)
            {
                brickMovingScript.InvertDirection();
            }
        }
    }

    void OnCollisionExit2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("Ball"))
        {
            actualCollisionId = coll.gameObject.GetInstanceID();
            // The exit counts as another hit only if more than 0.05 s passed since the last
            // contact or a different ball left. If the same ball enters at 1.00 and leaves at
            // 1.03, that is one hit; if it leaves at 1.10, that is a second hit, which matters for
            // hard bricks.
            if(Time.time-collisionTimer > timeBetweenCollision 
                || actualCollisionId != lastCollisionId) {
                decideWhatToDo(coll.gameObject);
            }
            lastCollisionId = actualCollisionId;
            collisionTimer = Time.time;
        }
    }

    /// <summary>
    /// Missiles arrive through a trigger rather than a collision, and they skip the duplicate-hit
    /// check.
    /// </summary>
    void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.gameObject.CompareTag("Missile"))
        {

            decideWhatToDo(coll.gameObject);

        }

    }

    /// <summary>
    /// Looks up scene objects by fixed names and tags, and a child named body for the renderer;
    /// each must exist or later calls fail. BrickMoving starts disabled, so bricks stay still until
    /// setMovingBrick.
    /// </summary>
    void Awake()
    {

        score = GameObject.Find("Score").GetComponent<Score>();
        ballsContainer = GameObject.FindGameObjectWithTag("Scripts").GetComponent<BallsContainer>();
        ren = transform.Find("body").GetComponent<SpriteRenderer>();
        rigidbody_2d = GetComponent<Rigidbody2D>();
        explosionFX = GameObject.FindGameObjectWithTag("BrickExplosionFX").GetComponent<ParticleSystem>();
        audioManager = GameObject.Find("AudioManager").GetComponent<AudioManager>();
        brickMovingScript = gameObject.GetComponent<BrickMoving>();
        brickMovingScript.enabled = false;
    } 
}
