/*
 * Animates a highlight under a Prize: it spins at rotationSpeed and pulses its scale on a sine
 * wave, enlarged for coins.
 */
using UnityEngine;

public class PrizeHighLight : MonoBehaviour {
    
    float alpha = 0;
    
    public float rotationSpeed = 50;
    public float speed = 1.0F;
    public float floatSpan = 0.2f;
    public float scaleX = 1;
    public float scaleY = 1;
    
    void Start()
    {
        // The role is read once in Start; it needs a Prize on the parent, and a later role change
        // does not rescale.
        Prize.PrizeRole role = transform.parent.GetComponent<Prize>().role;
        if (role == Prize.PrizeRole.Coin)
        {
            scaleX *= 1.5f;
            scaleY *= 1.5f;
        }
    }
    
	void Update () {
        
        // The pulse spans ±floatSpan/2, so 0.2 gives ±0.1: scale 1 goes 0.9 to 1.1, a coin's 1.5
        // goes 1.4 to 1.6.
        float floater = Mathf.Sin(Time.time * speed) * floatSpan / 2.0f;
        
        transform.localScale = new Vector3(scaleX + floater, scaleY + floater, 1);

		transform.Rotate(new Vector3(0, 0, 1), rotationSpeed * Time.deltaTime);
	}
}
