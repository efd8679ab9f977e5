// Stand-in for the game engine's Java bridge: there is no Java machine on this host, so every call throws, as the engine does off Android.
using System;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        protected readonly string m_ClassName;

        /// <summary>
        /// Unlike the engine on Android, where this constructor builds the Java object from these
        /// arguments, this stub ignores the arguments and only keeps the class name for the
        /// exception message.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        protected Exception NoJava()
        {
            return new PlatformNotSupportedException("Java is not available on this platform (" + m_ClassName + ")");
        }

        public void Call(string methodName, params object[] args) => throw NoJava();
        public T Call<T>(string methodName, params object[] args) => throw NoJava();
        public void CallStatic(string methodName, params object[] args) => throw NoJava();
        public T CallStatic<T>(string methodName, params object[] args) => throw NoJava();
        public T Get<T>(string fieldName) => throw NoJava();
        public void Set<T>(string fieldName, T val) => throw NoJava();
        public T GetStatic<T>(string fieldName) => throw NoJava();
        public void SetStatic<T>(string fieldName, T val) => throw NoJava();

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
