/*
 * Keeps the menu music object alive across scene loads. Its AudioSource plays on Start or on Play
 * only while GameManager.MUSIC is set, and Start also needs startAwake; Stop always stops it.
 */
using UnityEngine;

[ RequireComponent(typeof(AudioSource)) ]
public class MenuMusic : MonoBehaviour
{

    public bool startAwake;
    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        if (GameManager.MUSIC && startAwake)
        {
            GetComponent<AudioSource>().Play();
        }
        else
        {
            GetComponent<AudioSource>().Stop();
        }
    }

    void Play()
    {
        if (GameManager.MUSIC)
        {
            GetComponent<AudioSource>().Play();
        }
    }
    void Stop()
    {
        GetComponent<AudioSource>().Stop();
    }

}
