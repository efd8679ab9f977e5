using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Network;

namespace MELLALIA.Framework
{
    /// <summary>
    /// The observers of server messages by message id, which windows register while open.
    /// </summary>
    public class NotificationCenter
    {
        private static NotificationCenter s_Instance;

        public static NotificationCenter Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new NotificationCenter();
                }
                return s_Instance;
            }
        }

        private Dictionary<int, Action<MUSocketConnectEventArgs>> m_Observers = new Dictionary<int, Action<MUSocketConnectEventArgs>>();

        public void RegisterObserver(int messageId, Action<MUSocketConnectEventArgs> action)
        {
            Action<MUSocketConnectEventArgs> observers;
            m_Observers.TryGetValue(messageId, out observers);
            m_Observers[messageId] = observers + action;
        }

        /// <summary>
        /// Hands a server message to every observer of its id, in the order they registered; a
        /// message nobody observes is dropped.
        /// </summary>
        public void PostNotification(int messageId, MUSocketConnectEventArgs e)
        {
            Action<MUSocketConnectEventArgs> observers;
            if (m_Observers.TryGetValue(messageId, out observers))
            {
                observers(e);
            }
        }

        public void UnRegisterObserver(int messageId, Action<MUSocketConnectEventArgs> action)
        {
            Action<MUSocketConnectEventArgs> observers;
            if (!m_Observers.TryGetValue(messageId, out observers))
            {
                return;
            }
            observers -= action;
            if (observers == null)
            {
                m_Observers.Remove(messageId);
            }
            else
            {
                m_Observers[messageId] = observers;
            }
        }
    }
}
