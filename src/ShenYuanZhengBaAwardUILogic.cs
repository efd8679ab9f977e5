/*
 * Shows a popup that lists reward entries, each given as a reward ID and a count. ShowAwardUI is
 * the entry point: it finds the registered window instance, opens it if needed and then fills the
 * grid. Open loads the prefab. InitializeComponent caches the widgets and gives the mask a blurred
 * background. OnUILoadFinish wires the close button and the mask to Close. Close releases the
 * blurred texture so a later open can fetch a new one.
 */
using UnityEngine;
using System.Collections.Generic;
using AldaRix.UIEngine;
using AldaRix.GameEngine;

public class ShenYuanZhengBaAwardUILogic : SelroRel
{
    #region 系统函数
    protected const string n_btnClose = "btnClose";
    protected const string n_Mask = "Mask";
    protected const string n_AwardGrid = "AwardGrid";
    protected const string n_Item = "Item";

    protected TMButton m_btnClose;
    protected UITexture m_Mask;
    protected UIGrid m_AwardGrid;
    protected GameObject m_Item;
    #endregion


    #region 属性
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ShenYuanZhengBa_AwardUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }
    #endregion


    #region 加载和关闭
    /// <summary>
    /// Closing an already open window first makes a repeated Open rebuild it from a fresh load.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }

        base.Open();

        LoadUIByPath(UIConst.UI_ShenYuanZhengBaAward_PATH);
        OpenForm();
    }

    /// <summary>
    /// Leaves the mask's texture untouched if it already has one, so only an empty mask asks
    /// UIManage for a blurred background.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        m_btnClose = GetTMButton(n_btnClose);
        m_Mask = GetUITexture(n_Mask);
        m_AwardGrid = GetGrid(n_AwardGrid);
        m_Item = GetGameObject(n_Item);

        if (m_Mask != null && m_Mask.mainTexture == null)
        {
            m_Mask.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
        }
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        InitCtrl();
    }

    private void TestCode()
    {
        Dictionary<int, int> temp = new Dictionary<int, int>();
        temp.Add(1, 1);
        temp.Add(2, 2);
        temp.Add(3, 3);
        temp.Add(4, 4);
        temp.Add(5, 5);
        temp.Add(6, 6);
        temp.Add(7, 7);
        temp.Add(8, 8);
        temp.Add(9, 9);
        temp.Add(10, 10);

        updateUIByData(temp);
    }

    /// <summary>
    /// Clears the grid first, so each call replaces the previous rewards rather than adding to
    /// them. Each entry clones the hidden m_Item template and activates the clone. A null
    /// dictionary leaves the grid empty.
    /// </summary>
    void updateUIByData(Dictionary<int,int> dictAward)
    {
        m_AwardGrid.Clear();

        if (dictAward != null)
        {
            foreach (var item in dictAward)
            {
                int awardID = item.Key;
                int count = item.Value;
                var vo = ZhengBaRewardVO.GetDataByID(awardID);
                GameObject CloneItem = NGUITools.AddChild(m_AwardGrid.gameObject, m_Item);
                CloneItem.SetActive(true);

                BindDataToGameObject(CloneItem, vo,count);
            }
        }
    }

    /// <summary>
    /// Returns early without touching the clone if the reward ID has no ZhengBaRewardVO, so that
    /// row keeps the template's labels.
    /// </summary>
    void BindDataToGameObject(GameObject go,ZhengBaRewardVO vo,int count)
    {
        if (go == null || vo == null)
        {
            return;
        }

        AldaRix.GameEngine.Logic.Global.SetParamOb(go, vo);

        UILabel awardName = GetLabel("AwardName",go);

        if (awardName != null)
        {
            awardName.text = vo.reward_name;
        }


        UILabel labelCount = GetLabel("AwardCount",go);
        if (labelCount != null)
        {
            labelCount.text = string.Format("X {0}",count);
        }

        UIGrid grid = GetGrid("GoodsGrid",go);
        if (grid != null)
        {
            List<string> allGoodList = vo.listAllGoods;

            if (allGoodList != null && allGoodList.Count > 0)
            {
                for (int i=0,cnt = allGoodList.Count;i<cnt;i++)
                {
                    string goodStr = allGoodList[i];
                    if (goodStr != null)
                    {
                        // The second comma-separated field is the quantity. For example, "a,3"
                        // yields 3 and is shown, while "a,0" or a string with no comma is skipped.
                        string[] strSplit = goodStr.Split(',');
                        if (strSplit == null || strSplit.Length < 2)
                        {
                            continue;
                        }

                        int goodCount = AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(strSplit[1]);
                        if (goodCount<=0)
                        {
                            continue;
                        }

                        Server.Data.GoodsData newGoodsData = GoodsManager.Parse(goodStr, false);
                        GoodsIcon icon = GetGoodsIcon(newGoodsData);

                        icon.SetIconParent(grid.transform);
                        // The closure captures this iteration's newGoodsData, so each icon's tip
                        // shows its own goods.
                        icon.OnMouseButtonUp = delegate (GameObject ev)
                        {
                            TMTools.ShowTip(null, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, newGoodsData);
                        };
                    }
                }
            }
        }
    }
    #endregion

    private void InitCtrl()
    {
        m_btnClose.MouseLeftButtonUp = OnbtnCloseClick;

        UIEventListener.Get(m_Mask.gameObject).onClick = OnbtnCloseClick;
    }

    #region UI回调
    private void OnbtnCloseClick(GameObject go)
    {
        Close();
    }
    #endregion

    #region 静态方法

    /// <summary>
    /// 展示幻境竞技结算奖励界面
    /// </summary>
    /// <param name="awardDict">int-奖励ID； int-奖励的数量</param>
    public static void ShowAwardUI(Dictionary<int,int> awardDict)
    {
        E_UIWindows_Type uiType = E_UIWindows_Type.E_UIWindows_ShenYuanZhengBa_AwardUI;
        ShenYuanZhengBaAwardUILogic awardUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(uiType) as ShenYuanZhengBaAwardUILogic;
        
        if (awardUI != null)
        {
            if (!awardUI.isOpen())
            {
                TMUITool.UI(uiType);
            }

            awardUI.updateUIByData(awardDict);
        }
    }
    #endregion

    /// <summary>
    /// Clearing mainTexture after the release means the next InitializeComponent sees an empty mask
    /// and fetches a new blurred background.
    /// </summary>
    public override void Close()
    {
        base.Close();

        if (m_Mask && m_Mask.mainTexture)
        {
            UIEventListener.Get(m_Mask.gameObject).onClick = null;
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_Mask.mainTexture as RenderTexture);
            m_Mask.mainTexture = null;
        }
    }
}
