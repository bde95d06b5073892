using UnityEngine;

public class PlayerPad : MonoBehaviour {
	
	public int mode;
	Vector3 lastPos;
	
	public float moveForce       = 365f;
	public float speed           = 1f;
	public float slowMoFactor    = 1f;
	public float alpha			 = 1f;
	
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
		float c = boxCollider.size.x;
		float d = boxCollider.size.y;
		boxCollider.size = new Vector2(c*factor, d);
	}
	
    public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z)
	{
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        Plane xy = new Plane(Vector3.forward, new Vector3(0, 0, z));
        float distance;
        xy.Raycast(ray, out distance);
        return ray.GetPoint(distance);
    }
	
	/// <summary>
	/// Each touch sets horizontal velocity toward the finger's x, proportional to distance; the
	/// last touch in the list wins and ending a touch stops the pad.
	/// </summary>
	void FixedUpdate () {
		foreach (Touch touch in Input.touches){
			Vector3 mouse_pos = GetWorldPositionOnPlane(touch.position, transform.position.z );
			Vector3 object_pos = (Vector3)this.gameObject.transform.position;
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
}
