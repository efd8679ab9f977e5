using AldaRix.Common;
using AldaRix.GameFramework.Logic;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// The red points: one ActivityTipItem a tip type, whose handlers run when it turns on or off,
    /// and the notice shown once when an activity of the tip table opens.
    /// </summary>
    public static partial class ActivityTipManager
    {
        private static DictionaryView<int, ActivityTipItem> m_Items = new DictionaryView<int, ActivityTipItem>();

        public static int FuliMojianZhiFentState = 0;

        private static bool m_MsgBoxHintInited = false;

        private static float m_LastMsgBoxCheck = 0f;

        private static int m_LastShownActivityID = -1;

        private static System.DateTime m_LastShownActivityStart;

        public static ActivityTipItem GetActivityTipItem(int type)
        {
            ActivityTipItem item;
            if (!m_Items.TryGetValue(type, out item))
            {
                item = new ActivityTipItem();
                item.type = type;
                m_Items[type] = item;
            }
            return item;
        }

        public static ActivityTipItem GetActivityTipItem(ActivityTipTypes type)
        {
            return GetActivityTipItem((int)type);
        }

        public static void RegActivityTipItem(ActivityTipTypes type, ActivityTipEventHandler handler)
        {
            RegActivityTipItem((int)type, handler);
        }

        public static void UnRegActivityTipItem(ActivityTipTypes type, ActivityTipEventHandler handler, bool remove = false)
        {
            UnRegActivityTipItem((int)type, handler, remove);
        }

        public static bool IsActive(ActivityTipTypes type)
        {
            return IsActive((int)type);
        }

        public static ActivityTipItem SetActivityTipItemActive(ActivityTipTypes type, bool active, bool notify = true)
        {
            return SetActivityTipItemActive((int)type, active, notify);
        }

        /// <summary>
        /// The handler runs at once with the current state, then at every change; a null handler clears the type's
        /// handlers, as the windows pass it as they close.
        /// </summary>
        public static void RegActivityTipItem(int type, ActivityTipEventHandler handler)
        {
            ActivityTipItem item = GetActivityTipItem(type);
            if (handler == null)
            {
                item.Handler = null;
                return;
            }
            item.Handler -= handler;
            item.Handler += handler;
            handler(type, item);
        }

        /// <summary>
        /// remove also forgets the item's state.
        /// </summary>
        public static void UnRegActivityTipItem(int type, ActivityTipEventHandler handler, bool remove = false)
        {
            ActivityTipItem item;
            if (!m_Items.TryGetValue(type, out item))
            {
                return;
            }
            if (handler != null)
            {
                item.Handler -= handler;
            }
            if (remove)
            {
                SetActivityTipItemActive(type, false);
                m_Items.Remove(type);
            }
        }

        public static bool IsActive(int type)
        {
            ActivityTipItem item;
            return m_Items.TryGetValue(type, out item) && item.IsActive;
        }

        /// <summary>
        /// A change of state is counted in the parent, which stays on while any child is on;
        /// notify false leaves the item's own handlers untold.
        /// </summary>
        public static ActivityTipItem SetActivityTipItemActive(int type, bool active, bool notify = true)
        {
            ActivityTipItem item = GetActivityTipItem(type);
            if (item.IsActive == active)
            {
                return item;
            }
            item.IsActive = active;
            if (item.Handler != null && notify)
            {
                item.Handler(type, item);
            }
            ActivityTipItem parent = item.Parent;
            if (parent != null)
            {
                parent.ActiveChildCount += active ? 1 : -1;
                SetActivityTipItemActive(parent.type, parent.ActiveChildCount > 0);
            }
            return item;
        }

        /// <summary>
        /// For tips that count things waiting: on while the count is above 0.
        /// </summary>
        public static void OnChangeItemCountValue(int type, int count)
        {
            GetActivityTipItem(type).ActiveChildCount = count;
            SetActivityTipItemActive(type, count > 0);
        }

        /// <summary>
        /// 1 while some skill can be learned or raised, -1 when none can.
        /// </summary>
        public static int OnSkillDataListUpdate()
        {
            return SkillUILogic.CheckSkillMenuHongDian() ? 1 : -1;
        }

        /// <summary>
        /// Called once the role is in the game: from then on CheckAndShowActivityMsgBox looks for
        /// activities that open.
        /// </summary>
        public static void InitActivityMsgBoxHint()
        {
            m_MsgBoxHintInited = true;
            m_LastShownActivityID = -1;
            m_LastMsgBoxCheck = 0f;
        }

        /// <summary>
        /// Runs every frame; once a second it asks which activity of the tip table is open now and
        /// tells the player once for each opening.
        /// </summary>
        public static void CheckAndShowActivityMsgBox()
        {
            if (!m_MsgBoxHintInited || Global.Data == null || !Global.Data.PlayGame)
            {
                return;
            }
            if (UnityEngine.Time.realtimeSinceStartup - m_LastMsgBoxCheck < 1f)
            {
                return;
            }
            m_LastMsgBoxCheck = UnityEngine.Time.realtimeSinceStartup;
            ActivityTime time = new ActivityTime();
            int id;
            string name;
            if (Global.GetActivityTipCountInShowTime(time, out id, out name) <= 0 || id < 0)
            {
                return;
            }
            if (id == m_LastShownActivityID && time.DateTimeLeft == m_LastShownActivityStart)
            {
                return;
            }
            m_LastShownActivityID = id;
            m_LastShownActivityStart = time.DateTimeLeft;
            Super.HintMainText(name);
        }
    }
}
