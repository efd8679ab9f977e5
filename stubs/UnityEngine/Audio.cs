// Stand-in for the game engine's audio: clips and sources keep their settings and play time; no sound is made.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public int samples;
        public int channels = 1;
        public int frequency = 44100;
        private float[] m_Data = new float[0];

        public float length
        {
            get { return frequency > 0 ? (float)samples / frequency : 0f; }
        }

        public AudioDataLoadState loadState
        {
            // Always Loaded in this stub; Unity can also report Unloaded, Loading or Failed.
            get { return AudioDataLoadState.Loaded; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // The stream flag is ignored: this stub always keeps every sample in memory.
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, m_Data = new float[lengthSamples * channels] };
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            System.Array.Copy(data, 0, m_Data, offsetSamples * channels, System.Math.Min(data.Length, m_Data.Length - offsetSamples * channels));
            return true;
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            System.Array.Copy(m_Data, offsetSamples * channels, data, 0, System.Math.Min(data.Length, m_Data.Length - offsetSamples * channels));
            return true;
        }
    }

    public enum AudioDataLoadState
    {
        Unloaded = 0,
        Loading = 1,
        Loaded = 2,
        Failed = 3
    }

    public sealed class AudioSource : Behaviour
    {
        private float m_Start;
        private bool m_Playing;
        private float m_PausedAt = -1f;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public int priority = 128;
        public float spatialBlend;
        public float dopplerLevel = 1f;
        public float spread;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public AudioRolloffMode rolloffMode;

        public bool isPlaying
        {
            get { return m_Playing && m_PausedAt < 0f && clip != null && (loop || time < clip.length); }
        }

        public float time
        {
            get { return (m_PausedAt >= 0f ? m_PausedAt : Time.time - m_Start) * pitch; }
            set { m_Start = Time.time - value / (pitch == 0f ? 1f : pitch); }
        }

        public void Play()
        {
            m_Playing = true;
            m_PausedAt = -1f;
            m_Start = Time.time;
        }

        public void PlayDelayed(float delay)
        {
            Play();
            m_Start += delay;
        }

        public void Stop()
        {
            m_Playing = false;
            m_PausedAt = -1f;
        }

        public void Pause()
        {
            if (m_PausedAt < 0f)
            {
                m_PausedAt = Time.time - m_Start;
            }
        }
    }

    public enum AudioRolloffMode
    {
        Logarithmic = 0,
        Linear = 1,
        Custom = 2
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }
}
