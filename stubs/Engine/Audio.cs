// Stand-in for UnityEngine's audio (AudioSource, AudioClip): there is no audio device; what plays is reported by Debug.Log.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        public void Play() { Debug.Log("[audio] " + name + ": " + clip.name + (loop ? " (loop)" : "")); }
        public void Stop() { Debug.Log("[audio] " + name + ": stop"); }
        public void PlayOneShot(AudioClip clip) { Debug.Log("[audio] " + name + ": " + clip.name); }
    }
}
