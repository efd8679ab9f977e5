using AldaRix.Common;
using AldaRix.UIEngine;

/// <summary>
/// The tower of the lost (ShiLuoZhiTa). DataDict holds its floors by copy id, read from the copies of one tab.
/// </summary>
public class ShiLuoZhiTaLogic : SelroRel
{
    public static DictionaryView<int, RiChangHuoDongData> DataDict;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ShiLuoZhiTa;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        m_bIsFullScreenUI = true;
        base.Open();
        LoadUIByPath(UIConst.UI_SHILUOZHITA_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        TMButton close = GetTMButton("BtnClose");
        if (close != null)
        {
            close.MouseLeftButtonUp = s => Close();
        }
    }

    /// <summary>
    /// Fills DataDict with the copies of the given tab.
    /// </summary>
    public static void initDataDict(int tabID)
    {
        DataDict = new DictionaryView<int, RiChangHuoDongData>();
        ListView<FuBenVO> copies = FuBenVO.GetFuBenVOLstByTabID(tabID);
        for (int i = 0; i < copies.Count; i++)
        {
            FuBenVO vo = copies[i];
            RiChangHuoDongData data = new RiChangHuoDongData();
            data.CopyID = vo.ID;
            data.TabID = vo.TabID;
            data.MapCode = vo.MapCode;
            data.MinLevel = vo.MinLevel;
            data.MaxLevel = vo.MaxLevel;
            data.MinZhuanSheng = vo.MinZhuanSheng;
            data.MaxZhuanSheng = vo.MaxZhuanSheng;
            DataDict[vo.ID] = data;
        }
    }
}
