// Stand-in for the game engine's audio: clips with a name and a length, and sources that "play" them
// against the game clock. There is no audio device; what was played is recorded for the host.
// A source plays the clip it holds when it is enabled, as the engine's default Play On Awake does.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip _clip;
        [SerializeField] private float _volume = 1f;
        [SerializeField] private float _pitch = 1f;
        [SerializeField] private bool _loop;
        private bool _playing;
        private float _startTime;

        public AudioClip clip { get => _clip; set => _clip = value; }
        public float volume { get => _volume; set => _volume = Mathf.Clamp01(value); }
        public float pitch { get => _pitch; set => _pitch = value; }
        public bool loop { get => _loop; set => _loop = value; }

        public bool isPlaying => _playing && clip != null && (loop || Time.time - _startTime < clip.length);

        public float time
        {
            get => clip == null || clip.length <= 0f ? 0f : (Time.time - _startTime) % clip.length;
            set => _startTime = Time.time - value;
        }

        private void OnEnable()
        {
            if (clip != null)
                Play();
        }

        public void Play()
        {
            _playing = true;
            _startTime = Time.time;
            EngineHost.Played.Add(new EngineHost.PlayedSound(this, clip, volume, pitch));
        }

        public void Stop() => _playing = false;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) =>
            EngineHost.Played.Add(new EngineHost.PlayedSound(this, clip, volume * volumeScale, pitch));
    }
}
