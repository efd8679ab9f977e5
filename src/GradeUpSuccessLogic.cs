/*
 * Shows a popup after an upgrade, listing each changed value as a before/after pair. Open reloads
 * the prefab, and InitializeComponent then caches every widget and calls ShowData with nulls. That
 * call sets the default title and the scroll pivot without building any rows. ShowData picks a
 * title by tag and fills the headline from the entry under key 1. It then clones a hidden template
 * row for each other entry. ShowPetStarSuccess sets the public isPet flag and changes the layout,
 * and ShowData reads that flag when it places row names, so pet mode affects later ShowData calls.
 */
using UnityEngine;
using AldaRix.Common;
using System.Collections.Generic;
using AldaRix.UIEngine;
using Server.Data;
using AldaRix.GameEngine.Logic;

public class GradeUpSuccessLogic : SelroRel
{
    protected const string After = "After";
    protected const string Before = "Before";
    protected const string AfterVal1 = "AfterVal1";
    protected const string BeforeVal = "BeforeVal";
    protected const string AttribVal = "AttribVal";
    protected const string PromptLabel = "PromptLabel";
    protected const string ChangeItem = "ChangeItem";
    protected const string Kuang = "Kuang";
    protected const string ChangeItemParent = "ChangeItemParent";
    protected const string PetView = "PetView";
    protected const string Left = "Left";
    protected const string Right = "Right";
    protected const string PetSkillItem = "PetSkillItem";
    protected const string TextShengJie = "TextShengJie";
    protected const string TextShengJi = "TextShengJi";
    protected const string TextShengXing = "TextShengXing";
    protected const string TextZhuanZhi = "TextZhuanZhi";
    protected const string ShengJieChengGong_effect = "ShengJieChengGong_effect";
    protected const string PetGrid = "PetGrid";
    const string View = "View";
    protected const string LiuGuangLabel = "LiuGuangLabel";
    protected const string zhuanZhiObj = "zhuanZhiObj";
    protected const string lvLbBefore = "lvLbBefore";
    protected const string lbBefore = "lbBefore";
    protected const string lvLbAfter = "lvLbAfter";
    protected const string lbAfter = "lbAfter";
    protected const string zhuanZhiBefore = "zhuanZhiBefore";
    protected const string zhuanZhiAfter = "zhuanZhiAfter";
    UIPanel m_View;
    protected UILabel m_After;
    protected UILabel m_Before;
    protected UILabel m_AfterVal1;
    protected UILabel m_BeforeVal;
    protected UILabel m_AttribVal;
    protected UILabel m_PromptLabel;
    protected UILabel m_LiuGuangLabel;
    protected GameObject m_ChangeItem;
    protected GameObject m_Kuang;
    protected GameObject m_ChangeItemParent;
    protected GameObject m_PetView;
    protected GameObject m_Left;
    protected GameObject m_Right;
    protected GameObject m_PetSkillItem;
    protected GameObject m_TextShengJie; 
    protected GameObject m_TextShengJi;
    protected GameObject m_TextShengXing;
    protected GameObject m_TextZhuanZhi;
    protected GameObject m_TextTupo;
    protected GameObject m_ShengJieChengGong_effect;
    protected UIGrid m_PetGrid;
    protected GameObject m_zhuanZhiObj;
    protected UILabel m_lvLbBefore;
    protected UILabel m_lbBefore;
    protected UILabel m_lvLbAfter;
    protected UILabel m_lbAfter;
    protected ShowNetImage m_zhuanZhiBefore;
    protected ShowNetImage m_zhuanZhiAfter;
    /// <summary>
    /// Holds the attribute text from the last ShowData call whose attrib and datas were both
    /// non-null. A later call with datas but a null attrib shows this older text again.
    /// </summary>
    string AttribTextVal = string.Empty;

    /// <summary>
    /// Keeps the last datas dictionary that ShowData received together with a non-null attrib.
    /// </summary>
    AldaRix.Common.DictionaryView<int, GradeUpData> GradeUpdata;
    /// <summary>
    /// Set to true by ShowPetStarSuccess. Together with tag 1, it makes ShowData move each row's
    /// Attname label.
    /// </summary>
    public bool isPet = false;
    
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_GrapeUpSuccess;
    }
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    /// <summary>
    /// An open window is closed first, so the prefab is loaded again and InitializeComponent runs
    /// against fresh widgets.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }

        base.Open();

        LoadUIByPath(UIConst.UI_GRADEUPSUCCESS_PTAH);

        OpenForm();
    }




    protected override void OnUILoadFinish(bool bSuccess)
    {
     

    }

    public override void Close()
    {
        base.Close();
    }


    /// <summary>
    /// Caches the labels, objects, grids and images by name and closes the window if the prefab
    /// failed to load. It makes a click on the Kuang background close the window, clears the
    /// streamer label, and calls ShowData(null, null, 0) so only the title and scroll pivot are
    /// set. Every renderer under the success effect gets a TMUIRendererWidget.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
	{
		if (!bSuccess)
		{
			Close();
			return;
		}
        m_View=GetGameObject("View").GetComponent<UIPanel>();
		m_After = GetLabel(After);
		m_Before = GetLabel(Before);
		m_AfterVal1 = GetLabel(AfterVal1);
		m_BeforeVal = GetLabel(BeforeVal);
		m_AfterVal1 = GetLabel(AfterVal1);
        m_AttribVal = GetLabel(AttribVal);
		m_PromptLabel = GetLabel(PromptLabel );
		m_ChangeItem = GetGameObject(ChangeItem);
		m_Kuang = GetGameObject(Kuang);
		m_ChangeItem = GetGameObject(ChangeItem);
		m_ChangeItemParent = GetGameObject(ChangeItemParent);
		m_PetView = GetGameObject(PetView);
        m_Left = GetGameObject(Left);
        m_Right = GetGameObject(Right);
        m_PetSkillItem = GetGameObject(PetSkillItem);
		m_TextShengJie = GetGameObject(TextShengJie);
		m_TextShengJi = GetGameObject(TextShengJi);
		m_TextShengXing = GetGameObject(TextShengXing);
		m_TextZhuanZhi = GetGameObject(TextZhuanZhi);
		m_TextTupo = GetGameObject("TextTupo");
        m_ShengJieChengGong_effect = GetGameObject(ShengJieChengGong_effect);
        m_PetGrid = GetGrid(PetGrid);
        m_LiuGuangLabel = GetLabel(LiuGuangLabel);

        m_zhuanZhiObj = GetGameObject(zhuanZhiObj);
        m_lvLbBefore = GetLabel(lvLbBefore);
        m_lbBefore = GetLabel(lbBefore);
        m_lvLbAfter = GetLabel(lvLbAfter);
        m_lbAfter = GetLabel(lbAfter);
        m_zhuanZhiBefore = GetNetImage(zhuanZhiBefore);
        m_zhuanZhiAfter = GetNetImage(zhuanZhiAfter);
        

        m_PetView = GetGameObject(PetView);
		m_Left = GetGameObject(Left);
		m_Right = GetGameObject(Right);
		m_PetSkillItem = GetGameObject(PetSkillItem);
		m_PetGrid = GetGrid(PetGrid);

		UIEventListener.Get(GetGameObject(Kuang)).onClick = delegate(GameObject go)
		{
			Close();
		};
        m_LiuGuangLabel.text = string.Empty;
        ShowData(null, null, 0);

        Renderer[] render = m_ShengJieChengGong_effect.GetComponentsInChildren<Renderer>();
        foreach (Renderer _ren in render)
        { 
            //UI中显示模型必须添加TMUIRendererWidget组件，不然会被隐藏
            NGUITools.AddMissingComponent<TMUIRendererWidget>(_ren.gameObject);
        }
		
        
	}
    /// <summary>
    /// Each tag from 0 to 4 turns on exactly one of the five title objects. Any other tag hides all
    /// five.
    /// </summary>
    private void ShowTitle(int tag = 0)
	{
		m_TextShengJie.SetActive((0 == tag));
		m_TextShengJi.SetActive((1 == tag));
		m_TextShengXing.SetActive((2 == tag));
		m_TextZhuanZhi.SetActive((3 == tag));
        m_TextTupo.SetActive((4 == tag));
	}
	/// <summary>
	/// The tag picks the title and the headline layout: 3 uses the occupation panel, and every
	/// other value uses the Before/After labels. The datas entry under key 1 supplies the headline,
	/// and every other entry becomes one cloned row.
	/// </summary>
	public void ShowData(string attrib,AldaRix.Common.DictionaryView<int, GradeUpData> datas, int tag = 0)
	{
		ShowTitle(tag);
		if (datas != null && attrib != null)
		{
			this.AttribTextVal = attrib;
			int count = 0;
			// Replace swaps every newline in a single pass, so this loop runs once and count ends
			// at 1. For example, "A\nB\nC" becomes "A$1$B$1$C" here and "A\n\nB\n\nC" after the
			// next loop, which doubles each line break.
			while (this.AttribTextVal.Contains("\n"))
			{
				count += 1;
                this.AttribTextVal = this.AttribTextVal.Replace("\n", "$" + count.ToString() + "$");
			}
			for (int i = 1; i <= count; i++)
			{
                this.AttribTextVal = this.AttribTextVal.Replace("$" + i.ToString() + "$", "\n\n");
			}
		 
            GradeUpdata = datas;
		}
		
		// A null or empty datas skips both the headline and the rows, and only the scroll pivot
		// below is updated.
		if(m_AttribVal != null && datas != null && datas.Count > 0)
		{
			m_AttribVal.text = this.AttribTextVal;

            // Every tag except 3 expects an entry under key 1, whose values fill the headline
            // labels.
            if (3 != tag)
            {
                m_Before.text = datas[1].BeforeVal;
                m_After.text = datas[1].AffterVal;
            }
            else
            {
                m_zhuanZhiObj.SetActive(true);
                // The key 1 BeforeVal is read as the current occupation level, and the "after"
                // side shows that level plus one. If no ZhuanZhiVO is found for a level, its name
                // label keeps its earlier text, while its level label is still cleared.
                int curZhuanZhiLv = Global.SafeConvertToInt32(datas[1].BeforeVal);
                ZhuanZhiVO zhuanZhiBefore = ZhuanZhiVO.GetZhuanZhiVO(Global.Data.roleData.Occupation, curZhuanZhiLv);
                m_zhuanZhiBefore.URL = TouXianUILogic.GetZhiYeDiTuName(Global.Data.roleData.Occupation, curZhuanZhiLv);
                if (zhuanZhiBefore != null)
                {
                    m_lbBefore.text = zhuanZhiBefore.OccuName;
                }
                m_lvLbBefore.text = string.Empty;
                
                int nextZhuanZhiLv = curZhuanZhiLv + 1;
                ZhuanZhiVO zhuanZhiAfter = ZhuanZhiVO.GetZhuanZhiVO(Global.Data.roleData.Occupation, nextZhuanZhiLv);
                m_zhuanZhiAfter.URL = TouXianUILogic.GetZhiYeDiTuName(Global.Data.roleData.Occupation, nextZhuanZhiLv);
                if (zhuanZhiAfter != null)
                { 
                    m_lbAfter.text = zhuanZhiAfter.OccuName;
                }
                
                m_lvLbAfter.text = string.Empty;
            }
            // The template row stays hidden and is only used as the source for clones.
            m_ChangeItem.SetActive(false);

            /***************新用法移除的方法去除******************************/
            if (null != m_ChangeItemParent)
            {
                // Removes the rows built by an earlier call, matching them by the name given to
                // each clone below. GetComponentsInChildren also returns the parent's own
                // Transform, but that object's name does not match.
                Transform[] trans = m_ChangeItemParent.transform.GetComponentsInChildren<Transform>();
                for (int i = 0; i < trans.Length;i++ )
                {
                    if ("ChangeItem(Clone)" == trans[i].name)
                    {
                        GameObject.Destroy(trans[i].gameObject);
                    }
                }
            }

            // Rows start at the template's y and each one sits 30 units lower. For three rows with
            // the template at y = 0, the rows land at 0, -30 and -60.
            float nextItemY = m_ChangeItem.transform.localPosition.y;
            int itemCount = 0;//记录数据条数
            foreach (KeyValuePair<int, GradeUpData> val in datas)
            {
                // tag=1,等于升级时标记，加上等级和攻击两个属性和技能图标一样不需要时
                if (1 == val.Key)
                {
                    // Key 1 is already shown in the headline, so it gets no row.
                    continue;
                }
                else if (string.IsNullOrEmpty(val.Value.BeforeVal) && string.IsNullOrEmpty(val.Value.AffterVal))
                {
                    continue;
                }
                GameObject entityItem = GameObject.Instantiate(m_ChangeItem.gameObject) as GameObject;
                entityItem.transform.SetParent(m_ChangeItemParent.transform, false);
                
                itemCount++;
                Vector3 removePosition = m_ChangeItemParent.transform.localPosition;
                // Each added row raises the parent by 12 units, starting from wherever it
                // currently sits. For three rows, the parent moves up 36.
                removePosition.y = removePosition.y+12;//12为预制的空白条高度
                m_ChangeItemParent.transform.localPosition = removePosition;
                entityItem.SetActive(true);
                
                entityItem.transform.localPosition = new Vector3(entityItem.transform.localPosition.x, nextItemY, entityItem.transform.localPosition.z);
                // Giving the clone this exact name lets the cleanup loop above find and destroy it
                // on the next call.
                entityItem.name = "ChangeItem(Clone)";
                //前生效
                Transform Transforms = entityItem.transform.FindChild("BeforeVal");
                if (null != Transforms)
                {
                    UILabel beforeValue = Transforms.GetComponent<UILabel>();
                    if (null != beforeValue)
                    {
                            beforeValue.text = val.Value.BeforeVal;
                    }
                }
                //后生效
                Transforms = entityItem.transform.FindChild("AfterVal1");
                if (null != Transforms)
                {
                    UILabel afterValue = Transforms.GetComponent<UILabel>();
                    if (null != afterValue)
                    {
                        afterValue.text = val.Value.AffterVal;
                    }
                }
                //描述
                UILabel attributeText = null;
                Transforms = entityItem.transform.FindChild("Attname");
                if (null != Transforms)
                {
                    attributeText = Transforms.GetComponent<UILabel>();
                    if (null != attributeText)
                    {
                        attributeText.text = val.Value.AttName;
                    }
                    // Pet level-up rows move the name label to a fixed x of -202.
                    if (isPet && tag == 1)
                    {
                        Transforms.localPosition = new Vector3(-202, 0, 0);
                    }
                }
                // Entries skipped by either continue above do not advance the y position, so no
                // gaps are left.
                nextItemY = nextItemY - 30;
            }

               
        }

        UIScrollView uiScrollView = m_View.GetComponent<UIScrollView>();
        if (null != uiScrollView)
        {
            if (null != m_ChangeItemParent)
            {
                // More than seven children under the row parent switches the content to a top-left
                // anchor. Fewer children keep it centred. ResetPosition then applies the new
                // pivot.
                if (m_ChangeItemParent.transform.childCount > 7)
                {
                    uiScrollView.contentPivot = UIWidget.Pivot.TopLeft;
                }
                else
                {
                    uiScrollView.contentPivot = UIWidget.Pivot.Center;
                }
            }
            uiScrollView.ResetPosition();
        }
	}

      /// <summary>
      /// Changes only the background's alpha. The click-to-close listener on the same Kuang object
      /// stays active either way.
      /// </summary>
      public void SetBgVisible(bool visible)
	{
		m_Kuang.GetComponent<UISprite>().alpha = (visible)?1.0f:0.003921569f;
	}

	public void SetHintTxt(string txt)
	{
		m_PromptLabel.text = txt;
	}

    //显示宠物星级升级界面
    public void ShowPetStarSuccess(GoodsData data, List<MagicInfoVO> magics,bool isShowStar = false, string name = "",bool active = false)
    {
        int _goodid = data.GoodsID;
        int _forgeLevel = data.AppendPropLev;
        isPet = true;
        m_Kuang.GetComponent<UISprite>().SetDimensions(562, 285);// 透明背景区域大小
        // Places the pet grid for this layout by code, at a fixed position.
        m_PetGrid.transform.localPosition = new Vector3(-391.0f, -106f, 0);//同一个prefab，不能在原来的预制上调位置
        m_PetView.SetActive(true);

        GoodVO good = ConfigVO<GoodVO>.Instance.GetData(_goodid);
        if (good != null)
        {
            m_Left.transform.GetChild(0).GetComponent<ShowNetImage>().URL = string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", good.IconCode.ToString());
            m_Right.transform.GetChild(0).GetComponent<ShowNetImage>().URL = string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", good.IconCode.ToString());
        }
       
        ShowPetInfo(data, _forgeLevel - 1, m_Left.transform);
        ShowPetInfo(data, _forgeLevel, m_Right.transform);




        // Moves the scroll panel and row parent and sets the clip region. A later ShowData call
        // moves the row parent on from this reset position as it adds rows.
        m_View.transform.localPosition = new Vector3(-30, 64, -100);
        m_ChangeItemParent.transform.localPosition = new Vector3(0, -26, 0);
        m_ChangeItemParent.GetComponent<BoxCollider>().center = new Vector3(0, -104, 0);
        m_View.clipOffset = Vector2.zero;
        m_View.baseClipRegion = new Vector4(0, -133, 600, 162);

        m_LiuGuangLabel.text = string.Empty;
        ShowStars(m_Left.transform.GetChild(1).gameObject, data.Forge_Star - 1);
        ShowStars(m_Right.transform.GetChild(1).gameObject, data.Forge_Star);
        // The two panels find the LvBg object along different paths: under child 0 on the left,
        // and under child 1 at PetInfo/LvBg on the right.
        if (active)
        {
            m_Left.transform.GetChild(0).transform.Find("LvBg").gameObject.SetActive(false);
            m_Right.transform.GetChild(1).transform.Find("PetInfo/LvBg").gameObject.SetActive(false);
        }
        if (isShowStar)
        {
            // Builds the streamer text from two localized pieces, the new star count and the given
            // name, and then passes it through Global.GetLang.
            m_LiuGuangLabel.text = Global.GetLang(Localization.Get("STR_GONGXIJIHUO437") + data.Forge_Star + Localization.Get("STR_XINGLIUGUANG438") + name);

        }
    }

    /// <summary>
    /// Returns early, leaving the panel untouched, if the goods data, the panel component or the
    /// goods config is missing. starLevel receives the forge level chosen by ShowPetStarSuccess.
    /// </summary>
    void ShowPetInfo(GoodsData goodsData, int starLevel, Transform parent)
    {
        if (goodsData == null) return;
        TMUIModulePanel _panelView = parent.GetComponent<TMUIModulePanel>();

        if (_panelView == null) return;

        GoodVO _good = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);

        if (_good == null) return;
        // The Zhan badge shows only for a pet that PetDataController reports as equipped. A
        // nonzero BagIndex selects the FuZhu sprite, and zero selects ChuZhan.
        bool _isOutFight = PetDataController.IsEquipPet(goodsData.Id) != null;

        UISprite _outFight = GetSprite("Zhan", parent.gameObject);
        if (_outFight != null)
        {
            if (_isOutFight && _outFight)
            {
                _outFight.gameObject.SetActive(true);
                _outFight.GetComponent<UISprite>().spriteName = goodsData.BagIndex != 0 ? "JingLing_FuZhu" : "JingLing_ChuZhan";
            }
            else
            {
                _outFight.gameObject.SetActive(false);
            }
        }

        UILabel _atk = GetLabel("LevelAct", parent.gameObject);

        if (_atk != null)
        {
            _atk.text = string.Format("{0}", goodsData.Forge_level);
        }
        UISprite _colorBgActvie = GetSprite("PingZhiKuang", parent.gameObject);
        if (_colorBgActvie != null)
        {
            if (_good != null)
            {
                // Qualities 0 to 5 each map to a frame sprite. Any other value leaves the frame's
                // current sprite in place.
                switch (_good.GoodsQuality)
                {
                    case 0:
                        _colorBgActvie.spriteName = "WuPinKuang_Di";
                        break;
                    case 1:
                        _colorBgActvie.spriteName = "WuPinKuang_Lv";
                        break;
                    case 2:
                        _colorBgActvie.spriteName = "WuPinKuang_Lan";
                        break;
                    case 3:
                        _colorBgActvie.spriteName = "WuPinKuang_Zi";
                        break;
                    case 4:
                        _colorBgActvie.spriteName = "WuPinKuang_Cheng";
                        break;
                    case 5:
                        _colorBgActvie.spriteName = "WuPinKuang_Hong";
                        break;
                    default:
                        break;
                }
            }
        }
        UILabel _def = GetLabel("Level", parent.gameObject);
        _def.text = PetDataController.GetPetZiZhiText(goodsData);
        UITable _table = GetTable("PetTable", parent.gameObject);
        if (_table != null)
        {
            // Looks up the objects star1 to starN, where N is PetStarVO.MaxStarLevel, and turns on
            // those whose number is at most starLevel. For example, starLevel 3 shows star1 to
            // star3.
            GameObject[] _stars = new GameObject[PetStarVO.MaxStarLevel];
            for (int _i = 0; _i < _stars.Length; _i++)
            {
                _stars[_i] = GetGameObject("star" + (_i + 1), parent.gameObject);
            }
            if (_stars != null && _stars.Length > 0)
            {
                for (int _j = 0; _j < _stars.Length; _j++)
                {
                    _stars[_j].SetActive(false);
                    _stars[_j].SetActive(_j + 1 <= starLevel);
                }
            }
            _table.Reposition();
            // Deactivating and then reactivating the table object fires its disable and enable
            // callbacks right after Reposition.
            _table.gameObject.SetActive(false);
            _table.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Expects at least five children, each with a child of its own, and shows the first starLevel
    /// of them. For example, 3 shows children 0 to 2 and hides 3 and 4, any value above 5 shows all
    /// five, and 0 or a negative value hides all five.
    /// </summary>
    void ShowStars(GameObject tmp, int starLevel)
    {
        for (int _i = 0; _i < 5; _i++)
        {
            if (starLevel > 5)
            {
                tmp.transform.GetChild(_i).gameObject.SetActive(true);
                tmp.transform.GetChild(_i).GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                if (_i < starLevel)
                {
                    tmp.transform.GetChild(_i).gameObject.SetActive(true);
                    tmp.transform.GetChild(_i).GetChild(0).gameObject.SetActive(true);
                }
                else
                {
                    tmp.transform.GetChild(_i).gameObject.SetActive(false);
                    tmp.transform.GetChild(_i).GetChild(0).gameObject.SetActive(false);
                }
            }
        }
    }
}
/// <summary>
/// Holds one before/after pair for ShowData. The dictionary key, not ID, decides whether an entry
/// fills the headline (key 1) or becomes a row. A row is skipped when both of its values are empty.
/// </summary>
public class GradeUpData
{
    public int ID = 0;
    public string BeforeVal = string.Empty;
    public string AffterVal = string.Empty;
    public string AttName = string.Empty;
    public GradeUpData(int id = 0, string before = "", string after = "", string AttName = "")
    {
        ID = id;
        AffterVal = after;
        BeforeVal = before;
        this.AttName = AttName;
    }
}
