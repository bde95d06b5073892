/*
 * Acts as a floor under the play area: hidden and a trigger by default, it removes any ball tagged
 * "Ball" that falls into it. Enable shows it and turns it solid, then RollBack waits
 * visibilityTime seconds, flashes it, and switches it back.
 */
using UnityEngine;
using System.Collections;

public class BottomTrigger : MonoBehaviour
{
    private SpriteRenderer ren;
    private BoxCollider2D boxCollider;
    private BallsContainer ballsContainer;
    private Object semaphore = new Object();
    public int visibilityTime = 5;
    public int flashingTime = 2;

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.CompareTag("Ball"))
        {
            // The ball leaves the container's records before its object is destroyed.
            ballsContainer.RemoveBall(coll.gameObject);
            Destroy(coll.gameObject);
        }
    }

    public void Enable()
    {
        ren.material.color = new Vector4(1, 1, 1, 1);
        ren.enabled = true;
        boxCollider.isTrigger = false;
        // Stopping by name first makes a repeated Enable restart the countdown instead of running
        // a second one alongside it.
        StopCoroutine("RollBack");
        StartCoroutine("RollBack", visibilityTime);
    }

    public void Disable()
    {
		ren.enabled = false;
        boxCollider.isTrigger = true;
    }

    IEnumerator RollBack(float time)
    {
        yield return new WaitForSeconds(time);
        int loops = 3;
        int direction = 1;
        float factor = 0;

        // Alpha climbs 0.05 every 0.05 s and resets after passing 0.9, so each pulse lasts about
        // one second; after three pulses the floor turns off.
        while (loops > 0)
        {
            ren.material.color = new Vector4(1, 1, 1, factor);
            if (factor > 0.9)
            {
                loops--;
                factor = 0;
            }
            factor += 0.05f * direction;
            yield return new WaitForSeconds(0.05f);
        }
        Disable();
    }
    
    void Awake()
    {
        ren = transform.Find("body").GetComponent<SpriteRenderer>();
        boxCollider = (BoxCollider2D)GetComponent(typeof(BoxCollider2D));
        ballsContainer = GameObject.Find("Scripts").GetComponent<BallsContainer>();
    }

    // Use this for initialization
    void Start()
    {
        // Until Enable is called, balls pass into the trigger and are destroyed.
        ren.enabled = false;
        boxCollider.isTrigger = true;
    }
}
