
/*
 * Creates the cutscene controller lazily, as a component on the current MainGame object. It stays
 * null until MainGame._current exists.
 */
namespace AldaRix.GameFramework.Logic
{
    public static partial class Super
    {
        private static CGCtrlManager m_CgCtrl;

        public static CGCtrlManager CgCtrl
        {
            get
            {
                if (m_CgCtrl == null && MainGame._current != null)
                {
                    m_CgCtrl = MainGame._current.gameObject.AddComponent<CGCtrlManager>();
                }
                return m_CgCtrl;
            }
        }
    }
}
