// Stand-in for the game engine's AsyncOperation: a background load; the stand-in's loads finish at once.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done = true;

        public int priority;

        public bool isDone
        {
            get { return m_Done; }
        }

        public float progress
        {
            get { return m_Done ? 1f : 0f; }
        }

        public event Action<AsyncOperation> completed
        {
            add { value(this); }
            remove { }
        }
    }
}
