/*
 * Shows the result window for a newly obtained pet, with a 3D model, name, star row and quality
 * badge, and lets the player capture the window as an image to share over QQ or WeChat. Callers go
 * through OpenUI, which either fills and opens the window or, if it is already open, appends the
 * pet to the petData queue. Each press of Confirm shows the next queued pet, and after the last
 * one it plays the close tween. The pet model loads asynchronously and stays hidden until
 * canShowModal is set, by a short coroutine or by a fallback deadline checked in Update.
 */
using Server.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using RalroTia;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using UnityEngine;

public class PetHeChengSuccessUI : SelroRel
{
	/// <summary>
	/// All five quality constants hold the same sprite name; the star loop in RefreshStaticUI
	/// writes that same literal directly.
	/// </summary>
	private const string WHITE = "JingLing_StarBig01";

	private const string GREEN = "JingLing_StarBig01";

	private const string BLUE = "JingLing_StarBig01";

	private const string PURPLE = "JingLing_StarBig01";

	private const string ORANGE = "JingLing_StarBig01";

	/// <summary>
	/// Names of child objects in the loaded UI prefab; GetComponent looks them up using string
	/// literals with the same text.
	/// </summary>
	protected const string n_NewShareElement = "NewShareElement";

	private const string ConfirmBtn = "ConfirmBtn";

	private const string PetName = "PetName";

	private const string Role3DModal = "Role3DModal";

	private const string Stars = "Stars";

	private const string hasPetLab = "hasPetLab";

	private const string ShareBtn = "ShareBtn";

	private const string ShareWechatBtn = "ShareWechatBtn";

	private const string ShareFrendBtn = "ShareFrendBtn";

	private const string ShareText = "ShareText";

	private const string ShareText1 = "ShareText1";

	private const string SharePanel = "SharePanel";

	private const string CloseBtn = "CloseBtn";

	private const string LogoImg = "LogoImg";

	private const string Logo = "Logo";

	private const string Parent = "Parent";

	private const string EffectPanel = "EffectPanel";

	private const string BtnShareQQ = "BtnShareQQ";

	private const string BtnShareZone = "BtnShareZone";

	private const string quality = "quality";

	private const string titleSprite = "titleSprite";

	private const string Nameback = "Nameback";

	private const string SharePic = "SharePic";

	public Action OnClosed;

	public GameObject uiBody;

	private GameObject m_Parent;

	private GameObject m_EffectPanel;

	private TMButton m_CloseBtn;

	private GameObject m_Logo;

	private GameObject m_SharePanel;

	private TMButton m_ConfirmBtn;

	private UILabel m_PetName;

	private Modal3DShow m_Role3DModal;

	private GameObject m_Stars;

	private UILabel m_hasPetLab;

	private TMButton m_ShareBtn;

	private TMButton m_ShareWechatBtn;

	private TMButton m_ShareFrendBtn;

	private ShowNetImage m_ShareText;

	private ShowNetImage m_ShareText1;

	private ShowNetImage m_SharePic;

	private float time;

	private string imgName = "share.png";

	private TMButton m_BtnShareQQ;

	private TMButton m_BtnShareZone;

	private UISprite m_quality;

	private GameObject m_titleSprite;

	private GameObject m_Nameback;

	private GameObject m_LogoImg;

	protected GameObject m_NewShareElement;

	/// <summary>
	/// Config row for the shown pet, looked up in RefreshStaticUI; Reset nulls it, which makes a
	/// late model-load callback return early.
	/// </summary>
	public GoodVO petInfo;

	/// <summary>
	/// Added to the first loaded model only, then re-initialised with each later model in
	/// OnShouHuChongLoadCompleted.
	/// </summary>
	private PetAnimController shouHuChongController;

	/// <summary>
	/// When true, RefreshStaticUI shows hasPetLab with a count; Reset clears it before the next
	/// queued pet is shown.
	/// </summary>
	public bool isFenJie;

	/// <summary>
	/// Captured screenshot bytes from the share flow; the WeChat buttons send nothing while this is
	/// null.
	/// </summary>
	private byte[] dataText;

	public GoodsData data;

	/// <summary>
	/// Pets waiting to be shown after the current one; filled by AddPetData and taken from the
	/// front by OnClickConfirm.
	/// </summary>
	public List<GoodsData> petData;

	/// <summary>
	/// Fallback time at which the model is revealed; any value of zero or less means no deadline is
	/// pending.
	/// </summary>
	private float destTime = -1f;

	/// <summary>
	/// Decides whether a loaded model is shown. It is false from load until the delay or the
	/// deadline passes.
	/// </summary>
	private bool canShowModal = false;

	/// <summary>
	/// True while a pet model is loading; OnClickConfirm ignores clicks during that time so a
	/// second load cannot start.
	/// </summary>
	private bool IsInstante = false;

	private GameObject petObj;

	private static EventHandler hdn;

	/// <summary>
	/// Only pets of quality 4 or higher can be shared; with no data the share button stays hidden.
	/// </summary>
	private bool CanShare
	{
		get
		{
			return this.data != null && this.data.Quality >= 4;
		}
	}

	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindow_JingLin_HeCheng;
	}

	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
	}

	/// <summary>
	/// Opening while already open first closes the window, which resets its state and fires
	/// OnClosed. The window then refuses to open during guided help, or while the GFyingImage
	/// window is open and not hidden, closing itself instead. Otherwise it registers with
	/// SelroRelManager, loads the prefab and plays a sound.
	/// </summary>
	public override void Open()
	{
		if (this.isOpen())
		{
			this.Close();
		}
		if (UserHelpManager.Instance.IsInGuideHelp())
		{
			this.Close();
			return;
		}
		GFyingImageExUILogic gfyingImageExUILogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GFyingImage) as GFyingImageExUILogic;
		if (gfyingImageExUILogic != null && gfyingImageExUILogic.isOpen() && !gfyingImageExUILogic.isHide)
		{
			this.Close();
			return;
		}
		base.Open();
		SelroRelManager.GetInstance().AddUI(this);
		this.m_bIsOpen = true;
		this.LoadStaticInfo();
		base.LoadUIByPath(UIConst.UI_JINGLING_HECHENGSUCCESS_PATH);
		this.OpenForm();
		RalroTiaManager.Instance.PlaySound("HUD_Treasure_GetSpecial", 1f, 0f, false);
	}

	/// <summary>
	/// Runs the base setup first so the child lookups in GetComponent can find the loaded prefab.
	/// </summary>
	protected override void InitializeComponent(bool bSuccess)
	{
		base.InitializeComponent(bSuccess);
		this.GetComponent();
	}

	/// <summary>
	/// Starts the reveal timers: a 0.3 second coroutine when the panel is active, plus a 300 second
	/// deadline that Update uses if the coroutine never runs.
	/// </summary>
	protected override void OnUILoadFinish(bool bSuccess)
	{
		this.canShowModal = false;
		this.destTime = Time.time + 300f;
		this.RefreshStaticUI();
		if (this.aTmUIPanel != null && this.aTmUIPanel.gameObject.activeSelf)
		{
			// Stops coroutines running on the panel, which can include an earlier reveal still
			// pending, before starting the new one.
			this.aTmUIPanel.StopAllCoroutines();
			base.StartCoroutine(this.DelayShowModal(), "PetHeChengSuccessUI.DelayShowModal", false);
		}
		this.SetShareBtnActiveFlag(true);
	}

	/// <summary>
	/// Polls the fallback deadline. Once it passes, the model is shown and destTime goes back to
	/// -1, so this fires once per load.
	/// </summary>
	public override void Update(float deltaTime)
	{
		if (this.destTime <= 0f)
		{
			return;
		}
		if (Time.time >= this.destTime)
		{
			this.canShowModal = true;
			if (this.petObj != null)
			{
				this.petObj.SetActive(this.canShowModal);
			}
			this.destTime = -1f;
		}
	}

	/// <summary>
	/// Waits 0.3 seconds and then reveals the model. If the model has not loaded yet,
	/// OnShouHuChongLoadCompleted applies canShowModal when it finishes.
	/// </summary>
	private IEnumerator DelayShowModal()
	{
		yield return new WaitForSeconds(0.3f);
		this.canShowModal = true;
		if (this.petObj != null)
		{
			this.petObj.SetActive(this.canShowModal);
		}
		yield break;
	}

	/// <summary>
	/// Reset runs before OnClosed, so the callback sees cleared data. Afterwards the GFyingImage
	/// panel is made active again if that window is open and not hidden.
	/// </summary>
	public override void Close()
	{
		base.Close();
		this.Reset();
		if (this.OnClosed != null)
		{
			this.OnClosed();
		}
		GFyingImageExUILogic gfyingImageExUILogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GFyingImage) as GFyingImageExUILogic;
		if (gfyingImageExUILogic != null && gfyingImageExUILogic.isOpen() && !gfyingImageExUILogic.isHide)
		{
			gfyingImageExUILogic.aTmUIPanel.gameObject.SetActive(true);
		}
	}

	private void LoadStaticInfo()
	{
	}

	/// <summary>
	/// Resolves every child widget and wires all button handlers. It must run before
	/// RefreshStaticUI, Reset or PlayAnim touch these fields.
	/// </summary>
	private void GetComponent()
	{
		this.m_quality = base.GetSprite("quality");
		this.m_Logo = base.GetGameObject("Logo");
		this.m_CloseBtn = base.GetTMButton("CloseBtn");
		this.m_SharePanel = base.GetGameObject("SharePanel");
		this.m_ShareText = base.GetNetImage("ShareText");
		this.m_ShareText1 = base.GetNetImage("ShareText1");
		this.m_SharePic = base.GetNetImage("SharePic");
		this.m_ShareBtn = base.GetTMButton("ShareBtn");
		this.m_ShareWechatBtn = base.GetTMButton("ShareWechatBtn");
		this.m_ShareFrendBtn = base.GetTMButton("ShareFrendBtn");
		this.m_ConfirmBtn = base.GetTMButton("ConfirmBtn");
		this.m_PetName = base.GetLabel("PetName");
		this.m_Role3DModal = base.GetGameObject("Role3DModal").GetComponent<Modal3DShow>();
		this.m_Stars = base.GetGameObject("Stars");
		this.m_hasPetLab = base.GetLabel("hasPetLab");
		this.m_BtnShareQQ = base.GetTMButton("BtnShareQQ");
		this.m_BtnShareZone = base.GetTMButton("BtnShareZone");
		this.m_Parent = base.GetGameObject("Parent");
		this.m_EffectPanel = base.GetGameObject("EffectPanel");
		this.m_titleSprite = base.GetGameObject("titleSprite");
		this.m_Nameback = base.GetGameObject("Nameback");
		this.m_ConfirmBtn.MouseLeftButtonUp = new ButtonUpEventHandler(this.OnClickConfirm);
		this.m_LogoImg = base.GetGameObject("LogoImg");
		// The share button needs sharing enabled globally and a pet of quality 4 or higher.
		this.m_ShareBtn.gameObject.SetActive(ShareManager.ShareOpen && this.CanShare);
		this.m_ShareWechatBtn.gameObject.SetActive(ShareManager.ShareOpen);
		this.m_ShareFrendBtn.gameObject.SetActive(ShareManager.ShareOpen);
		this.m_NewShareElement = base.GetGameObject("NewShareElement");
		// Leaves the captured share view and restores the normal result layout and the 3D model.
		this.m_CloseBtn.MouseLeftButtonUp = delegate(GameObject s)
		{
			this.m_SharePanel.SetActive(false);
			this.m_Role3DModal.gameObject.SetActive(true);
			this.m_Logo.SetActive(false);
			this.m_ShareBtn.gameObject.SetActive(this.CanShare);
			this.m_titleSprite.SetActive(true);
			this.m_PetName.gameObject.SetActive(true);
			this.m_Nameback.SetActive(true);
			this.m_quality.gameObject.SetActive(true);
		};
		// QQ sharing sends a saved file rather than bytes. It needs QQ installed and a share
		// directory set; otherwise it shows a localised hint and stops.
		this.m_BtnShareQQ.MouseLeftButtonUp = delegate(GameObject s)
		{
			if (!Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_QQ))
			{
				Super.HintMainText(Localization.Get("STR_WEIANZHUANGSHOU5669"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
				return;
			}
			if (string.IsNullOrEmpty(ShareManager.ShareImgFilePath))
			{
				Super.HintMainText(Localization.Get("STR_FENXIANGSHIBAIQINGCHA5670"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
				return;
			}
			ShareManager.shareImgType = ShareManager.ShareBigImageType.QQFriend;
			// Adds a separator only when it is missing; for example "dir" and "dir/" both become
			// "dir/share.png".
			string fileName = ShareManager.ShareImgFilePath + (!ShareManager.ShareImgFilePath.EndsWith("/") ? "/" : string.Empty) + this.imgName;
			Msdk.WGPlatformUnity.MsdkAndroidQQShareImage(Msdk.eQQScene.QQScene_Session, fileName);
		};
		this.m_BtnShareZone.MouseLeftButtonUp = delegate(GameObject s)
		{
			if (!Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_QQ))
			{
				Super.HintMainText(Localization.Get("STR_WEIANZHUANGSHOU5669"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
				return;
			}
			if (string.IsNullOrEmpty(ShareManager.ShareImgFilePath))
			{
				Super.HintMainText(Localization.Get("STR_FENXIANGSHIBAIQINGCHA5670"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
				return;
			}
			ShareManager.shareImgType = ShareManager.ShareBigImageType.QQZone;
			string fileName = ShareManager.ShareImgFilePath + (!ShareManager.ShareImgFilePath.EndsWith("/") ? "/" : string.Empty) + this.imgName;
			Msdk.WGPlatformUnity.MsdkAndroidQQShareImage(Msdk.eQQScene.QQScene_QZone, fileName);
		};
		this.m_SharePanel.SetActive(true);
		this.m_SharePanel.SetActive(false);
		// Switches to the share layout, with logo and share-only elements shown and the title,
		// name and quality hidden. It raises the share panel 1010 above the window's depth and
		// captures the window to imgName under ShareImgFilePath. The callback hides the
		// capture-only elements again, keeps the bytes for WeChat, shows the captured texture in
		// place of the model and restores the platform buttons.
		this.m_ShareBtn.MouseLeftButtonUp = delegate(GameObject s)
		{
			if (this.aTmUIPanel != null)
			{
				this.m_ShareBtn.gameObject.SetActive(false);
				this.m_titleSprite.SetActive(false);
				this.m_PetName.gameObject.SetActive(false);
				this.m_Nameback.SetActive(false);
				this.m_quality.gameObject.SetActive(false);
				this.m_Logo.SetActive(true);
				this.SetShareBtnActiveFlag(false);
				this.m_SharePanel.SetActive(true);
				this.m_LogoImg.SetActive(true);
				this.m_NewShareElement.SetActive(true);
				this.m_ShareText1.gameObject.SetActive(true);
				this.m_SharePic.gameObject.SetActive(true);
				// Clears the previous capture so it does not appear inside the new screenshot.
				this.m_SharePic.GetComponent<UITexture>().mainTexture = null;
				this.m_CloseBtn.gameObject.SetActive(false);
				this.m_SharePanel.GetComponent<UIPanel>().depth = this.m_aTMPanel.GetComponent<UIPanel>().depth + 1010;
				Global.CaptureScreenUI(this.aTmUIPanel, null, delegate(Texture e, byte[] f)
				{
					this.m_CloseBtn.gameObject.SetActive(true);
					this.m_Logo.SetActive(false);
					this.m_LogoImg.SetActive(false);
					this.m_NewShareElement.SetActive(false);
					this.m_ShareText1.gameObject.SetActive(false);
					this.dataText = f;
					this.m_SharePic.GetComponent<UITexture>().mainTexture = e;
					this.m_SharePanel.SetActive(true);
					this.SetShareBtnActiveFlag(true);
					this.m_Role3DModal.gameObject.SetActive(false);
				}, this.imgName, ShareManager.ShareImgFilePath);
			}
		};
		// WeChat sharing sends the captured bytes, so it does nothing until a capture has
		// finished.
		this.m_ShareWechatBtn.MouseLeftButtonUp = delegate(GameObject s)
		{
			if (!Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_Weixin))
			{
				Super.HintMainText(Localization.Get("STR_WEIANZHUANGWEIXIN5671"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
				return;
			}
			if (this.dataText != null)
			{
				ShareManager.shareImgType = ShareManager.ShareBigImageType.WXFriend;
				Msdk.WGPlatformUnity.MsdkShareImageToFriend(this.dataText, string.Empty);
			}
		};
		this.m_ShareFrendBtn.MouseLeftButtonUp = delegate(GameObject s)
		{
			if (!Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_Weixin))
			{
				Super.HintMainText(Localization.Get("STR_WEIANZHUANGWEIXIN5671"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
				return;
			}
			if (this.dataText != null)
			{
				ShareManager.shareImgType = ShareManager.ShareBigImageType.WXZone;
				Msdk.WGPlatformUnity.MsdkShareImage(this.dataText, string.Empty);
			}
		};
	}

	/// <summary>
	/// With true, shows only the buttons for the platform the session is logged in through, and
	/// only when sharing is enabled. With false, it hides all four so they are left out of the
	/// screenshot.
	/// </summary>
	private void SetShareBtnActiveFlag(bool flag)
	{
		if (flag)
		{
			Msdk.ePlatform msdkPlatform = PlatSDKMgr.MsdkPlatform;
			this.m_BtnShareQQ.gameObject.SetActive(msdkPlatform == Msdk.ePlatform.ePlatform_QQ && ShareManager.ShareOpen);
			this.m_BtnShareZone.gameObject.SetActive(msdkPlatform == Msdk.ePlatform.ePlatform_QQ && ShareManager.ShareOpen);
			this.m_ShareWechatBtn.gameObject.SetActive(msdkPlatform == Msdk.ePlatform.ePlatform_Weixin && ShareManager.ShareOpen);
			this.m_ShareFrendBtn.gameObject.SetActive(msdkPlatform == Msdk.ePlatform.ePlatform_Weixin && ShareManager.ShareOpen);
		}
		else
		{
			this.m_BtnShareQQ.gameObject.SetActive(flag);
			this.m_BtnShareZone.gameObject.SetActive(flag);
			this.m_ShareWechatBtn.gameObject.SetActive(flag);
			this.m_ShareFrendBtn.gameObject.SetActive(flag);
		}
	}

	/// <summary>
	/// Ignored while a model is loading. Otherwise it resets state and either shows the next queued
	/// pet or closes the window. When the panel has AutomaticResetTweenToBeginning, the close waits
	/// for the duration of its first closeTweenAlpha tween.
	/// </summary>
	private void OnClickConfirm(GameObject go)
	{
		if (this.IsInstante)
		{
			return;
		}
		this.Reset();
		if (this.petData != null && this.petData.Count > 0)
		{
			// Takes the oldest queued entry, so pets are shown in the order they were added.
			this.data = this.petData[0];
			this.petData.RemoveAt(0);
			this.RefreshStaticUI();
		}
		else if (this.aTmUIPanel != null)
		{
			AutomaticResetTweenToBeginning component = this.aTmUIPanel.GetComponent<AutomaticResetTweenToBeginning>();
			if (component != null)
			{
				component.PlayCloseTween();
				UIHelper.DelayInvoke(component.closeTweenAlpha[0].duration, delegate(object s, EventArgs e)
				{
					TMUITool.UI(E_UIWindows_Type.E_UIWindow_JingLin_HeCheng, false, false, true, true, null);
				});
			}
			else
			{
				TMUITool.UI(E_UIWindows_Type.E_UIWindow_JingLin_HeCheng, false, false, true, true, null);
			}
		}
	}

	/// <summary>
	/// Fills the window for data and starts loading its model; it does nothing when data is null.
	/// The hasPetLab count uses GCount when it is positive, and otherwise the PieceNum from the
	/// pet's SplitVO row.
	/// </summary>
	private void RefreshStaticUI()
	{
		if (this.data == null)
		{
			return;
		}
		PetDataController.HandlerPet(this.data, false);
		this.PlayAnim();
		this.petInfo = ConfigVO<GoodVO>.Instance.GetData(this.data.GoodsID);
		this.m_hasPetLab.enabled = this.isFenJie;
		if (this.isFenJie)
		{
			if (this.data != null && this.data.GCount > 0)
			{
				this.m_hasPetLab.text = string.Format(Localization.Get("STR_NINYIYOUGAIJINGLING6236"), this.data.GCount);
			}
			else
			{
				SplitVO data = ConfigVO<SplitVO>.Instance.GetData(this.petInfo.ID);
				if (data != null)
				{
					this.m_hasPetLab.text = string.Format(Localization.Get("STR_NINYIYOUGAIJINGLING6236"), data.PieceNum);
				}
			}
		}
		this.m_Role3DModal.Clear();
		string qualityColor = string.Empty;
		// Qualities 0 to 5 get an NGUI colour tag that wraps the name and is closed by "[-]".
		// Qualities 3 and 4 also set a gradient on the share label. Any other value leaves
		// qualityColor empty and the plain title is used.
		switch (this.petInfo.GoodsQuality)
		{
		case 0:
			qualityColor += "[d2daf1]";
			break;
		case 1:
			qualityColor += "[88f2a6]";
			break;
		case 2:
			qualityColor += "[89c1f5]";
			break;
		case 3:
			qualityColor += "[c982f8]";
			this.m_NewShareElement.transform.FindChild("PetName").GetComponent<UILabel>().gradientTop = NGUIText.ParseColor("eddfff", 0);
			this.m_NewShareElement.transform.FindChild("PetName").GetComponent<UILabel>().gradientBottom = NGUIText.ParseColor("e09cff", 0);
			break;
		case 4:
			qualityColor += "[ffc259]";
			this.m_NewShareElement.transform.FindChild("PetName").GetComponent<UILabel>().gradientTop = NGUIText.ParseColor("fff0df", 0);
			this.m_NewShareElement.transform.FindChild("PetName").GetComponent<UILabel>().gradientBottom = NGUIText.ParseColor("ffb89c", 0);
			break;
		case 5:
			qualityColor += "[ff77ac]";
			break;
		}
		if (!string.IsNullOrEmpty(qualityColor))
		{
			this.m_PetName.text = qualityColor + this.petInfo.Title + "[-]";
			this.m_NewShareElement.transform.FindChild("PetName").GetComponent<UILabel>().text = "<" + this.petInfo.Title + ">";
		}
		else
		{
			this.m_PetName.text = this.petInfo.Title;
			this.m_NewShareElement.transform.FindChild("PetName").GetComponent<UILabel>().text = "<" + this.petInfo.Title + ">";
		}
		PetVO petVo = ConfigVO<PetVO>.Instance.GetData(this.petInfo.ID);
		int basicStar = petVo.BasicStar;
		// Five star slots. Up to 5 base stars shows that many and hides the rest; for example, 3
		// shows slots 0 to 2 and hides 3 and 4. Above 5, for example 7, all five are shown.
		for (int i = 0; i < 5; i++)
		{
			if (basicStar > 5)
			{
				int extraStars = basicStar - 5;
				if (i < extraStars)
				{
					this.m_Stars.transform.GetChild(i).GetChild(0).GetComponent<UISprite>().spriteName = "JingLing_StarBig01";
				}
				else
				{
					this.m_Stars.transform.GetChild(i).GetChild(0).GetComponent<UISprite>().spriteName = "JingLing_StarBig01";
				}
				this.m_Stars.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
			}
			else if (i < basicStar)
			{
				this.m_Stars.transform.GetChild(i).GetChild(0).GetComponent<UISprite>().spriteName = "JingLing_StarBig01";
				this.m_Stars.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
			}
			else
			{
				this.m_Stars.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
			}
		}
		this.m_quality.spriteName = PetDataController.GetPetZiZhi(this.data);
		this.m_NewShareElement.transform.FindChild("SharePetQuality").GetComponent<UISprite>().spriteName = PetDataController.GetPetZiZhi(this.data);
		this.m_NewShareElement.transform.FindChild("UserName").GetComponent<UILabel>().text = Global.Data.roleData.RoleName;
		this.m_NewShareElement.transform.FindChild("SeverName").GetComponent<UILabel>().text = Global.Data.ServerData.LastServer.strServerName;
		// The model is built from generated goods data for the pet's ID with awake level 0. The
		// type-2 scale from PetVO is used only when it is positive.
		ShouHuChongLoadData loadData = new ShouHuChongLoadData
		{
			data = GoodsManager.GetFakeEquipGoodsData(this.petInfo.ID, 0, 0)
		};
		loadData.data.EquipAwakeLevel = 0;
		loadData.HideGameEffect = Global.Data.SysSetting.HideGameEffect;
		loadData.parent = this.m_Role3DModal.gameObject;
		float scaleByType = PetVO.GetScaleByType(this.petInfo.ID, 2);
		if (scaleByType > 0f)
		{
			loadData.petScale = scaleByType;
		}
		// Set before the loader starts so Confirm is blocked until OnShouHuChongLoadCompleted
		// clears it.
		this.IsInstante = true;
		new ShouHuChongResLoader(loadData, new OnShouHuChongLoadComplete(this.OnShouHuChongLoadCompleted));
	}

	/// <summary>
	/// Clears the loading flag first, so Confirm works again even if the load failed. It returns
	/// when there is no object or when petInfo was cleared by a Reset during the load. The model is
	/// attached under the Role3DModal object and placed at the configured UiPos pair, or at (0,
	/// -75, 0) when UiPos is missing or not exactly two values. It then starts the stand animation
	/// and follows canShowModal for visibility.
	/// </summary>
	private void OnShouHuChongLoadCompleted(ShouHuChongLoadData data, GameObject go)
	{
		this.IsInstante = false;
		if (null == go || this.petInfo == null)
		{
			return;
		}
		UIHelper.UpdateFxLookAtCamera(go, UISceneManager.Instance.UISceneCamera.transform, true);
		this.petObj = go;
		if (data != null && this.m_Role3DModal)
		{
			U3DUtils.AddChild(this.m_Role3DModal.gameObject, go, false, false);
			this.m_Role3DModal.ChildGameObjectList.Add(go);
			this.m_Role3DModal._Target = go;
		}
		else
		{
			NGUITools.Destroy(go);
			return;
		}
		U3DUtils.ReplaceLayerInChildren(go, go.layer, null);
		PetVO petVo = ConfigVO<PetVO>.Instance.GetData(this.petInfo.ID);
		float[] uiPos = petVo.UiPos;
		if (uiPos == null || uiPos.Length != 2)
		{
			go.transform.localPosition = new Vector3(0f, -75f, 0f);
		}
		else
		{
			go.transform.localPosition = new Vector3(uiPos[0], uiPos[1], 0f);
		}
		go.transform.localScale = Vector3.one * data.petScale;
		go.transform.localRotation = new Quaternion(0f, 180f, 0f, 0f);
		UIHelper.SetRenderQueue(go, this.m_Role3DModal, false);
		if (this.shouHuChongController == null)
		{
			this.shouHuChongController = go.AddComponent<PetAnimController>();
		}
		this.shouHuChongController.InitController(go, null);
		Animator component = go.GetComponent<Animator>();
		if (component != null)
		{
			component.SetBool("Stand", true);
		}
		this.petObj.SetActive(this.canShowModal);
	}

	/// <summary>
	/// Clears per-pet state and puts the fade back at its start with alpha 0. Both widget checks
	/// allow it to run from Close before GetComponent has resolved them.
	/// </summary>
	private void Reset()
	{
		this.isFenJie = false;
		this.data = null;
		this.petInfo = null;
		this.dataText = null;
		if (this.m_Parent != null)
		{
			TweenAlpha fadeTween = this.m_Parent.GetComponent<TweenAlpha>();
			if (fadeTween != null)
			{
				fadeTween.ResetToBeginning();
			}
			UIWidget parentWidget = this.m_Parent.GetComponent<UIWidget>();
			if (parentWidget != null)
			{
				parentWidget.alpha = 0f;
			}
		}
		if (this.m_EffectPanel != null)
		{
			this.m_EffectPanel.SetActive(false);
		}
	}

	/// <summary>
	/// Plays the fade-in and turns on the effects panel; Reset undoes both for the next pet.
	/// </summary>
	private void PlayAnim()
	{
		TweenAlpha component = this.m_Parent.GetComponent<TweenAlpha>();
		if (component != null)
		{
			component.enabled = true;
			component.PlayForward();
		}
		this.m_EffectPanel.SetActive(true);
	}

	/// <summary>
	/// Queues a pet to show after the current one. Null is ignored. Entries with a positive Id are
	/// added only if the list does not already contain them, while entries with Id 0 or below are
	/// always appended.
	/// </summary>
	public void AddPetData(GoodsData data)
	{
		if (data == null)
		{
			return;
		}
		if (this.petData == null)
		{
			this.petData = new List<GoodsData>();
		}
		if (data.Id > 0L)
		{
			if (!this.petData.Contains(data))
			{
				this.petData.Add(data);
			}
		}
		else
		{
			this.petData.Add(data);
		}
	}

	/// <summary>
	/// Does nothing when no window instance exists. A closed window is given the data, the isFenJie
	/// flag, a fixed depth and the close callback, then opened; an open window only queues the pet.
	/// </summary>
	public static void OpenUI(GoodsData goodsData, Action onClose = null, bool isFenjie = false)
	{
		PetHeChengSuccessUI petHeChengSuccessUI = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_JingLin_HeCheng) as PetHeChengSuccessUI;
		if (petHeChengSuccessUI != null)
		{
			if (!petHeChengSuccessUI.isOpen())
			{
				petHeChengSuccessUI.data = goodsData;
				petHeChengSuccessUI.isFenJie = isFenjie;
				petHeChengSuccessUI.WindowDepth = 50013;
				petHeChengSuccessUI.OnClosed = onClose;
				petHeChengSuccessUI.Open();
			}
			else
			{
				petHeChengSuccessUI.AddPetData(goodsData);
			}
		}
	}

	/// <summary>
	/// Only toggles isEnabled on the ShareFrendBtn button.
	/// </summary>
	public void ShareBtnEnable(bool enable)
	{
		this.m_ShareFrendBtn.isEnabled = enable;
	}
}
