// Stand-in for the game engine's MonoBehaviour: a script whose Awake/OnEnable/Start/Update/... the frame loop calls, with coroutines and delayed calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_EnabledCalled;
        internal List<Coroutine> m_Coroutines = new List<Coroutine>();
        private List<Invocation> m_Invokes = new List<Invocation>();

        private class Invocation
        {
            public string m_Name;
            public float m_Time;
            public float m_Repeat;
        }

        internal void Activated()
        {
            if (!m_Awoken)
            {
                m_Awoken = true;
                Messages.Call(this, "Awake", null, false);
            }
            if (enabled && !m_EnabledCalled && !m_Destroyed && m_GameObject.activeInHierarchy)
            {
                m_EnabledCalled = true;
                Messages.Call(this, "OnEnable", null, false);
            }
        }

        internal void Deactivated()
        {
            if (m_EnabledCalled)
            {
                m_EnabledCalled = false;
                Messages.Call(this, "OnDisable", null, false);
            }
            StopAllCoroutines();
        }

        internal override void EnabledChanged()
        {
            if (m_GameObject == null || !m_GameObject.activeInHierarchy || m_Destroyed)
            {
                return;
            }
            if (enabled)
            {
                Activated();
            }
            else if (m_EnabledCalled)
            {
                m_EnabledCalled = false;
                Messages.Call(this, "OnDisable", null, false);
            }
        }

        internal override void Destroyed()
        {
            if (m_Destroyed)
            {
                return;
            }
            if (m_EnabledCalled)
            {
                m_EnabledCalled = false;
                Messages.Call(this, "OnDisable", null, false);
            }
            if (m_Awoken)
            {
                Messages.Call(this, "OnDestroy", null, false);
            }
            StopAllCoroutines();
            m_Invokes.Clear();
            base.Destroyed();
        }

        internal override Component CloneComponent(GameObject owner)
        {
            MonoBehaviour c = (MonoBehaviour)base.CloneComponent(owner);
            c.m_Awoken = c.m_Started = c.m_EnabledCalled = false;
            c.m_Coroutines = new List<Coroutine>();
            c.m_Invokes = new List<Invocation>();
            return c;
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = Messages.Invoke(this, methodName, value) as IEnumerator;
            return routine == null ? null : StartCoroutine(routine, methodName);
        }

        private Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (m_GameObject == null || !m_GameObject.activeInHierarchy || m_Destroyed)
            {
                Debug.LogWarning("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(routine, methodName);
            m_Coroutines.Add(co);
            co.Step(false);
            if (co.m_Done)
            {
                m_Coroutines.Remove(co);
            }
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            StopWhere(co => co.m_Root == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            StopWhere(co => co == routine);
        }

        public void StopCoroutine(string methodName)
        {
            StopWhere(co => co.m_MethodName == methodName);
        }

        public void StopAllCoroutines()
        {
            StopWhere(co => true);
        }

        private void StopWhere(Predicate<Coroutine> match)
        {
            foreach (Coroutine co in m_Coroutines.FindAll(match))
            {
                co.m_Done = true;
                m_Coroutines.Remove(co);
            }
        }

        internal void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in m_Coroutines.ToArray())
            {
                co.Step(endOfFrame);
                if (co.m_Done)
                {
                    m_Coroutines.Remove(co);
                }
            }
        }

        public void Invoke(string methodName, float time)
        {
            m_Invokes.Add(new Invocation { m_Name = methodName, m_Time = Time.time + time, m_Repeat = -1f });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            m_Invokes.Add(new Invocation { m_Name = methodName, m_Time = Time.time + time, m_Repeat = repeatRate });
        }

        public void CancelInvoke()
        {
            m_Invokes.Clear();
        }

        public void CancelInvoke(string methodName)
        {
            m_Invokes.RemoveAll(i => i.m_Name == methodName);
        }

        public bool IsInvoking()
        {
            return m_Invokes.Count > 0;
        }

        public bool IsInvoking(string methodName)
        {
            return m_Invokes.Exists(i => i.m_Name == methodName);
        }

        internal void RunInvokes()
        {
            foreach (Invocation inv in m_Invokes.ToArray())
            {
                if (inv.m_Time > Time.time || !m_Invokes.Contains(inv))
                {
                    continue;
                }
                if (inv.m_Repeat > 0f)
                {
                    inv.m_Time += inv.m_Repeat;
                }
                else
                {
                    m_Invokes.Remove(inv);
                }
                Messages.Call(this, inv.m_Name, null, false);
            }
        }
    }
}
