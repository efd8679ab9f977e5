/*
 * Shows battle broadcasts one at a time as a fading banner. Broadcasts wait in dataQueue, and
 * TweenFinish pulls the next one and hands it to Show, which fills in names, head icons, texts,
 * gradient colors and one of four effects. Update then holds the banner for three seconds and
 * plays the fade tween, and the end of that tween calls TweenFinish again. When the queue is empty
 * TweenFinish closes the window, and Close clears the queue and the timer. The streak helpers
 * write the gradient colors and activate an effect, which Show then reads, so they must run after
 * Show switches every effect off.
 */
using System.Collections.Generic;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;
namespace AldaRix.GameEngine.Logic
{
	public class GodLikeUILogic : SelroRel
	{
		/// <summary>
		/// Names of the child nodes in the layout; InitializeComponent looks up nodes with the same
		/// literal names.
		/// </summary>
		private const string n_KillTypeLab1 = "KillTypeLab1";
		private const string n_KillTypeLab2 = "KillTypeLab2";
		private const string n_bg = "bg";
		private const string n_PlayerNameLb1 = "PlayerNameLb1";
		private const string n_PlayerNameLb2 = "PlayerNameLb2";
		private const string n_HeadObj2 = "HeadObj2";
		private const string n_Table = "Table";
		private const string n_HeadIcon1 = "HeadIcon1";
		private const string n_HeadIcon2 = "HeadIcon2";
		private const string n_ShowUI = "ShowUI";
		private const string n_ZhanChangGuangBo_green_effect = "ZhanChangGuangBo_green_effect";
		private const string n_ZhanChangGuangBo_purple_effect = "ZhanChangGuangBo_purple_effect";
		private const string n_ZhanChangGuangBo_gold_effect = "ZhanChangGuangBo_gold_effect";
		private const string n_ZhanChangGuangBo_blue_effect = "ZhanChangGuangBo_blue_effect";
		/// <summary>
		/// Pending broadcasts in arrival order. TweenFinish dequeues one at a time and Close
		/// empties the queue, so anything still waiting is dropped when the window closes or
		/// reopens.
		/// </summary>
		public Queue<GodLikeData> dataQueue = new Queue<GodLikeData>();
		private UILabel m_KillTypeLab1;
		private UILabel m_KillTypeLab2;
		private UISprite m_bg;
		private UILabel m_PlayerNameLb1;
		private UILabel m_PlayerNameLb2;
		private UnityEngine.GameObject m_HeadObj2;
		private UITable m_Table;
		private ShowNetImage m_HeadIcon1;
		private ShowNetImage m_HeadIcon2;
		private UnityEngine.GameObject m_ShowUI;
		private UnityEngine.GameObject m_ZhanChangGuangBo_green_effect;
		private UnityEngine.GameObject m_ZhanChangGuangBo_purple_effect;
		private UnityEngine.GameObject m_ZhanChangGuangBo_gold_effect;
		private UnityEngine.GameObject m_ZhanChangGuangBo_blue_effect;
		/// <summary>
		/// Kill-count thresholds from the config parameter, in config order; GetTextBuyKillNum
		/// treats index i as streak tier i + 1.
		/// </summary>
		private int[] _lianShaKillNum;
		/// <summary>
		/// Seconds the current banner has been held; it is reset to 0 whenever a new banner is
		/// shown.
		/// </summary>
		private float m_TimeDetla;
		/// <summary>
		/// True while a banner is on screen and counting toward the three-second fade; TweenFinish
		/// ignores calls while it is set.
		/// </summary>
		private bool m_IsStartTiming;
		/// <summary>
		/// Set when a fade starts; once it is set, TweenFinish restores the faded widget's alpha to
		/// 1 before showing the next banner.
		/// </summary>
		private bool m_IsShowing;
		/// <summary>
		/// Gradient colors shared between the streak helpers and Show: a helper writes them, and
		/// Show converts them with TMUITool.HexToColorEx right afterwards.
		/// </summary>
		private uint labelTopColor;
		private uint labelBottomColor;
		public override E_UIWindows_Type UIWinowsType()
		{
			return E_UIWindows_Type.E_UIWindows_GodLike;
		}
		public override E_UIWindow_Level UIWindowLevel()
		{
			return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
		}
		public override void Open()
		{
			// Reopening an open window closes it first, which also clears dataQueue and the timer.
			if (this.isOpen())
			{
				this.Close();
			}
			base.Open();
			this.LoadUIByPath(UIConst.UI_GodLike_Path);
			this.OpenForm();
		}
		public override void Close()
		{
			// Clearing this flag before the base close means a later Update cannot start a fade on
			// the closed window.
			this.m_IsStartTiming = false;
			this.m_TimeDetla = 0f;
			if (this.dataQueue != null)
			{
				this.dataQueue.Clear();
			}
			base.Close();
		}
		/// <summary>
		/// On a load failure the window closes. Otherwise it caches the child widgets and builds
		/// _lianShaKillNum from a comma-separated parameter: HYSYLianShaGuangBo in the
		/// HuanYingSiYuan scene class and LianShaGuangBo everywhere else. For example, "3,5,10,20"
		/// gives {3,5,10,20}, and int.Parse throws on any non-numeric piece, including the empty
		/// piece a trailing comma leaves.
		/// </summary>
		protected override void InitializeComponent(bool bSuccess)
		{
			if (!bSuccess)
			{
				this.Close();
				return;
			}
			this.m_KillTypeLab1 = base.GetLabel("KillTypeLab1");
			this.m_KillTypeLab2 = base.GetLabel("KillTypeLab2");
			this.m_bg = base.GetSprite("bg");
			this.m_PlayerNameLb1 = base.GetLabel("PlayerNameLb1");
			this.m_PlayerNameLb2 = base.GetLabel("PlayerNameLb2");
			this.m_HeadObj2 = base.GetGameObject("HeadObj2");
			this.m_Table = base.GetTable("Table");
			this.m_HeadIcon1 = base.GetNetImage("HeadIcon1");
			this.m_HeadIcon2 = base.GetNetImage("HeadIcon2");
			this.m_ShowUI = base.GetGameObject("ShowUI");
			this.m_ZhanChangGuangBo_green_effect = base.GetGameObject("ZhanChangGuangBo_green_effect");
			this.m_ZhanChangGuangBo_purple_effect = base.GetGameObject("ZhanChangGuangBo_purple_effect");
			this.m_ZhanChangGuangBo_gold_effect = base.GetGameObject("ZhanChangGuangBo_gold_effect");
			this.m_ZhanChangGuangBo_blue_effect = base.GetGameObject("ZhanChangGuangBo_blue_effect");
			string killThresholdsText = string.Empty;
			SceneUIClasses mapSceneUIClass = AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass(-1);
			if (mapSceneUIClass == SceneUIClasses.HuanYingSiYuan)
			{
				killThresholdsText = ConfigSystemParam.GetSystemParamByName("HYSYLianShaGuangBo", true);
			}
			else
			{
				killThresholdsText = ConfigSystemParam.GetSystemParamByName("LianShaGuangBo", true);
			}
			string[] killThresholdParts = killThresholdsText.Split(new char[]
			{
				','
			});
			this._lianShaKillNum = new int[killThresholdParts.Length];
			for (int i = 0; i < killThresholdParts.Length; i++)
			{
				this._lianShaKillNum[i] = int.Parse(killThresholdParts[i]);
			}
		}
		protected override void OnUILoadFinish(bool bSuccess)
		{
			// Resets the hold timer when the layout finishes loading; it does not start timing,
			// which only TweenFinish does.
			this.m_TimeDetla = 0f;
		}
		public override void Update(float deltaTime)
		{
			if (this.m_IsStartTiming)
			{
				this.m_TimeDetla += deltaTime;
				// After 3 seconds of accumulated frame time (about 180 frames at 60 fps) the fade
				// starts. Clearing m_IsStartTiming here keeps the fade from being started again on
				// the next frame.
				if (this.m_TimeDetla >= 3f)
				{
					this.m_IsShowing = true;
					this.m_IsStartTiming = false;
					TweenAlpha component = this.m_ShowUI.GetComponent<TweenAlpha>();
					// TweenFinish is added as a one-shot onFinished callback, so it is registered
					// afresh for each fade instead of piling up.
					EventDelegate.Add(component.onFinished, new EventDelegate.Callback(this.TweenFinish), true);
					component.enabled = true;
					component.PlayForward();
				}
			}
		}
		public void TweenFinish()
		{
			// Finish events are ignored while a banner is still being held, so a stray tween end
			// cannot skip the current banner.
			if (this.m_IsStartTiming)
			{
				return;
			}
			if (this.dataQueue.Count > 0)
			{
				if (this.m_IsShowing)
				{
					if (!this.m_IsStartTiming)
					{
						GodLikeData nextData = this.dataQueue.Dequeue();
						this.Show(nextData);
						// The previous banner faded the ShowUI widget out, so its alpha is
						// restored before the timer restarts.
						this.m_ShowUI.GetComponent<UIWidget>().alpha = 1f;
						this.m_IsStartTiming = true;
						this.m_TimeDetla = 0f;
					}
				}
				else
				{
					// No fade has started yet, so the widget is still at its loaded alpha and is
					// shown as it is.
					GodLikeData nextData = this.dataQueue.Dequeue();
					this.Show(nextData);
					this.m_IsStartTiming = true;
					this.m_TimeDetla = 0f;
				}
			}
			else
			{
				// The queue is drained, so the window closes, which also stops the timer.
				this.Close();
			}
		}
		/// <summary>
		/// Finds the streak tier by scanning the thresholds from the last entry down and stopping
		/// at the first one that num reaches; it also sets the colors and activates an effect. With
		/// {3,5,10,20}, num 7 stops at index 1 (value 5) and gives tier 2. Num 2 reaches no
		/// threshold and stays at tier 0, which falls to the default case; that case matches tier
		/// 4, as does any tier above 4.
		/// </summary>
		public string GetTextBuyKillNum(int num)
		{
			string result = string.Empty;
			int streakTier = 0;
			for (int i = this._lianShaKillNum.Length - 1; i >= 0; i--)
			{
				if (num >= this._lianShaKillNum[i])
				{
					streakTier = i + 1;
					break;
				}
			}
			switch (streakTier)
			{
			case 1:
				result = Localization.Get("STR_ZHANLUTOUJIAO6082");
				this.labelTopColor = 12909195u;
				this.labelBottomColor = 4903229u;
				this.m_ZhanChangGuangBo_green_effect.SetActive(true);
				break;
			case 2:
				result = Localization.Get("STR_JIEJINZHENSHEN6083");
				this.labelTopColor = 9625846u;
				this.labelBottomColor = 4175615u;
				this.m_ZhanChangGuangBo_blue_effect.SetActive(true);
				break;
			case 3:
				result = Localization.Get("STR_WEIMENGWUPI396");
				this.labelTopColor = 16766965u;
				this.labelBottomColor = 12944638u;
				this.m_ZhanChangGuangBo_purple_effect.SetActive(true);
				break;
			case 4:
				result = Localization.Get("STR_CHAOYUEZHENSHEN6085");
				this.labelTopColor = 16775104u;
				this.labelBottomColor = 16765232u;
				this.m_ZhanChangGuangBo_gold_effect.SetActive(true);
				break;
			default:
				result = Localization.Get("STR_CHAOYUEZHENSHEN6085");
				this.labelTopColor = 16775104u;
				this.labelBottomColor = 16765232u;
				this.m_ZhanChangGuangBo_gold_effect.SetActive(true);
				break;
			}
			return result;
		}
		/// <summary>
		/// Arena streak text matches exact counts only: 3, 6 and 9 each get a text, colors and an
		/// effect. Any other count, such as 4 or 12, returns an empty string but still sets colors
		/// and activates the gold effect.
		/// </summary>
		public string GetFightTeamArenaTextBuyKillNum(int num)
		{
			string result = string.Empty;
			switch (num)
			{
			case 3:
				result = Localization.Get("STR_SHIBUKEDANG6086");
				this.labelTopColor = 12909195u;
				this.labelBottomColor = 4903229u;
				this.m_ZhanChangGuangBo_green_effect.SetActive(true);
				break;
			case 6:
				result = Localization.Get("STR_YIJINGCHENGBASHACHANG6087");
				this.labelTopColor = 9625846u;
				this.labelBottomColor = 4175615u;
				this.m_ZhanChangGuangBo_blue_effect.SetActive(true);
				break;
			case 9:
				result = Localization.Get("STR_YIJINGJIEJINCHAOSHEN6088");
				this.labelTopColor = 16766965u;
				this.labelBottomColor = 12944638u;
				this.m_ZhanChangGuangBo_gold_effect.SetActive(true);
				break;
			default:
				result = string.Empty;
				this.labelTopColor = 16775104u;
				this.labelBottomColor = 16765232u;
				this.m_ZhanChangGuangBo_gold_effect.SetActive(true);
				break;
			}
			return result;
		}
		/// <summary>
		/// Team PK streak text covers the exact counts 5, 10, 15, 20 and 25, and every count above
		/// 30 shares one text. Any other count, for example 12, 27 or exactly 30, returns an empty
		/// string with the gold effect still active.
		/// </summary>
		public string GetFightTeamPKTextBuyKillNum(int num)
		{
			string result = string.Empty;
			switch (num)
			{
			case 5:
				result = Localization.Get("STR_ZHENGZAIZHANLUTOUJIAO397");
				this.labelTopColor = 12909195u;
				this.labelBottomColor = 4903229u;
				this.m_ZhanChangGuangBo_green_effect.SetActive(true);
				break;
			case 10:
				result = Localization.Get("STR_YIJINGBAOZOU6090");
				this.labelTopColor = 12909195u;
				this.labelBottomColor = 4903229u;
				this.m_ZhanChangGuangBo_green_effect.SetActive(true);
				break;
			case 15:
				result = Localization.Get("STR_YIJINGWURENNENGDI6091");
				this.labelTopColor = 9625846u;
				this.labelBottomColor = 4175615u;
				this.m_ZhanChangGuangBo_blue_effect.SetActive(true);
				break;
			case 20:
				result = Localization.Get("STR_YIZHUZAILIAOZHANCHANG6092");
				this.labelTopColor = 9625846u;
				this.labelBottomColor = 4175615u;
				this.m_ZhanChangGuangBo_blue_effect.SetActive(true);
				break;
			case 25:
				result = Localization.Get("STR_YIJIEJINSHENLIAO6093");
				this.labelTopColor = 16766965u;
				this.labelBottomColor = 12944638u;
				this.m_ZhanChangGuangBo_purple_effect.SetActive(true);
				break;
			default:
				if (num > 30)
				{
					result = Localization.Get("STR_YIJINGJIEJINCHAOSHEN6088");
					this.labelTopColor = 16766965u;
					this.labelBottomColor = 12944638u;
					this.m_ZhanChangGuangBo_gold_effect.SetActive(true);
				}
				else
				{
					result = string.Empty;
					this.labelTopColor = 16775104u;
					this.labelBottomColor = 16765232u;
					this.m_ZhanChangGuangBo_gold_effect.SetActive(true);
				}
				break;
			}
			return result;
		}
		/// <summary>
		/// Fills the banner for one broadcast. Player 1's name and head icon are always set; the
		/// texts, colors, effects and second player's slot depend on the type.
		/// </summary>
		public void Show(GodLikeData _data)
		{
			this.m_PlayerNameLb1.text = _data.RoleName1;
			this.SetHeadIconTex(this.m_HeadIcon1.gameObject, AldaRix.GameEngine.Logic.Global.CalcOriginalOccupationID(_data.occ1), _data.openid1, _data.headIconURL1, 37, 37, 2, true, true, true);
			// Every effect is switched off first, so only the one chosen below or by a streak
			// helper stays active.
			this.m_ZhanChangGuangBo_green_effect.SetActive(false);
			this.m_ZhanChangGuangBo_blue_effect.SetActive(false);
			this.m_ZhanChangGuangBo_purple_effect.SetActive(false);
			this.m_ZhanChangGuangBo_gold_effect.SetActive(false);
			// Cases that do not touch m_HeadObj2 or m_KillTypeLab2 leave them as the previous
			// banner set them. A type with no case here updates only player 1's name and icon.
			switch (_data.type)
			{
			// The helper runs before its colors are read, because the helper is what writes
			// labelTopColor and labelBottomColor.
			case Battle_BroadCast_Type.Type_ContinueKill:
				this.m_KillTypeLab1.text = this.GetTextBuyKillNum(_data.killNum);
				this.m_KillTypeLab1.gradientTop = TMUITool.HexToColorEx(this.labelTopColor);
				this.m_KillTypeLab1.gradientBottom = TMUITool.HexToColorEx(this.labelBottomColor);
				this.m_KillTypeLab2.gameObject.SetActive(false);
				this.m_PlayerNameLb2.text = string.Empty;
				break;
			// Shows both players, with a fixed text on the first label and the ended streak's tier
			// text on the second, both using the tier colors.
			case Battle_BroadCast_Type.Type_EndTargetContinueKill:
				this.m_HeadObj2.SetActive(true);
				this.m_KillTypeLab1.text = Localization.Get("STR_ZHONGJIELIAO6094");
				this.m_KillTypeLab2.gameObject.SetActive(true);
				this.m_KillTypeLab2.text = this.GetTextBuyKillNum(_data.killNum);
				this.m_KillTypeLab1.gradientTop = TMUITool.HexToColorEx(this.labelTopColor);
				this.m_KillTypeLab1.gradientBottom = TMUITool.HexToColorEx(this.labelBottomColor);
				this.m_KillTypeLab2.gradientTop = TMUITool.HexToColorEx(this.labelTopColor);
				this.m_KillTypeLab2.gradientBottom = TMUITool.HexToColorEx(this.labelBottomColor);
				this.m_PlayerNameLb2.text = _data.RoleName2;
				this.SetHeadIconTex(this.m_HeadIcon2.gameObject, AldaRix.GameEngine.Logic.Global.CalcOriginalOccupationID(_data.occ2), _data.openid2, _data.headIconURL2, 37, 37, 2, true, true, true);
				break;
			case Battle_BroadCast_Type.Type_BossBeHert:
				this.m_KillTypeLab2.gameObject.SetActive(false);
				this.m_KillTypeLab1.text = Localization.Get("STR_JIBAI398");
				this.m_PlayerNameLb2.text = string.Empty;
				this.labelTopColor = 16766965u;
				this.labelBottomColor = 12944638u;
				this.m_ZhanChangGuangBo_purple_effect.SetActive(true);
				this.m_KillTypeLab1.gradientTop = TMUITool.HexToColorEx(this.labelTopColor);
				this.m_KillTypeLab1.gradientBottom = TMUITool.HexToColorEx(this.labelBottomColor);
				break;
			case Battle_BroadCast_Type.Type_GuangMu:
				this.m_KillTypeLab2.gameObject.SetActive(false);
				this.m_KillTypeLab1.text = Localization.Get("STR_JIPOCHENGMEN6096");
				this.m_PlayerNameLb2.text = string.Empty;
				this.labelTopColor = 16766965u;
				this.labelBottomColor = 12944638u;
				this.m_ZhanChangGuangBo_purple_effect.SetActive(true);
				this.m_KillTypeLab1.gradientTop = TMUITool.HexToColorEx(this.labelTopColor);
				this.m_KillTypeLab1.gradientBottom = TMUITool.HexToColorEx(this.labelBottomColor);
				break;
			case Battle_BroadCast_Type.Type_ZLMonster:
				this.m_KillTypeLab2.gameObject.SetActive(false);
				this.m_KillTypeLab1.text = Localization.Get("STR_JIBAI398");
				this.m_PlayerNameLb2.text = string.Empty;
				this.labelTopColor = 9625846u;
				this.labelBottomColor = 4175615u;
				this.m_ZhanChangGuangBo_blue_effect.SetActive(true);
				this.m_KillTypeLab1.gradientTop = TMUITool.HexToColorEx(this.labelTopColor);
				this.m_KillTypeLab1.gradientBottom = TMUITool.HexToColorEx(this.labelBottomColor);
				break;
			case Battle_BroadCast_Type.Type_FirstKill:
				this.m_KillTypeLab1.text = Localization.Get("STR_DIYIDIXUE6097");
				this.m_PlayerNameLb2.text = string.Empty;
				this.labelTopColor = 16766965u;
				this.labelBottomColor = 12944638u;
				this.m_ZhanChangGuangBo_purple_effect.SetActive(true);
				this.m_KillTypeLab1.gradientTop = TMUITool.HexToColorEx(this.labelTopColor);
				this.m_KillTypeLab1.gradientBottom = TMUITool.HexToColorEx(this.labelBottomColor);
				break;
			case Battle_BroadCast_Type.Type_FightTeamArenaKillOther:
				this.labelTopColor = 9625846u;
				this.labelBottomColor = 4175615u;
				this.m_HeadObj2.SetActive(true);
				this.m_KillTypeLab1.text = Localization.Get("STR_JIDAOLIAO6098");
				this.m_KillTypeLab1.gradientTop = TMUITool.HexToColorEx(this.labelTopColor);
				this.m_KillTypeLab1.gradientBottom = TMUITool.HexToColorEx(this.labelBottomColor);
				this.m_KillTypeLab2.gameObject.SetActive(true);
				this.m_KillTypeLab2.text = string.Empty;
				this.m_KillTypeLab2.gradientTop = TMUITool.HexToColorEx(this.labelTopColor);
				this.m_KillTypeLab2.gradientBottom = TMUITool.HexToColorEx(this.labelBottomColor);
				this.m_PlayerNameLb2.text = _data.RoleName2;
				this.SetHeadIconTex(this.m_HeadIcon2.gameObject, AldaRix.GameEngine.Logic.Global.CalcOriginalOccupationID(_data.occ2), _data.openid2, _data.headIconURL2, 37, 37, 2, true, true, true);
				this.m_ZhanChangGuangBo_green_effect.SetActive(true);
				break;
			case Battle_BroadCast_Type.Type_FightTeamArenaKillThis:
				this.labelTopColor = 9625846u;
				this.labelBottomColor = 4175615u;
				this.m_HeadObj2.SetActive(true);
				this.m_KillTypeLab1.text = Localization.Get("STR_BEI6099");
				this.m_KillTypeLab1.gradientTop = TMUITool.HexToColorEx(this.labelTopColor);
				this.m_KillTypeLab1.gradientBottom = TMUITool.HexToColorEx(this.labelBottomColor);
				this.m_KillTypeLab2.gameObject.SetActive(true);
				this.m_KillTypeLab2.text = Localization.Get("STR_JIBAILIAO399");
				this.m_KillTypeLab2.gradientTop = TMUITool.HexToColorEx(this.labelTopColor);
				this.m_KillTypeLab2.gradientBottom = TMUITool.HexToColorEx(this.labelBottomColor);
				this.m_PlayerNameLb2.text = _data.RoleName2;
				this.SetHeadIconTex(this.m_HeadIcon2.gameObject, AldaRix.GameEngine.Logic.Global.CalcOriginalOccupationID(_data.occ2), _data.openid2, _data.headIconURL2, 37, 37, 2, true, true, true);
				this.m_ZhanChangGuangBo_green_effect.SetActive(true);
				break;
			// Arena and team PK streak banners hide the second head slot, so a one-player banner
			// does not keep the previous opponent's icon.
			case Battle_BroadCast_Type.Type_FightTeamArenaCotinueKill:
				this.m_KillTypeLab1.text = this.GetFightTeamArenaTextBuyKillNum(_data.killNum);
				this.m_KillTypeLab1.gradientTop = TMUITool.HexToColorEx(this.labelTopColor);
				this.m_KillTypeLab1.gradientBottom = TMUITool.HexToColorEx(this.labelBottomColor);
				this.m_KillTypeLab2.gameObject.SetActive(false);
				this.m_PlayerNameLb2.text = string.Empty;
				this.m_HeadObj2.SetActive(false);
				break;
			case Battle_BroadCast_Type.Type_FightTeamPKCotinueKill:
				this.m_KillTypeLab1.text = this.GetFightTeamPKTextBuyKillNum(_data.killNum);
				this.m_KillTypeLab1.gradientTop = TMUITool.HexToColorEx(this.labelTopColor);
				this.m_KillTypeLab1.gradientBottom = TMUITool.HexToColorEx(this.labelBottomColor);
				this.m_KillTypeLab2.gameObject.SetActive(false);
				this.m_PlayerNameLb2.text = string.Empty;
				this.m_HeadObj2.SetActive(false);
				break;
			// Ending a team PK streak shows both players, two fixed texts and the green effect.
			case Battle_BroadCast_Type.Type_FightTeamPKEndCotinueKill:
				this.labelTopColor = 9625846u;
				this.labelBottomColor = 4175615u;
				this.m_HeadObj2.SetActive(true);
				this.m_KillTypeLab1.text = Localization.Get("STR_ZHONGJIELIAO6094");
				this.m_KillTypeLab1.gradientTop = TMUITool.HexToColorEx(this.labelTopColor);
				this.m_KillTypeLab1.gradientBottom = TMUITool.HexToColorEx(this.labelBottomColor);
				this.m_KillTypeLab2.gameObject.SetActive(true);
				this.m_KillTypeLab2.text = Localization.Get("STR_DELIANSHA6101");
				this.m_KillTypeLab2.gradientTop = TMUITool.HexToColorEx(this.labelTopColor);
				this.m_KillTypeLab2.gradientBottom = TMUITool.HexToColorEx(this.labelBottomColor);
				this.m_PlayerNameLb2.text = _data.RoleName2;
				this.SetHeadIconTex(this.m_HeadIcon2.gameObject, AldaRix.GameEngine.Logic.Global.CalcOriginalOccupationID(_data.occ2), _data.openid2, _data.headIconURL2, 37, 37, 2, true, true, true);
				this.m_ZhanChangGuangBo_green_effect.SetActive(true);
				break;
			}
			// The table is laid out again after the texts and active children change, so the new
			// label sizes take effect.
			this.m_Table.Reposition();
		}
	}
}
