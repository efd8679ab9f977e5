// Stand-in for the game engine's Animator: parameters and the current state by name; with no controller assets, a state's clip has no length.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private Dictionary<int, object> m_Params = new Dictionary<int, object>();
        private Dictionary<int, float> m_LayerWeights = new Dictionary<int, float>();
        private int m_State;
        private float m_StateStart;

        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public AnimatorCullingMode cullingMode;

        internal override Component CloneComponent(GameObject owner)
        {
            Animator a = (Animator)base.CloneComponent(owner);
            a.m_Params = new Dictionary<int, object>(m_Params);
            a.m_LayerWeights = new Dictionary<int, float>(m_LayerWeights);
            return a;
        }

        // A stable FNV-1a hash of the name; the same name always gives the same number.
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name)
            {
                h = (h ^ c) * 16777619;
            }
            return (int)h;
        }

        public AnimatorControllerParameter[] parameters
        {
            get { return new AnimatorControllerParameter[0]; }
        }

        public int parameterCount
        {
            get { return parameters.Length; }
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            m_LayerWeights[layerIndex] = weight;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) => Play(StringToHash(stateName), layer, normalizedTime);

        /// <summary>
        /// layer and normalizedTime are ignored, so the state always starts at time zero, where the
        /// engine starts it at the normalized time given.
        /// </summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f)
        {
            m_State = stateNameHash;
            m_StateStart = Time.time;
        }

        /// <summary>
        /// transitionDuration is ignored: the state switches at once with no blend.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = 0f) => Play(stateName, layer, normalizedTime);
        public void CrossFade(int stateNameHash, float transitionDuration, int layer = -1, float normalizedTime = 0f) => Play(stateNameHash, layer, normalizedTime);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(m_State, (Time.time - m_StateStart) * speed);
        }

        public bool HasState(int layerIndex, int stateID)
        {
            return false;
        }

        private T Get<T>(int id)
        {
            object v;
            return m_Params.TryGetValue(id, out v) && v is T ? (T)v : default(T);
        }

        public void SetBool(string name, bool value) => m_Params[StringToHash(name)] = value;
        public void SetBool(int id, bool value) => m_Params[id] = value;
        public bool GetBool(string name) => Get<bool>(StringToHash(name));
        public bool GetBool(int id) => Get<bool>(id);
        public void SetFloat(string name, float value) => m_Params[StringToHash(name)] = value;
        public void SetFloat(int id, float value) => m_Params[id] = value;
        /// <summary>
        /// dampTime and deltaTime are ignored, so the value is set at once instead of eased toward.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => SetFloat(name, value);
        public float GetFloat(string name) => Get<float>(StringToHash(name));
        public float GetFloat(int id) => Get<float>(id);
        public void SetInteger(string name, int value) => m_Params[StringToHash(name)] = value;
        public void SetInteger(int id, int value) => m_Params[id] = value;
        public int GetInteger(string name) => Get<int>(StringToHash(name));
        public int GetInteger(int id) => Get<int>(id);

        public void Update(float deltaTime)
        {
            m_StateStart -= deltaTime;
        }

        public void SetTime(double time)
        {
            m_StateStart = Time.time - (float)time;
        }

        public void Stop()
        {
            m_State = 0;
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly int m_Hash;
        private readonly float m_Time;

        internal AnimatorStateInfo(int hash, float time)
        {
            m_Hash = hash;
            m_Time = time;
        }

        public bool IsName(string name) => Animator.StringToHash(name) == m_Hash;
        public int fullPathHash => m_Hash;
        /// <summary>
        /// length and loop are fixed, and normalizedTime is 1 for any played state and 0 after
        /// Stop, where the engine gives the elapsed fraction of the clip.
        /// </summary>
        public float length => 0f;
        public float normalizedTime => m_Hash != 0 ? 1f : 0f;
        public bool loop => false;
        public float speed => 1f;
    }

    public class RuntimeAnimatorController : Object
    {
        private AnimationClip[] m_Clips = new AnimationClip[0];

        /// <summary>
        /// The clips of the controller; the engine reads them from the controller asset, a host gives them.
        /// </summary>
        public AnimationClip[] animationClips
        {
            get { return m_Clips; }
            set { m_Clips = value ?? new AnimationClip[0]; }
        }
    }

    public class AnimatorControllerParameter
    {
        public string name;
    }

    public enum AnimatorCullingMode
    {
        AlwaysAnimate = 0,
        CullUpdateTransforms = 1,
        CullCompletely = 2
    }
}
