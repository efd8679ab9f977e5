using System.Collections.Generic;

namespace AldaRix.UIEngine
{
    /// <summary>
    /// Keeps the open windows in the order they opened and runs their Update each frame.
    /// </summary>
    public class SelroRelManager
    {
        private static SelroRelManager s_Instance;

        private List<SelroRel> m_OpenUIs = new List<SelroRel>();
        private List<SelroRel> m_UpdateUIs = new List<SelroRel>();

        /// <summary>
        /// Whether windows show at all; a window that refreshes its visibility takes this.
        /// </summary>
        public bool AllUIVisble = true;

        public static SelroRelManager GetInstance()
        {
            if (s_Instance == null)
            {
                s_Instance = new SelroRelManager();
            }
            return s_Instance;
        }

        /// <summary>
        /// Adds an opened window and returns its depth slot: ten for each window opened before it.
        /// </summary>
        public int AddUI(SelroRel ui)
        {
            if (!m_OpenUIs.Contains(ui))
            {
                m_OpenUIs.Add(ui);
            }
            return m_OpenUIs.IndexOf(ui) * 10;
        }

        public void ReMoveUI(SelroRel ui)
        {
            m_OpenUIs.Remove(ui);
        }

        public bool ContainUI(E_UIWindows_Type type)
        {
            for (int i = 0; i < m_OpenUIs.Count; i++)
            {
                if (m_OpenUIs[i].UIWinowsType() == type)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The open window drawn on top (deepest; the later opened of equal depths), or null.
        /// </summary>
        public SelroRel GetTopUI()
        {
            SelroRel top = null;
            for (int i = 0; i < m_OpenUIs.Count; i++)
            {
                if (top == null || m_OpenUIs[i].WindowDepth >= top.WindowDepth)
                {
                    top = m_OpenUIs[i];
                }
            }
            return top;
        }

        public int GetMsgBoxDlgCount()
        {
            int count = 0;
            for (int i = 0; i < m_OpenUIs.Count; i++)
            {
                if (m_OpenUIs[i].UIWindowLevel() == E_UIWindow_Level.E_UIWindow_Level_MsgBox)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Updates every open window; a window may open or close others while it updates.
        /// </summary>
        public void Update(float deltaTime)
        {
            m_UpdateUIs.Clear();
            m_UpdateUIs.AddRange(m_OpenUIs);
            for (int i = 0; i < m_UpdateUIs.Count; i++)
            {
                if (m_UpdateUIs[i].isOpen())
                {
                    m_UpdateUIs[i].Update(deltaTime);
                }
            }
        }
    }
}
