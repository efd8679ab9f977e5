/*
 * Fills one achievement info row: it clears the icon URL, sets the description, and shows
 * unfinished in red for state 1 or finished in green for states 2 and 3.
 */
using UnityEngine;

public class ZhanYinChengJiuInfoItemUI : MonoBehaviour
{
    public ShowNetImage ChengJiuIcon;
    public UILabel ChengJiuDic;
    public UILabel ChengJiuState;

    /// <summary>
    /// Null data changes nothing, and any other state leaves the state label as it was.
    /// </summary>
    public void InitData(ChengJiuVO data, int state)
    {
        if (data != null)
        {
            ChengJiuIcon.URL = string.Empty;
            ChengJiuDic.text = data.description;
            if (state == 1)
            {
                ChengJiuState.text = TMUITool.GetStringByLocalization("STR_WEIWANCHENG");
                ChengJiuState.color = TMUITool.HexToColorEx(0x9e2d1e);
            }
            else if (state == 2)
            {
                ChengJiuState.text = TMUITool.GetStringByLocalization("STR_YIWANCHENG");
                ChengJiuState.color = TMUITool.HexToColorEx(0x3eb431);
            }
            else if (state == 3)
            {
                ChengJiuState.text = TMUITool.GetStringByLocalization("STR_YIWANCHENG");
                ChengJiuState.color = TMUITool.HexToColorEx(0x3eb431);
            }
        }
    }


}
