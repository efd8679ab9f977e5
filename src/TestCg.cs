/*
 * Fires a story CG when the component is enabled. A non-empty CgCode wins and is sent with sort id
 * 1; otherwise CgID is used unless it is left at -1. Disabling always sends the "LevelEnd" code
 * with sort id 1.
 */
using UnityEngine;
using static AldaRix.GameFramework.Logic.Super;

public class TestCg :MonoBehaviour
{
    public int CgID = -1;
    public string CgCode;
    void OnEnable()
    {
        if (!string.IsNullOrEmpty(CgCode))
        {
            CGEventsVO cge = new CGEventsVO();
            cge.StoryCgCode = CgCode;
            cge.StorySortID = 1;
            CgCtrl.TriggleCgCode(cge);
        }
        else if (CgID != -1) CgCtrl.TriggleCgEvent(CgID);
    }

    void OnDisable()
    {
        CGEventsVO cge = new CGEventsVO();
        cge.StoryCgCode = "LevelEnd";
        cge.StorySortID = 1;
        CgCtrl.TriggleCgCode(cge);
    }
}
