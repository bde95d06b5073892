/*
 * A trigger area that pushes or pulls balls. setMode picks the sign from the brick role and scales
 * the force by difficulty. While a "Ball" or "FireBall" stays inside, it sends AddForce along the
 * unit vector from the field's centre to the ball, times actualMagForce.
 */
using UnityEngine;

public class MagneticField : MonoBehaviour {

	private int lastCollisionId = 0;

	public float magForce = 2f;
	/// <summary>
	/// Starts at 2 whatever magForce is, until setMode runs.
	/// </summary>
	private float actualMagForce = 2f;

	// Use this for initialization
	void Start () {
	}

	void setMode(GameManager.BrickRole role)
	{
		if (role == GameManager.BrickRole.MagneticAtractive) {
			actualMagForce = magForce * -1f;
		} else {
			actualMagForce = magForce;
		}
		// Example: magForce 2, attractive, Hard gives -2 × 2.5 = -5, pulling the ball toward the
		// centre.
		if (GameManager.difficulty == GameManager.Difficulty.Medium) {
			actualMagForce *= 1.8f;
		} else if (GameManager.difficulty == GameManager.Difficulty.Hard) {
			actualMagForce *= 2.5f;
		}
	}

	void OnTriggerStay2D(Collider2D coll)
	{
		if ((coll.gameObject.CompareTag ("Ball")) || (coll.gameObject.CompareTag ("FireBall"))) {
			Vector3 forceDirection = coll.transform.position - transform.position;
			forceDirection.Normalize();
			coll.gameObject.SendMessage("AddForce", forceDirection * actualMagForce);
		}
	}


}
