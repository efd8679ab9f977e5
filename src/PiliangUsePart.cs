using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;

/// <summary>
/// The tip that uses a stack of goods at once: the count runs from 1 to the stack, and the button
/// uses that many. A click on the background or on close raises DPCloseTipsPart; DPSelectedItem
/// gets ID 0 once the goods are used.
/// </summary>
public class PiliangUsePart : TMUIModulePanel
{
    public DPSelectedItemEventHandler DPCloseTipsPart;
    public DPSelectedItemEventHandler DPSelectedItem;

    public GameObject Bak;
    public ShowNetImage GoodsImg;
    public UILabel GoodsName;
    public UILabel CountLabel;
    public TMButton BtnSub;
    public TMButton BtnAdd;
    public TMButton BtnMax;
    public TMButton BtnOk;
    public TMButton BtnClose;

    public long DBID;
    public GoodsData _goodsData;
    public TipUserBtnType MBtnType = TipUserBtnType.ShiYong;

    private int m_Count = 1;

    private int MaxCount
    {
        get { return null == _goodsData ? 1 : Mathf.Max(1, _goodsData.GCount); }
    }

    private void RaiseClose()
    {
        if (DPCloseTipsPart != null)
        {
            DPCloseTipsPart(this, new DPSelectedItemEventArgs());
        }
    }

    /// <summary>
    /// Starts the count at 1 for the goods now set and shows them.
    /// </summary>
    public void InitPartSize()
    {
        m_Count = 1;
        if (Bak != null)
        {
            UIEventListener.Get(Bak).onClick = go => RaiseClose();
        }
        if (BtnClose != null)
        {
            BtnClose.MouseLeftButtonUp = go => RaiseClose();
        }
        if (BtnSub != null)
        {
            BtnSub.MouseLeftButtonUp = go => SetCount(m_Count - 1);
        }
        if (BtnAdd != null)
        {
            BtnAdd.MouseLeftButtonUp = go => SetCount(m_Count + 1);
        }
        if (BtnMax != null)
        {
            BtnMax.MouseLeftButtonUp = go => SetCount(MaxCount);
        }
        if (BtnOk != null)
        {
            BtnOk.MouseLeftButtonUp = go => OnOk();
        }
        if (_goodsData != null)
        {
            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(_goodsData.GoodsID);
            if (GoodsImg != null)
            {
                GoodsImg.URL = GoodsManager.GetGoodsIconName(_goodsData.GoodsID);
            }
            if (GoodsName != null && vo != null)
            {
                GoodsName.text = string.Format("[{0}]{1}[-]", GoodsManager.GetGoodsQualityColor(vo.GoodsQuality), vo.Title);
            }
        }
        SetCount(1);
    }

    /// <summary>
    /// Plays the part's show tweens from the start.
    /// </summary>
    public void PlayTween()
    {
        if (m_allUITweener == null)
        {
            return;
        }
        for (int i = 0; i < m_allUITweener.Length; i++)
        {
            if (m_allUITweener[i] != null)
            {
                m_allUITweener[i].ResetToBeginning();
                m_allUITweener[i].PlayForward();
            }
        }
    }

    private void SetCount(int count)
    {
        m_Count = Mathf.Clamp(count, 1, MaxCount);
        if (CountLabel != null)
        {
            CountLabel.text = m_Count.ToString();
        }
    }

    private void OnOk()
    {
        if (_goodsData == null)
        {
            return;
        }
        if (MBtnType == TipUserBtnType.ShiYong)
        {
            GameInstance.Game.SpriteUseGoods(DBID, _goodsData.GoodsID, m_Count);
        }
        if (DPSelectedItem != null)
        {
            DPSelectedItem(this, new DPSelectedItemEventArgs() { ID = 0 });
        }
    }
}
