// Stand-in for UnityEngine.AudioSource and UnityEngine.AudioClip (Unity audio): hold clip, volume, pitch and loop;
// Play / Stop set the playing flag; nothing is heard.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }

    public class AudioClip : Object { }
}
