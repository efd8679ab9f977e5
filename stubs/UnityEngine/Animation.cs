// Stand-in for the game engine's legacy Animation: named clip states whose play time follows game time (nothing moves);
// its default clip is one of them, and a playing clip's events are sent to its object (SendMessage) as its time passes
// theirs.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animation : Behaviour, IEnumerable
    {
        private static readonly List<Animation> s_Playing = new List<Animation>();

        private List<AnimationState> m_States = new List<AnimationState>();

        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        public AnimationCullingType cullingType;

        public AnimationState this[string name]
        {
            get
            {
                if (clip != null && clip.name == name && !m_States.Exists(s => s.clip == clip))
                {
                    m_States.Add(new AnimationState(clip, clip.name, this));
                }
                return m_States.Find(s => s.name == name);
            }
        }

        public bool isPlaying
        {
            get { return m_States.Exists(s => s.playing); }
        }

        public IEnumerator GetEnumerator()
        {
            return m_States.ToArray().GetEnumerator();
        }

        internal override Component CloneComponent(GameObject owner)
        {
            Animation a = (Animation)base.CloneComponent(owner);
            a.m_States = m_States.ConvertAll(s => new AnimationState(s.clip, s.name, a));
            return a;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            m_States.Add(new AnimationState(clip, newName, this));
        }

        public void RemoveClip(string clipName)
        {
            m_States.RemoveAll(s => s.name == clipName);
        }

        public void RemoveClip(AnimationClip clip)
        {
            m_States.RemoveAll(s => s.clip == clip);
        }

        public int GetClipCount()
        {
            return m_States.Count;
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = this[name];
            return s == null ? null : s.clip;
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            return s != null && s.playing;
        }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        public bool Play(string animation)
        {
            return Play(animation, PlayMode.StopSameLayer);
        }

        public bool Play(PlayMode mode)
        {
            return clip != null && Play(clip.name, mode);
        }

        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                return false;
            }
            foreach (AnimationState s in m_States)
            {
                if (mode == PlayMode.StopAll || s.layer == state.layer)
                {
                    s.enabled = false;
                }
            }
            state.enabled = true;
            // Unlike the engine, which leaves a clip that is already playing at its current time,
            // this always rewinds the state to zero and re-arms its events.
            state.time = 0f;
            state.m_EventsSent = -1f;
            if (!s_Playing.Contains(this))
            {
                s_Playing.Add(this);
            }
            return true;
        }

        // Once a frame (FrameLoop): each playing clip's events whose time its state has passed since the last frame
        // go to the object, the receivers of that method on it.
        internal static void SendEvents()
        {
            foreach (Animation a in s_Playing.ToArray())
            {
                if (a.m_Destroyed || a.m_GameObject == null)
                {
                    s_Playing.Remove(a);
                    continue;
                }
                if (!a.isActiveAndEnabled)
                {
                    continue;
                }
                foreach (AnimationState s in a.m_States.ToArray())
                {
                    if (!s.enabled || s.clip == null)
                    {
                        continue;
                    }
                    float now = Mathf.Min(s.time, s.length);
                    foreach (AnimationEvent e in s.clip.events)
                    {
                        if (e.time > s.m_EventsSent && e.time <= now)
                        {
                            // Events go with no argument and need no receiver, where the engine
                            // passes the event and logs a missing receiver; with now capped at
                            // length, a looping clip fires them only on its first pass.
                            a.m_GameObject.SendMessage(e.functionName, null, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                    s.m_EventsSent = now;
                }
            }
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        /// <summary>
        /// fadeLength is ignored here and in the overload below: the clip plays at once with no
        /// blend, where the engine fades it in over that time.
        /// </summary>
        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

        public void CrossFade(string animation, float fadeLength, PlayMode mode)
        {
            Play(animation, mode);
        }

        // Nothing plays over time in the stand-in, so a queued clip starts at once when no clip is playing.
        public AnimationState CrossFadeQueued(string animation)
        {
            // While any state is enabled the named clip never starts later, and the named state
            // itself is returned, not a queued copy as the engine makes.
            if (!m_States.Exists(s => s.enabled))
            {
                Play(animation);
            }
            return this[animation];
        }

        public void Stop()
        {
            m_States.ForEach(s => s.enabled = false);
        }

        public void Stop(string name)
        {
            AnimationState s = this[name];
            if (s != null)
            {
                s.enabled = false;
            }
        }

        public void Sample()
        {
        }
    }

    public sealed class AnimationState : TrackedReference
    {
        private readonly Animation m_Owner;
        private float m_StartTime;
        private float m_Speed = 1f;
        private float m_Paused = -1f;
        internal float m_EventsSent = -1f;

        public AnimationClip clip;
        public string name;
        public bool enabled;
        public float weight = 1f;
        public int layer;
        private WrapMode m_WrapMode;

        internal AnimationState(AnimationClip clip, string name, Animation owner)
        {
            this.clip = clip;
            this.name = name;
            m_Owner = owner;
            m_WrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
        }

        public WrapMode wrapMode
        {
            get { return m_WrapMode != WrapMode.Default ? m_WrapMode : m_Owner.wrapMode; }
            set { m_WrapMode = value; }
        }

        public float length
        {
            get { return clip == null ? 0f : clip.length; }
        }

        public float speed
        {
            get { return m_Speed; }
            // Setting 0 drops time to zero and holds it there, because the time setter then uses
            // no offset and the getter multiplies by 0; the engine freezes the state at its
            // current time.
            set
            {
                float t = time;
                m_Speed = value;
                time = t;
            }
        }

        public float time
        {
            get { return (Time.time - m_StartTime) * m_Speed; }
            set { m_StartTime = Time.time - (m_Speed == 0f ? 0f : value / m_Speed); }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 1f; }
            set { time = value * length; }
        }

        internal bool playing
        {
            get
            {
                WrapMode w = wrapMode;
                return enabled && (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever || time < length);
            }
        }
    }

    public class TrackedReference
    {
        public static implicit operator bool(TrackedReference exists)
        {
            return exists != null;
        }
    }

    public sealed class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
        public bool legacy;
        public Bounds localBounds;
        private List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public AnimationEvent[] events
        {
            get { return m_Events.ToArray(); }
            set { m_Events = new List<AnimationEvent>(value); }
        }

        public void AddEvent(AnimationEvent evt)
        {
            m_Events.Add(evt);
        }
    }

    public sealed class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public enum AnimationCullingType
    {
        AlwaysAnimate = 0,
        BasedOnRenderers = 1
    }
}
