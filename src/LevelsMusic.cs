/*
 * Plays level music from a clip array on the required AudioSource, and the object survives scene
 * loads. Start plays the clip at the current index only when GameManager.MUSIC and startAwake are
 * both set. Play, Next and NextSong move to the next index, wrapping around, before playing, and
 * Stop halts playback.
 */
using UnityEngine;
using System.Collections;

[ RequireComponent(typeof(AudioSource)) ]
public class LevelsMusic : MonoBehaviour
{

    public AudioClip[] musics = new AudioClip[3];
    public int musicsCount = 3;
    private AudioSource music;
    public bool startAwake;
    private int actualMusic;
    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        music = gameObject.GetComponent<AudioSource>();
        if (GameManager.MUSIC && startAwake)
        {
            music.clip = musics[actualMusic];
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
            actualMusic++;
            // The index wraps by musicsCount, not by the array length: with 3, index 2 steps back
            // to 0. musicsCount must not be larger than musics.Length.
            actualMusic = actualMusic % musicsCount;
            music.clip = musics[actualMusic];
            GetComponent<AudioSource>().Play();
        }
    }
    void Stop()
    {
        GetComponent<AudioSource>().Stop();
    }

    IEnumerator Next()
    {
        yield return new WaitForSeconds(0.5f);

        actualMusic++;
        actualMusic = actualMusic % musicsCount;
        music.clip = musics[actualMusic];
            
        yield return new WaitForSeconds(0.5f);
        GetComponent<AudioSource>().Play();
    }

    public void NextSong()
    {
        actualMusic++;
        actualMusic = actualMusic % musicsCount;
        music.clip = musics[actualMusic];

        GetComponent<AudioSource>().Play();
    }
}
