/*
 * Drives a full-screen month-card panel inside the FuLi parent window. It binds named NGUI
 * widgets, shows the card's price and awards, and switches between buy, claim and claimed layouts.
 * The layout comes from role parameter 28 plus a per-role PlayerPrefs key that marks a pending
 * purchase. InitializeComponent wires the listeners, then SetInfo fills the labels and
 * SetButtonState sets visibility; PaySuccessCallBack and OnEnable re-run SetButtonState. Seven
 * background tiles open other windows after feature-open and forbid checks. A scroll-clip callback
 * bends grid items sideways along a curve, and a drag panel snaps its rotation to five fixed
 * angles.
 */
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using System;
using System.Collections.Generic;
using UnityEngine;

public class FuLiPartYueKaLogic : SelroRel
{
	protected const string n_dangqiandengji = "dangqiandengji";

	protected const string n_yuekagoumailab = "yuekagoumailab";

	protected const string n_yuekagoumaiNum = "yuekagoumaiNum";

	protected const string n_yuekalinglab = "yuekalinglab";

	protected const string n_yuekalingNum = "yuekalingNum";

	protected const string n_yuekayouxiao = "yuekayouxiao";

	protected const string n_yuekabtnlabell = "yuekabtnlabell";

	protected const string n_btnYueKaGet = "BtnYueKaGet";

	protected const string n_btnZhongShenKaGet = "BtnZhongShenKaGet";

	protected const string n_btnYueKaBuy = "BtnYueKaBuy";

	protected const string n_yuekagoumai = "yuekagoumai";

	protected const string n_yuekameiri = "yuekameiri";

	protected const string n_btnYueKaLab = "btnYueKaLab";

	protected const string n_yilingquYueKa = "yilingquYueKa";

	protected const string n_Bg0 = "bg0";

	protected const string n_Bg1 = "bg1";

	protected const string n_Bg2 = "bg2";

	protected const string n_Bg3 = "bg3";

	protected const string n_Bg4 = "bg4";

	protected const string n_Bg5 = "bg5";

	protected const string n_Bg6 = "bg6";

	protected const string n_Grid = "Container";

	protected const string n_Center = "center";

	protected const string n_scrollview = "Scroll View";

	private const string n_dragArena = "dragArena";

	protected UILabel TiShi;

	protected UILabel month_goulide;

	protected UILabel getjinzuan_yueka;

	protected UILabel month_meirilingqu;

	protected UILabel getzuanshi_yueka;

	protected UILabel times_yueka;

	protected UILabel m_yuekabtnlabell;

	protected UILabel m_btnYueKaLab;

	protected TMButton btn_lingqu_yueka;

	protected TMButton btn_buy_yueka;

	protected GameObject received_yueka;

	protected GameObject buy_yueka_jinzuan;

	protected GameObject m_yilingquYueKa;

	protected GameObject m_BtnA;

	protected GameObject m_BtnB;

	protected GameObject m_BtnC;

	protected GameObject m_BtnD;

	protected GameObject m_BtnE;

	protected GameObject m_BtnF;

	protected GameObject m_BtnG;

	protected GameObject m_Grid;

	private VerticleDragPanel dragPanel;

	public UnityEngine.Transform mCurTransform;

	public List<UnityEngine.Transform> itemList = new List<UnityEngine.Transform>();

	public UnityEngine.Transform centerTrans;

	public UIScrollView sv;

	/// <summary>
	/// Horizontal bend amplitude used by UpdateShow. It also scales the vertical distance fed to
	/// the curve, and 0 turns the bend off.
	/// </summary>
	public int centerOffX = 180;

	private UIRoot root;

	public UICenterOnChild coc;

	public UnityEngine.Camera mCa;

	/// <summary>
	/// Maps normalised vertical distance from the center, 0 to 1, to a bend fraction: 0 at the
	/// center, a peak of 0.3 halfway, and back to 0 at distance 1.
	/// </summary>
	public AnimationCurve offSetXAnimationCurve = new AnimationCurve(new Keyframe[]
	{
		new Keyframe(0f, 0f, 0f, 1f),
		new Keyframe(0.5f, 0.3f, 0f, 0f),
		new Keyframe(1f, 0f, 0f, 1f)
	});

	/// <summary>
	/// Item index to drag-panel angle, filled in InitializeComponent as 0→100 down to 4→0 in steps
	/// of 25. Click handlers move to an angle by key, and drag-end handlers search it by value.
	/// </summary>
	private Dictionary<int, int> posAngel = new Dictionary<int, int>();

	/// <summary>
	/// The single type-2 direct-purchase entry chosen by SetInfo. The buy button reads its
	/// ProductID, Value and StraightBuyID, and Close clears it.
	/// </summary>
	private ZhiGouItemVO zhiGouItemVO;

	private static ButtonUpEventHandler gcb;

	public override E_UIWindow_Level UIWindowLevel ()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
	}

	public override E_UIWindows_Type UIWinowsType ()
	{
		return E_UIWindows_Type.E_UIWindow_FuLiPartYueKa;
	}

	protected override void OnUILoadFinish (bool bSuccess)
	{
	}

	public override void Close ()
	{
		this.zhiGouItemVO = null;
		base.Close ();
	}

	/// <summary>
	/// If the FuLi parent window is open, this panel is reloaded inside it, closing a current
	/// instance first. Otherwise the window type is recorded in FuLiBaseLogic.DefaultEnum and the
	/// parent window is opened instead.
	/// </summary>
	public override void Open ()
	{
		FuLiPartLogic fuLiPartLogic = GameUIFrameLogic.GetInstance ().GetUIInstanceByType (E_UIWindows_Type.E_UIWindow_FuLiLogic) as FuLiPartLogic;
		if (fuLiPartLogic != null && fuLiPartLogic.isOpen ())
		{
			this.m_bIsFullScreenUI = true;
			if (this.isOpen ())
			{
				this.Close ();
			}
			base.Open ();
			base.LoadUIByPath (UIConst.UI_FULI_YUEKA);
			this.OpenForm ();
		}
		else
		{
			FuLiBaseLogic.DefaultEnum = (int)this.UIWinowsType ();
			TMUITool.UI (E_UIWindows_Type.E_UIWindow_FuLiLogic, true, true, true, true, null);
		}
	}

	/// <summary>
	/// Widgets are bound before the listeners are wired, so the handlers and SetInfo find their
	/// references. The order SetInfo then Requst matters because SetButtonState reads zhiGouItemVO,
	/// which SetInfo fills.
	/// </summary>
	protected override void InitializeComponent (bool bSuccess)
	{
		base.InitializeComponent (bSuccess);
		this.TiShi = base.GetLabel ("dangqiandengji");
		this.month_goulide = base.GetLabel ("yuekagoumailab");
		this.getjinzuan_yueka = base.GetLabel ("yuekagoumaiNum");
		this.month_meirilingqu = base.GetLabel ("yuekalinglab");
		this.getzuanshi_yueka = base.GetLabel ("yuekalingNum");
		this.times_yueka = base.GetLabel ("yuekayouxiao");
		this.m_yuekabtnlabell = base.GetLabel ("yuekabtnlabell");
		this.m_btnYueKaLab = base.GetLabel ("btnYueKaLab");
		this.btn_lingqu_yueka = base.GetTMButton ("BtnYueKaGet");
		this.btn_buy_yueka = base.GetTMButton ("BtnYueKaBuy");
		this.received_yueka = base.GetGameObject ("yuekameiri");
		this.buy_yueka_jinzuan = base.GetGameObject ("yuekagoumai");
		this.m_yilingquYueKa = base.GetGameObject ("yilingquYueKa");
		this.m_BtnA = base.GetGameObject ("bg0");
		this.m_BtnB = base.GetGameObject ("bg1");
		this.m_BtnC = base.GetGameObject ("bg2");
		this.m_BtnD = base.GetGameObject ("bg3");
		this.m_BtnE = base.GetGameObject ("bg4");
		this.m_BtnF = base.GetGameObject ("bg5");
		this.m_BtnG = base.GetGameObject ("bg6");
		this.btn_lingqu_yueka.gameObject.SetActive (false);
		this.btn_buy_yueka.gameObject.SetActive (true);
		this.received_yueka.SetActive (true);
		this.buy_yueka_jinzuan.SetActive (true);
		this.m_Grid = base.GetGameObject ("Container");
		this.dragPanel = this.m_Grid.GetComponent<VerticleDragPanel> ();
		this.sv = base.GetUIScrollView ("Scroll View");
		this.centerTrans = base.GetGameObject ("center").transform;
		this.posAngel.Add (0, 100);
		this.posAngel.Add (1, 75);
		this.posAngel.Add (2, 50);
		this.posAngel.Add (3, 25);
		this.posAngel.Add (4, 0);
		// itemList keeps grid children in sibling order, so a list index matches the posAngel key
		// that RefreshStaticInfo uses.
		for (int i = 0; i < this.m_Grid.transform.childCount; i++)
		{
			UnityEngine.Transform child = this.m_Grid.transform.GetChild (i);
			if (child != null)
			{
				this.itemList.Add (child);
			}
		}
		this.ResgBtnListen ();
		this.SetInfo ();
		this.Requst ();
		if (Context.IsTaiWan)
		{
			// When Context.IsTaiWan, a copy of the level label is added as its child, 24 units
			// higher. Its UILocalize is disabled so that component cannot replace the fixed text
			// set below with its own key's string.
			GameObject gameObject = NGUITools.AddChild (this.TiShi.gameObject, this.TiShi.gameObject);
			gameObject.transform.localPosition = new UnityEngine.Vector3 (0f, 24f, 0f);
			if (gameObject != null)
			{
				UILabel component = gameObject.gameObject.GetComponent<UILabel> ();
				if (component != null)
				{
					if (component.GetComponent<UILocalize> ())
					{
						component.GetComponent<UILocalize> ().enabled = false;
					}
					component.text = Localization.Get ("STR_Falv2");
					component.color = UnityEngine.Color.white;
					component.fontSize = 18;
				}
			}
		}
	}

	/// <summary>
	/// Runs on every clip move of the scroll view, as hooked in OnEnterUI, and needs root and mCa
	/// from there. For each item, the screen-space vertical gap to the center is scaled by
	/// pixelSizeAdjustment and divided by centerOffX, then fed to the curve. The curve result times
	/// centerOffX becomes a leftward x offset. Example: a gap of 90, adjustment 1 and centerOffX
	/// 180 give 0.5, so the curve returns 0.3 and x = -54.
	/// </summary>
	private void UpdateShow (UIPanel p = null)
	{
		for (int i = 0; i < this.itemList.Count; i++)
		{
			this.mCurTransform = this.itemList [i].transform;
			UnityEngine.Vector3 vector = this.GetPointPosition (this.centerTrans.position) - this.GetPointPosition (this.mCurTransform.position);
			float offsetX = 0f;
			if (this.centerOffX != 0)
			{
				offsetX = this.offSetXAnimationCurve.Evaluate (Mathf.Abs (vector.y * this.root.pixelSizeAdjustment / (float)this.centerOffX)) * (float)this.centerOffX;
			}
			// Only x is recomputed. y is kept, and the two-argument Vector3 sets z to 0.
			this.mCurTransform.localPosition = new UnityEngine.Vector3 (-offsetX, this.mCurTransform.localPosition.y);
		}
	}

	private UnityEngine.Vector3 GetPointPosition (UnityEngine.Vector3 pointPos)
	{
		return this.mCa.WorldToScreenPoint (pointPos);
	}

	/// <summary>
	/// Must run before scrolling reaches UpdateShow. It supplies the UIRoot used for pixel scaling
	/// and the first camera under that root for screen-space conversion. The final call lays the
	/// items out once for the current scroll position.
	/// </summary>
	public void OnEnterUI (GameObject go)
	{
		this.root = NGUITools.FindInParents<UIRoot> (go);
		this.sv.panel.onClipMove = new UIPanel.OnClippingMoved (this.UpdateShow);
		this.root = NGUITools.FindInParents<UIRoot> (go);
		List<UnityEngine.Camera> list = NGUITools.FindInChildren<UnityEngine.Camera> (this.root.gameObject);
		if (list != null)
		{
			this.mCa = list [0];
		}
		this.UpdateShow (null);
	}

	/// <summary>
	/// The drag-end callback only stores a matched index in the captured pos for later. The target
	/// set below runs at once, while pos is still 0, so with posAngel filled it targets z = -100.
	/// </summary>
	public void SetCirclePos ()
	{
		int pos = 0;
		if (this.dragPanel != null)
		{
			this.dragPanel.dragEndBack = delegate (UnityEngine.Vector3 s)
			{
				int endAngle = Mathf.RoundToInt (s.z);
				Dictionary<int, int>.Enumerator enumerator = this.posAngel.GetEnumerator ();
				while (enumerator.MoveNext ())
				{
					KeyValuePair<int, int> exists = enumerator.Current;
					if (exists.Value == endAngle)
					{
						pos = enumerator.Current.Key;
					}
				}
			};
			if (this.posAngel.ContainsKey (pos))
			{
				this.dragPanel.SetTarget (new UnityEngine.Vector3 (0f, 0f, (float)(-(float)this.posAngel [pos])));
			}
		}
	}

	/// <summary>
	/// Turns off the drag panel's circlRota, makes the first five items clickable and installs a
	/// drag-end snap. It indexes itemList[0] to itemList[4], so the grid needs at least five
	/// children.
	/// </summary>
	private void RefreshStaticInfo ()
	{
		if (this.dragPanel != null && this.dragPanel.circlRota != null)
		{
			this.dragPanel.circlRota.enabled = false;
		}
		for (int i = 0; i < 5; i++)
		{
			// The loop variable is copied so each click closure keeps its own index. The for
			// variable is shared across iterations, and without the copy every handler would read
			// 5.
			int index = i;
			UIEventListener.Get (this.itemList [i].gameObject).onClick = delegate (GameObject s)
			{
				// Clicks are ignored while the drag panel is not Free, and nothing moves when
				// there is no drag panel.
				if (!(this.dragPanel != null) || this.dragPanel.panelState == VerticleDragPanel.PanelState.Free)
				{
					if (this.dragPanel != null && this.posAngel.ContainsKey (index))
					{
						this.dragPanel.MoveToTarget (new UnityEngine.Vector3 (0f, 0f, (float)this.posAngel [index]), 0.2f, null);
					}
				}
			};
		}
		int pos = 0;
		if (this.dragPanel != null)
		{
			// On drag end, the z rotation is rounded and matched against the posAngel values, then
			// the panel snaps to the negated angle. Example: z 49.6 rounds to 50, which is key 2,
			// so the target is z -50. With no match, pos keeps its last value, which starts at 0.
			this.dragPanel.dragEndBack = delegate (UnityEngine.Vector3 s)
			{
				int endAngle = Mathf.RoundToInt (s.z);
				Dictionary<int, int>.Enumerator enumerator = this.posAngel.GetEnumerator ();
				while (enumerator.MoveNext ())
				{
					KeyValuePair<int, int> exists = enumerator.Current;
					if (exists.Value == endAngle)
					{
						pos = enumerator.Current.Key;
					}
				}
				if (this.dragPanel != null && this.posAngel.ContainsKey (pos))
				{
					this.dragPanel.SetTarget (new UnityEngine.Vector3 (0f, 0f, (float)(-(float)this.posAngel [pos])));
				}
			};
		}
	}

	private void ResgBtnListen ()
	{
		// Buying is blocked with a hint on cross-server maps. Otherwise the direct-purchase
		// request is built from zhiGouItemVO and passes Value times ten, so Value 30 sends 300.
		// zhiGouItemVO is only set when SetInfo found exactly one type-2 entry.
		this.btn_buy_yueka.MouseLeftButtonUp = delegate (GameObject e)
		{
			if (Global.isKuaFuMap (-1, true))
			{
				Super.HintMainText (Localization.Get ("STR_CHUYUSHENYUANSHIJIE2626"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
			}
			else
			{
				MUDebug.Log (new string[]
				{
					"SEND YUEKA BUY"
				});
				GameInstance.Game.SendZhiGouStateRequest (this.zhiGouItemVO.ProductID, this.zhiGouItemVO.Value * 10, this.zhiGouItemVO.StraightBuyID);
			}
		};
		// Claiming the daily award goes through the same cross-server check before
		// SpriteGetMonthCardAwardCard is sent.
		this.btn_lingqu_yueka.MouseLeftButtonUp = delegate (GameObject e)
		{
			if (Global.isKuaFuMap (-1, true))
			{
				Super.HintMainText (Localization.Get ("STR_CHUYUSHENYUANSHIJIE2626"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
			}
			else
			{
				MUDebug.Log (new string[]
				{
					"SEND YUEKA GET"
				});
				GameInstance.Game.SpriteGetMonthCardAwardCard ();
			}
		};
		// Tile mapping: bg0 JinBiFuBen, bg1 JinYanFuBen, bg2 DailyTask, bg3 JinJiChang, bg4
		// GeRenFuBen, bg5 ShengYuanJingJiChang, bg6 CaiJiTask.
		UIEventListener.Get (this.m_BtnA).onClick = new UIEventListener.VoidDelegate (this.JinBiFuBen);
		UIEventListener.Get (this.m_BtnB).onClick = new UIEventListener.VoidDelegate (this.JinYanFuBen);
		UIEventListener.Get (this.m_BtnD).onClick = new UIEventListener.VoidDelegate (this.JinJiChang);
		UIEventListener.Get (this.m_BtnC).onClick = new UIEventListener.VoidDelegate (this.DailyTask);
		UIEventListener.Get (this.m_BtnE).onClick = new UIEventListener.VoidDelegate (this.GeRenFuBen);
		UIEventListener.Get (this.m_BtnF).onClick = new UIEventListener.VoidDelegate (this.ShengYuanJingJiChang);
		UIEventListener.Get (this.m_BtnG).onClick = new UIEventListener.VoidDelegate (this.CaiJiTask);
	}

	/// <summary>
	/// Checks the JingYanFuben feature and forbid flag 3021, then opens the RiChangFuBen window on
	/// page 1. An already open instance jumps to the page directly; otherwise the page goes to the
	/// static SetIndex. A forbidden function gives no hint here, unlike GeRenFuBen.
	/// </summary>
	private void JinBiFuBen (GameObject go)
	{
		if (!GongnengYugaoMgr.IsGongNengOpened (GongNengIDs.JingYanFuben, false, false))
		{
			Super.HintMainText (Localization.Get ("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
		}
		else if (!Global.IsForbidFun (3021, false))
		{
			TMUITool.UI (E_UIWindows_Type.E_UIWindows_RiChangFuBenUI, true, true, this.UIWinowsType (), 0, true, true, null);
			RiChangFuBenBaseUILogic riChangFuBenBaseUILogic = GameUIFrameLogic.GetInstance ().GetUIInstanceByType (E_UIWindows_Type.E_UIWindows_RiChangFuBenUI) as RiChangFuBenBaseUILogic;
			if (riChangFuBenBaseUILogic != null && riChangFuBenBaseUILogic.isOpen ())
			{
				riChangFuBenBaseUILogic.JumpTo (1);
			}
			else
			{
				RiChangFuBenBaseUILogic.SetIndex (1);
			}
		}
	}

	/// <summary>
	/// Same flow as JinBiFuBen, but gated on the RiChangFuBen feature and forbid flag 3020, with
	/// page 2 as the target.
	/// </summary>
	private void JinYanFuBen (GameObject go)
	{
		if (!GongnengYugaoMgr.IsGongNengOpened (GongNengIDs.RiChangFuBen, false, false))
		{
			Super.HintMainText (Localization.Get ("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
		}
		else if (!Global.IsForbidFun (3020, false))
		{
			TMUITool.UI (E_UIWindows_Type.E_UIWindows_RiChangFuBenUI, true, true, this.UIWinowsType (), 0, true, true, null);
			RiChangFuBenBaseUILogic riChangFuBenBaseUILogic = GameUIFrameLogic.GetInstance ().GetUIInstanceByType (E_UIWindows_Type.E_UIWindows_RiChangFuBenUI) as RiChangFuBenBaseUILogic;
			if (riChangFuBenBaseUILogic != null && riChangFuBenBaseUILogic.isOpen ())
			{
				riChangFuBenBaseUILogic.JumpTo (2);
			}
			else
			{
				RiChangFuBenBaseUILogic.SetIndex (2);
			}
		}
	}

	private void DailyTask (GameObject go)
	{
		if (!GongnengYugaoMgr.IsGongNengOpened (GongNengIDs.RiChangRenWu, false, false))
		{
			Super.HintMainText (Localization.Get ("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
		}
		else if (!Global.IsForbidFun (35, false))
		{
			// The task window opens with the ZunGuiFuLi_1 argument only when FindPaoHuanTask(8)
			// succeeds; otherwise a hint is shown.
			if (TaskManager.FindPaoHuanTask (8))
			{
				TMUITool.UI (E_UIWindows_Type.E_UIWindows_TaskUI, true, true, this.UIWinowsType (), 0, true, true, "ZunGuiFuLi_1");
			}
			else
			{
				Super.HintMainText (Localization.Get ("STR_DANGQIANMEIYOUJIEQU384"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
			}
		}
	}

	private void JinJiChang (GameObject go)
	{
		if (!GongnengYugaoMgr.IsGongNengOpened (GongNengIDs.JingJiChang, false, false))
		{
			Super.HintMainText (Localization.Get ("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
		}
		else if (!Global.IsForbidFun (11, false))
		{
			TMUITool.UI (E_UIWindows_Type.E_UIWindow_JingJiChang, true, true, this.UIWinowsType (), 0, true, true, null);
		}
	}

	/// <summary>
	/// Unlike the daily-dungeon tiles, a forbidden function here shows the not-open hint.
	/// </summary>
	private void GeRenFuBen (GameObject go)
	{
		if (!GongnengYugaoMgr.IsGongNengOpened (GongNengIDs.ShiWangDian, false, false))
		{
			Super.HintMainText (Localization.Get ("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
		}
		else if (Global.IsForbidFun (6, false))
		{
			Super.HintMainText (Localization.Get ("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
		}
		else
		{
			TMUITool.UI (E_UIWindows_Type.E_UIWindows_BaseFuBenUIlogic, true, true, this.UIWinowsType (), 0, true, true, null);
		}
	}

	/// <summary>
	/// No path here opens a window. Every outcome is a hint, and when the feature is allowed the
	/// hint is STR_GAIHUODONGCHUYUSHEN358.
	/// </summary>
	private void ShengYuanJingJiChang (GameObject go)
	{
		if (!GongnengYugaoMgr.IsGongNengOpened (GongNengIDs.KuafuJingji, false, false))
		{
			Super.HintMainText (Localization.Get ("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
		}
		else if (Global.IsForbidFun (376, false))
		{
			Super.HintMainText (Localization.Get ("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
		}
		else
		{
			Super.HintMainText (Localization.Get ("STR_GAIHUODONGCHUYUSHEN358"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
		}
	}

	/// <summary>
	/// The task window opens with ZunGuiFuLi_2 once the WuZiCaiJi feature is open and flag 112 is
	/// not forbidden.
	/// </summary>
	private void CaiJiTask (GameObject go)
	{
		if (!GongnengYugaoMgr.IsGongNengOpened (GongNengIDs.WuZiCaiJi, false, false))
		{
			Super.HintMainText (Localization.Get ("STR_HUODONGWEIKAIQI6786"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
		}
		else if (Global.IsForbidFun (112, false))
		{
			Super.HintMainText (Localization.Get ("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
		}
		else
		{
			TMUITool.UI (E_UIWindows_Type.E_UIWindows_TaskUI, true, true, this.UIWinowsType (), 0, true, true, "ZunGuiFuLi_2");
		}
	}

	/// <summary>
	/// On success, shows the purchase hint. If no card is active yet (parameter 28 not positive),
	/// it stores zhigouID under MonthCardBuyID plus the role ID, so SetButtonState shows the buying
	/// text and disables buying. That lasts until parameter 28 turns positive and SetButtonState
	/// deletes the key. A failed payment is only logged.
	/// </summary>
	public void PaySuccessCallBack (bool success, int zhigouID, string jsonMsg)
	{
		MUDebug.Log (new string[]
		{
			"SEND YUEKA SUCCESS" + success + ":" + zhigouID
		});
		if (success)
		{
			Super.HintMainText (Localization.Get ("STR_GOUMAICHENGGONG4755"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
			int num = Global.Data.roleData.RoleCommonUseIntPamams.ContainsKey (28) && Global.Data.roleData.RoleCommonUseIntPamams [28] > 0 ? Global.Data.roleData.RoleCommonUseIntPamams [28] : 0;
			if (num > 0)
			{
				return;
			}
			PlayerPrefs.SetInt ("MonthCardBuyID" + Global.Data.RoleID, zhigouID);
			PlayerPrefs.Save ();
			this.SetButtonState ();
		}
	}

	/// <summary>
	/// Role parameter 28 packs the card state: the last decimal digit is the claimed flag and the
	/// rest is the remaining days. A missing or non-positive value means no card. Example: 253
	/// gives flag 3 and 25 days. The MonthCardVO row keyed by remaining days (1 without a card)
	/// supplies the bound-diamond award.
	/// </summary>
	private void SetInfo ()
	{
		int yueKaParam = Global.Data.roleData.RoleCommonUseIntPamams.ContainsKey (28) && Global.Data.roleData.RoleCommonUseIntPamams [28] > 0 ? Global.Data.roleData.RoleCommonUseIntPamams [28] : 0;
		int claimedDigit = yueKaParam % 10;
		int remainingDays = yueKaParam / 10;
		int yueKaPrice = 0;
		int bindZuanShiAward = 0;
		int jinZuanAward = 0;
		MonthCardVO data = ConfigVO<MonthCardVO>.Instance.GetData ((remainingDays > 0) ? remainingDays : 1);
		if (data != null)
		{
			bindZuanShiAward = data.BandZuanShiAward;
		}
		// The price and jinZuanAward are read only when exactly one type-2 entry exists. Otherwise
		// both labels show 0 and zhiGouItemVO keeps its previous value.
		DictionaryView<int, ZhiGouItemVO> zhiGouVOByType = ZhiGouVO.GetZhiGouVOByType (2);
		if (zhiGouVOByType != null && zhiGouVOByType.Count == 1)
		{
			using (DictionaryView<int, ZhiGouItemVO>.Enumerator enumerator = zhiGouVOByType.GetEnumerator ())
			{
				while (enumerator.MoveNext ())
				{
					KeyValuePair<int, ZhiGouItemVO> current = enumerator.Current;
					this.zhiGouItemVO = current.Value;
					if (this.zhiGouItemVO != null)
					{
						yueKaPrice = this.zhiGouItemVO.Value;
						if (this.zhiGouItemVO.Goods != null && this.zhiGouItemVO.Goods.Contains (","))
						{
							// jinZuanAward is the second comma-separated field of Goods; a
							// non-numeric field leaves it at 0.
							string[] goodsFields = this.zhiGouItemVO.Goods.Split (new char[]
							{
								','
							});
							int.TryParse (goodsFields [1], out jinZuanAward);
						}
					}
				}
			}
		}
		this.getzuanshi_yueka.text = bindZuanShiAward.ToString ();
		this.getjinzuan_yueka.text = jinZuanAward.ToString ();
		this.m_btnYueKaLab.text = string.Format (Global.GetLang (Context.IsTaiWan ? "NT$ {0}" : "￥ {0}"), yueKaPrice);
		// With no active card, the label shows 30 days.
		this.times_yueka.text = string.Format (Localization.Get ("STR_TIANYOUXIAO6054"), (remainingDays > 0) ? remainingDays : 30);
	}

	public void Requst ()
	{
		this.SetButtonState ();
	}

	/// <summary>
	/// Re-runs SetButtonState through Requst whenever this is enabled.
	/// </summary>
	private void OnEnable ()
	{
		this.Requst ();
	}

	/// <summary>
	/// Picks one of three layouts from parameter 28 and the pending key. An active, unclaimed card
	/// shows the get button. An active card whose last digit is above 0 hides both buttons and
	/// shows the claimed marker. With no card, the buy button is shown, but it is disabled with the
	/// buying text while a pending key exists. 45 is the price shown when zhiGouItemVO is null.
	/// </summary>
	public void SetButtonState ()
	{
		int num = Global.Data.roleData.RoleCommonUseIntPamams.ContainsKey (28) && Global.Data.roleData.RoleCommonUseIntPamams [28] > 0 ? Global.Data.roleData.RoleCommonUseIntPamams [28] : 0;
		int num2 = num % 10;
		int num3 = num / 10;
		this.times_yueka.text = string.Format (Localization.Get ("STR_TIANYOUXIAO6054"), (num3 > 0) ? num3 : 30);
		// PlayerPrefs.GetInt returns 0 for a missing key, so 0 means no pending purchase.
		int @int = PlayerPrefs.GetInt ("MonthCardBuyID" + Global.Data.RoleID);
		if (num > 0)
		{
			// Once the card is active, the pending-purchase key has served its purpose and is
			// removed.
			if (@int > 0)
			{
				PlayerPrefs.DeleteKey ("MonthCardBuyID" + Global.Data.RoleID);
				PlayerPrefs.Save ();
			}
			this.m_btnYueKaLab.text = string.Format (Global.GetLang ("￥ {0}"), (this.zhiGouItemVO != null) ? this.zhiGouItemVO.Value : 45);
			this.btn_buy_yueka.gameObject.SetActive (false);
			this.btn_lingqu_yueka.gameObject.SetActive (true);
			this.received_yueka.SetActive (true);
			this.m_yilingquYueKa.SetActive (false);
			if (num2 > 0)
			{
				this.btn_buy_yueka.gameObject.SetActive (false);
				this.btn_lingqu_yueka.gameObject.SetActive (false);
				this.received_yueka.SetActive (true);
				this.m_yilingquYueKa.SetActive (true);
			}
		}
		else
		{
			this.btn_buy_yueka.isEnabled = (@int <= 0);
			this.m_btnYueKaLab.text = ((@int > 0) ? Localization.Get ("STR_GOUMAIZHONG529") : string.Format (Global.GetLang (Context.IsTaiWan ? "NT$ {0}" : "￥ {0}"), (this.zhiGouItemVO != null) ? this.zhiGouItemVO.Value : 45));
			this.btn_buy_yueka.gameObject.SetActive (true);
			this.btn_lingqu_yueka.gameObject.SetActive (false);
			this.received_yueka.SetActive (true);
			this.buy_yueka_jinzuan.SetActive (true);
			this.m_yilingquYueKa.SetActive (false);
		}
	}
}
