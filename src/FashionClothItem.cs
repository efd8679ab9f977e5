/*
 * Builds one row of the fashion list UI for a single owned outfit item. Init must run after
 * goodData and mShowType are set. It fills the type, name and duration badge, takes a pooled goods
 * icon and wires the equip and sell buttons. It then calls SetFashionType, which in closet mode
 * builds the attribute text: GetAttrDic sums configured base values, forge-level growth and
 * cumulative star bonuses, and CombineValue folds paired min/max stats into "low-high" ranges.
 * Update recomputes the remaining-time label about once per second through CalcFashionLeftTime.
 * The buttons send surface load, chest load or sell requests keyed by the item's database id.
 */
using System.Collections.Generic;
using Server.Data;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using System.Text;
using System;
using AldaRix.GameFramework.Logic;


/// <summary>
/// Row behaviour. goodData is the item this row shows. gi is a pooled icon that must be handed back
/// through ReleaseGoodsIcon.
/// </summary>
public class FashionClothItem : UnityEngine.MonoBehaviour
{
    public UILabel FashionType;
    public UILabel FashionName;
    public UILabel FashionTime;
    public TMButton DiscardBtn;
    public TMButton EquipBtn;
    public UISprite FashionTimeTag;
    public UnityEngine.Transform IconPos;
    public OutFitVO dataVO;
    /// <summary>
    /// Icon taken from GoodIconManager in Init. It stays null until Init reaches that step, and
    /// GetAttr reads its goodsData when computing star bonuses.
    /// </summary>
    private GoodsIcon gi;
    public UnityEngine.GameObject FashionDesc;
    public UnityEngine.GameObject FashionCloth;
    public UILabel FashionAttr;
    public UILabel FashionAttr2;
    public UIEventListener PutIn;
    public GoodsData goodData;
    public UILabel FashionTimeTagLabel;
    public FashionShowType mShowType;
    /// <summary>
    /// Seconds accumulated since the last refresh of the time label in Update.
    /// </summary>
    private float delatTime;
    /// <summary>
    /// Attribute ids that CombineValue merges into min/max ranges. GetAttr never prints these ids
    /// on their own lines; they appear only through the combined entry.
    /// </summary>
    public int[] keys = new int[] { 3, 4, 5, 6, 7, 8, 9, 10 };

    private void Start()
    {
    }

    /// <summary>
    /// Fills the row from goodData. Both a missing goodData and a missing goods config show the
    /// same hint and return before the icon is acquired. In those cases gi stays null and the
    /// buttons are not wired.
    /// </summary>
    public void Init()
    {
        // Cached here because the badge label is reused by every duration branch below.
        FashionTimeTagLabel = FashionTimeTag.GetComponentInChildren<UILabel>();

        if (goodData == null)
        {
            Super.HintMainText(Localization.Get("STR_SHUJUCUOWUQINGZHONG324"));
            return;
        }

        // dataVO may be null for goods without an outfit entry. The type label then stays empty
        // and SetFashionType skips the attribute text.
        dataVO = OutFitVO.GetOutFitVOByGoodID(goodData.GoodsID);
        GoodVO tempGoodVO = ConfigVO<GoodVO>.Instance.GetData(goodData.GoodsID);

        if (tempGoodVO != null)
        {
            FashionType.text = dataVO != null ? dataVO.GetTypeName() : string.Empty;

            FashionName.text = tempGoodVO.Title;

            // Time is a duration in seconds, so dividing by 86400 gives days. For example, 259200
            // gives 3.0 and takes the first branch with the label "3" plus the day suffix.
            float tmpTime = tempGoodVO.Time / 86400f;
            // Zero or negative Time falls through to the permanent branch. A positive Time under 3
            // days uses the DaZhe sprite.
            if (tmpTime >= 3)
            {
                FashionTimeTag.spriteName = "7tian";
                FashionTimeTagLabel.text = ((int)tmpTime) + Localization.Get("STR_TIAN325");
            }
            else if (tmpTime > 0)
            {
                FashionTimeTag.spriteName = "DaZhe";
                if (tmpTime >= 1f)
                {
                    FashionTimeTagLabel.text = ((int)(tmpTime)) + Localization.Get("STR_TIAN325");
                }
                else
                {
                    Int32 SecondTime = tempGoodVO.Time / 3600;
                    if (SecondTime > 0)
                        FashionTimeTagLabel.text = ((int)tmpTime) + Localization.Get("STR_SHI326");
                    else
                    {
                        Int32 MinuteTime = tempGoodVO.Time / 60;
                        FashionTimeTagLabel.text = ((int)tmpTime) + Localization.Get("STR_FEN327");
                    }
                }
            }
            else
            {
                FashionTime.text = Localization.Get("STR_YONGJIU6563");
                FashionTimeTag.spriteName = "YongJiu";
                FashionTimeTagLabel.text = string.Empty;
            }
            // Only timed items get a countdown here. Permanent items keep the permanent text set
            // above until the first Update tick rewrites it.
            if (tmpTime > 0)
            {
                bool less24Hour = false;
                // less24Hour stays false unless CalcFashionLeftTime finds 86400 seconds or less
                // remaining. In that case the label turns the warning colour instead of the normal
                // colour.
                FashionTime.text = CalcFashionLeftTime(goodData, tempGoodVO, ref less24Hour);
                if (less24Hour)
                {
                    FashionTime.color = TMUITool.HexToColorEx(0xf95c4f);
                }
                else
                {
                    FashionTime.color = TMUITool.HexToColorEx(0x7a9c82);
                }
            }
        }
        else
        {
            Super.HintMainText(Localization.Get("STR_SHUJUCUOWUQINGZHONG324"));
            return;
        }

        // The icon is pooled and must be released through ReleaseGoodsIcon when the row goes away.
        gi = GoodIconManager.GetGoodsIcon();
        gi.SetPartent(IconPos);
        gi.goodsData = goodData;
        // The tip reads gi.goodsData when the icon is clicked, not a value captured here, so it
        // follows any later reassignment of the icon's data.
        gi.OnMouseButtonUp = delegate(UnityEngine.GameObject ev)
        {
            TMTools.ShowTip(gi, TipTypes.GoodsText, GoodsOwnerTypes.SelfFashionSystemNoEquip, gi.goodsData, true, null, true, true);
        };

        // Lets a drag that starts on the icon scroll the enclosing NGUI scroll view.
        NGUITools.AddMissingComponent<UIDragScrollView>(gi.gameObject);

        EquipBtn.MouseLeftButtonUp = SendLoadFashionMsg;
        DiscardBtn.MouseLeftButtonUp = QuickSellFashion;


        // Must come after the icon is set up, because closet mode builds attributes from
        // gi.goodsData.Forge_Star and Forge_level.
        SetFashionType(mShowType);
    }

    /// <summary>
    /// Switches the row between closet and equip presentation. Only closet mode makes the whole row
    /// clickable for a put-in request, shows FashionCloth and builds the attribute text. Equip mode
    /// shows FashionDesc. Any other value hides both panels and clears the click handler.
    /// </summary>
    public void SetFashionType(FashionShowType type)
    {
        mShowType = type;

        if (mShowType == FashionShowType.FashionCloset)
        {
            UIEventListener.Get(gameObject).onClick = SendPutInMsg;
        }
        else
        {
            UIEventListener.Get(gameObject).onClick = null;
        }
        FashionCloth.SetActive(mShowType == FashionShowType.FashionCloset);

        FashionDesc.SetActive(mShowType == FashionShowType.FashionEquip);
        if (mShowType == FashionShowType.FashionCloset)
        {
            if (dataVO != null)
            {
                GetAttr(dataVO, gi);
            }

        }
    }

    /// <summary>
    /// Renders the merged attributes into two alternating columns. Entries with an odd running
    /// count go to FashionAttr and even ones to FashionAttr2, so five entries put 1, 3 and 5 in the
    /// first label and 2 and 4 in the second. Plain attributes are written first, then the combined
    /// ranges.
    /// </summary>
    public void GetAttr(OutFitVO vo, GoodsIcon gi)
    {
        Dictionary<int, float> AttDic = new Dictionary<int, float>();

        AttDic = GetAttrDic(vo, gi);

        Dictionary<int, string> CombineAttDic = CombineValue(AttDic);
        StringBuilder AttStr = new StringBuilder();
        StringBuilder AttStr2 = new StringBuilder();
        int count = 0;
        if (AttDic.Count > 0)
        {
            foreach (KeyValuePair<int, float> pair in AttDic)
            {
                float value = 0;
                // Ids listed in keys are left out here. Their values only reach the text through
                // the range strings built by CombineValue.
                if (ContainCombineKey(pair.Key))
                { }
                else
                {
                    // A key that CombineValue used as the slot of a merged range is skipped here,
                    // because the range entry below already shows it with its bonus folded in.
                    if (CombineAttDic.ContainsKey(pair.Key))
                        continue;
                    KeyValuePair<int, float> kv = pair;
                    value = kv.Value;

                    count++;
                    // The running count is shared with the combined loop below, so the alternation
                    // continues across both passes.
                    StringBuilder builder = count % 2 != 0 ? AttStr2 : AttStr;
                    RoleTipVO rTipVo = ConfigVO<RoleTipVO>.Instance.GetData(pair.Key);

                    if (builder.Length != 0)
                        builder.Append("\n");
                    builder.Append("[8dacc8]");
                    builder.Append(rTipVo.Name);
                    builder.Append(":[-]+");
                    if (rTipVo.Type == (Int32)TranslationTipsType.E_TTT_NORMAL_TYPE)
                    {
                        // Normal-type values are rounded up to a whole number, so 12.3 prints as
                        // 13 and 12.0 prints as 12.
                        float parseValue = value - (Int32)value > 0 ? ((Int32)value) + 1 : value;
                        builder.Append(parseValue);
                    }
                    else
                    {
                        // Other types are shown as percentages rounded to two decimals. For
                        // example, 0.12345 becomes 0.1235 and prints as 12.35%.
                        float tmpValue = (float)Math.Round(value, 4);
                        builder.Append(tmpValue * 100);
                        builder.Append("%");
                    }
                }
            }
        }

        if (CombineAttDic != null && CombineAttDic.Count > 0)
        {
            foreach (KeyValuePair<int, string> pair in CombineAttDic)
            {
                string value = System.String.Empty;
                value = pair.Value.ToString();
                count++;
                StringBuilder builder = count % 2 != 0 ? AttStr2 : AttStr;
                RoleTipVO rTipVo = ConfigVO<RoleTipVO>.Instance.GetData(pair.Key);

                if (builder.Length != 0)
                    builder.Append("\n");
                builder.Append("[8dacc8]");
                builder.Append(rTipVo.Name);
                builder.Append(":[-]+");

                builder.Append(value);
            }
            // After the ranges, a trailing line break is added to the first column when it holds
            // one entry more than the second.
            if (count % 2 != 0)
                AttStr2.Append("\n");
        }

        FashionAttr.text = AttStr2.ToString();
        FashionAttr2.text = AttStr.ToString();
    }

    /// <summary>
    /// Linear membership test against keys.
    /// </summary>
    public bool ContainCombineKey(int key)
    {
        for (int i = 0; i < keys.Length; i++)
        {
            if (keys[i] == key)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Merges each stat pair (defence, attack, spell defence, spell attack) into one "low-high"
    /// string stored under the pair's _G id. A pair is built only when both the base and the _MAX
    /// keys exist. The ContainsKey guard makes the base and _MAX cases produce one entry between
    /// them. Without it, the second Add would throw on a duplicate key.
    /// </summary>
    public Dictionary<int, string> CombineValue(Dictionary<int, float> attr)
    {
        Dictionary<int, string> CombineAttr = new Dictionary<int, string>();

        var enumerator = attr.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var key = enumerator.Current;
            int attrKey = key.Key;

            switch (attrKey)
            {
                case (int)ROLE_ATT.ROLEATT_PHYDEF://3):
                    {
                        if (attr.ContainsKey((int)ROLE_ATT.ROLEATT_PHYDEF_MAX))
                        {
                            if (attr.ContainsKey((int)ROLE_ATT.ROLEATT_PHYDEF))
                            {
                                if (!CombineAttr.ContainsKey((int)ROLE_ATT.ROLEATT_PHYDEF_G))//物理防御
                                {
                                    float phyDef = 0;
                                    float phyDefMax = 0;
                                    // phyDef is read from the _MAX key and phyDefMax from the base
                                    // key. The string below prints the base side first.
                                    phyDef = attr[(int)ROLE_ATT.ROLEATT_PHYDEF_MAX];
                                    phyDefMax = attr[(int)ROLE_ATT.ROLEATT_PHYDEF];
                                    float zhizao = 0;
                                    // Any value stored under the _G key is added to both ends. A
                                    // missing _G key leaves zhizao at 0.
                                    attr.TryGetValue((int)ROLE_ATT.ROLEATT_PHYDEF_G, out zhizao);
                                    phyDef += zhizao;
                                    phyDefMax += zhizao;
                                    // Any fractional part is rounded up before truncation. For
                                    // example, 10.4 becomes 11.4, which prints as 11.
                                    phyDef = phyDef - (Int32)phyDef > 0 ? phyDef + 1 : phyDef;
                                    phyDefMax = phyDefMax - (Int32)phyDefMax > 0 ? phyDefMax + 1 : phyDefMax;
                                    // Traced example: base 10.4, _MAX 20 and _G 2 give 12.4 and
                                    // 22, which print as "13-22".
                                    CombineAttr.Add((int)ROLE_ATT.ROLEATT_PHYDEF_G, ((Int32)phyDefMax) + "-" + ((Int32)phyDef));
                                }
                            }
                        }
                        
                        break;
                    }
                // Same merge entered from the _MAX key, for dictionaries where it is enumerated
                // before the base key.
                case (int)ROLE_ATT.ROLEATT_PHYDEF_MAX://4):
                    {
                        if (attr.ContainsKey((int)ROLE_ATT.ROLEATT_PHYDEF))
                        {
                            if (!CombineAttr.ContainsKey((int)ROLE_ATT.ROLEATT_PHYDEF_G))//物理防御
                            {
                                if (attr.ContainsKey((int)ROLE_ATT.ROLEATT_PHYDEF_MAX))
                                {
                                    float phyDef = 0;
                                    float phyDefMax = 0;
                                    float zhizao = 0;
                                    attr.TryGetValue((int)ROLE_ATT.ROLEATT_PHYDEF_G, out zhizao);
                                    phyDef = attr[(int)ROLE_ATT.ROLEATT_PHYDEF_MAX] +zhizao;
                                    phyDefMax = attr[(int)ROLE_ATT.ROLEATT_PHYDEF] + zhizao;
                                    phyDef = phyDef - (Int32)phyDef > 0 ? phyDef + 1 : phyDef;
                                    phyDefMax = phyDefMax - (Int32)phyDefMax > 0 ? phyDefMax + 1 : phyDefMax;
                                    CombineAttr.Add((int)ROLE_ATT.ROLEATT_PHYDEF_G, ((Int32)phyDefMax) + "-" + ((Int32)phyDef));
                                }
                            }
                        }
                       
                        break;
                    }
                // Attack pair. It uses the same ceiling rule and _G bonus as the defence pair
                // above.
                case (int)ROLE_ATT.ROLEATT_PHYATTRACK://5):
                    {
                        if (attr.ContainsKey((int)ROLE_ATT.ROLEATT_PHYATTRACK_MAX))
                        {
                            if (!CombineAttr.ContainsKey((int)ROLE_ATT.ROLEATT_PHYATTRACK_G))//物理攻击
                            {
                                if (attr.ContainsKey((int)ROLE_ATT.ROLEATT_PHYATTRACK))
                                {
                                    float phyAttack = 0;
                                    float phyAttackMax = 0;
                                    float zhizao = 0;
                                    attr.TryGetValue((int)ROLE_ATT.ROLEATT_PHYATTRACK_G, out zhizao);
                                    phyAttack = attr[(int)ROLE_ATT.ROLEATT_PHYATTRACK_MAX] + zhizao;
                                    phyAttackMax = attr[(int)ROLE_ATT.ROLEATT_PHYATTRACK] + zhizao;
                                    phyAttack = phyAttack - (Int32)phyAttack > 0 ? phyAttack + 1 : phyAttack;
                                    phyAttackMax = phyAttackMax - (Int32)phyAttackMax > 0 ? phyAttackMax + 1 : phyAttackMax;
                                    CombineAttr.Add((int)ROLE_ATT.ROLEATT_PHYATTRACK_G, ((Int32)phyAttackMax) + "-" + ((Int32)phyAttack));
                                }
                            }
                        }
                       
                        break;
                    }
                case (int)ROLE_ATT.ROLEATT_PHYATTRACK_MAX://6):
                    {
                        if (attr.ContainsKey((int)ROLE_ATT.ROLEATT_PHYATTRACK))
                        {
                            if (!CombineAttr.ContainsKey((int)ROLE_ATT.ROLEATT_PHYATTRACK_G))//物理攻击
                            {
                                if (attr.ContainsKey((int)ROLE_ATT.ROLEATT_PHYATTRACK_MAX))
                                {
                                    float phyAttack = 0;
                                    float phyAttackMax = 0;
                                    float zhizao = 0;
                                    attr.TryGetValue((int)ROLE_ATT.ROLEATT_PHYATTRACK_G, out zhizao);
                                    phyAttack = attr[(int)ROLE_ATT.ROLEATT_PHYATTRACK_MAX] + zhizao;
                                    phyAttackMax = attr[(int)ROLE_ATT.ROLEATT_PHYATTRACK] + zhizao;
                                    phyAttack = phyAttack - (Int32)phyAttack > 0 ? phyAttack + 1 : phyAttack;
                                    phyAttackMax = phyAttackMax - (Int32)phyAttackMax > 0 ? phyAttackMax + 1 : phyAttackMax;
                                    CombineAttr.Add((int)ROLE_ATT.ROLEATT_PHYATTRACK_G, ((Int32)phyAttackMax) + "-" + ((Int32)phyAttack));
                                }
                            }
                        }
                       
                        break;
                    }
                // Spell defence pair. The steps match the physical defence case.
                case (int)ROLE_ATT.ROLEATT_SPELLDEF://7):
                    {
                        if (attr.ContainsKey((int)ROLE_ATT.ROLEATT_SPELLDEF_MAX))
                        {
                            if (attr.ContainsKey((int)ROLE_ATT.ROLEATT_SPELLDEF))
                            {
                                if (!CombineAttr.ContainsKey((int)ROLE_ATT.ROLEATT_SPELLDEF_G))//魔法防御
                                {
                                    float phyDef = 0;
                                    float phyDefMax = 0;
                                    float zhizao = 0;
                                    attr.TryGetValue((int)ROLE_ATT.ROLEATT_SPELLDEF_G, out zhizao);
                                    phyDef = attr[(int)ROLE_ATT.ROLEATT_SPELLDEF_MAX] + zhizao;
                                    phyDefMax = attr[(int)ROLE_ATT.ROLEATT_SPELLDEF] + zhizao;
                                    phyDef = phyDef - (Int32)phyDef > 0 ? phyDef + 1 : phyDef;
                                    phyDefMax = phyDefMax - (Int32)phyDefMax > 0 ? phyDefMax + 1 : phyDefMax;
                                    CombineAttr.Add((int)ROLE_ATT.ROLEATT_SPELLDEF_G, ((Int32)phyDefMax) + "-" + ((Int32)phyDef));
                                }
                            }
                        }
                       
                        break;
                    }
                case (int)ROLE_ATT.ROLEATT_SPELLDEF_MAX://8):
                    {
                        if (attr.ContainsKey((int)ROLE_ATT.ROLEATT_SPELLDEF))
                        {
                            if (!CombineAttr.ContainsKey((int)ROLE_ATT.ROLEATT_SPELLDEF_G))//魔法防御
                            {
                                if (attr.ContainsKey((int)ROLE_ATT.ROLEATT_SPELLDEF_MAX))
                                {
                                    float phyDef = 0;
                                    float phyDefMax = 0;
                                    float zhizao = 0;
                                    attr.TryGetValue((int)ROLE_ATT.ROLEATT_SPELLDEF_G, out zhizao);
                                    phyDef = attr[(int)ROLE_ATT.ROLEATT_SPELLDEF_MAX] + zhizao;
                                    phyDefMax = attr[(int)ROLE_ATT.ROLEATT_SPELLDEF] + zhizao;
                                    phyDef = phyDef - (Int32)phyDef > 0 ? phyDef + 1 : phyDef;
                                    phyDefMax = phyDefMax - (Int32)phyDefMax > 0 ? phyDefMax + 1 : phyDefMax;
                                    CombineAttr.Add((int)ROLE_ATT.ROLEATT_SPELLDEF_G, ((Int32)phyDefMax) + "-" + ((Int32)phyDef));
                                }
                            }
                        }
                       
                        break;
                    }
                // Spell attack pair. The steps match the physical attack case.
                case (int)ROLE_ATT.ROLEATT_SPELLATTACK://9):
                    {
                        if (attr.ContainsKey((int)ROLE_ATT.ROLEATT_SPELLATTACK_MAX))
                        {
                            if (attr.ContainsKey((int)ROLE_ATT.ROLEATT_SPELLATTACK))
                            {
                                if (!CombineAttr.ContainsKey((int)ROLE_ATT.ROLEATT_SPELLATTACK_G))//魔法攻击
                                {
                                    float phyAttack = 0;
                                    float phyAttackMax = 0;
                                    float zhizao = 0;
                                    attr.TryGetValue((int)ROLE_ATT.ROLEATT_SPELLATTACK_G, out zhizao);
                                    phyAttack = attr[(int)ROLE_ATT.ROLEATT_SPELLATTACK_MAX] + zhizao;
                                    phyAttackMax = attr[(int)ROLE_ATT.ROLEATT_SPELLATTACK] + zhizao;
                                    phyAttack = phyAttack - (Int32)phyAttack > 0 ? phyAttack + 1 : phyAttack;
                                    phyAttackMax = phyAttackMax - (Int32)phyAttackMax > 0 ? phyAttackMax + 1 : phyAttackMax;
                                    CombineAttr.Add((int)ROLE_ATT.ROLEATT_SPELLATTACK_G, ((Int32)phyAttackMax) + "-" + ((Int32)phyAttack));
                                }
                            }
                        }
                      
                        break;
                    }
                case (int)ROLE_ATT.ROLEATT_SPELLATTACK_MAX://10):
                    {
                        if (attr.ContainsKey((int)ROLE_ATT.ROLEATT_SPELLATTACK))
                        {
                            if (!CombineAttr.ContainsKey((int)ROLE_ATT.ROLEATT_SPELLATTACK_G))//魔法攻击
                            {
                                if (attr.ContainsKey((int)ROLE_ATT.ROLEATT_SPELLATTACK_MAX))
                                {
                                    float phyAttack = 0;
                                    float phyAttackMax = 0;
                                    float zhizao = 0;
                                    attr.TryGetValue((int)ROLE_ATT.ROLEATT_SPELLATTACK_G, out zhizao);
                                    phyAttack = attr[(int)ROLE_ATT.ROLEATT_SPELLATTACK_MAX] + zhizao;
                                    phyAttackMax = attr[(int)ROLE_ATT.ROLEATT_SPELLATTACK] + zhizao;
                                    phyAttack = phyAttack - (Int32)phyAttack > 0 ? phyAttack + 1 : phyAttack;
                                    phyAttackMax = phyAttackMax - (Int32)phyAttackMax > 0 ? phyAttackMax + 1 : phyAttackMax;
                                    CombineAttr.Add((int)ROLE_ATT.ROLEATT_SPELLATTACK_G, ((Int32)phyAttackMax) + "-" + ((Int32)phyAttack));
                                }
                            }
                        }
                       
                        break;
                    }
            }
        }
        return CombineAttr;
    }

    /// <summary>
    /// 获取时装属性多的参数及升星加的属性
    /// </summary>
    /// <param name="fitVO">时装VO</param>
    /// <param name="gi"></param>
    /// <returns></returns>
    public Dictionary<int, float> GetAttrDic(OutFitVO fitVO, GoodsIcon gi)
    {
        // Merges three sources per attribute id: the forged value from CalualteAttrBySplit, the
        // cumulative star bonus and the ids listed in ProPerty. For example, ProPerty "1,100",
        // PropertyUp "1,5", Forge_level 2 and StarParam 1.5 give 115; a star bonus of 20 for id 1
        // makes 135. When fitVO is non-null, gi must be non-null, because its goodsData is passed
        // on.
        Dictionary<int, float> attrs = new Dictionary<int, float>();
        Dictionary<int, float> baseAttrs = new Dictionary<int, float>();
        Dictionary<int, float> starAttrs = new Dictionary<int, float>();

        OutFitStarVO starFitVO = null;
        if (gi != null && gi.goodsData != null && fitVO != null)
        {
            // The star row is chosen by the outfit's NeedGoods and the item's current Forge_Star.
            starFitVO = OutFitStarVO.GetDataListByIdAndStar(fitVO.NeedGoods, gi.goodsData.Forge_Star);
        }
        starAttrs = GetUpStarAddAttr(starFitVO);
        if (fitVO != null)
        {

            attrs = CalualteAttrBySplit(starFitVO, fitVO, gi.goodsData);

            // Each '|' segment must begin with an integer id, since int.Parse throws otherwise.
            // The forged and star values for that id are removed as they are consumed, so a
            // repeated id does not count them twice.
            string[] propertyTemp = fitVO.ProPerty.Split('|');
            foreach (string temp in propertyTemp)
            {
                string[] valueTemp = temp.Split(',');
                int key = int.Parse(valueTemp[0]);
                float initValue = 0;
                float starValue = 0;
                float upAttrValue = 0;
                baseAttrs.TryGetValue(key, out initValue);
                if (attrs.TryGetValue(key, out upAttrValue))
                {
                    attrs.Remove(key);
                    initValue += upAttrValue;
                }

                if (starAttrs != null && starAttrs.TryGetValue(key, out starValue))
                {
                    starAttrs.Remove(key);
                    initValue += starValue;
                }

                if (!baseAttrs.ContainsKey(key))
                {
                    baseAttrs.Add(key, initValue);
                }
                else
                {
                    baseAttrs[key] = initValue;
                }


            }
        }

        // Ids that are forged but not listed in ProPerty are added in unchanged.
        if (attrs != null && attrs.Count > 0)
        {
            var enumerator = attrs.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (!baseAttrs.ContainsKey(enumerator.Current.Key))
                    baseAttrs.Add(enumerator.Current.Key, enumerator.Current.Value);
                else
                {
                    baseAttrs[enumerator.Current.Key] += enumerator.Current.Value;
                }
            }
        }

        // Star bonuses for ids not in ProPerty are added the same way, summing onto any existing
        // value.
        if (starAttrs != null && starAttrs.Count > 0)
        {
            var enumerator1 = starAttrs.GetEnumerator();
            while (enumerator1.MoveNext())
            {
                if (!baseAttrs.ContainsKey(enumerator1.Current.Key))
                    baseAttrs.Add(enumerator1.Current.Key, enumerator1.Current.Value);
                else
                {
                    baseAttrs[enumerator1.Current.Key] += enumerator1.Current.Value;
                }
            }
        }
        return baseAttrs;
    }

    /// <summary>
    /// 获取升星加的属性
    /// </summary>
    /// <param name="VO"></param>
    /// <returns></returns>
    public Dictionary<int, float> GetUpStarAddAttr(OutFitStarVO VO)
    {
        // Sums the bonuses of every row on the same StarID line whose StarLevel is at or below the
        // given row's level, so reaching level 3 counts levels 1 to 3. Each StarProperty is
        // "field,value", and the field name is mapped to an attribute id through RoleTipVO. A null
        // row gives an empty dictionary.
        Dictionary<int, float> attrs = new Dictionary<int, float>();
        if (VO != null)
        {

            int starLine = VO.StarID;
            ListView<OutFitStarVO> outStarList = OutFitStarVO.GetDataListById(starLine);


            OutFitStarVO tempVO = null;
            for (int i = 0; i < outStarList.Count; i++)
            {
                tempVO = outStarList[i];
                if (tempVO.StarLevel <= VO.StarLevel)
                {

                    string[] starAttr = tempVO.StarProperty.Split(',');
                    Int32 att = RoleTipVO.GetIdByZiDuan(starAttr[0]);
                    float attValue = Global.SafeConvertToFloat(starAttr[1]);
                    if (!attrs.ContainsKey(att))
                    {
                        attrs.Add(att, attValue);
                    }
                    else
                    {
                        float value = attrs[att];
                        attrs[att] = attValue + value;
                    }
                }
            }
            return attrs;
        }
        else
            return new Dictionary<int, float>();
    }

    /// <summary>
    /// Parses "field,value|field,value" into attribute ids. Segments with fewer than two fields are
    /// skipped, and a repeated id makes Add throw.
    /// </summary>
    public Dictionary<int, float> GetOutFitStarAddAttrBySplit(string str)
    {
        Dictionary<int, float> attrs = new Dictionary<int, float>();
        string[] attrStr = str.Split('|');
        for (int i = 0; i < attrStr.Length; i++)
        {
            if (attrStr[i].Split(',').Length >= 2)
            {
                Int32 att = RoleTipVO.GetIdByZiDuan(attrStr[i].Split(',')[0]);
                attrs.Add(att, float.Parse(attrStr[i].Split(',')[1]));
            }
        }

        return attrs;
    }


    /// <summary>
    /// 计算属性
    /// </summary>
    /// <param name="SVO">星级配置表VO</param>
    /// <param name="VO">时装表VO</param>
    /// <param name="gd">物品数据</param>
    /// <returns></returns>
    public Dictionary<int, float> CalualteAttrBySplit(OutFitStarVO SVO, OutFitVO VO, GoodsData gd)
    {
        // Applies forge growth per attribute as base + Forge_level × per-level value × StarParam,
        // with StarParam taken as 1 without a star row. For example, base 100, per-level 5, level
        // 2 and StarParam 1.5 give 115. Results of zero or below are dropped. Ids with a base
        // value but no growth entry are copied through unchanged.
        Dictionary<int, float> attrs = new Dictionary<int, float>();

        string attrStr = VO.ProPerty;
        string upAttrStr = VO.PropertyUp;
        float starParam = 1;
        if (SVO != null)
        {//有升星属性
            starParam = SVO.StarParam;
        }
        Dictionary<int, float> outfitAttrs = GetOutFitAttrBySplit(attrStr);
        Dictionary<int, float> upAttrs = GetOutFitAttrBySplit(upAttrStr);
        var enumerator = upAttrs.GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, float> kv = enumerator.Current;
            float tempValue = 0;
            Int32 attID = kv.Key;
            float attValue = 0;
            if (outfitAttrs.TryGetValue(attID, out attValue))
            {
                // With a null gd, the base value is not removed. It is then copied through
                // unchanged by the final loop.
                if (gd != null)
                {
                    if (SVO != null)
                    {//有升星属性
                        tempValue = attValue + gd.Forge_level * kv.Value * starParam; //计算公式：时装基础属性 + 锻造等级  * 每级附加属性 * 升星的属性加成
                    }
                    else
                    {
                        tempValue = attValue + gd.Forge_level * kv.Value * 1;
                    }

                    if (tempValue > 0)
                    {
                        attrs.Add(attID, tempValue);
                    }
                    outfitAttrs.Remove(attID);
                }
            }
            else
            {//配置表没有这个属性
                // A growth-only id gets no base term, so its value is purely Forge_level ×
                // per-level × StarParam.
                if (SVO != null)
                {//有升星属性
                    tempValue = gd.Forge_level * kv.Value * starParam; //计算公式：锻造等级  * 每级附加属性 * 升星的属性加成
                }
                else
                {
                    tempValue = gd.Forge_level * kv.Value * 1;  //没有升星属性
                }
                if (tempValue > 0)
                {
                    attrs.Add(attID, tempValue);
                }
            }
        }

        if (outfitAttrs.Count > 0)
        {
            var outfitenum = outfitAttrs.GetEnumerator();
            while (outfitenum.MoveNext())
            {
                attrs.Add(outfitenum.Current.Key, outfitenum.Current.Value);
            }
        }
        return attrs;
    }

    /// <summary>
    /// Parses "id,value|id,value" with numeric ids. Segments with fewer than two fields, including
    /// an empty string, are skipped, and a repeated id makes Add throw.
    /// </summary>
    public Dictionary<int, float> GetOutFitAttrBySplit(string str)
    {
        Dictionary<int, float> attrs = new Dictionary<int, float>();
        string[] attrStr = str.Split('|');
        foreach (string tempStr in attrStr)
        {
            string[] OneAttr = tempStr.Split(',');
            if (OneAttr.Length >= 2)
            {
                attrs.Add(int.Parse(OneAttr[0]), float.Parse(OneAttr[1]));
            }
        }

        return attrs;
    }

    /// <summary>
    /// Sells the item back through RecycleSaleOut. Important goods ask for confirmation while
    /// MessageBoxIsHint[2] is 0. Goods of quality 3 or above use the selectable confirmation box.
    /// Anything else sells at once.
    /// </summary>
    private void QuickSellFashion(UnityEngine.GameObject go)
    {
        if (goodData == null)
        {
            Super.HintMainText(Localization.Get("STR_SHUJUYICHANG328"));
            return;
        }

        GoodVO sellGoodVO = ConfigVO<GoodVO>.Instance.GetData(goodData.GoodsID);

        if (Super.IsImportantGoods(goodData.GoodsID) && Super.MessageBoxIsHint[2] == 0)
        {
            TMUITool.MessageBox(Localization.Get("STR_CIWUPINBIJIAOGUI2625"), delegate(UnityEngine.GameObject sv)
            {
                CommonBackPackUILogic.RecycleSaleOut(1, goodData.Id.ToString(), 1);
            });
        }
        else if (sellGoodVO != null && sellGoodVO.GoodsQuality >= 3)
        {
            TMUITool.MessageBoxCanSelect(Localization.Get("STR_CIWUPINBIJIAOGUI2625"),
                delegate(UnityEngine.GameObject g)
                {
                    CommonBackPackUILogic.RecycleSaleOut(1, goodData.Id.ToString(), 1);
                }, null, MsgBoxUILogic.MsgBoxBtnType.All);
        }
        else
        {
            CommonBackPackUILogic.RecycleSaleOut(1, goodData.Id.ToString(), 1);
        }
    }

    /// <summary>
    /// Returns the label text for the remaining time. Null inputs or a non-positive Time read as
    /// permanent, and a missing GainTime shows the full duration. Otherwise the seconds since
    /// GainTime are subtracted from Time. For example, Time 259200 with 216000 seconds elapsed
    /// leaves 43200, which sets less24Hour. The flag is only assigned on that last path.
    /// </summary>
    public static string CalcFashionLeftTime(Server.Data.GoodsData gd, GoodVO goodVO, ref bool less24Hour)
    {
        if (gd == null || goodVO == null || goodVO.Time <= 0)
        {
            return Localization.Get("STR_YONGJIU6563");
        }

        if (string.IsNullOrEmpty(gd.GainTime))
        {
            return UIHelper.FormatSecs4(goodVO.Time);
        }

        DateTime clienTime = DateTime.Parse(gd.GainTime);
        DateTime curTime = Global.GetCorrectDateTime();
        TimeSpan diff = curTime - clienTime;
        long leftTimes = Convert.ToInt64(diff.TotalSeconds);
        leftTimes = goodVO.Time - leftTimes;
        // Exactly zero seconds left still formats as time. Only a negative remainder reads as
        // expired.
        if (leftTimes < 0)
        {
            return Localization.Get("STR_YIGUOQI630");
        }

        less24Hour = leftTimes <= 86400;

        string ret = UIHelper.FormatSecs4(leftTimes);
        return ret;
    }

    /// <summary>
    /// Subtracting 1 rather than resetting keeps the leftover fraction, so the refreshes stay about
    /// one second apart even when frames are uneven.
    /// </summary>
    private void Update()
    {
        delatTime += UnityEngine.Time.deltaTime;
        if (delatTime > 1)
        {
            GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodData.GoodsID);
            bool less24Hour = false;
            FashionTime.text = CalcFashionLeftTime(goodData, goodVO, ref less24Hour);
            if (less24Hour)
            {
                FashionTime.color = TMUITool.HexToColorEx(0xf95c4f);
            }
            else
            {
                FashionTime.color = TMUITool.HexToColorEx(0x7a9c82);
            }
            delatTime -= 1;
        }
    }

    /// <summary>
    /// Equips the item by sending CMD_SURFACE_LOAD with "roleId:itemDbId". A hat or cloth piece
    /// asks for confirmation when slot 262 holds goods. A suite asks when the first entry in slot
    /// 260 or 261 holds goods. The confirm callback sends the same message, and the return stops a
    /// second send.
    /// </summary>
    private void SendLoadFashionMsg(UnityEngine.GameObject go)
    {
        if (goodData == null)
        {
            return;
        }

        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodData.GoodsID);
        ItemCategories categoryType = (ItemCategories)goodVO.Categoriy;
        if (categoryType == ItemCategories.Fashion_Hat || categoryType == ItemCategories.Fashion_Cloth)
        {
            List<SurfaceData> sd = Global.Data.roleData.surfaceList;
            Boolean isUsingMaoZi = false;
            if (sd != null)
            {
                for (Int32 i = 0; i < sd.Count; i++)
                {

                    {    if (sd[i].categoriy == 262)//帽子栏位是262
                        {
                            isUsingMaoZi = sd[i].goods_dbid > 0 ? true : false;
                            break;
                        }
                    }
                    
                }
            }

            if (isUsingMaoZi == true )
            {
                TMUITool.MessageBox(Localization.Get("STR_PEIDAICISHIZHUANGHUI329"), delegate(UnityEngine.GameObject obj)
                {
                    GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SURFACE_LOAD, Global.Data.roleData.RoleID +":"+ goodData.Id);
                });
                return;
            }

        }
        else if (categoryType == ItemCategories.Fashion_Suite)
        {
            List<SurfaceData> sd = Global.Data.roleData.surfaceList;
            Boolean isUsingCloth = false;
            if (sd != null)
            {
                for (Int32 i = 0; i < sd.Count; i++)
                {
                    // The loop stops at the first entry in either slot, so only that entry's
                    // goods_dbid decides.
                    if (sd[i].categoriy == 261|| sd[i].categoriy == 260)//套装是260 ，衣服时装是261
                    {
                        isUsingCloth = sd[i].goods_dbid > 0 ? true : false;
                        break;
                    }
                }
            }

            if (isUsingCloth == true)
            {
                TMUITool.MessageBox(Localization.Get("STR_ZHUANGBEILIANTIFUHUI330"), delegate(UnityEngine.GameObject obj)
                {
                    GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SURFACE_LOAD, Global.Data.roleData.RoleID + ":" + goodData.Id);
                });
                return;
            }


        }

        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SURFACE_LOAD, Global.Data.roleData.RoleID + ":" + goodData.Id);
    }


    /// <summary>
    /// Returns the pooled icon. It does nothing when Init never acquired one.
    /// </summary>
    public void ReleaseGoodsIcon()
    {
        if (null != gi)
        {
            GoodIconManager.ReleaseGoodsIcon(gi);
        }
    }

    /// <summary>
    /// Moves the item into the closet chest. It is bound as the row's click handler only in closet
    /// mode.
    /// </summary>
    private void SendPutInMsg(UnityEngine.GameObject go)
    {
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SURFACE_CHEST_LOAD, Global.Data.RoleID +":"+ goodData.Id);
    }

    public GoodsIcon GetIcon()
    {
        return gi;
    }

}
