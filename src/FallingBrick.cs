/*
 * Animates a decorative brick that falls at fallSpeed and spins at rotateSpeed. Once it drops
 * below minHeight, it returns to initialsHeight near its starting x with a new random sprite.
 */
using UnityEngine;

public class FallingBrick : MonoBehaviour {

	public float fallSpeed = -2f;
	public float rotateSpeed = 50f;
	public float initialsHeight = 20f;
	public float minHeight = -17.0f;
	public float jitter = 1.0f;
		
	public Sprite[] sprites = new Sprite[8];
		private float initialXPosition;
		
		
		
		private SpriteRenderer ren;


		// Use this for initialization
		void Start () {
		int numShape = Random.Range(0, 7);
		ren = transform.Find("body").GetComponent<SpriteRenderer>();
		ren.sprite = sprites[numShape];
		initialXPosition = transform.position.x;

		

	}
	
	// Update is called once per frame
	void Update () {
		

		
		if (transform.position.y < minHeight)
		{
			// With int bounds, Random.Range excludes the maximum, so this yields 0 to 7 and covers
			// all eight sprite slots.
			int numShape = Random.Range(0, 8);
			ren.sprite = sprites[numShape];
			// For example, with a start x of 3 and a jitter of 1, the new x falls between 2 and 4.
			transform.position = new Vector3(initialXPosition + Random.Range(-jitter, jitter),initialsHeight, transform.position.z);

		}
		else
		{
		transform.Translate(0, fallSpeed * Time.deltaTime, 0, Space.World);
		transform.Rotate(0,0,rotateSpeed*Time.deltaTime);
		}		
	
	}



}
