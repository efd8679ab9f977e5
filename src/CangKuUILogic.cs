/*
 * Drives the warehouse window, which shows its goods through the separate BeiBaoLogic window in
 * CangKu mode, next to the NewBackpackUILogic backpack window. Open loads the window's UI. When
 * loading finishes, OnUILoadFinish opens and caches those two windows, then either draws goods
 * already held in Global.Data or asks the server for them. The refresh calls forward to the cached
 * bag window only while it is open, and Close shuts the bag window before closing itself.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server;
using Server.Data;
using UnityEngine;


public class CangKuUILogic : SelroRel
{
    GameObject m_SelectSprite;

    /// <summary>
    /// Both fields are cached by OnUILoadFinish; they stay null until then, or when the frame has
    /// no such window.
    /// </summary>
    public NewBackpackUILogic backpack;
    public BeiBaoLogic beiLogic;

    public CangKuUILogic():base()
	{
	}
	
	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_CangKu;
	}
	
	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
	}
	
	/// <summary>
	/// A window that is already open is closed first, which also closes the bag window through
	/// Reset, and is then opened and its UI loaded again.
	/// </summary>
	public override void Open()
	{
	    m_bIsFullScreenUI = true;
        
		if (this.isOpen())
		{
			this.Close();
		}

		base.Open();

		m_bIsOpen = true;
        
		LoadUIByPath(UIConst.UI_DRAGONBAOCANGKU_PATH);
		LoadStaticInfo();

	    OpenForm();
	}	

	protected override void InitializeComponent(bool bSuccess)
	{
		base.InitializeComponent(bSuccess);
		GetComponent();
	}

    protected override void OnUILoadFinish(bool bSuccess)
    {
        BeiBaoLogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BeiBao) as BeiBaoLogic;

        if (logic != null && !logic.isOpen())
        {
            logic.Open();
        }

        beiLogic = logic;
        
        backpack = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_NewBackPack) as NewBackpackUILogic;
        if (backpack != null && !backpack.isOpen())
        {
            backpack.Open(); 
        }

        // Runs after both windows have been opened, so RefreshStaticUI finds beiLogic open.
        GetCangKuData();
    } 
   

	public override void Close()
	{
	    Reset();
		base.Close();
	}

	/// <summary>
	/// Goods already held in PortableGoodsDataList are drawn at once. Otherwise a goods-list
	/// request carrying the role ID and -1000 is sent, but only while a game is in play and a
	/// network object exists.
	/// </summary>
	private void GetCangKuData()
	{
		if (Global.Data.PortableGoodsDataList != null && Global.Data.PortableGoodsDataList.Count > 0)
		{
		    RefreshStaticUI();
		    return;
		}
		if (!Global.Data.PlayGame)
		{
			return;
		}
		if (GameUIFrameLogic.GetInstance().Net == null)
		{
			return;
		}
		string sCurrentPlayerInfo = TMTools.GetStringWithSplitStr(":", new object[]
		{
			GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID.ToString(),
			-1000,
		});
		GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_GETGOODSLISTBYSITE, sCurrentPlayerInfo);
        
	}

    private void LoadStaticInfo()
    {
        
    }

    /// <summary>
    /// Does nothing when function 361 is forbidden, when the new bag system is not open, or when
    /// the bag window is closed.
    /// </summary>
    public void ShowCangKuBar()
    {
        bool isForbidFun_BackPackSystem = Global.IsForbidFun(361);
        bool isBackPackSystemOpen = GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.NewBagSystem);

        if (isForbidFun_BackPackSystem || !isBackPackSystemOpen)
            return;

        if (beiLogic != null && beiLogic.isOpen())
        {
            beiLogic.ShowCangKuBar();
        }
    }

    /// <summary>
    /// Looks up the bag window from the frame instead of using the cached field, so it is closed
    /// even if beiLogic was never set.
    /// </summary>
    private void Reset()
    {
        BeiBaoLogic beiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BeiBao) as BeiBaoLogic;
        if (beiLogic != null && beiLogic.isOpen())
        {
            beiLogic.Close();
        }
    }

    private void GetComponent()
    {
    }

    /// <summary>
    /// Finds the warehouse grid from the bag window's selected index, and records that index as
    /// current only when a grid exists.
    /// </summary>
    public void RefreshCangKu(bool isBag = true)
    {
        BagGridData selectBg = Global.Data.roleData.GetCangKuByID(BeiBaoLogic.selectIndex);
        if (selectBg != null)
        {
            RefreshCangKu(selectBg, isBag);
            BeiBaoLogic.CurIndex = BeiBaoLogic.selectIndex;
        }
    }

    /// <summary>
    /// 删除仓库中的物品
    /// </summary>
    public void DestoryGoodsInCangKu(MsgBagGoodsDestoryRsp rsp)
    {
        if (beiLogic != null && beiLogic.isOpen())
        {
            beiLogic.BaoMode = BaoGuoMode.CangKu;

            int index = BagSystemVO.GetIndexByID(rsp.m_type);
            // A negative index is treated like "not found", so the cached list is left untouched for
            // that type.
            if (index >= 0)
            {
                System.Collections.Generic.List<GoodsData> goods = Global.Data.NewCangKuGoodsDataList;
                if (goods != null)
                {
                    for (int i = 0; i < goods.Count; i++)
                    {
                        GoodsData go = goods[i];
                        if (go != null && go.Id == rsp.m_goodsDbId)
                        {
                            goods.Remove(go);
                            break;
                        }
                    }
                }
                
                // The bag display is refreshed only when its current tab equals the response's
                // type.
                if (BeiBaoLogic.CurIndex == rsp.m_type)
                {
                    beiLogic.ClearGoodIconCacahe();
                    beiLogic.RefreshGoods();
                }
            }
        }

        // The hint is chosen by reason code whether or not the window is open; codes other than 1
        // and 2 show no hint.
        if (rsp.m_reason == 1)
        {
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_CANGKU_PASSTIME"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
        else if (rsp.m_reason == 2)
        {
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_CANGKU_USED"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
    }

    public void RefreshCD()
    {
        BeiBaoLogic beiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BeiBao) as BeiBaoLogic;
        if (beiLogic != null && beiLogic.isOpen())
        {
            beiLogic.ChangeZhengLiCD();
        }
    }

    /// <summary>
    /// A null data selects tab 0; otherwise the tab comes from BagSystemVO.GetIndexByID on the
    /// grid's type, and the icon cache is cleared before RefreshGoods.
    /// </summary>
    public void RefreshCangKu(BagGridData data, bool isBag = true)
    {
        if (beiLogic != null && beiLogic.isOpen())
        {
            beiLogic.BaoMode = BaoGuoMode.CangKu;

            int type = 0;
            if (data != null)
            {
                type = BagSystemVO.GetIndexByID(data.m_type);
            }
            beiLogic.ChangeTab(type);
            
            beiLogic.ClearGoodIconCacahe();
            beiLogic.RefreshGoods();
        }
    }

    public void RefreshToTop()
    {
        if (beiLogic != null && beiLogic.isOpen())
        {
            beiLogic.RefreshToTop();
        }
    }

    public void RefreshStaticUI()
    {
        RefreshCangKu(null);
    }

    public void CloseBeiBao()
    {
        if (beiLogic != null && beiLogic.isOpen())
        {
            beiLogic.Close();
        }

    }


    /// <summary>
    /// Static entry points fetch the warehouse instance from the frame and act only while it is
    /// open and has a bag window.
    /// </summary>
    public static void RemoveGoods(GoodsData data)
    {
        CangKuUILogic l = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_CangKu) as CangKuUILogic;
        if (l != null && l.isOpen() && l.beiLogic != null)
        {
            l.beiLogic.RemoveHouseCangkuIcon(data);
        }
    }

    public static void AddGoods(GoodsData gd)
    {
        CangKuUILogic l = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_CangKu) as CangKuUILogic;
        if (l != null && l.isOpen() && l.beiLogic != null)
        {
            l.beiLogic.AddHouseCangkuIcon(gd);
        }
    }

    /// <summary>
    /// Moves goods out of the warehouse view and into the backpack view; RemoveGood does the
    /// reverse and puts the icon on the current tab.
    /// </summary>
    public void AddGood(GoodsData gd)
    {
        if (beiLogic != null)
        {
            beiLogic.RemoveHouseCangkuIcon(gd);
        }
        if (backpack != null)
        {
            backpack.AddBackpackGoods(gd);
        }
    }

    public void RemoveGood(GoodsData gd)
    {
        if (beiLogic != null)
        {
            beiLogic.AddHouseCangkuIcon(gd, BeiBaoLogic.CurIndex);
        }
        if (backpack != null)
        {
            backpack.RemoveBackpackGoods(gd);
        }
    }
}
