/*
 * Drives the target panel that shows a monster's or boss's name, level, HP bars and owner line.
 * InitializeComponent finds the child widgets by name once the UI has loaded, and every property
 * setter depends on those lookups. Each visibility setter shows or hides a panel, refreshes the
 * owner line through SetGuiShu and reapplies the map's anchor offsets. For bosses, SetLifeInfo
 * sets the HP per layer; UpdateLife then splits each new life value into a layer index and a
 * remainder and sets three stacked bars. Each frame, Update calls OnUpdate, which slides the
 * trailing bar toward the new value.
 */
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using System;
using UnityEngine;

public class MonsterFaceLogic : SelroRel
{
	/// <summary>
	/// Names of child objects in the loaded UI; InitializeComponent passes the same strings to
	/// GetLabel and GetGameObject.
	/// </summary>
	private const string MonsterFaceLevel = "MonsterFaceLevel";

	private const string MonsterFaceName = "MonsterFaceName";

	private const string BossFaceLevel = "BossFaceLevel";

	private const string BossFaceName = "BossFaceName";

	private const string BossFaceDepth = "BossFaceDepth";

	private const string MonsterFacePart = "MonsterFacePart";

	private const string BossFacePart = "BossFacePart";

	private const string MonsterFaceHPBar = "MonsterFaceHPBar";

	private const string BossFaceHPBar0 = "BossFaceHPBar0";

	private const string BossFaceHPBar1 = "BossFaceHPBar1";

	private const string BossFaceHPBar2 = "BossFaceHPBar2";

	private const string monsterBelong = "monsterBelong";

	private const string monsterBelongTip = "monsterBelongTip";

	private const string bossBelong = "bossBelong";

	private const string bossBelongTip = "bossBelongTip";

	private const string monsterBak = "Bak (1)";

	private const string bossBak = "Bak";

	private const string backCollicer = "backCollicer";

	private const string BelongNameLabel = "BelongNameLabel";

	private const string BelongLabel = "BelongLabel";

	private const string MonsterBelongLabel = "MonsterBelongLabel";

	private const string MonsterBelongNameLabel = "MonsterBelongNameLabel";

	private UILabel m_MonsterFaceLevel;

	private UILabel m_MonsterFaceName;

	private UILabel m_BossFaceLevel;

	private UILabel m_BossFaceName;

	private UILabel m_BossFaceDepth;

	private GameObject m_MonsterFacePart;

	private GameObject m_BossFacePart;

	private GameObject m_MonsterFaceHPBar;

	private GameObject m_BossFaceHPBar0;

	private GameObject m_BossFaceHPBar1;

	private GameObject m_BossFaceHPBar2;

	private GameObject m_monsterBelong;

	private GameObject m_bossBelong;

	private GameObject m_monsterTip;

	private GameObject m_bossTip;

	private GameObject m_monsterBak;

	private GameObject m_bossBak;

	private GameObject m_backCollider;

	private UILabel m_BelongNameLabel;

	private GameObject m_BelongLabel;

	private GameObject m_MonsterBelongLabel;

	private UILabel m_MonsterBelongNameLabel;

	/// <summary>
	/// Despite its name, this holds the progress bar on the MonsterFaceHPBar object, and
	/// MonsterLifePercent writes to it.
	/// </summary>
	public GImgProgressBar m_BossFaceHPBar;

	/// <summary>
	/// Bar 0 is the layer underneath the current one: full whenever a lower layer remains, empty on
	/// the last layer.
	/// </summary>
	public GImgProgressBar m_BossHPBar0;

	/// <summary>
	/// Bar 1 trails behind on damage: it keeps the old value and OnUpdate lowers it toward bar 2.
	/// </summary>
	public GImgProgressBar m_BossHPBar1;

	/// <summary>
	/// Bar 2 is the front bar and takes the new value inside the current layer.
	/// </summary>
	public GImgProgressBar m_BossHPBar2;

	private int monsterRoleID;

	private long TotalLife = 2147483647L;

	/// <summary>
	/// HP per layer, TotalLife / LifeDepth. The int.MaxValue default treats any life as a single
	/// layer until SetLifeInfo runs.
	/// </summary>
	private long FullLife = 2147483647L;

	private long LifeDepth = 1L;

	/// <summary>
	/// Zero-based layer index last drawn; the depth label shows it plus one.
	/// </summary>
	private long CurrentDepth;

	private long CurrentLife;

	private long NewLife;

	/// <summary>
	/// Life within the current layer, in the range 1..FullLife; it reaches 0 only on the bottom
	/// layer.
	/// </summary>
	private long CurrentLifev;

	private long NewLifev;

	/// <summary>
	/// Slide speed in bar fractions per second. UpdateLife sets it to change / FullLife, so a
	/// change inside one layer animates in about one second.
	/// </summary>
	private float deltav = 0.02f;

	/// <summary>
	/// Time.fixedTime at the last life change.
	/// </summary>
	private float UpdateTime;

	private int bossRoleId;

	public int MonsterRoleID
	{
		get
		{
			return this.monsterRoleID;
		}
		set
		{
			this.monsterRoleID = value;
			// Refreshes the owner line with the panel's current visibility, so a new target's
			// owner shows at once.
			this.SetGuiShu(this.MonsterVisibility, false);
		}
	}

	public string MonsterName
	{
		get
		{
			// Reads the label directly, so it needs InitializeComponent to have run first.
			return this.m_MonsterFaceName.text;
		}
		set
		{
			this.m_MonsterFaceName.text = value;
		}
	}

	public string MonsterLevel
	{
		set
		{
			this.m_MonsterFaceLevel.text = value;
		}
	}

	public double MonsterLifePercent
	{
		set
		{
			this.m_BossFaceHPBar.Percent = value;
		}
	}

	public bool SpecialMonsterVisibily
	{
		get
		{
			// Reads false when the panel was never found, so callers can query it before loading.
			return this.m_MonsterFacePart != null && this.m_MonsterFacePart.activeSelf;
		}
		set
		{
			// Setting true while the panel is already shown forces false, so a second call hides
			// it.
			if (this.m_MonsterFacePart != null && this.m_MonsterFacePart.activeSelf)
			{
				value = false;
			}
			if (this.m_MonsterFacePart != null)
			{
				this.m_MonsterFacePart.SetActive(value);
				this.SetGuiShu(value, false);
				// Offsets are reapplied on every toggle because the current map's UiType decides
				// them: UiType 1 uses -103/-107, any other value -25/-48.
				SettingMapVO data = ConfigVO<SettingMapVO>.Instance.GetData(AldaRix.GameEngine.Logic.Global.Data.roleData.MapCode);
				if (data != null)
				{
					if (data.UiType == 1)
					{
						this.m_MonsterFacePart.GetComponent<MyUIAnchor>().offset.y = -103f;
						this.m_BossFacePart.GetComponent<MyUIAnchor>().offset.y = -107f;
					}
					else
					{
						this.m_MonsterFacePart.GetComponent<MyUIAnchor>().offset.y = -25f;
						this.m_BossFacePart.GetComponent<MyUIAnchor>().offset.y = -48f;
					}
				}
			}
		}
	}

	public bool MonsterVisibility
	{
		get
		{
			return this.m_MonsterFacePart != null && this.m_MonsterFacePart.activeSelf;
		}
		set
		{
			// In these four scene classes the monster panel always stays hidden, whatever the
			// caller passes.
			SceneUIClasses mapSceneUIClass = AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass(-1);
			SceneUIClasses sceneUIClasses = mapSceneUIClass;
			if (sceneUIClasses == SceneUIClasses.WangZheXiaGu || sceneUIClasses == SceneUIClasses.TieXueLuJing || sceneUIClasses == SceneUIClasses.ZhanMengZhanChang || sceneUIClasses == SceneUIClasses.DragonBattle)
			{
				value = false;
			}
			if (this.m_MonsterFacePart != null)
			{
				this.m_MonsterFacePart.SetActive(value);
				this.SetGuiShu(value, false);
				SettingMapVO data = ConfigVO<SettingMapVO>.Instance.GetData(AldaRix.GameEngine.Logic.Global.Data.roleData.MapCode);
				if (data != null)
				{
					if (data.UiType == 1)
					{
						this.m_MonsterFacePart.GetComponent<MyUIAnchor>().offset.y = -103f;
						this.m_BossFacePart.GetComponent<MyUIAnchor>().offset.y = -107f;
					}
					else
					{
						this.m_MonsterFacePart.GetComponent<MyUIAnchor>().offset.y = -25f;
						this.m_BossFacePart.GetComponent<MyUIAnchor>().offset.y = -48f;
					}
				}
			}
		}
	}

	public int BossRoleID
	{
		get
		{
			return this.bossRoleId;
		}
		set
		{
			this.bossRoleId = value;
			// Passes isBoss true so SetGuiShu uses the boss widgets and BossRoleID.
			this.SetGuiShu(this.BossVisibility, true);
		}
	}

	public string BossName
	{
		get
		{
			return this.m_BossFaceName.text;
		}
		set
		{
			this.m_BossFaceName.text = value;
		}
	}

	public int BossMonsterID { get; set; }

	public string BossLevel
	{
		set
		{
			this.m_BossFaceLevel.text = value;
		}
	}

	public bool BossVisibility
	{
		get
		{
			return this.m_BossFacePart != null && this.m_BossFacePart.activeSelf;
		}
		set
		{
			// The anchor block below also uses m_MonsterFacePart, so both parts must have been
			// found.
			if (this.m_BossFacePart != null)
			{
				SceneUIClasses mapSceneUIClass = AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass(-1);
				SceneUIClasses sceneUIClasses = mapSceneUIClass;
				if (sceneUIClasses == SceneUIClasses.WangZheXiaGu || sceneUIClasses == SceneUIClasses.TieXueLuJing || sceneUIClasses == SceneUIClasses.ZhanMengZhanChang || sceneUIClasses == SceneUIClasses.DragonBattle)
				{
					value = false;
				}
				this.m_BossFacePart.SetActive(value);
				this.SetGuiShu(value, true);
				SettingMapVO data = ConfigVO<SettingMapVO>.Instance.GetData(AldaRix.GameEngine.Logic.Global.Data.roleData.MapCode);
				if (data != null)
				{
					if (data.UiType == 1)
					{
						this.m_MonsterFacePart.GetComponent<MyUIAnchor>().offset.y = -103f;
						this.m_BossFacePart.GetComponent<MyUIAnchor>().offset.y = -107f;
					}
					else
					{
						this.m_MonsterFacePart.GetComponent<MyUIAnchor>().offset.y = -25f;
						this.m_BossFacePart.GetComponent<MyUIAnchor>().offset.y = -48f;
					}
				}
			}
		}
	}

	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_MonsterFace;
	}

	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_MainUI;
	}

	public override void Open()
	{
		SceneUIClasses mapSceneUIClass = AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass(-1);
		// Opening is skipped entirely in these two scene classes.
		if (mapSceneUIClass == SceneUIClasses.YongZheShiLian || mapSceneUIClass == SceneUIClasses.ZhanMengZhanChang)
		{
			return;
		}
		// Closing first restarts the load when the window is already open.
		if (this.isOpen())
		{
			this.Close();
		}
		base.Open();
		// Loading happens after base.Open, and InitializeComponent then receives the load result.
		this.LoadUIByPath(UIConst.UI_MONSTERFACE_PATH);
		this.OpenForm();
	}

	protected override void OnUILoadFinish(bool bSuccess)
	{
	}

	public override void Close()
	{
		base.Close();
	}

	public override void Update(float deltaTime)
	{
		// OnUpdate reads Time.deltaTime itself, not this parameter.
		this.OnUpdate();
	}

	protected override void InitializeComponent(bool bSuccess)
	{
		if (!bSuccess)
		{
			this.Close();
			return;
		}
		this.m_MonsterFaceLevel = this.GetLabel("MonsterFaceLevel");
		this.m_MonsterFaceName = this.GetLabel("MonsterFaceName");
		this.m_BossFaceLevel = this.GetLabel("BossFaceLevel");
		this.m_BossFaceName = this.GetLabel("BossFaceName");
		this.m_BossFaceDepth = this.GetLabel("BossFaceDepth");
		this.m_MonsterFacePart = this.GetGameObject("MonsterFacePart");
		this.m_BossFacePart = this.GetGameObject("BossFacePart");
		this.m_MonsterFaceHPBar = this.GetGameObject("MonsterFaceHPBar");
		this.m_BossFaceHPBar0 = this.GetGameObject("BossFaceHPBar0");
		this.m_BossFaceHPBar1 = this.GetGameObject("BossFaceHPBar1");
		this.m_BossFaceHPBar2 = this.GetGameObject("BossFaceHPBar2");
		this.m_BelongNameLabel = this.GetLabel("BelongNameLabel");
		this.m_BelongLabel = this.GetGameObject("BelongLabel");
		this.m_MonsterBelongNameLabel = this.GetLabel("MonsterBelongNameLabel");
		this.m_MonsterBelongLabel = this.GetGameObject("MonsterBelongLabel");
		SettingMapVO data = ConfigVO<SettingMapVO>.Instance.GetData(AldaRix.GameEngine.Logic.Global.Data.roleData.MapCode);
		if (data != null)
		{
			if (data.UiType == 1)
			{
				this.m_MonsterFacePart.GetComponent<MyUIAnchor>().offset.y = -103f;
				this.m_BossFacePart.GetComponent<MyUIAnchor>().offset.y = -107f;
			}
			else
			{
				this.m_MonsterFacePart.GetComponent<MyUIAnchor>().offset.y = -25f;
				this.m_BossFacePart.GetComponent<MyUIAnchor>().offset.y = -48f;
			}
		}
		this.m_BossFaceHPBar = this.m_MonsterFaceHPBar.GetComponent<GImgProgressBar>();
		this.m_BossHPBar0 = this.m_BossFaceHPBar0.GetComponent<GImgProgressBar>();
		this.m_BossHPBar1 = this.m_BossFaceHPBar1.GetComponent<GImgProgressBar>();
		this.m_BossHPBar2 = this.m_BossFaceHPBar2.GetComponent<GImgProgressBar>();
		this.m_monsterBelong = this.GetGameObject("monsterBelong");
		this.m_monsterTip = this.GetGameObject("monsterBelongTip");
		this.m_bossBelong = this.GetGameObject("bossBelong");
		this.m_bossTip = this.GetGameObject("bossBelongTip");
		this.m_monsterBak = this.GetGameObject("Bak (1)");
		this.m_bossBak = this.GetGameObject("Bak");
		this.m_backCollider = this.GetGameObject("backCollicer");
	}

	/// <summary>
	/// Example: totalLife 30000, lifeDepth 3 gives FullLife 10000. Fractions of totalLife are
	/// truncated by the cast.
	/// </summary>
	public void SetLifeInfo(double totalLife, int lifeDepth, int level)
	{
		this.TotalLife = (long)totalLife;
		this.LifeDepth = (long)lifeDepth;
		this.FullLife = this.TotalLife / this.LifeDepth;
	}

	public void UpdateLife(double newLife)
	{
		// For an unchanged value, only the depth label is refreshed, and the front bar is cleared
		// on death. The layer state is left as it was.
		if (this.NewLife == (long)newLife)
		{
			if (newLife == 0.0 && this.m_BossHPBar2 != null)
			{
				this.m_BossHPBar2.Percent = 0.0;
			}
			if (this.m_BossFaceDepth != null)
			{
				this.m_BossFaceDepth.text = ((this.CurrentDepth + 1L <= 1L) ? string.Empty : string.Format("x{0}", this.CurrentDepth + 1L));
			}
			return;
		}
		this.NewLife = (long)newLife;
		// Example with FullLife 10000: 25000 gives depth 2, remainder 5000. 20000 gives remainder
		// 0, which is corrected to depth 1 with a full 10000, so an exact multiple shows a full
		// bar labelled "x2", not an empty one labelled "x3".
		long newDepth = this.NewLife / this.FullLife;
		this.NewLifev = this.NewLife % this.FullLife;
		if (this.NewLifev == 0L && newDepth > 0L)
		{
			this.NewLifev = this.FullLife;
			newDepth -= 1L;
		}
		// Splits the previous life the same way, so the old and new positions can be compared.
		long oldDepth = this.CurrentLife / this.FullLife;
		this.CurrentLifev = this.CurrentLife % this.FullLife;
		if (this.CurrentLifev == 0L && oldDepth > 0L)
		{
			this.CurrentLifev = this.FullLife;
			oldDepth -= 1L;
		}
		// When the layer changes, the animation starts from an empty bar when healing and a full
		// bar when damaged. The slide then stays inside the new layer.
		if (newDepth != oldDepth)
		{
			if (this.CurrentLife < this.NewLife)
			{
				this.CurrentLifev = 0L;
			}
			else
			{
				this.CurrentLifev = this.FullLife;
			}
		}
		// Sprites are swapped only on a layer change, not on every update.
		if (newDepth != this.CurrentDepth)
		{
			this.CurrentDepth = newDepth;
			UISprite backSprite = null;
			if (this.m_BossHPBar0 != null)
			{
				UIWidget foregroundWidget = this.m_BossHPBar0.foregroundWidget;
				if (foregroundWidget != null)
				{
					backSprite = foregroundWidget.GetComponent<UISprite>();
				}
			}
			UISprite frontSprite = null;
			if (this.m_BossHPBar2 != null)
			{
				UIWidget foregroundWidget2 = this.m_BossHPBar2.foregroundWidget;
				if (foregroundWidget2 != null)
				{
					frontSprite = foregroundWidget2.GetComponent<UISprite>();
				}
			}
			// Colours repeat every five layers. The back sprite always uses the front colour of
			// the layer below, e.g. depth 1 has front 01 over back 04, and 04 is depth 0's front.
			// At depth 0 the back sprite is blank.
			long colorIndex = newDepth % 5L;
			if (colorIndex >= 0L && colorIndex <= 4L)
			{
				switch (colorIndex)
				{
				case 0L:
					if (backSprite != null)
					{
						if (newDepth == 0L)
						{
							backSprite.spriteName = string.Empty;
						}
						else
						{
							backSprite.spriteName = "HuoDong_BossBlood03";
						}
					}
					if (frontSprite != null)
					{
						frontSprite.spriteName = "HuoDong_BossBlood04";
					}
					break;
				case 1L:
					if (backSprite != null)
					{
						backSprite.spriteName = "HuoDong_BossBlood04";
					}
					if (frontSprite != null)
					{
						frontSprite.spriteName = "HuoDong_BossBlood01";
					}
					break;
				case 2L:
					if (backSprite != null)
					{
						backSprite.spriteName = "HuoDong_BossBlood01";
					}
					if (frontSprite != null)
					{
						frontSprite.spriteName = "HuoDong_BossBlood02";
					}
					break;
				case 3L:
					if (backSprite != null)
					{
						backSprite.spriteName = "HuoDong_BossBlood02";
					}
					if (frontSprite != null)
					{
						frontSprite.spriteName = "HuoDong_BossBlood";
					}
					break;
				case 4L:
					if (backSprite != null)
					{
						backSprite.spriteName = "HuoDong_BossBlood";
					}
					if (frontSprite != null)
					{
						frontSprite.spriteName = "HuoDong_BossBlood03";
					}
					break;
				}
			}
		}
		if (this.m_BossHPBar0 != null)
		{
			// Bar 0 is full while a lower layer remains and empty on the last layer.
			if (this.CurrentDepth == 0L)
			{
				this.m_BossHPBar0.Percent = 0.0;
			}
			else
			{
				this.m_BossHPBar0.Percent = 1.0;
			}
		}
		if (this.m_BossFaceDepth != null)
		{
			// Shows the number of remaining layers, counting the current one. Example: depth 2
			// shows "x3", and the last layer shows nothing.
			this.m_BossFaceDepth.text = ((this.CurrentDepth + 1L <= 1L) ? string.Empty : string.Format("x{0}", this.CurrentDepth + 1L));
		}
		// When healing, both bars jump to the new value at once. When damaged, bar 1 keeps the old
		// value and bar 2 drops, leaving a gap for OnUpdate to close.
		if (this.CurrentLifev < this.NewLifev)
		{
			if (this.m_BossHPBar1 != null)
			{
				this.m_BossHPBar1.Percent = (float)this.NewLifev / (float)this.FullLife;
				if (this.m_BossHPBar2 != null)
				{
					this.m_BossHPBar2.Percent = this.m_BossHPBar1.Percent;
				}
			}
		}
		else
		{
			if (this.m_BossHPBar1 != null)
			{
				this.m_BossHPBar1.Percent = (float)this.CurrentLifev / (float)this.FullLife;
			}
			if (this.m_BossHPBar2 != null)
			{
				this.m_BossHPBar2.Percent = (float)this.NewLifev / (float)this.FullLife;
			}
		}
		// Uses the absolute change, so a change across layers can give a speed above 1.
		// CurrentLife is updated next so that the following call compares against this value.
		this.deltav = (float)Math.Abs(this.NewLife - this.CurrentLife) / (float)this.FullLife;
		this.CurrentLife = this.NewLife;
		this.UpdateTime = Time.fixedTime;
	}

	private void OnUpdate()
	{
		// Runs only while an animation is pending, and stops once CurrentLifev is set equal to
		// NewLifev. Unlike UpdateLife, it uses bars 1 and 2 without null checks.
		if (this.NewLifev != this.CurrentLifev)
		{
			float step = this.deltav * Time.deltaTime;
			if (this.CurrentLifev < this.NewLifev)
			{
				if (this.m_BossHPBar2.Percent <= this.m_BossHPBar1.Percent + (double)step)
				{
					this.m_BossHPBar2.Percent += (double)step;
				}
				else
				{
					// Within one step of the target, the bar snaps to the target and ends the
					// animation, so it never overshoots.
					this.m_BossHPBar2.Percent = this.m_BossHPBar1.Percent;
					this.CurrentLifev = this.NewLifev;
				}
			}
			else if (this.m_BossHPBar1.Percent >= this.m_BossHPBar2.Percent + (double)step)
			{
				this.m_BossHPBar1.Percent -= (double)step;
			}
			else
			{
				// Damage path: when bar 1 is within one step of bar 2, it snaps to bar 2 and the
				// animation ends.
				this.m_BossHPBar1.Percent = this.m_BossHPBar2.Percent;
				this.CurrentLifev = this.NewLifev;
			}
		}
	}

	/// <summary>
	/// Sets the owner line for the monster or the boss. The row is shown only when the MonsterData
	/// BeLong is 2 and show is true. The label and tip always start hidden, and the MonsterVO
	/// Belong type decides what text appears.
	/// </summary>
	public void SetGuiShu(bool show = false, bool isBoss = false)
	{
		SceneUIClasses mapSceneUIClass = AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass(-1);
		// In a Lost City scene, boss widgets are left untouched.
		if (isBoss && LostCityInfoUILogic.InLostCity(mapSceneUIClass))
		{
			return;
		}
		int roleID = (!isBoss) ? this.MonsterRoleID : this.BossRoleID;
		MonsterData monsterDataById = this.GetMonsterDataById(roleID);
		GameObject belongObject = (!isBoss) ? this.m_monsterBelong : this.m_bossBelong;
		GameObject tipObject = (!isBoss) ? this.m_monsterTip : this.m_bossTip;
		UILabel belongNameLabel = (!isBoss) ? this.m_MonsterBelongNameLabel : this.m_BelongNameLabel;
		GameObject belongLabelObject = (!isBoss) ? this.m_MonsterBelongLabel : this.m_BelongLabel;
		int belongType = 0;
		if (monsterDataById != null)
		{
			belongType = monsterDataById.BeLong;
		}
		belongObject.SetActive((belongType == 2) ? show : false);
		belongLabelObject.SetActive(false);
		tipObject.SetActive(false);
		// Without data for the role id, the owner line stays hidden.
		if (monsterDataById == null)
		{
			return;
		}
		MonsterVO data = ConfigVO<MonsterVO>.Instance.GetData(monsterDataById.ExtensionID);
		if (data != null)
		{
			// Belong 3: the own-owner text when the local role is the attacker, otherwise the
			// owner's name with the tip if a name is set.
			if (data.Belong == 3)
			{
				if (monsterDataById.Attacker_RoleID == AldaRix.GameEngine.Logic.Global.Data.RoleID)
				{
					belongLabelObject.SetActive(true);
					tipObject.SetActive(false);
					belongNameLabel.text = Localization.Get("STR_BENREN6492");
				}
				else if (!string.IsNullOrEmpty(monsterDataById.BelongRoleName))
				{
					belongLabelObject.SetActive(true);
					tipObject.SetActive(true);
					belongNameLabel.text = monsterDataById.BelongRoleName;
				}
				else
				{
					tipObject.SetActive(false);
					belongNameLabel.text = string.Empty;
				}
			}
			else if (data.Belong != 4 && data.Belong != 5 && data.Belong != 10)
			{
				if (data.Belong == 7)
				{
					if (monsterDataById.Attacker_RoleID <= 0)
					{
						tipObject.SetActive(false);
						belongNameLabel.text = string.Empty;
						belongLabelObject.SetActive(false);
					}
					else
					{
						belongLabelObject.SetActive(true);
						tipObject.SetActive(true);
						belongNameLabel.text = monsterDataById.BelongRoleName;
					}
				}
			}
			else if (monsterDataById.Attacker_RoleID == AldaRix.GameEngine.Logic.Global.Data.RoleID || (monsterDataById.BelongTeamId == AldaRix.GameEngine.Logic.Global.Data.roleData.TeamID && monsterDataById.BelongTeamId != 0L))
			{
				belongLabelObject.SetActive(true);
				tipObject.SetActive(false);
				belongNameLabel.text = Localization.Get("STR_BENREN6492");
			}
			else if (monsterDataById.Attacker_RoleID == -1 && monsterDataById.BelongTeamId == 0L)
			{
				tipObject.SetActive(false);
				belongNameLabel.text = string.Empty;
				belongLabelObject.SetActive(false);
			}
			else if (monsterDataById.Attacker_RoleID <= 0)
			{
				tipObject.SetActive(false);
				belongNameLabel.text = string.Empty;
				belongLabelObject.SetActive(false);
			}
			else
			{
				belongLabelObject.SetActive(true);
				tipObject.SetActive(true);
				belongNameLabel.text = monsterDataById.BelongRoleName;
			}
		}
	}

	/// <summary>
	/// Returns null when SystemMonsters has no entry for the id.
	/// </summary>
	private MonsterData GetMonsterDataById(int monsterId)
	{
		MonsterData result = null;
		AldaRix.GameEngine.Logic.Global.Data.SystemMonsters.TryGetValue(monsterId, out result);
		return result;
	}
}
