/*
 * Shows a tip window for one ZhanHunVO. It displays the name, the element sprite, star progress
 * and picture. It then lists three groups of attribute rows read from the configs at the three
 * StarOpenLv star levels. Last, it lists every combination config whose partner list includes this
 * ID. Open loads the prefab and InitializeComponent caches the widgets and wires both close
 * controls. The static Instance is set only when loading finishes and is cleared on Close, so
 * callers reach the open window through it before calling ShowSkillTips.
 */
using UnityEngine;
using System.Collections.Generic;
using AldaRix.Common;
using Server.Data;
using AldaRix.UIEngine;

public class ZhanHunTipsUILogic : SelroRel
{
    const string AttrValue = "AttrValue";
    const string addValue = "addValue";
    const string TitleLb = "TitleLb";
    const string AttrName = "AttrName";
    const string ElememtSprite = "ElememtSprite";
    const string SelectShapeTag = "SelectShapeTag";
    const string ZhanHunTexture = "ZhanHunTexture";
    const string StarLevel = "StarLevel";
    const string SkillEffect = "SkillEffect";
    const string ZhanHun1 = "ZhanHun1";
    const string ZhanHun2 = "ZhanHun2";
    const string CloseBtn = "CloseBtn";
    const string ElementSprite = "ElementSprite";
    const string CloseSprite = "CloseSprite";
    const string ZhanHunName = "ZhanHunName";
    const string ZhanHunZuHeLabel = "ZhanHunZuHeLabel";
    const string ZhanhunItem = "ZhanhunItem";
    const string ZuHeItem = "ZuHeItem";
    const string BaseAttrLabel = "BaseAttrLabel";
    const string AttrTable = "AttrTable";
    const string AllTabel = "AllTabel";

    /// <summary>
    /// Non-null only between load finish and Close; it points at the one open tip window.
    /// </summary>
    public static ZhanHunTipsUILogic Instance;
   

    TMButton m_CloseBtn;
    UISprite m_ElementSprite;
    UISprite m_CloseSprite;
    UILabel m_ZhanHunName;
    UILabel m_ZhanHunZuHeLabel;
    GameObject m_ZhanhunItem;
    GameObject m_ZuHeItem;
    GameObject m_BaseAttrLabel;
    UITable m_AttrTable;
    UITable m_AllTabel;

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        m_CloseBtn = GetTMButton(CloseBtn);
        m_ElementSprite = GetSprite(ElementSprite);
        m_CloseSprite = GetSprite(CloseSprite);
        m_ZhanHunName = GetLabel(ZhanHunName);
        m_ZhanHunZuHeLabel = GetLabel(ZhanHunZuHeLabel);
        m_ZhanhunItem = GetGameObject(ZhanhunItem);
        m_ZuHeItem = GetGameObject(ZuHeItem);
        m_BaseAttrLabel = GetGameObject(BaseAttrLabel);
        m_AttrTable = GetTable(AttrTable);
        m_AllTabel = GetTable(AllTabel);

        m_CloseBtn.MouseLeftButtonUp = delegate(GameObject obj)
        {
            Close();
        };

        UIEventListener.Get(m_CloseSprite.gameObject).onClick = delegate(GameObject obj)
        {
            Close();
        };
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ZhanHunTips;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
    }

    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        base.Open();
        m_bIsFullScreenUI = true;
        LoadUIByPath(UIConst.UI_ZhanHunTips_Path);

        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        Instance = this;
    }

    /// <summary>
    /// Rows are added with NGUITools.AddChild under m_AttrTable and m_AllTabel without clearing
    /// them first, so each call appends to what is already there. Both tables are repositioned at
    /// the end, attributes first, so the outer table measures the finished inner table before the
    /// scroll view is reset.
    /// </summary>
    public void ShowSkillTips(ZhanHunVO vo,ZhanHunData data)
    {
        m_ZhanHunName.text = vo.Name;
        m_ElementSprite.spriteName = ZhanHunMapUILogic.GetYuanSuImg(vo.Partial);

        UISlider star = GetSlider(StarLevel, m_ZhanhunItem);

        if (star != null)
        {
            if (data != null)
            {
                // Every 5 star levels move to the next sprite pair, and the slider shows progress
                // within the current five. For example, StarLvl 7 gives id 1, background
                // StarSpriteName[1], foreground StarSpriteName[2] and value 2/5 = 0.4. At 15 or
                // more the bar is full. The foreground index is clamped to the array's last entry.
                int id = data.StarLvl / 5;
                star.backgroundWidget.GetComponent<UISprite>().spriteName = ZhanHunBookUILogoc.StarSpriteName[Mathf.Max(0, id)];
                star.foregroundWidget.GetComponent<UISprite>().spriteName = ZhanHunBookUILogoc.StarSpriteName[Mathf.Min(ZhanHunBookUILogoc.StarSpriteName.Length - 1, id + 1)];
                if (data.StarLvl >= 15)
                {
                    star.value = 1f;
                }
                else
                {
                    star.value = (data.StarLvl % 5) / 5.0f;
                }
            }
            else
            {
                // With no owned data, the bar shows the first sprite pair at zero progress.
                star.backgroundWidget.GetComponent<UISprite>().spriteName = ZhanHunBookUILogoc.StarSpriteName[0];
                star.foregroundWidget.GetComponent<UISprite>().spriteName = ZhanHunBookUILogoc.StarSpriteName[1];
                star.value = 0.0f;
            }
        }

        GetUITexture(ZhanHunTexture, m_ZhanhunItem).GetComponent<ShowNetImage>().URL = string.Format("NetImages/GameRes/MU2Images/ZhanHun/{0}",vo.Picture);
        GetSprite(ElememtSprite, m_ZhanhunItem).spriteName = ZhanHunMapUILogic.GetYuanSuImg(vo.Partial);
        GetSprite(SelectShapeTag, m_ZhanhunItem).spriteName = ConfigVO<ZhanHunShapeVO>.Instance.GetData(vo.Shape).ShapeTag;

        //Show Zhan Hun Star Attr
        ZhanHunVO vo1 = ConfigVO<ZhanHunVO>.Instance.GetData(vo.ZhanHunID * 100 + ZhanHunBookUILogoc.StarOpenLv[0]);
        // Config IDs are ZhanHunID * 100 + star level. For example, ID 12 at level 5 reads entry
        // 1205.
        ParseAttribute p1 = new ParseAttribute(vo1.Property);
        Dictionary<string, string> attr1 = p1.GetAttrList();

        ZhanHunVO vo2 = ConfigVO<ZhanHunVO>.Instance.GetData(vo.ZhanHunID * 100 + ZhanHunBookUILogoc.StarOpenLv[1]);
        ParseAttribute p2 = new ParseAttribute(vo2.Property);

        ZhanHunVO vo3 = ConfigVO<ZhanHunVO>.Instance.GetData(vo.ZhanHunID * 100 + ZhanHunBookUILogoc.StarOpenLv[2]);
        ParseAttribute p3 = new ParseAttribute(vo3.Property);

        Dictionary<string, string> attr2 = p2.GetAttrList();
        Dictionary<string, string> attr3 = p3.GetAttrList();

        //Remove the attr which already is achived whit the low star level
        foreach (var item in attr2)
        {
            if (attr3.ContainsKey(item.Key))
            {
                attr3.Remove(item.Key);
            }
        }

        if (attr1!=null)
        {
            foreach (var item in attr1)
            {
                if (attr2.ContainsKey(item.Key))
                {
                    attr2.Remove(item.Key);
                }
            }
        }

        //Show Zhan Hun Add Attr
        ParseAttribute p = new ParseAttribute(vo.Property);
        // These are the keys the current vo already grants as added attributes. They decide
        // whether each higher-level row is marked as activated or as still required.
        Dictionary<string, string> attr = p.GetAddAttrList() as Dictionary<string, string>;

        int Index = 0;
        // Base rows come from the current vo's own attributes, limited to keys in the first
        // threshold's list. Only the first row gets the section title, and later rows get blank
        // padding so their columns line up.
        foreach (var item in p.GetAttrList())
        {
            if (attr1 == null || (!attr1.ContainsKey(item.Key)))
                continue;

            Index++;
            var showLable = NGUITools.AddChild(m_AttrTable.gameObject, m_BaseAttrLabel);
            showLable.SetActive(true);
            if (Index == 1)
            {
                GetLabel(TitleLb,showLable).text = Localization.Get("STR_JICHUSHUXING7005");
            }
            else
            {
                GetLabel(TitleLb, showLable).text = "        ";
            }
            string value;
            if (UIConst.ATTRDICT.TryGetValue(item.Key, out value))
            {
                GetLabel(AttrName, showLable).text = value;
            }
            else
            {
                // An unknown key is logged, and its name label keeps the template text while the
                // value is still shown.
                Debug.LogError("can't find key " + item.Key);
            }
            GetLabel(AttrValue, showLable).text = item.Value;

            var lb = GetLabel(addValue, showLable);
            // The added-value label is hidden on base rows and shown on the threshold rows below.
            lb.gameObject.SetActive(false);
        }

        int Index2 = 0;
        foreach (var item in attr2)
        {
            Index2++;
            var showLable = NGUITools.AddChild(m_AttrTable.gameObject, m_BaseAttrLabel);
            showLable.SetActive(true);
            var lb = GetLabel(addValue, showLable);
            lb.gameObject.SetActive(true);
            // The label's first child is hidden on every threshold row.
            lb.transform.GetChild(0).gameObject.SetActive(false);

            // A key already in attr marks the row as activated. Otherwise the row shows the
            // requirement string for this level, and AttrValue copies the label's colour so the
            // whole row matches.
            if (attr.ContainsKey(item.Key))
            {
                lb.text = Localization.Get("STR_YIJIHUO470");
                lb.color = TMUITool.HexToColorEx((uint)0x3EB431);
            }
            else
            {
                lb.text = Localization.Get("STR_XUZHANHUNXING7007");
                lb.color = TMUITool.HexToColorEx(0xE24A35);
            }


            if (Index2 == 1)
            {
                GetLabel(TitleLb, showLable).text = Localization.Get("STR_SHENGXINGJIHUO471");
            }
            else
            {
                GetLabel(TitleLb, showLable).text = "        ";
            }
            string value;
            if (UIConst.ATTRDICT.TryGetValue(item.Key, out value))
            {
                GetLabel(AttrName, showLable).text = value;
            }
            else
            {
                Debug.LogError("can't find key " + item.Key);
            }
            GetLabel(AttrValue, showLable).text = item.Value;
            GetLabel(AttrValue, showLable).color = lb.color;
        }

        // Rows for the third threshold never get a section title; they continue under the second
        // group's heading.
        foreach (var item in attr3)
        {

            var showLable = NGUITools.AddChild(m_AttrTable.gameObject, m_BaseAttrLabel);
            showLable.SetActive(true);
            var lb = GetLabel(addValue, showLable);
            lb.gameObject.SetActive(true);
            lb.transform.GetChild(0).gameObject.SetActive(false);

            if (attr.ContainsKey(item.Key))
            {
                lb.text = Localization.Get("STR_YIJIHUO470");
                lb.color = TMUITool.HexToColorEx((uint)0x3EB431);
            }
            else
            {
                lb.text = Localization.Get("STR_XUZHANHUNXING7009");
                lb.color = TMUITool.HexToColorEx(0xE24A35);
            }

            
            GetLabel(TitleLb, showLable).text = "        ";
            string value;
            if (UIConst.ATTRDICT.TryGetValue(item.Key, out value))
            {
                GetLabel(AttrName, showLable).text = value;
            }
            else
            {
                Debug.LogError("can't find key " + item.Key);
            }
            GetLabel(AttrValue, showLable).text = item.Value;
            GetLabel(AttrValue, showLable).color = lb.color;
        }

        m_AttrTable.Reposition();

        ShowZhanHunZuHe(vo.ZhanHunID);


        m_AllTabel.Reposition();
        NGUITools.FindInParents<UIScrollView>(m_AllTabel.gameObject).ResetPosition();
    }

    /// <summary>
    /// Builds combination rows in m_AllTabel for this ID.
    /// </summary>
    void ShowZhanHunZuHe(int zhanHunID)
    {
        var zuHeDict = ConfigVO<ZhanHunZeHeVO>.Instance.GetData();
        var zhanHunPair = zuHeDict.GetEnumerator();

        ListView<ZhanHunZeHeVO> zuheDataList = new ListView<ZhanHunZeHeVO>();

        // A config is added at most once, because the inner scan breaks on its first matching
        // partner.
        while (zhanHunPair.MoveNext())
        {
            int i = 0;
            while(i < zhanHunPair.Current.Value.Partner.Count)
            {
                if (zhanHunPair.Current.Value.Partner[i] == zhanHunID)
                {
                    zuheDataList.Add(zhanHunPair.Current.Value);
                    break;
                }
                i++;
            }
        }

        // Each row shows up to two partners, so j advances by two per row. For example, partners
        // [3,7,9] give one row with 3 and 7 and a second row with 9 alone, whose ZhanHun2 texture
        // keeps the template image. Every row of a combination is named after the combination's ID
        // and repeats its skill text.
        for (int i = 0; i < zuheDataList.Count; i++)
        {
            for(int j = 0; j < zuheDataList[i].Partner.Count; j++)
            {
                GameObject item = NGUITools.AddChild(m_AllTabel.gameObject, m_ZuHeItem);
                item.SetActive(true);
                item.name = zuheDataList[i].ID.ToString();
                // Partner pictures are read from the star-level-1 config, partner * 100 + 1, so
                // partner 7 uses entry 701.
                ZhanHunVO zhanHunVO = ConfigVO<ZhanHunVO>.Instance.GetData(zuheDataList[i].Partner[j] * 100 + 1);
                ZhanHunShapeVO shapeVO = ConfigVO<ZhanHunShapeVO>.Instance.GetData(zhanHunVO.Shape);

                UITexture Texture = GetUITexture(ZhanHun1, item);

                if (Texture != null)
                {
                    Texture.GetComponent<ShowNetImage>().URL = string.Format("NetImages/GameRes/MU2Images/ZhanHun/{0}", zhanHunVO.Picture);
                }

                GetLabel(SkillEffect,item).text = zuheDataList[i].Skill;

                if(zuheDataList[i].Partner.Count > j + 1)
                {
                    j++;
                    zhanHunVO = ConfigVO<ZhanHunVO>.Instance.GetData(zuheDataList[i].Partner[j] * 100 + 1);
                    shapeVO = ConfigVO<ZhanHunShapeVO>.Instance.GetData(zhanHunVO.Shape);

                    Texture = GetUITexture(ZhanHun2, item);

                    if (Texture != null)
                    {
                        Texture.GetComponent<ShowNetImage>().URL = string.Format("NetImages/GameRes/MU2Images/ZhanHun/{0}", zhanHunVO.Picture);
                    }
                }
            }
        }

        // The combination heading is shown only when at least one combination matched.
        m_ZhanHunZuHeLabel.gameObject.SetActive(zuheDataList.Count != 0);
    }

    /// <summary>
    /// Clearing Instance after base.Close keeps callers from reaching a window that has closed.
    /// </summary>
    public override void Close()
    {
        base.Close();
        Instance = null;
    }
}
