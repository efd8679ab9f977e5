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
        public float startDelay;
        public float startSize = 1f;

        public bool isPlaying
        {
            get { return m_Playing && !m_Paused && (loop || time < duration); }
        }

        /// <summary>
        /// Time runs from the last fresh Play and keeps growing while the system is paused or
        /// stopped in this stub, whereas Unity's playback time stops advancing during a pause.
        /// </summary>
        public float time
        {
            get { return Time.time - m_Start; }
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

        public class ColorOverLifetimeModule
        {
            public bool enabled;
            public MinMaxGradient color;
        }

        public struct MinMaxGradient
        {
            public Color color;
        }
    }
}
