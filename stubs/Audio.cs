// Stand-in for the Unity engine's sound (UnityEngine.AudioSource, AudioClip). Nothing is heard; a source keeps its clip,
// volume and whether it plays. Not the engine: just enough for the game's scripts to run here.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip() { }

        // A named clip; no samples are kept.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        private bool playing;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }

        // Clips have no length here, so a source plays until stopped, disabled or deactivated.
        public bool isPlaying { get { return playing && enableCalled; } }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        // A one-shot sound ends at once; it does not change what the source plays.
        public void PlayOneShot(AudioClip clip) { }

        internal override void EngineDisabled()
        {
            playing = false;
        }
    }
}
