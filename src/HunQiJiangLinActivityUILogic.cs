/*
 * Drives a full-screen activity window that shows a reward model, the activity period, recharge
 * progress and how many rewards can be claimed. SetParam must store the activity tab item before
 * Open, because OnUILoadFinish reads it once the layout has loaded and InitializeComponent has
 * bound the widgets. OnUILoadFinish fills the images and dates, parses the comma-separated Param
 * into the award key, the amount per claim and the model, then asks the server for the activity's
 * data. The reply comes back through the registered observer, is filtered by activity id and goes
 * to RefreshItem, which fills the labels, buttons and tip. The static HasGetAward works out the
 * same tip state without the window.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using AldaRix;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework;
using Server.Data;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.AssetManagement;

/// <summary>
/// 魂器降临UILogic
/// </summary>
public class HunQiJiangLinActivityUILogic : SelroRel
{
	protected const String n_BtnGet = "BtnGet";
	protected const String n_BtnGo = "BtnGo";

	protected const String n_activityTimeLabelDes = "activityTimeLabelDes";
	protected const String n_ChongZhiCount = "ChongZhiCount";
	protected const String n_CanGetCount = "CanGetCount";

	protected const String n_ModalShow = "ModalShow";
	protected const String n_beijing = "beijing";
	protected const String n_banner = "banner";
	protected const String n_GoodIcon = "GoodIcon";


	protected TMButton m_BtnGet;
	protected TMButton m_BtnGo;
	private Modal3DShow m_Role3DModal;

	protected UILabel m_activityTimeLabelDes;
	protected GameObject m_GoodIcon;
	protected GameObject m_beijing;
	protected GameObject m_banner;
	protected UILabel m_ChongZhiCount;
	protected UILabel m_CanGetCount;

	MActivityTabItem m_activityTabVO;

	public ShowNetImage m_beijingShowNetImage;
	public ShowNetImage m_bannerShowNetImage;

	int GoodAwardKey;//需要展示的奖励皮肤ID
	int AwardNeedCount;//阶梯累计充值数
	/// <summary>
	/// Default local position and scale of the loaded model object, replaced when Param has six or
	/// more fields.
	/// </summary>
	float modalX = -50f;
	float modalY = 60f;
	float modalS = 1.25f;

	public HunQiJiangLinActivityUILogic()
	{
	}

	/// <summary>
	/// The activity's data reach the window while it is open.
	/// </summary>
	protected override void RegisterSocketEvent()
	{
		base.RegisterSocketEvent();
		// Replies to this command arrive as bytes and are turned into MsgMActivityRsp before the
		// id check.
		RegisterObserver((int)TCPGameServerCmds.CMD_SPR_ACTIVITY_GET_INFO, e => RefreshOwnItem(DataHelperEx.BytesToObject<MsgMActivityRsp>(e.bytesData, 0, e.bytesData.Length)));
	}

	// Another activity's data (another window asked it) is not this window's.
	private void RefreshOwnItem(MsgMActivityRsp mActivityData)
	{
		// m_activityTabVO stays null until SetParam gets an MActivityTabItem, so replies that come
		// before that are dropped.
		if (mActivityData != null && m_activityTabVO != null && mActivityData.m_activity != null && mActivityData.m_activity.m_Id == m_activityTabVO.ActID)
		{
			RefreshItem(mActivityData);
		}
	}

	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_HunQiJiangLinUI;
	}

	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
	}

	public override void SetParam(System.Object param)
	{
		// A param of any other type is ignored and the earlier tab item is kept.
		if (param != null && param is MActivityTabItem)
		{
			MActivityTabItem activityTabData = param as MActivityTabItem;
			if (activityTabData != null)
			{
				m_activityTabVO = activityTabData;
			}
		}
	}

	public override void Open()
	{
		// An already open window is closed first so that the layout load and OnUILoadFinish run
		// again.
		if(isOpen())
			Close();
		base.Open();

		LoadUIByPath(UIConst.UI_HunQiJiangLinUI_PATH);
		OpenForm();
	}

	private void LoadModel(int GoodsID)//角色和皮肤ICON都读这一个方法 所以只传物品id GoodsID
	{
		GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(GoodsID);
		if (vo == null) { return; }

		// The callback is set before loading starts so it is in place when the model arrives. It
		// turns the model 180 degrees about Y at (modalX, modalY) and moves the collider centre to
		// y 108. It then places the container using the OutFitVO values, or the defaults below
		// when a vector is zero or a scale is not positive.
		m_Role3DModal.LoadCompleteCallBack = delegate(System.Object e, DPSelectedItemEventArgs s)
		{
			GameObject modelObj = e as GameObject;
			if (null != modelObj)
			{
				modelObj.transform.localPosition = new Vector3(modalX, modalY, 0f);
				modelObj.transform.localRotation = Quaternion.Euler(0f,-180f,0f);

				Vector3 center = m_Role3DModal.GetComponent<BoxCollider>().center;

				center.y = 108f;

				m_Role3DModal.GetComponent<BoxCollider>().center = center;
			}
			Vector3 modalPos = new Vector3(-190f, -79.09f, -875f);
			float modalScale = modalS;

			OutFitVO outFitVO = OutFitVO.GetOutFitVOByGoodID(GoodsID);

			if (outFitVO != null)
			{
				if(outFitVO.vtUIPos != Vector3.zero)
				{
					modalPos = outFitVO.vtUIPos;
				}
				if(outFitVO.ShowScale > 0)
				{
					modalScale = outFitVO.ShowScale;
				}
			}
			m_Role3DModal.transform.localPosition = modalPos;
			m_Role3DModal.transform.localScale =  new Vector3(modalScale,modalScale,modalScale);
		};

		string bundleID = MuAssetManager.GetBundleID("UIModel", vo.ResName);
		// LoadModelComplete is passed as the completion handler and runs in addition to the
		// callback above.
		UIHelper.LoadModelResource1(m_Role3DModal, bundleID, 330f, vo.ResName, new OnLoadUIModelComplete(this.LoadModelComplete), false, false, false);
	}
	//modify:因为whiledCamp加载UIModel时用的是和UISceneCamera无关的camera 所以渲染是有问题的 所以在Load完模型后再手动刷新
	public void LoadModelComplete(UIModelLoaderData data, GameObject model){
		// The clip named anim is played on loop only if it exists, but the effect facing is
		// updated for any model with an Animation in its children.
		if (null != model && null != model.GetComponentInChildren<Animation>())
		{
			if (null != model.GetComponentInChildren<Animation>().GetClip("anim"))
			{
				model.GetComponentInChildren<Animation>().Play("anim");
				// 设置动画状态
				model.GetComponentInChildren<Animation>().wrapMode = WrapMode.Loop;
			}
			// 特效朝向摄像头
			UIHelper.UpdateFxLookAtCamera(model, UISceneManager.Instance.UISceneCamera.transform, true);
		}
	}

	protected override void InitializeComponent (bool bSuccess)
	{
		m_BtnGet   		 = this.GetTMButton(n_BtnGet);
		m_BtnGo 		 = this.GetTMButton(n_BtnGo);
		m_activityTimeLabelDes = this.GetLabel(n_activityTimeLabelDes);
		m_ChongZhiCount  = this.GetLabel(n_ChongZhiCount);
		m_CanGetCount    = this.GetLabel(n_CanGetCount);
		m_beijing   = this.GetGameObject(n_beijing);
		m_banner   = this.GetGameObject(n_banner);
		m_GoodIcon = this.GetGameObject(n_GoodIcon);
		// These lookups expect the named objects and their components to exist in the loaded
		// layout.
		m_Role3DModal = GetGameObject(n_ModalShow).GetComponent<Modal3DShow>();
		m_beijingShowNetImage = GetGameObject(n_beijing).GetComponent<ShowNetImage>();
		m_bannerShowNetImage = GetGameObject(n_banner).GetComponent<ShowNetImage>();

		//控件回调初始化
		m_BtnGet.MouseLeftButtonUp = OnBtnGetClick;
		m_BtnGo.MouseLeftButtonUp = OnBtnGoClick;

		// The base call comes after the handlers are bound.
		base.InitializeComponent(bSuccess);
	}

	private void OnBtnGetClick(GameObject go)
	{
		List<Int32> list = new List<Int32>();
		list.Add(1);
		// The claim request always sends the list {1} together with this activity's id.
		GameInstance.Game.CMD_SPR_ACTIVITY_AWARDS(m_activityTabVO.ActID,list);
	}

	private void OnBtnGoClick(GameObject go)
	{
		// When nothing can be claimed, the second button opens the E_UIWindows_ChongZhi window.
		TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChongZhi, true, true, true, true, null);
	}

	protected override void OnUILoadFinish (bool bSuccess)
	{
		if (m_activityTabVO != null)
		{
			//1加载背景banner图
			StringBuilder sb = new StringBuilder();
			// The same builder is reused for the background URL, the banner URL and the date text,
			// and it is cleared after each one.
			sb.AppendFormat(UIConst.PATH_FULI, m_activityTabVO.Background);
			m_beijingShowNetImage.URL = sb.ToString();
			sb.Remove(0, sb.Length);
			sb.AppendFormat(UIConst.PATH_FULI, m_activityTabVO.Image);
			m_bannerShowNetImage.URL = sb.ToString();
			sb.Remove(0, sb.Length);

			//2设置活动时间
			DateTime fromDate = m_activityTabVO.FromDate;
			DateTime toDate = m_activityTabVO.ToDate;
			// Both dates use the year.month.day format and are joined with a hyphen after the
			// localized prefix.
			sb.Append(fromDate.ToString("yyyy.MM.dd"));
			sb.Append("-");
			sb.Append(toDate.ToString("yyyy.MM.dd"));
			m_activityTimeLabelDes.text = Localization.Get("STR_HUODONGSHIJIAN5260") + sb.ToString();
			sb.Remove(0, sb.Length);

			//3活动参数设置皮肤和物品
			if (!String.IsNullOrEmpty(m_activityTabVO.Param))
			{
				// Param fields: [0] award key, [1] amount per claim, [2] goods id for the model,
				// [3]-[5] optional x, y and scale. With fewer than three fields nothing is set and
				// AwardNeedCount stays 0. int.Parse and float.Parse throw on text that is not a
				// number.
				string[] split = m_activityTabVO.Param.Split(new char[]{','});
				if (split.Length >= 3) 
				{
					if(split.Length >= 6)
					{	
						modalX = float.Parse(split[3]);
						modalY = float.Parse(split[4]);
						modalS = float.Parse(split[5]);
					}
					GoodAwardKey = int.Parse(split[0]);//等同于SkinId
					AwardNeedCount = int.Parse(split[1]);
					LoadModel(int.Parse(split[2]));
				}
			}
			// The data request is sent whether or not Param could be parsed.
			RequestActivityData(m_activityTabVO);
		}
	}

	public void RefreshItem(MsgMActivityRsp mActivityData)
	{
		if (mActivityData == null)
			return;
		if (mActivityData.m_awardsGoods != null)
		{
			// Only the first goods under GoodAwardKey is shown, and a new icon is created under
			// m_GoodIcon on every refresh.
			if (mActivityData.m_awardsGoods.ContainsKey(GoodAwardKey) && mActivityData.m_awardsGoods[GoodAwardKey].Count > 0)
			{
				GoodsData goodata = mActivityData.m_awardsGoods[GoodAwardKey][0];
				GoodsIcon goodsIcon = this.GetGoodsIcon(goodata);
				goodsIcon.SetPartent(m_GoodIcon.transform);
				goodsIcon.OnMouseButtonUp = delegate(GameObject e)
				{
					TMTools.ShowTip(goodsIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, goodsIcon.goodsData, true, null, true,true);
				};
			}
		}
		// Progress is the remainder toward the next claim, for example value 2500 with
		// AwardNeedCount 1000 shows 500 of 1000. When AwardNeedCount is 0 the raw value is shown.
		m_ChongZhiCount.text = string.Format(Localization.Get("STR_CHONGZHIJINE293"),AwardNeedCount > 0 ? mActivityData.m_roleActivity.m_value%AwardNeedCount : mActivityData.m_roleActivity.m_value,AwardNeedCount);
		int canGetCount = 0;
		if (mActivityData.m_roleActivity.m_value > 0 && AwardNeedCount > 0)
		{
			// For example 2500 / 1000 gives 2 claims earned, and m_custom "1" (already claimed)
			// leaves 1.
			canGetCount = mActivityData.m_roleActivity.m_value / AwardNeedCount;

			if (!String.IsNullOrEmpty(mActivityData.m_roleActivity.m_custom))
			{
				canGetCount -= int.Parse(mActivityData.m_roleActivity.m_custom);
			}
		}
		showBtnState(canGetCount);
		m_CanGetCount.text = string.Format(Localization.Get("STR_KELINGQUCISHU291"), canGetCount);
	}

	private void showBtnState(int count)
	{
		// For a count of zero or more, exactly one button is visible; a negative count hides both.
		m_BtnGet.gameObject.SetActive(count > 0);
		m_BtnGo.gameObject.SetActive(count == 0);
		ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.HunQiJiangLinActivity, count > 0);
	}

	public static void RequestActivityData(MActivityTabItem activityTabVO)
	{
		if (activityTabVO == null)
			return;
		// It is static so other code can request the data without this window.
		GameInstance.Game.CMD_SPR_ACTIVITY_GET_INFO(activityTabVO.ActID);
	}

	public static void HasGetAward(MsgMActivityRsp mActivityData)
	{
		// It repeats RefreshItem's count from the tab item with UI id 801 so the tip matches while
		// the window is closed. When Param has fewer than three fields, the large default divisor
		// is used.
		MActivityTabItem activityTabVO = ActivityTabData.GetDataByUIID(801);
		if (activityTabVO != null)
		{
			int AwardNeedCount = 10000000;
			string[] split = activityTabVO.Param.Split(new char[]{','});
			if (split.Length >= 3) 
			{	
				AwardNeedCount = int.Parse(split[1]);
			}
			int canGetCount = 0;
			if (mActivityData.m_roleActivity.m_value > 0)
			{
				canGetCount = mActivityData.m_roleActivity.m_value / AwardNeedCount;
				
				if (!String.IsNullOrEmpty(mActivityData.m_roleActivity.m_custom))
				{
					canGetCount -= int.Parse(mActivityData.m_roleActivity.m_custom);
				}
			}

			ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.HunQiJiangLinActivity, canGetCount > 0);
		}else{
			// With no tab item found, the tip is turned off.
			ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.HunQiJiangLinActivity, false);
		}
	}
}
