// Stand-in for the game engine's ParticleSystem: play state and settings (no particles are made).
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private bool m_Playing;
        private bool m_Paused;
        private float m_Start;
        private ColorOverLifetimeModule m_ColorOverLifetime = new ColorOverLifetimeModule();

        public float duration = 5f;
        public bool loop = true;
        public bool playOnAwake = true;
        public float playbackSpeed = 1f;
        public float startDelay;
        public float startLifetime = 5f;
        public float startSpeed = 5f;
        public float startSize = 1f;
        public float startRotation;
        public Color startColor = Color.white;
        public float gravityModifier;
        public int maxParticles = 1000;
        public float emissionRate = 10f;
        public uint randomSeed;
        public ParticleSystemSimulationSpace simulationSpace;

        public bool isPlaying
        {
            get { return m_Playing && !m_Paused && (loop || time < duration); }
        }

        public bool isPaused
        {
            get { return m_Paused; }
        }

        public bool isStopped
        {
            get { return !isPlaying && !m_Paused; }
        }

        public bool isEmitting
        {
            get { return isPlaying; }
        }

        public bool IsAlive(bool withChildren = true)
        {
            return isPlaying;
        }

        public int particleCount
        {
            get { return 0; }
        }

        public float time
        {
            get { return (Time.time - m_Start) * playbackSpeed; }
            set { m_Start = Time.time - value; }
        }

        public ColorOverLifetimeModule colorOverLifetime
        {
            get { return m_ColorOverLifetime; }
        }

        private void ForSelfAndChildren(bool withChildren, System.Action<ParticleSystem> action)
        {
            foreach (ParticleSystem ps in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
            {
                action(ps);
            }
        }

        public void Play(bool withChildren = true)
        {
            ForSelfAndChildren(withChildren, ps =>
            {
                if (!ps.m_Paused)
                {
                    ps.m_Start = Time.time;
                }
                ps.m_Playing = true;
                ps.m_Paused = false;
            });
        }

        public void Stop(bool withChildren = true)
        {
            ForSelfAndChildren(withChildren, ps => ps.m_Playing = ps.m_Paused = false);
        }

        public void Pause(bool withChildren = true)
        {
            ForSelfAndChildren(withChildren, ps => ps.m_Paused = ps.m_Playing);
        }

        public void Clear(bool withChildren = true)
        {
        }

        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            ForSelfAndChildren(withChildren, ps => ps.time = restart ? t : ps.time + t);
        }

        public void Emit(int count)
        {
        }

        public class ColorOverLifetimeModule
        {
            public bool enabled;
            public MinMaxGradient color;
        }

        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode;
            public Color color;
            public Color colorMin;
            public Color colorMax;
            public Gradient gradient;
            public Gradient gradientMin;
            public Gradient gradientMax;

            public MinMaxGradient(Color color) : this()
            {
                this.color = color;
                mode = ParticleSystemGradientMode.Color;
            }

            public MinMaxGradient(Gradient gradient) : this()
            {
                this.gradient = gradient;
                mode = ParticleSystemGradientMode.Gradient;
            }

            public MinMaxGradient(Color min, Color max) : this()
            {
                colorMin = min;
                colorMax = max;
                mode = ParticleSystemGradientMode.TwoColors;
            }
        }
    }

    public enum ParticleSystemGradientMode
    {
        Color = 0,
        Gradient = 1,
        TwoColors = 2,
        TwoGradients = 3,
        RandomColor = 4
    }

    public enum ParticleSystemSimulationSpace
    {
        Local = 0,
        World = 1,
        Custom = 2
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys = new GradientAlphaKey[0];

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        public Color Evaluate(float time)
        {
            Color c = Color.white;
            for (int i = 0; i < colorKeys.Length; i++)
            {
                GradientColorKey k = colorKeys[i];
                if (i == 0 && time <= k.time || i == colorKeys.Length - 1)
                {
                    c = k.color;
                    break;
                }
                GradientColorKey n = colorKeys[i + 1];
                if (time <= n.time)
                {
                    c = Color.Lerp(k.color, n.color, (time - k.time) / (n.time - k.time));
                    break;
                }
            }
            float a = 1f;
            for (int i = 0; i < alphaKeys.Length; i++)
            {
                GradientAlphaKey k = alphaKeys[i];
                if (i == 0 && time <= k.time || i == alphaKeys.Length - 1)
                {
                    a = k.alpha;
                    break;
                }
                GradientAlphaKey n = alphaKeys[i + 1];
                if (time <= n.time)
                {
                    a = Mathf.Lerp(k.alpha, n.alpha, (time - k.time) / (n.time - k.time));
                    break;
                }
            }
            c.a = a;
            return c;
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }
}
