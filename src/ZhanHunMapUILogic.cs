/*
 * Shows a full-screen, message-box-level window listing every boss in the ZhanHunMapVO config as a
 * scrollable grid, with details for whichever item the grid centers on. Open loads the UI prefab,
 * and InitializeComponent looks up the widgets that OnUILoadFinish and ClickBoss use.
 * OnUILoadFinish wires the close button, builds one item per config entry, then routes each
 * centering event to ClickBoss. Each item carries its config key as its GameObject name, and
 * ClickBoss parses that name back to fetch the map entry, its monster and its map setting.
 */
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZhanHunMapUILogic : SelroRel
{

	private const string bossname = "bossname";

	private const string icon = "icon";

	private const string CloseBtn = "CloseBtn";

	private const string YuanSunImg = "YuanSunImg";

	private const string MapNTitle = "MapNTitle";

	private const string ZhanHunDesc = "ZhanHunDesc";

	private const string MonsterName = "MonsterName";

	private const string MapName = "MapName";

	private const string ZhanHunBg = "ZhanHunBg";

	private const string Model3D = "Model3D";

	private const string bossitem = "bossitem";

	private const string BossList = "BossList";

	private const string bossGrid = "bossGrid";

	private TMButton m_CloseBtn;

	private UISprite m_YuanSunImg;

	private UILabel m_MapNTitle;

	private UILabel m_ZhanHunDesc;

	private UILabel m_MonsterName;

	private UILabel m_MapName;

	private UITexture m_ZhanHunBg;

	private GameObject m_Model3D;

	private GameObject m_bossitem;

	private UIScrollView m_BossList;

	private UIGrid m_bossGrid;

	/// <summary>
	/// Taken from the grid's own transform in OnUILoadFinish; its onCenter callback is what drives
	/// ClickBoss as the list scrolls.
	/// </summary>
	private UICenterOnChild centerOnChild;

	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_ZhanHunMap;
	}

	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
	}

	protected override void OnUILoadFinish(bool bSuccess)
	{
		m_CloseBtn.MouseLeftButtonUp = delegate(GameObject obj)
		{
			Close();
		};
		InitBossList();
		centerOnChild = m_bossGrid.transform.GetComponent<UICenterOnChild>();
		centerOnChild.onCenter = delegate(GameObject obj)
		{
			if (obj != null)
			{
				ClickBoss(obj);
			}
		};
		// An item may already be centered before the callback is attached, so the details for it
		// are filled in straight away.
		if (centerOnChild.centeredObject != null)
		{
			ClickBoss(centerOnChild.centeredObject);
		}
	}

	protected override void InitializeComponent(bool bSuccess)
	{
		m_CloseBtn = GetTMButton("CloseBtn");
		m_YuanSunImg = GetSprite("YuanSunImg");
		m_MapNTitle = GetLabel("MapNTitle");
		m_ZhanHunDesc = GetLabel("ZhanHunDesc");
		m_MonsterName = GetLabel("MonsterName");
		m_MapName = GetLabel("MapName");
		m_ZhanHunBg = GetUITexture("ZhanHunBg");
		m_Model3D = GetGameObject("Model3D");
		m_bossitem = GetGameObject("bossitem");
		m_BossList = GetUIScrollView("BossList");
		m_bossGrid = GetGrid("bossGrid");
	}

	public override void Open()
	{
		// An already open window is closed before the prefab is loaded again.
		if (isOpen())
		{
			Close();
		}
		base.Open();
		m_bIsFullScreenUI = true;
		LoadUIByPath(UIConst.UI_ZhanHunMap_Path);
		OpenForm();
	}

	private void InitBossList()
	{
		DictionaryView<int, ZhanHunMapVO> zhanHunMaps = ConfigVO<ZhanHunMapVO>.Instance.GetData();
		DictionaryView<int, ZhanHunMapVO>.Enumerator enumerator = zhanHunMaps.GetEnumerator();
		// Config key 1001, for example, yields an item named "1001" with that monster's icon and
		// name.
		while (enumerator.MoveNext())
		{
			// The config key doubles as the monster ID; ClickBoss looks the monster up the same
			// way through zhanHunMap.ID.
			MonsterVO bossMonster = ConfigVO<MonsterVO>.Instance.GetData(enumerator.Current.Key);
			GameObject gameObject = NGUITools.AddChild(m_bossGrid.gameObject, m_bossitem);
			gameObject.SetActive(true);
			// ClickBoss reads this name with int.Parse, so it must stay the plain numeric key.
			gameObject.name = enumerator.Current.Key.ToString();
			GetUITexture("icon", gameObject).GetComponent<ShowNetImage>().ShowImage(PathUtils.GetBossIconString(bossMonster.PicCode));
			GetLabel("bossname", gameObject).text = bossMonster.SName;
		}
	}

	private void ClickBoss(GameObject go)
	{
		ZhanHunMapVO zhanHunMap = ConfigVO<ZhanHunMapVO>.Instance.GetData(int.Parse(go.name));
		MonsterVO bossMonster = ConfigVO<MonsterVO>.Instance.GetData(zhanHunMap.ID);
		// The first model child is named from typeID in OnMonsterLoadCompleted; matching it
		// against the entry's ID skips reloading when the same boss is centered again.
		if (m_Model3D.transform.childCount > 0)
		{
			if (!m_Model3D.transform.GetChild(0).name.Equals(zhanHunMap.ID.ToString()))
			{
				if (m_Model3D.transform.childCount > 0)
				{
					NGUITools.DestroyGameObjectChild(m_Model3D);
				}
				UIHelper.LoadMonsterRes(m_Model3D.GetComponent<Modal3DShow>(), zhanHunMap.ID, zhanHunMap.Scale, OnMonsterLoadCompleted);
			}
		}
		else
		{
			UIHelper.LoadMonsterRes(m_Model3D.GetComponent<Modal3DShow>(), zhanHunMap.ID, zhanHunMap.Scale, OnMonsterLoadCompleted);
		}
		m_MonsterName.text = bossMonster.SName;
		SettingMapVO mapSetting = ConfigVO<SettingMapVO>.Instance.GetData(zhanHunMap.MapID);
		m_MapNTitle.text = Localization.Get("STR_ZHANHUNFENBU7010");
		m_MapName.text = mapSetting.Name;
		m_ZhanHunDesc.text = zhanHunMap.ZhanHunText;
		m_ZhanHunBg.GetComponent<ShowNetImage>().URL = $"NetImages/GameRes/MU2Images/ZhanHun/{zhanHunMap.ZhanHunPic}";
		m_YuanSunImg.keepAspectRatio = UIWidget.AspectRatioSource.Free;
		m_YuanSunImg.spriteName = GetYuanSuImg(zhanHunMap.Partial);
		// The handler is attached only while none is set, so repeated selections keep a single
		// handler that resizes each downloaded image.
		if (m_ZhanHunBg.GetComponent<ShowNetImage>().ImageDownloaded == null)
		{
			m_ZhanHunBg.GetComponent<ShowNetImage>().ImageDownloaded = delegate
			{
				// Fits the longer side to 100 units: a 400x200 texture gives widthScale 0.25 and a
				// size of 100x50. A square texture takes the else branch.
				if (m_ZhanHunBg.mainTexture.width > m_ZhanHunBg.mainTexture.height)
				{
					float widthScale = (m_ZhanHunBg.mainTexture.width > 0) ? (100f / (float)m_ZhanHunBg.mainTexture.width) : 100f;
					float scaledHeight = (float)m_ZhanHunBg.mainTexture.height * widthScale;
					float targetWidth = 100f;
					m_ZhanHunBg.width = Mathf.RoundToInt(targetWidth);
					m_ZhanHunBg.height = Mathf.RoundToInt(scaledHeight);
				}
				else
				{
					// A 200x400 texture gives heightScale 0.25, so the widget becomes 50x100.
					float heightScale = (m_ZhanHunBg.mainTexture.height > 0) ? (100f / (float)m_ZhanHunBg.mainTexture.height) : 100f;
					float targetHeight = 100f;
					float scaledWidth = (float)m_ZhanHunBg.mainTexture.width * heightScale;
					m_ZhanHunBg.width = Mathf.RoundToInt(scaledWidth);
					m_ZhanHunBg.height = Mathf.RoundToInt(targetHeight);
				}
			};
		}
		go.GetComponent<UIToggle>().value = true;
		List<Transform> childList = m_bossGrid.GetChildList();
		// The selected item is kept at full size and every other item is shrunk to 0.85; they are
		// matched by name against the clicked item.
		for (int i = 0; i < childList.Count; i++)
		{
			if (childList[i].name == go.name)
			{
				go.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			else
			{
				childList[i].localScale = new Vector3(0.85f, 0.85f, 0.85f);
			}
		}
	}

	/// <summary>
	/// Land, and any type not listed, map to the "Earth" sprite.
	/// </summary>
	public static string GetYuanSuImg(ZhanHunType type)
	{
		string result = null;
		if (type == ZhanHunType.Land)
		{
			result = "Earth";
		}
		else if (type == ZhanHunType.Water)
		{
			result = "Water";
		}
		else if (type == ZhanHunType.Fire)
		{
			result = "Fire";
		}
		else
		{
			result = "Earth";
		}
		return result;
	}

	private void OnMonsterLoadCompleted(MonsterNPCLoaderData data, GameObject go)
	{
		// This name is what ClickBoss compares against to decide whether the model must be
		// replaced.
		go.name = data.typeID.ToString();
		go.transform.parent = m_Model3D.transform;
		// The model is parented under m_Model3D and placed at its local origin.
		go.transform.localPosition = new Vector3(0f, 0f, 0f);
	}
}
