/*
 * Moves a spawned missile along its local y axis every frame and ends it on contact. Touching a
 * Wall plays the explosion sound, shakes the camera and moves one shared particle effect to the
 * impact point before destroying the missile. Touching a Kill object destroys it without any
 * effect.
 */
using UnityEngine;

public class Missile : MonoBehaviour {


    public float speed = 0.1f;
    public float collisionShakeTime = 0.1f;
    private CameraShake camShake;
    private ParticleSystem explosionFX;
    private AudioManager audioManager;

    void Explode()
    {
        audioManager.PlayExplosion();
        camShake.Shake(collisionShakeTime);
        explosionFX.transform.position = transform.position;
        explosionFX.Play();
        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Wall")
        {
            audioManager.PlayExplosion();
            camShake.Shake(collisionShakeTime);
            explosionFX.transform.position = transform.position;
            explosionFX.Play();
            Destroy(gameObject);
        }
        else if (coll.gameObject.tag == "Kill")
        {
            Destroy(gameObject);
        }
    }

    void Destroy()
    {
        Destroy(gameObject);
    }
	void Awake () {
        // These lookups need an object named Scripts, an object named AudioManager and an object
        // tagged MissileExplosionFX to exist when the missile is created.
        camShake = GameObject.Find("Scripts").GetComponent<CameraShake>();
        explosionFX = GameObject.FindGameObjectWithTag("MissileExplosionFX").GetComponent<ParticleSystem>();
        audioManager = GameObject.Find("AudioManager").GetComponent<AudioManager>();
	}

    // Update is called once per frame
    void Update()
    {
        transform.Translate(0, speed * Time.deltaTime, 0);
    }
}
