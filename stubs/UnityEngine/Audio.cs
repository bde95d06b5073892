// Stand-in for the Unity engine: audio (AudioSource, AudioClip, AudioListener); playing a clip logs "[music] name" or "[sound] name".
using UnityEngine.Hosting;

namespace UnityEngine
{
    /// <summary>A named placeholder: the host creates them with new AudioClip { name = "..." }.</summary>
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip == null) return;
            isPlaying = true;
            Engine.Log("[music] " + clip.name);
        }
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) { if (clip != null) Engine.Log("[sound] " + clip.name); }
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }
}
