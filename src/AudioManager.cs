/*
 * Plays one-shot sound effects through the object's AudioSource, each gated on GameManager.SFX,
 * and keeps the object across scene loads.
 */
using UnityEngine;


[RequireComponent(typeof(AudioSource))]
public class AudioManager : MonoBehaviour {

    public AudioClip coinCatch;
	public AudioClip explosionAudio;
	public AudioClip brickCollisionAudio;
	public AudioClip hardBrickCollisionAudio;
	public AudioClip loseAudio;
	public AudioClip winAudio;
    public AudioClip buttonSound;

	/// <summary>
	/// Time of the last explosion sound; Example: played at 1.00 s, a call at 1.03 s is dropped and
	/// one at 1.05 s plays.
	/// </summary>
	public float lastExplosion = 0.0f;

	public AudioSource audio_source;

	void Awake()
	{
		// RequireComponent guarantees the AudioSource exists, and fetching it in Awake sets it
		// before Start runs.
		audio_source = GetComponent<AudioSource>();
	}

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (this.gameObject);
	}

    public void PlayCoin()
    {
        if (GameManager.SFX == true)
        {
            audio_source.PlayOneShot(coinCatch);
        }
    }

	public void PlayExplosion()
	{
		if (GameManager.SFX == true && Time.time - lastExplosion >= 0.05f) {
			audio_source.PlayOneShot (explosionAudio);
			lastExplosion = Time.time;
		}
	}

	public void PlayBrickCollision()
	{
		if (GameManager.SFX == true) 
		{
			audio_source.PlayOneShot (brickCollisionAudio);
		}
	}

	public void PlayHardBrickCollision()
	{
		if (GameManager.SFX == true) 
		{
			audio_source.PlayOneShot (hardBrickCollisionAudio);
		}
	}

	public void PlayLose()
	{
		if (GameManager.SFX == true) 
		{
			audio_source.PlayOneShot (loseAudio);
		}
	}

	public void PlayWin()
	{
		if (GameManager.SFX == true) 
		{
			audio_source.PlayOneShot (winAudio);
		}
	}

    public void PlayButtonSound()
    {
        if (GameManager.SFX == true)
        {
            audio_source.PlayOneShot(buttonSound);
        }
    }
}
