using AldaRix.UIEngine;
using UnityEngine;

/// <summary>
/// The damage ranking of a team copy; g_ParUI is the personal ranking part.
/// </summary>
public class ZuduiFubenDamageBox : SelroRel
{
    public GameObject g_ParUI;

    private UILabel m_FortLifeLb;
    private UISlider m_FortLifeBar;
    private UILabel m_WaveLb;
    private UILabel m_KilledLb;
    private UILabel m_PickUpLb;
    private UILabel m_LingJingLb;
    private UILabel m_YuanSuFenMoLb;
    private UILabel m_NextTimeLb;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_ZuDuiDamageBox;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
    }

    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        m_bIsFullScreenUI = false;
        base.Open();
        LoadUIByPath(UIConst.UI_ZUDUIDAMAGEBOX_PATH);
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
        g_ParUI = GetGameObject("ParUI");
        m_FortLifeLb = GetLabel("FortLifeLb");
        m_FortLifeBar = GetGameObject("FortLifeBar").GetComponent<UISlider>();
        m_WaveLb = GetLabel("WaveLb");
        m_KilledLb = GetLabel("KilledLb");
        m_PickUpLb = GetLabel("PickUpLb");
        m_LingJingLb = GetLabel("LingJingLb");
        m_YuanSuFenMoLb = GetLabel("YuanSuFenMoLb");
        m_NextTimeLb = GetLabel("NextTimeLb");
    }

    /// <summary>
    /// The fort's life, the wave reached of all waves, the leader's kills, and what this wave drops
    /// and awards; pickUp lists the dropped goods ids, comma-separated.
    /// </summary>
    public void refreshDamageValue(int fortLifeMax, int fortLifeNow, int waveAmount, int wave, int killed, string pickUp, int lingJingAward, int yuanSuFenMo)
    {
        m_FortLifeLb.text = string.Format("{0}/{1}", fortLifeNow, fortLifeMax);
        m_FortLifeBar.value = fortLifeMax > 0 ? (float)fortLifeNow / fortLifeMax : 0f;
        m_WaveLb.text = string.Format("{0}/{1}", wave, waveAmount);
        m_KilledLb.text = killed.ToString();
        string goodsNames = string.Empty;
        if (!string.IsNullOrEmpty(pickUp))
        {
            string[] goodsIDs = pickUp.Split(',');
            for (int i = 0; i < goodsIDs.Length; i++)
            {
                int goodsID = AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(goodsIDs[i]);
                if (goodsID > 0)
                {
                    goodsNames += (goodsNames.Length > 0 ? " " : string.Empty) + GoodVOLogic.GetGoodsNameByID(goodsID);
                }
            }
        }
        m_PickUpLb.text = goodsNames;
        m_LingJingLb.text = lingJingAward.ToString();
        m_YuanSuFenMoLb.text = yuanSuFenMo.ToString();
    }

    /// <summary>
    /// The time left before the next wave, already formatted.
    /// </summary>
    public void refreshNextTime(string time)
    {
        m_NextTimeLb.text = time;
    }
}
