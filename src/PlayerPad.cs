/*
 * Drives the player's pad from touch input and applies the effects of caught prizes. Each frame,
 * every touch sets the rigidbody's velocity toward the touch's x position, and lifting the finger
 * stops the pad. A prize changes score, coins, size, visibility, missiles or the bottom block, or
 * is passed to the ball container, and is then destroyed.
 */
using UnityEngine;
using System.Collections;

public class PlayerPad : MonoBehaviour {
	
	public int mode;
	Vector3 lastPos;
	
	public float moveForce       = 365f;
	public float speed           = 1f;
	public float slowMoFactor    = 1f;
	public float alpha			 = 1f;
	public GameObject missile;
	public int missileShots      = 5;
	public int prizePoints       = 500;
	public float invisibleTime   = 8f;
	
	BoxCollider2D boxCollider;
    Rigidbody2D rigidbody_2d;
    Vector3 screenPoint;
    Vector3 offset;
	
    void Awake(){
        boxCollider = GetComponent<BoxCollider2D>();
        rigidbody_2d = GetComponent<Rigidbody2D>();        		
    }	

	// Use this for initialization
	void Start () {
		mode = 0;
		alpha = 1;
		lastPos = new Vector3(transform.position.x,transform.position.y,transform.position.z);
	}
	
	void setScaleX(float factor)
	{
		boxCollider.size = new Vector2(boxCollider.size.x*factor, boxCollider.size.y);
	}
	
    public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z)
	{
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        Plane xy = new Plane(Vector3.forward, new Vector3(0, 0, z));
        float distance;
        xy.Raycast(ray, out distance);
        return ray.GetPoint(distance);
    }
	
	void Update () {
		foreach (Touch touch in Input.touches){
			// Only the x offset counts, because y and z are copied from the pad. Velocity is
			// horizontal and grows with distance: 3 units away at speed 1 gives 3 units/s. With
			// several touches, the last one in the list wins.
			Vector3 mouse_pos = GetWorldPositionOnPlane(touch.position, transform.position.z );
			Vector3 object_pos = this.gameObject.transform.position;
			mouse_pos.y = object_pos.y;
			mouse_pos.z = object_pos.z;
			if(touch.phase == TouchPhase.Ended)
			{
				rigidbody_2d.velocity = new Vector3(0,0,0);
			}
			else
			{
				rigidbody_2d.velocity = (mouse_pos-object_pos)*speed;
			}
		}
	}	

	// A caught prize acts, then goes.
	void OnTriggerEnter2D(Collider2D coll)
	{
		if (!coll.gameObject.CompareTag("Prize")) return;
		Prize.PrizeRole role = coll.gameObject.GetComponent<Prize>().getRole();
		Transform body = transform.Find("body");
		if (role == Prize.PrizeRole.Coin) {
			GameManager.AddCoins(1);
			GameObject.Find("AudioManager").GetComponent<AudioManager>().PlayCoin();
		} else if (role == Prize.PrizeRole.Points) {
			GameObject.Find("Score").GetComponent<Score>().IncrementScore(prizePoints);
		} else if (role == Prize.PrizeRole.DoubleSize || role == Prize.PrizeRole.HalfSize) {
			// Size changes compound: two DoubleSize prizes make the collider and the sprite four
			// times as wide, and a HalfSize prize after that brings them to twice the width.
			float factor = role == Prize.PrizeRole.DoubleSize ? 2f : 0.5f;
			setScaleX(factor);
			body.localScale = new Vector3(body.localScale.x * factor, body.localScale.y, body.localScale.z);
		} else if (role == Prize.PrizeRole.InvisiblePlayer) {
			// Stopping first restarts the fade, so a new prize resets the invisible timer instead
			// of running two fades at once.
			StopCoroutine("Invisible");
			StartCoroutine("Invisible", body.GetComponent<SpriteRenderer>());
		} else if (role == Prize.PrizeRole.Missile) {
			StartCoroutine("FireMissiles");
		} else if (role == Prize.PrizeRole.BottomBlock) {
			GameObject.Find("BottomTrigger").GetComponent<BottomTrigger>().Enable();
		} else {
			GameObject.Find("Scripts").GetComponent<BallsContainer>().Catch(role);
		}
		Destroy(coll.gameObject);
	}

	IEnumerator Invisible(SpriteRenderer ren)
	{
		// Alpha drops by 0.05 every 0.05 s, about 18 steps or 0.9 s, to near 0.1. It then holds
		// for invisibleTime and snaps back to opaque.
		for (alpha = 1f; alpha > 0.1f; alpha -= 0.05f) {
			ren.color = new Color(1, 1, 1, alpha);
			yield return new WaitForSeconds(0.05f);
		}
		yield return new WaitForSeconds(invisibleTime);
		alpha = 1f;
		ren.color = new Color(1, 1, 1, alpha);
	}

	IEnumerator FireMissiles()
	{
		// With 5 shots, missiles spawn at the pad over about 2 seconds. A second Missile prize
		// starts another volley alongside the first.
		for (int i = 0; i < missileShots; i++) {
			Instantiate(missile, transform.position, Quaternion.identity);
			yield return new WaitForSeconds(0.5f);
		}
	}
}
