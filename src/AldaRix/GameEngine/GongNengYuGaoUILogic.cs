/*
 * Shows a full-screen panel previewing the next feature the player will unlock, driven by
 * main-task progress. Open checks the feature gate, reloads the AnnouncedVO list into xml and
 * loads the UI. InitializeComponent then binds the widgets and calls Show, which picks the first
 * entry whose TaskNum is above MainTaskNum, fills the progress bar and labels, and caches the
 * model path, scale and picture for the player's occupation. Clicking Picture1 uses that cache to
 * toggle a centre view holding either a 3D model or a texture, hiding the main UI, task box and
 * joystick through SetShowMainUI; the close paths undo this. OpenUI is the static entry point that
 * creates or reuses the instance kept on GameUIFrameLogic.
 */
using UnityEngine;
using System.Collections.Generic;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;

namespace AldaRix.GameEngine
{
	public class GongNengYuGaoUILogic : SelroRel
	{
		/// <summary>
		/// Child object names looked up in InitializeComponent to bind the widget fields below.
		/// </summary>
		private const string TaskSlider = "TaskSlider";
		private const string TaskValue = "TaskValue";
		private const string Describe = "Describe";
		private const string Picture1 = "Picture1";
		private const string DicLabel = "DicLabel";
		private const string Role3DModal = "Role3DModal";
		private const string n_panel = "panel";
		private const string Center = "Center";
		private const string CenterRole3DModal = "CenterRole3DModal";
		private const string Title = "Title";
		private const string DownTitle = "DownTitle";
		private const string DownContext = "DownContext";
		private const string close = "close";
		private const string CloseBtn = "CloseBtn";
		private const string CenterTexture = "CenterTexture";
		
		private UISlider m_TaskSlider;
		private UILabel m_TaskValue;
		private UILabel m_Describe;
		private ShowNetImage m_Picture1;
		private ShowNetImage m_CenterTexture;
		private UILabel m_DicLabel;
		private Modal3DShow m_Role3DModal;
		private GameObject m_Center;
		private GameObject m_panel;
		private Modal3DShow m_CenterRole3DModal;
		private UILabel m_Title;
		private UILabel m_DownTitle;
		private UILabel m_DownContext;
		private GameObject m_close;
		private TMButton m_CloseBtn;
		
		// 缓存使用的数据
		private List<AnnouncedVO> xml;
		/// <summary>
		/// Set by Show to the chosen entry and read later by the model load callbacks,
		/// RefreshTexture and GetShaderId.
		/// </summary>
		private AnnouncedVO curVo;		//当前显示的模型
		
		/**动画3dmodel显示数据**/
		private string modalPath = string.Empty;
		private Vector3 origionPos;
		private Vector3 origionAngel;
		/// <summary>
		/// Model object last loaded by the Picture1 click path, kept so reopening the centre view
		/// can set its Stand flag again.
		/// </summary>
		private GameObject go;
		/// <summary>
		/// Per-occupation scale taken from UiModelScale in Show and passed to the model loader;
		/// Close resets it to 1.
		/// </summary>
		private float uiScale = 1;
		/// <summary>
		/// Picture name for the player's occupation, built into a Hybrid png path whenever
		/// modalPath is empty.
		/// </summary>
		private string uiPic = string.Empty;
		
		private static System.Action gji;

		public override E_UIWindows_Type UIWinowsType()
		{
			return E_UIWindows_Type.E_UIWindows_GongNengYuGao;
		}

		public override E_UIWindow_Level UIWindowLevel ()
		{
			return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
		}

		/// <summary>
		/// Does nothing while the feature gate is closed; if the window is already open it is
		/// closed first, so the cached model and picture state is reset before data and UI are
		/// loaded again.
		/// </summary>
		public override void Open ()
		{
			if(!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.GongNengYuGao, false, false))
			{
				return;
			}
			
			if(isOpen())
			{
				Close();
			}
			base.Open();
			// Show walks this list in order and takes the first entry ahead of the player, so
			// entry order decides which feature is previewed.
			xml = AnnouncedVO.GetAllData();
			LoadUIByPath(UIConst.UI_GONGNENGYUGAO_PATH);
            OpenForm();
			WindowDepth = 100;
		}
		
		/// <summary>
		/// Clears the cached selection so the next Show starts from defaults, and hides the centre
		/// view without making the task box visible again.
		/// </summary>
		public override void Close()
		{
			uiScale = 1;
			modalPath = string.Empty;
			uiPic = string.Empty;
			if (m_Center != null && m_CenterRole3DModal != null)
			{
				onCloseClick(false);
			}
			MainUILogic tempLogic = GameUIFrameLogic.GetInstance().m_MainUILogic;
			if (tempLogic != null && tempLogic.isOpen())
			{
				tempLogic.ShowCloseTween();
			}
			// This callback drops the frame's reference so OpenUI builds a new instance next time;
			// OnUILoadFinish sets OnClose to null, so the callback only exists from here on.
			OnClose = delegate () { GameUIFrameLogic.GetInstance().m_iGongNengYuGaoUILogic = null; };
			base.Close();

		}
		
		/// <summary>
		/// A failed load closes the window. Otherwise the widgets are bound first, because Show
		/// writes to them. CloseBtn and the close object both go to OnCloseBtn. The Picture1 click
		/// runs after the main UI's close tween and acts as a toggle: if the centre view is hidden
		/// it loads the model from modalPath (applying per-occupation rotation and position) or
		/// shows the uiPic texture, plays the centre tweens and hides the main UI; otherwise it
		/// hides the centre view and restores the main UI.
		/// </summary>
		protected override void InitializeComponent(bool bSuccess)
		{
			if (bSuccess == false)
			{
				Close();
				return;
			}
			m_CloseBtn = GetTMButton(CloseBtn);
			m_CloseBtn.MouseLeftButtonUp = OnCloseBtn;
			
			m_TaskSlider = GetSlider(TaskSlider);
			m_TaskValue = GetLabel(TaskValue);
			m_Describe = GetLabel(Describe);
			m_Picture1 = GetNetImage(Picture1);
			m_DicLabel = GetLabel(DicLabel);
			m_Role3DModal = GetGameObject(Role3DModal).GetComponent<Modal3DShow>();
			m_Center = GetGameObject(Center);
			m_panel = GetGameObject(n_panel);
			m_CenterRole3DModal = GetGameObject(CenterRole3DModal).GetComponent<Modal3DShow>();
			m_Title = GetLabel(Title);
			m_DownTitle = GetLabel(DownTitle);
			m_DownContext = GetLabel(DownContext);
			m_close = GetGameObject(close);
			m_CenterTexture = GetNetImage(CenterTexture);
			
			UIEventListener.Get(m_Picture1.gameObject).onClick = (GameObject s)=>
			{
				MainUILogic tempLogic = GameUIFrameLogic.GetInstance().m_MainUILogic;
				if (tempLogic != null)
				{
					tempLogic.PlayCloseTween(delegate()
					{
						TMTools.PlaySoundAudio(42);
						if (!m_Center.activeInHierarchy)
						{
							m_CenterTexture.gameObject.SetActive(false);
							if (string.IsNullOrEmpty(modalPath) == false)
							{
								UIHelper.LoadModelResourceBack(m_CenterRole3DModal, modalPath, uiScale, delegate(GameObject obj) {
									string playerParams = curVo == null ? string.Empty : curVo.ModelParams;
									go = obj;
									
									Animator an = obj.GetComponent<Animator>();
									if (an != null)
									{
										an.SetBool("Stand", true);
									}
									
									if (string.IsNullOrEmpty(playerParams) == false){
										string[] occuParam = playerParams.Split('|');
										if (occuParam != null && occuParam.Length > Global.Data.roleData.Occupation) {
											string singel = occuParam[Global.Data.roleData.Occupation];
											if (string.IsNullOrEmpty(singel) == false){
												string[] rotationPos = singel.Split(',');
												if (rotationPos != null && rotationPos.Length > 2) {
													obj.transform.localEulerAngles = new Vector3(float.Parse(rotationPos[0]),float.Parse(rotationPos[1]),float.Parse(rotationPos[2]));
												}
											}
										}
									}
								
									if(curVo != null)
									{
										string uiPoint = curVo.UiPoint;
										if (string.IsNullOrEmpty(uiPoint) == false){
											string[] occuUIPoint = uiPoint.Split('|');
											if (occuUIPoint != null && occuUIPoint.Length > Global.Data.roleData.Occupation){
												string point = occuUIPoint[Global.Data.roleData.Occupation];
												if (string.IsNullOrEmpty(point) == false){
													string[] pointStr = point.Split(',');
													if (pointStr != null && pointStr.Length > 1){
														obj.transform.localPosition = new Vector3(float.Parse(pointStr[0]), float.Parse(pointStr[1]), 0);
													}
												}
											}
										}
									}
								}, GetShaderId());
							}
							else if (string.IsNullOrEmpty(uiPic) == false)
							{
								if (m_CenterRole3DModal._Target != null)
								{
									m_CenterRole3DModal._Target = null;
								}
								m_CenterTexture.ReleaseImage(false);
								m_CenterTexture.URL = "NetImages/GameRes/Images/Hybrid/" + uiPic + ".png";
								m_CenterTexture.gameObject.SetActive(true);
								m_CenterTexture.ForceShow();
								RefreshTexture();
							}
							m_Center.SetActive(true);
							UITweener[] tweeners = m_Center.GetComponentsInChildren<UITweener>();
							if (tweeners != null)
							{
								for (int i = 0;i < tweeners.Length;i++)
								{
									tweeners[i].PlayForward();
								}
							}
							if (null != go)
							{
								Animator an = go.GetComponent<Animator>();
								if (an != null)
								{
									an.SetBool("Stand", true);
								}
							}
							SetShowMainUI(false);
						}
						else
						{
							m_Center.SetActive(false);
							SetShowMainUI(true);
						}
					});
				}
			};
			
			UIEventListener.Get(m_close).onClick = OnCloseBtn;
			
			Show();
		}
		
		/// <summary>
		/// Clears the centre model if one is loaded, hides the centre view, restores the main UI
		/// and task box, replays the main UI's show tween and makes the MingXiang award bar
		/// visible; the argument is not read, so HideModel can pass null.
		/// </summary>
		void OnCloseBtn(GameObject obj)
		{
			if (m_CenterRole3DModal._Target != null)
			{
				m_CenterRole3DModal.Clear();
			}
			m_Center.SetActive(false);
			SetShowMainUI(true);
			MainUILogic tempLogic = GameUIFrameLogic.GetInstance().m_MainUILogic;
			if (tempLogic != null)
			{
				tempLogic.ShowCloseTween();
			}
			if(MingXiangAwardBarUILogic.Instance != null)
			{
				MingXiangAwardBarUILogic.Instance.bSetVisible = true;
			}
		}
		
		/// <summary>
		/// Used by Close; passing false keeps SetShowMainUI from setting the main UI and task box
		/// visible again.
		/// </summary>
		void onCloseClick( bool showTaskBox = true )
		{
			if (m_CenterRole3DModal._Target != null)
			{
				m_CenterRole3DModal.Clear();
			}
			m_Center.SetActive(false);
			SetShowMainUI(true, showTaskBox);
		}

		/// <summary>
		/// Checks activeSelf rather than activeInHierarchy, so it reports the centre view's own
		/// flag even when a parent is hidden.
		/// </summary>
		public bool isShowModel()
		{
			return m_Center != null && m_Center.activeSelf;
		}

		/// <summary>
		/// Runs the same handler as a click on the close button.
		/// </summary>
		public void HideModel()
		{
			if(m_CloseBtn.MouseLeftButtonUp != null)
			{
				m_CloseBtn.MouseLeftButtonUp(null);
			}
		}

		/// <summary>
		/// Position is taken from PosVec by occupation only when PosVec has exactly five entries;
		/// scale is applied only when positive, e.g. Scale 1.5 gives (1.5, 1.5, 1.5).
		/// </summary>
		private void RefreshTexture()
		{
			if (curVo != null)
			{
				if (curVo.PosVec != null && curVo.PosVec.Length == 5)
				{
					m_CenterTexture.transform.localPosition = curVo.PosVec[Global.Data.roleData.Occupation];
				}

				if (curVo.Scale > 0)
				{
					m_CenterTexture.transform.localScale = curVo.Scale * Vector3.one;
				}
			}
		}

		/// <summary>
		/// Depth is set once the panel exists; clearing OnClose means the reset callback is only
		/// present while closing.
		/// </summary>
		protected override void OnUILoadFinish(bool bSuccess)
		{
			if (aUIPanel != null)
			{
				aUIPanel.depth = 155;
			}
			OnClose = null;
		}
		/// <summary>
		/// Does nothing without role data. Example: TaskNum 10 then 25 with MainTaskNum 18: the
		/// first entry fails 18 &lt; 10, the second passes with preTaskNum 10, so allTask is 15,
		/// curTask is 8, the slider is about 0.533 and the label reads 8/15. m_Title is written on
		/// each entry visited, so it ends on the chosen one.
		/// </summary>
		public void Show()
		{
			if(Global.Data.roleData != null)
			{
				int tNum = 0;
				string pic = string.Empty;
				string description = string.Empty;
				// Stays true only when no entry's TaskNum is above MainTaskNum, and then the
				// window closes.
				bool hasExceedAll = true;
				int preTaskNum = 0;
				for(int i=0;i<xml.Count;i++)
				{
					preTaskNum = i <= 0 ? 0 : xml[i - 1].TaskNum;
					tNum = xml[i].TaskNum;
					m_Title.text = xml[i].Name;
					if(Global.Data.roleData.MainTaskNum < tNum) //不为最高级
					{
						// Tasks still to go, used as the format argument only when the entry has
						// no Name.
						int tmpInt = Mathf.Abs(Global.Data.roleData.MainTaskNum - xml[i].TaskNum);
						float allTask = tNum - preTaskNum;
						float curTask = Global.Data.roleData.MainTaskNum - preTaskNum;
						if(m_TaskSlider != null)
						{
							// Works out to curTask / allTask, the fraction of the gap since the
							// previous entry.
							m_TaskSlider.value = (curTask * 100f / allTask) * 0.01f;
							m_TaskSlider.alpha = 1;
						}
						if(m_TaskValue != null)
						{
							m_TaskValue.text = curTask + "/" + allTask;
						}
						if( m_Describe != null)
						{
							if(xml[i].Name != string.Empty)
							{
								m_Describe.text = string.Format(Localization.Get("STR_JIJIANGKAIQI6104"), xml[i].Name);
							}
							else
							{
								m_Describe.text = string.Format(xml[i].Description, tmpInt);
							}
						}
						// One value per occupation, separated by '|'; when no value exists for the
						// occupation, uiScale keeps its previous value.
						if(!string.IsNullOrEmpty(xml[i].UiModelScale))
						{
							string[] multiScale = xml[i].UiModelScale.Split('|');
							if(multiScale != null && multiScale.Length > Global.Data.roleData.Occupation)
							{
								uiScale = float.Parse(multiScale[Global.Data.roleData.Occupation]);
							}
						}
						// Set before GetShaderId and the load callbacks, which read it.
						curVo = xml[i];
						if(m_DownTitle != null)
						{
							TaskVO taskVo = ConfigVO<TaskVO>.Instance.GetData(xml[i].NeedTask);
							if(taskVo != null)
							{
								m_DownTitle.text = string.Format(Localization.Get("STR_WANCHENGKAIQI6105"), taskVo.Title);
							}
							else
							{
								m_DownTitle.text = string.Empty;
							}
						}
						// 设置UI3dmodel位置
						string uiPoint = xml[i].UiPoint;
						// In this step UiPoint must split into exactly two comma values; z is
						// fixed at 100.
						if(!string.IsNullOrEmpty(uiPoint))
						{
							string[] point = uiPoint.Split(',');
							if(point != null && point.Length == 2)
							{
								m_Role3DModal.transform.localPosition = new Vector3(float.Parse(point[0]), float.Parse(point[1]), 100);
							}
						}
						
						if(m_DownContext != null)
						{
							m_DownContext.text = xml[i].UiTest;
						}
						// 设置uitexture
						string uiPicConfig = xml[i].UiPic;
						// Entries are "occupation,name" separated by '|'. The loop does not break,
						// so the last match wins; with no match uiPic keeps its old value, and a
						// non-numeric occupation makes int.Parse throw.
						if(!string.IsNullOrEmpty(uiPicConfig))
						{
							string[] uiPics = uiPicConfig.Split('|');
							if(uiPics != null)
							{
								foreach(string occuPic in uiPics)
								{
									if(string.IsNullOrEmpty(occuPic) == false)
									{
										string[] uiTexture = occuPic.Split(',');
										if(uiTexture != null && uiTexture.Length == 2
											&& int.Parse(uiTexture[0]) == Global.Data.roleData.Occupation)
										{
											uiPic = uiTexture[1];
										}
									}
								}
							}
						}
						else
						{
							uiPic = string.Empty;
						}
						// 设置UI背景
						pic = xml[i].Picture;
						// Same "occupation,name" form; TryParse turns a bad occupation into 0, so
						// it matches occupation 0. The first match sets the URL, assigned only
						// when it differs from the current one.
						string[] allType = pic.Split('|');
						List<string[]> usedList = new List<string[]>();
						// 绑定类型对应背景
						for(int j = 0; j < allType.Length; j++)
						{
							usedList.Add(allType[j].Split(','));
						}
						for(int m = 0;m < usedList.Count ;m++)
						{
							if(usedList[m].Length != 2) continue;
							int occ = 0;
							int.TryParse(usedList[m][0], out occ);
							if(Global.Data.roleData.Occupation == occ && m_Picture1 != null)
							{
								if(m_Picture1.URL != string.Format("NetImages/GameRes/Images/Hybrid/{0}.png", usedList[m][1]))
								{
									m_Picture1.URL = string.Format("NetImages/GameRes/Images/Hybrid/{0}.png", usedList[m][1]);
								}
								break;
							}
						}
						// 相关文本
						m_DicLabel.text = xml[i].Name;
						// 设定推荐模型
						if(m_Role3DModal._Target != null)
						{
							m_Role3DModal.Clear();
						}
						// 推荐菜单模型
						if(xml[i].Type == 0)
						{
							
						}
						else if(!string.IsNullOrEmpty(xml[i].UiModel))
						{
							// UiModel reuses usedList with "occupation,path" pairs; the match goes
							// into modalPath for the Picture1 click, and the model is loaded now
							// only if the centre view is already showing.
							string[] models = xml[i].UiModel.Split('|');
							if(usedList != null)
							{
								usedList.Clear();
							}
							for(int n = 0; n < models.Length; n++)
							{
								usedList.Add(models[n].Split(','));
							}
							// 读取模型
							for(int n = 0;n < usedList.Count ;n++)
							{
								if(usedList[n].Length != 2) continue;
								int occ = 0;
								int.TryParse(usedList[n][0], out occ);
								if(Global.Data.roleData.Occupation == occ)
								{
									float modelScale = 1;
									if(xml[i].ModelScale > 0)
									{
										modelScale = xml[i].ModelScale;
									}
									modalPath = usedList[n][1];
									if(m_Center.activeInHierarchy)
									{
										UIHelper.LoadModelResourceBack(m_CenterRole3DModal, usedList[n][1], uiScale, delegate(GameObject obj) {
											if(curVo != null)
											{
												string playerParams = curVo.ModelParams;
												Animation an = obj.GetComponent<Animation>();
												if (an != null)
												{
													an.playAutomatically = true;
													an.wrapMode = WrapMode.Loop;
													an.Play();
												}
												
												if (string.IsNullOrEmpty(playerParams) == false){
													string[] occuParam = playerParams.Split('|');
													if (occuParam != null && occuParam.Length > Global.Data.roleData.Occupation) {
														string singel = occuParam[Global.Data.roleData.Occupation];
														if (string.IsNullOrEmpty(singel) == false){
															string[] rotationPos = singel.Split(',');
															if (rotationPos != null && rotationPos.Length > 2) {
																obj.transform.localEulerAngles = new Vector3(float.Parse(rotationPos[0]),float.Parse(rotationPos[1]),float.Parse(rotationPos[2]));
															}
														}
													}
												}
												
												string modelUIPoint = curVo.UiPoint;
												if (string.IsNullOrEmpty(modelUIPoint) == false){
													string[] occuUIPoint = modelUIPoint.Split('|');
													if (occuUIPoint != null && occuUIPoint.Length > Global.Data.roleData.Occupation){
														string point = occuUIPoint[Global.Data.roleData.Occupation];
														if (string.IsNullOrEmpty(point) == false){
															string[] pointStr = point.Split(',');
															if (pointStr != null && pointStr.Length > 1){
																obj.transform.localPosition = new Vector3(float.Parse(pointStr[0]), float.Parse(pointStr[1]), 0);
															}
														}
													}
												}
											}
										}, GetShaderId());
									}
									
								}
							}
							// In the model branch the centre texture is always cleared and hidden,
							// even when no occupation matched.
							m_CenterTexture.URL = string.Empty;
							m_CenterTexture.gameObject.SetActive(false);
						}
						else
						{
							// With no model, clearing modalPath makes the Picture1 click show the
							// uiPic texture instead.
							modalPath = string.Empty;
							if (string.IsNullOrEmpty(uiPic) == false)
							{
								if (m_CenterRole3DModal._Target != null)
								{
									m_CenterRole3DModal._Target = null;
								}
								m_CenterTexture.ReleaseImage(false);
								m_CenterTexture.URL = "NetImages/GameRes/Images/Hybrid/" + uiPic + ".png";
								m_CenterTexture.gameObject.SetActive(true);
								m_CenterTexture.ForceShow();
								RefreshTexture();
							}
						}
						// Stops at the first entry ahead of the player.
						hasExceedAll = false;
						break;
					}
				}
				if(hasExceedAll)
				{
					Close();
				}
			}
		}

		/// <summary>
		/// The shader field holds one id per occupation separated by '|'; e.g. "3|5|7" with
		/// Occupation 1 gives 5. Returns -1 when the field or the occupation's slot is empty or out
		/// of range.
		/// </summary>
		private int GetShaderId()
		{
			int shaderId = -1;
			string shaders = curVo.shader;
			if (!string.IsNullOrEmpty(shaders))
			{
				string[] occuShaders = shaders.Split('|');
				if (occuShaders != null && occuShaders.Length > Global.Data.roleData.Occupation)
				{
					string occuShader = occuShaders[Global.Data.roleData.Occupation];
					if (!string.IsNullOrEmpty(occuShader))
					{
						shaderId = int.Parse(occuShader);
					}
				}
			}
			return shaderId;
		}

		/// <summary>
		/// Hiding always hides the main UI, the open task box and the joystick, activates the root
		/// panel and hides m_panel. Showing with showTaskBox false leaves main UI and task box
		/// visibility unchanged, but still enables the joystick if the main UI is already visible,
		/// and shows m_panel.
		/// </summary>
		private void SetShowMainUI(bool isShow, bool showTaskBox = true)
		{
			TaskBoxMiniUILogic logic;
			logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskBox) as TaskBoxMiniUILogic;
			if (isShow)
			{
				if (GameUIFrameLogic.GetInstance().m_MainUILogic != null)
				{
					if (showTaskBox)
					{
						GameUIFrameLogic.GetInstance().m_MainUILogic.bSetVisible = true;
					}
				}
				if (logic != null && logic.isOpen())
				{
					if (showTaskBox)
					{
						logic.bSetVisible = true;
					}
				}
				if(GameUIFrameLogic.GetInstance().m_MainUILogic != null && GameUIFrameLogic.GetInstance().m_MainUILogic.bSetVisible)
				{
					JoystickLogic.SetJoyStickState(true);
				}
				m_panel.SetActive(true);
			}
			else
			{
				if (GameUIFrameLogic.GetInstance().m_MainUILogic != null)
				{
					GameUIFrameLogic.GetInstance().m_MainUILogic.bSetVisible = false;
				}
				if (logic != null && logic.isOpen())
				{
					logic.bSetVisible = false;
				}

				JoystickLogic.SetJoyStickState(false);			//禁掉摇杆
				aTmUIPanel.gameObject.SetActive(true);
				m_panel.SetActive(false);
			}
		}

		/// <summary>
		/// Only acts in city scenes. It reuses the stored instance, opens it if closed, then hides
		/// it while another full-screen UI exists.
		/// </summary>
		public static void OpenUI()
		{
			if( Global.GetMapSceneUIClass( -1 ) != E_MapSceneUIClass.E_MapSceneUIClass_City ){			//NO need open system announced.
				return;
			}
			if(GameUIFrameLogic.GetInstance().m_iGongNengYuGaoUILogic == null)
			{
				GameUIFrameLogic.GetInstance().m_iGongNengYuGaoUILogic = new GongNengYuGaoUILogic();
			}
			GongNengYuGaoUILogic gameui = GameUIFrameLogic.GetInstance().m_iGongNengYuGaoUILogic;
			if (!gameui.bIsOpen)
			{
				gameui.Open();
			}
			gameui.bSetVisible = !GameUIFrameLogic.GetInstance().ExistFullScreenUI();
		}
	}
}
