// Stands in for the engine's audio: AudioClip, AudioSource, AudioListener and AudioSettings (nothing sounds).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private int m_Samples, m_Frequency;

        public int samples { get { return m_Samples; } }
        public int frequency { get { return m_Frequency; } }
        public float length { get { return (float)m_Samples / m_Frequency; } }

        // A silent clip of the given sample count.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // The channels and stream arguments are ignored and no sample data is held, while
            // Unity's clip keeps its channel count and streaming mode.
            return new AudioClip { name = name, m_Samples = lengthSamples, m_Frequency = frequency };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_audioClip;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private bool m_Mute;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_IgnoreListenerVolume;
        [SerializeField] private bool m_IgnoreListenerPause;

        public AudioClip clip { get { return m_audioClip; } set { m_audioClip = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool ignoreListenerVolume { get { return m_IgnoreListenerVolume; } set { m_IgnoreListenerVolume = value; } }
        public bool ignoreListenerPause { get { return m_IgnoreListenerPause; } set { m_IgnoreListenerPause = value; } }

        public void Play() { }
        public void PlayScheduled(double time) { }
        public void Stop() { }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }

        // A temporary source that removes itself once the clip has played.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Destroy(go, clip.length * Mathf.Max(Time.timeScale, 0.01f));
        }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public static class AudioSettings
    {
        /// <summary>
        /// This stub reads the real-time clock, whereas Unity's dspTime comes from the audio
        /// system's own clock of processed samples, so the two can drift apart.
        /// </summary>
        public static double dspTime { get { return Time.realtimeSinceStartup; } }
    }
}
