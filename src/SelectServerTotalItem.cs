/*
 * A server list entry that forwards its button clicks to a listener set from outside. Init hides
 * the selection mark, wires the button and picks a random background sprite. TitleStr stores a
 * chosen and an unchosen colored form of the title. IsSelect only shows or hides the selection
 * sprite.
 */
using UnityEngine;
using System;
using Server.Data;
using AldaRix.UIEngine;

/// <summary>
/// 全部服务器列表分项
/// </summary>
public class SelectServerTotalItem : MonoBehaviour
{
    private string m_TitleStr_Chose = string.Empty;
    private string m_TitleStr_NoChose = string.Empty; 

    [SerializeField]
    private TMButton m_BtnServerInfo;
    public UILabel m_Title;
    public UISprite m_SeleceGign;

    // 索引范围
    public int StartIndex = 0;
    public int EndIndex = 0;

    // 掌数据
    public BuffZhuanShuInfo zhuanShuInfo = null;

    public UISprite PingTaiSpr;

    /// <summary>
    /// 是否选中
    /// </summary>
    public bool IsSelect
    {
        set
        {
            NGUITools.SetActive(m_SeleceGign.gameObject, value);
        }
    }

    /// <summary>
    /// 该项控件(其实是个按钮)
    /// </summary>
    public TMButton tmBtn { get { return m_BtnServerInfo; } }

    // 点击处理器
    private ButtonUpEventHandler m_ClickHandler = null;

    public EnumServerItemType EnumItemType;

    /// <summary>
    /// 外部注册点击事件
    /// </summary>
    /// <param name="listener"></param>
    public void SetClickListener(ButtonUpEventHandler listener)
    {
        m_ClickHandler = listener;
    }

    /// <summary>
    /// 比较两个SelectServerTotalItem对象是否相同
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public bool Equals(SelectServerTotalItem item)
    {
        // Two items are equal when they wrap the same GameObject; a null item throws when its
        // gameObject is read.
        return gameObject.Equals(item.gameObject);
    }

    /// <summary>
    /// 初始化构造
    /// </summary>
    public void Init()
    {
        IsSelect = false;
        m_BtnServerInfo.MouseLeftButtonUp = new ButtonUpEventHandler(OnBtnClick);
        UISprite sprBG = m_BtnServerInfo.transform.FindChild("Background").GetComponent<UISprite>();
        // With int arguments, Random.Range excludes the upper bound, so the number passed is 1 to
        // 4.
        sprBG.spriteName = TMTools.GetString("XuanQu", UnityEngine.Random.Range(1, 5));
    }

    public string TitleStr
    {
        set
        {
            // A null or empty value leaves the previous colored titles in place.
            if (!string.IsNullOrEmpty(value))
            {
                m_TitleStr_Chose = AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText("edddbf", value);
                m_TitleStr_NoChose = AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText("c7b189", value);
            }
        }
    }

    // 点击
    void OnBtnClick(object obj)
    {
        // 外部点击处理
        if (this.m_ClickHandler != null)
        {
            // The listener receives this item's GameObject rather than the button's argument; when
            // no listener is set, the click does nothing.
            this.m_ClickHandler(gameObject);
        }
    }
}
