/*
 * Shows a message-box tip window that compares the bonus tier a set of items has reached with the
 * next tier, for enhancement (QiangHua) and append (ZhuiJia) levels, plus a fixed VIP text.
 * QiangHuaTips and ZhuiJiaTips first set the title. A Display method then collects one level per
 * counted item and walks the config tiers in ID order with isFitCondition, stopping at the first
 * unmet tier. It passes the last met tier and its counts to a set method, which writes the two
 * content labels. MaxXmlBuffCount is written by DisplayExtra and read by setExtraTips, so that
 * pair must run in that order. The static Instance points at the window from load finish until
 * Close.
 */
namespace AldaRix.GameEngine
{
    public class EffectTipsLogic : AldaRix.UIEngine.SelroRel
    {
        public EffectTipsLogic()
        {
        }

        public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
        {
            return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_EffectTipsUI;
        }

        public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
        {
            return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_MsgBox;
        }

        /// <summary>
        /// Reopening an open window closes it first, which also clears Instance. OnUILoadFinish
        /// sets Instance again once the layout at UIConst.UI_EffectTips_Path has loaded.
        /// </summary>
        public override void Open()
        {
            this.m_bIsFullScreenUI = false;
            if (this.isOpen())
            {
                this.Close();
            }
            base.Open();
            base.LoadUIByPath(UIConst.UI_EffectTips_Path);
            base.OpenForm();
        }

        protected override void OnUILoadFinish(bool bSuccess)
        {
            // Instance is assigned only here, after load, and cleared in Close. Callers that reach
            // the window through it see null while it is closed or still loading.
            AldaRix.GameEngine.EffectTipsLogic.Instance = this;
        }

        /// <summary>
        /// If the layout failed to load, the window closes at once and no widget is looked up.
        /// Every label field then stays null, and the property setters below write nothing.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                this.Close();
                return;
            }
            this.m_BakClose = this.GetSprite("BakClose");
            this.m_LblTitle = this.GetLabel("LblTitle");
            this.m_LblCurrentTitle = this.GetLabel("LblCurrentTitle");
            this.m_LblCurrentContent = this.GetLabel("LblCurrentContent");
            this.m_LblNextTitle = this.GetLabel("LblNextTitle");
            this.m_LblNextContent = this.GetLabel("LblNextContent");
            this.m_Next = this.GetGameObject("Next");
            this.InitEvent();
        }

        /// <summary>
        /// Clicking the BakClose sprite closes the window. If the sprite was not found, no close
        /// handler is attached here.
        /// </summary>
        private void InitEvent()
        {
            if (this.m_BakClose != null)
            {
                UIEventListener.Get(this.m_BakClose.gameObject).onClick = delegate(UnityEngine.GameObject s)
                {
                    this.Close();
                };
            }
        }

        /// <summary>
        /// Each content property is write-only and skips a missing label. Calling the tip methods
        /// on a window whose layout did not load therefore changes nothing on screen.
        /// </summary>
        private string Title
        {
            set
            {
                if (this.m_LblTitle != null)
                {
                    this.m_LblTitle.text = value;
                }
            }
        }

        private string CurrentEffectTitle
        {
            set
            {
                if (this.m_LblCurrentTitle != null)
                {
                    this.m_LblCurrentTitle.text = value;
                }
            }
        }

        private string CurrentEffectContent
        {
            set
            {
                if (this.m_LblCurrentContent != null)
                {
                    this.m_LblCurrentContent.text = value;
                }
            }
        }

        private string NextEffectTitle
        {
            set
            {
                if (this.m_LblNextTitle != null)
                {
                    this.m_LblNextTitle.text = value;
                }
            }
        }

        private string NextEffectContent
        {
            set
            {
                if (this.m_LblNextContent != null)
                {
                    this.m_LblNextContent.text = value;
                }
            }
        }

        /// <summary>
        /// Enhancement entry point: sets the title, then fills both content labels from the tiers
        /// of the given type. When isOther is set and the type is CharacterEquip, it reads another
        /// player's equipment list.
        /// </summary>
        public void QiangHuaTips(bool isOther = false, QiangHuaType qiangHuaType = QiangHuaType.CharacterEquip)
        {
            this.Title = Localization.Get("STR_LianLu_QiangHuaAdd");
            this.DisplayExtra(isOther, qiangHuaType);
        }

        /// <summary>
        /// Append entry point: same flow as QiangHuaTips, but over the fixed ZhuiJiaBuffVO tiers 1
        /// to 5 and each item's append level.
        /// </summary>
        public void ZhuiJiaTips(bool isOther = false)
        {
            this.Title = Localization.Get("STR_ZHUIJIAXIAOGUOJIACHENG1188");
            this.DisplayZhuiJiaExtra(isOther);
        }

        /// <summary>
        /// Only this method changes the active state of m_Next. The enhancement and append tips do
        /// not show it again after it has been hidden here.
        /// </summary>
        public void VipTips()
        {
            NGUITools.SetActive(this.m_Next, false);
            this.Title = Localization.Get("STR_HUTI5702");
            this.CurrentEffectTitle = Localization.Get("STR_JIACHENGXIAOGUO5703");
            this.CurrentEffectContent = Localization.Get("STR_DAIJIERU5704");
        }

        private void DisplayExtra(bool isOther = false, QiangHuaType qiangHuaType = QiangHuaType.CharacterEquip)
        {
            // firstId defaults to 1 and is replaced by the ID of the first tier of this type. The
            // loop below assumes the tiers of a type have contiguous IDs starting there.
            int firstId = 1;
            AldaRix.Common.ListView<CQQiangHuaBuffVO> countByType = CQQiangHuaBuffVO.GetCountByType((int)qiangHuaType);
            if (countByType != null)
            {
                if (countByType.Count > 0)
                {
                    firstId = countByType[0].ID;
                }
                // With contiguous IDs this is the ID of the last tier: 3 tiers starting at ID 11
                // give 3 + 11 - 1 = 13, and the loop runs i from 11 to 13. An empty list keeps
                // firstId at 1 and gives 0 + 1 - 1 = 0, so the loop does not run.
                this.MaxXmlBuffCount = countByType.Count + firstId - 1;
            }
            else
            {
                // With no tiers for the type the loop below does not run, and neither content
                // label is written.
                this.MaxXmlBuffCount = 0;
            }
            // count holds how many items met the last tier that was met; it stays 0 until a tier
            // is met.
            int count = 0;
            // false selects each item's Forge_level rather than its AppendPropLev.
            System.Collections.Generic.List<int> list = this.EveryPosForgeLv(false, isOther, qiangHuaType);
            for (int i = firstId; i <= this.MaxXmlBuffCount; i++)
            {
                CQQiangHuaBuffVO cQQiangHuaBuffVO = ConfigVO<CQQiangHuaBuffVO>.Instance.GetData(i);
                // Missing rows and rows of another type are skipped. If the last tier is one of
                // these, the loop can finish without calling setExtraTips, and the labels keep
                // their earlier text.
                if (cQQiangHuaBuffVO != null)
                {
                    if (cQQiangHuaBuffVO.Type != (int)qiangHuaType)
                    {
                        continue;
                    }
                    int fitCount = 0;
                    // Value_1 is passed as the number of items the tier needs and Value_2 as the
                    // minimum level per item. fitCount receives how many items reach that level.
                    if (!this.isFitCondition(list, cQQiangHuaBuffVO.Value_1, cQQiangHuaBuffVO.Value_2, out fitCount))
                    {
                        if (firstId == i)
                        {
                            // Failing the first tier means no tier is reached. Passing firstId - 1
                            // makes setExtraTips show None as current and the first tier as next.
                            this.setExtraTips(firstId - 1, count, fitCount, qiangHuaType);
                            break;
                        }
                        // Tier i - 1 is the highest met tier. count is its item count, and
                        // fitCount is the count for the unmet tier i, shown as progress toward it.
                        // For example, with levels [8, 6, 3] and tier 12 needing 2 items at level
                        // 7, fitCount is 1 and tier 11 is shown as current.
                        this.setExtraTips(i - 1, count, fitCount, qiangHuaType);
                        break;
                    }
                    else
                    {
                        count = fitCount;
                        // Meeting the last tier shows it as current with both counts equal.
                        // setExtraTips then finds no next tier within MaxXmlBuffCount and shows
                        // None.
                        if (this.MaxXmlBuffCount == i)
                        {
                            this.setExtraTips(this.MaxXmlBuffCount, fitCount, fitCount, qiangHuaType);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the current section from tier level, with count1 as its progress, then the next
        /// section from tier level + 1, with count2. The current section reads None when level is 0
        /// or one below the first tier of the type.
        /// </summary>
        private void setExtraTips(int level, int count1, int count2, QiangHuaType qiangType = QiangHuaType.CharacterEquip)
        {
            string currentText = string.Empty;
            CQQiangHuaBuffVO data = ConfigVO<CQQiangHuaBuffVO>.Instance.GetData(level);
            AldaRix.Common.ListView<CQQiangHuaBuffVO> countByType = CQQiangHuaBuffVO.GetCountByType((int)qiangType);
            // The tier list is fetched again here so that firstId - 1 from DisplayExtra still
            // counts as no tier reached. That value is not 0 for types whose tiers start above ID
            // 1.
            if (level == 0 || (countByType != null && countByType.Count > 0 && countByType[0].ID == level + 1))
            {
                this.CurrentEffectContent = AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                {
                    "ffffff",
                    Localization.Get("STR_Common_None")
                });
            }
            else
            {
                if (data != null)
                {
                    // Show_Value must contain an 'X', or currentPieces[1] throws. Value_1 is inserted
                    // after the first piece and Value_2 is appended after the second. For example,
                    // "aXb" with Value_1 4 and Value_2 10 gives "a4b10". Any pieces after a second
                    // 'X' are dropped.
                    string[] currentPieces = data.Show_Value.Split(new char[]
                    {
                        'X'
                    });
                    currentText = currentPieces[0] + data.Value_1 + currentPieces[1] + data.Value_2;
                    currentText = AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                    {
                        "8dacc8",
                        currentText
                    });
                    // Appends the green progress and the activated text; three items meeting a
                    // tier that needs two show as " （3/2）".
                    currentText += AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                    {
                        "7ae47a",
                        " （" + count1.ToString() + "/" + data.Value_1.ToString() + "）" + Localization.Get("STR_YIJIHUO318")
                    });
                    currentText += "\n";
                    // Each key in propertyDir is shown with its RoleTipVO name. Type 0 values show
                    // as percentages (0.25 gives "+25%") and Type 1 values are truncated to whole
                    // numbers (12.7 gives "+12"). Other types show only the name, and keys with no
                    // RoleTipVO are left out.
                    if (data.propertyDir != null && data.propertyDir.Count > 0)
                    {
                        System.Collections.Generic.Dictionary<string, float>.Enumerator curPropEnumerator = data.propertyDir.GetEnumerator();
                        while (curPropEnumerator.MoveNext())
                        {
                            System.Collections.Generic.KeyValuePair<string, float> curProp = curPropEnumerator.Current;
                            RoleTipVO curTipVO = RoleTipVO.GetVoByZiDuan(curProp.Key);
                            if (curTipVO != null)
                            {
                                currentText += AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                                {
                                    "8dacc8",
                                    curTipVO.Name
                                });
                                if (curTipVO.Type == 0)
                                {
                                    currentText += AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                                    {
                                        "ffffff",
                                        "+" + (curPropEnumerator.Current.Value * 100f).ToString() + "%"
                                    });
                                }
                                else if (curTipVO.Type == 1)
                                {
                                    currentText += AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                                    {
                                        "ffffff",
                                        "+" + ((int)curPropEnumerator.Current.Value).ToString()
                                    });
                                }
                                currentText += "\n";
                            }
                        }
                    }
                    this.CurrentEffectContent = currentText;
                }
                else
                {
                    // A level with no config row also shows None.
                    this.CurrentEffectContent = AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                    {
                        "ffffff",
                        Localization.Get("STR_Common_None")
                    });
                }
            }
            string nextText = string.Empty;
            // The next section reads the tier just above the current one and is shown only while
            // it stays within MaxXmlBuffCount.
            level++;
            data = ConfigVO<CQQiangHuaBuffVO>.Instance.GetData(level);
            if (data != null && level <= this.MaxXmlBuffCount)
            {
                string[] nextPieces = data.Show_Value.Split(new char[]
                {
                    'X'
                });
                string str = string.Empty;
                // As with the current tier, Show_Value needs an 'X'. Every '+' is removed from the
                // text after the 'X', and Value_2 is appended in white with its own '+'. For
                // example, "aX+b" with Value_1 4 and Value_2 10 gives "a4b" followed by a white
                // "+10".
                str = nextPieces[1].Replace("+", string.Empty) + AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                {
                    "ffffff",
                    "+" + data.Value_2
                });
                nextText = nextPieces[0] + data.Value_1 + str;
                nextText = AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                {
                    "8dacc8",
                    nextText
                });
                // The red progress shows count2, the number of items at this next tier's level,
                // against the count the tier needs.
                nextText += AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                {
                    "f94f4f",
                    " （" + count2.ToString() + "/" + data.Value_1.ToString() + "）" + Localization.Get("STR_WEIJIHUO319")
                });
                nextText += "\n";
                if (data.propertyDir != null && data.propertyDir.Count > 0)
                {
                    System.Collections.Generic.Dictionary<string, float>.Enumerator nextPropEnumerator = data.propertyDir.GetEnumerator();
                    while (nextPropEnumerator.MoveNext())
                    {
                        System.Collections.Generic.KeyValuePair<string, float> nextProp = nextPropEnumerator.Current;
                        RoleTipVO nextTipVO = RoleTipVO.GetVoByZiDuan(nextProp.Key);
                        if (nextTipVO != null)
                        {
                            // Next-tier properties follow the same Type rules as the current ones
                            // but are all drawn in grey.
                            nextText += AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                            {
                                "8e8e8f",
                                nextTipVO.Name
                            });
                            if (nextTipVO.Type == 0)
                            {
                                nextText += AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                                {
                                    "8e8e8f",
                                    "+" + (nextPropEnumerator.Current.Value * 100f).ToString() + "%"
                                });
                            }
                            else if (nextTipVO.Type == 1)
                            {
                                nextText += AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                                {
                                    "8e8e8f",
                                    "+" + ((int)nextPropEnumerator.Current.Value).ToString()
                                });
                            }
                            nextText += "\n";
                        }
                    }
                }
                this.NextEffectContent = nextText;
            }
            else
            {
                // None is shown when the tier above has no row or lies beyond MaxXmlBuffCount, as
                // happens once the last tier is met.
                this.NextEffectContent = AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                {
                    "ffffff",
                    Localization.Get("STR_Common_None")
                });
            }
        }

        /// <summary>
        /// Counts the entries of ForgeLv at or above level into c and reports whether c reaches
        /// count. For example, [5, 3, 7] with count 2 and level 5 gives c = 2 and true. An empty
        /// list gives c = 0, which passes only when count is 0 or less.
        /// </summary>
        private bool isFitCondition(System.Collections.Generic.List<int> ForgeLv, int count, int level, out int c)
        {
            c = 0;
            for (int i = 0; i < ForgeLv.Count; i++)
            {
                if (ForgeLv[i] >= level)
                {
                    c++;
                }
            }
            return c >= count;
        }

        /// <summary>
        /// Returns one level per counted item, in the dictionary's enumeration order. Which
        /// dictionary is read depends on qiangType and isOther.
        /// </summary>
        private System.Collections.Generic.List<int> EveryPosForgeLv(bool isZhuiJia = false, bool isOther = false, QiangHuaType qiangType = QiangHuaType.CharacterEquip)
        {
            System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
            System.Collections.Generic.Dictionary<long, Server.Data.GoodsData> dictionary;
            // isOther matters only for CharacterEquip; every other type reads the mount list in
            // GData.
            if (qiangType == QiangHuaType.CharacterEquip)
            {
                if (isOther)
                {
                    dictionary = GoodsManager.GetOtherEquipDataList();
                }
                else
                {
                    dictionary = AldaRix.GameFramework.Logic.Super.GData.RoleUsingGoodsDataList;
                }
            }
            else
            {
                dictionary = AldaRix.GameFramework.Logic.Super.GData.MountUsingGoodsDataList;
            }
            // A null or empty source yields an empty list, so every tier needing at least one item
            // fails.
            if (dictionary == null || dictionary.Count <= 0)
            {
                return list;
            }
            System.Collections.Generic.Dictionary<long, Server.Data.GoodsData>.Enumerator enumerator = dictionary.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // For CharacterEquip, only goods accepted by GoodsManager.IsWearEquip are counted;
                // other types count every entry.
                if (qiangType != QiangHuaType.CharacterEquip || GoodsManager.IsWearEquip(enumerator.Current.Value))
                {
                    // With isZhuiJia, each item adds its AppendPropLev; otherwise it adds its
                    // Forge_level. The entry is tested against the tier's level in isFitCondition.
                    if (isZhuiJia)
                    {
                        list.Add(enumerator.Current.Value.AppendPropLev);
                    }
                    else
                    {
                        list.Add(enumerator.Current.Value.Forge_level);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Walks the fixed tiers 1 to 5 in order with the same rules as DisplayExtra, without a
        /// type filter, using each item's AppendPropLev. A missing row is skipped, so if row 5 is
        /// missing and tiers 1 to 4 are met, no set method is called.
        /// </summary>
        private void DisplayZhuiJiaExtra(bool isOther = false)
        {
            int count = 0;
            System.Collections.Generic.List<int> list = this.EveryPosForgeLv(true, isOther, QiangHuaType.CharacterEquip);
            for (int i = 1; i < 6; i++)
            {
                ZhuiJiaBuffVO data = ConfigVO<ZhuiJiaBuffVO>.Instance.GetData(i);
                if (data != null)
                {
                    int fitCount = 0;
                    if (!this.isFitCondition(list, data.Value_1, data.Value_2, out fitCount))
                    {
                        // Failing tier 1 shows None as current and tier 1 as next.
                        if (i == 1)
                        {
                            this.setZhuiJiaExtraTips(0, count, fitCount);
                            break;
                        }
                        this.setZhuiJiaExtraTips(i - 1, count, fitCount);
                        break;
                    }
                    else
                    {
                        count = fitCount;
                        // Meeting tier 5 shows it as current. The next section then looks up row 6
                        // and shows None if that row is missing.
                        if (i == 5)
                        {
                            this.setZhuiJiaExtraTips(5, fitCount, fitCount);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike setExtraTips, the current text is Show_Value as it stands, with no values
        /// inserted. Each section ends with one life line showing MaxLifePercent as a percentage,
        /// so 0.25 gives "+25%".
        /// </summary>
        private void setZhuiJiaExtraTips(int level, int count1, int count2)
        {
            string currentText = string.Empty;
            ZhuiJiaBuffVO data = ConfigVO<ZhuiJiaBuffVO>.Instance.GetData(level);
            // Level 0 means no tier is reached, whether or not row 0 exists.
            if (level == 0)
            {
                this.CurrentEffectContent = AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                {
                    "ffffff",
                    Localization.Get("STR_Common_None")
                });
            }
            else if (data != null)
            {
                currentText = data.Show_Value;
                currentText = AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                {
                    "8dacc8",
                    currentText
                });
                currentText += AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                {
                    "7ae47a",
                    " （" + count1.ToString() + "/" + data.Value_1.ToString() + "）" + Localization.Get("STR_YIJIHUO318")
                });
                currentText += "\n";
                currentText += AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                {
                    "8dacc8",
                    Localization.Get("STR_SHENGMINGJIACHENG295")
                });
                currentText += AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                {
                    "ffffff",
                    "+" + (data.MaxLifePercent * 100f).ToString() + "%"
                });
                currentText += "\n";
                this.CurrentEffectContent = currentText;
            }
            else
            {
                this.CurrentEffectContent = AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                {
                    "ffffff",
                    Localization.Get("STR_Common_None")
                });
            }
            string nextContent = string.Empty;
            level++;
            data = ConfigVO<ZhuiJiaBuffVO>.Instance.GetData(level);
            // Unlike setExtraTips, the next tier has no upper cap here; only a missing row shows
            // None.
            if (data != null)
            {
                nextContent = data.Show_Value;
                // The next tier's Show_Value must contain a '+', or showValueParts[1] throws. The text
                // before it is drawn in the label colour, and the text after it in white. Anything
                // after a second '+' is dropped.
                string[] showValueParts = nextContent.Split(new char[]
                {
                    '+'
                });
                nextContent = AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                {
                    "8dacc8",
                    showValueParts[0]
                }) + AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                {
                    "ffffff",
                    "+" + showValueParts[1]
                });
                nextContent += AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                {
                    "f94f4f",
                    " （" + count2.ToString() + "/" + data.Value_1.ToString() + "）" + Localization.Get("STR_WEIJIHUO319")
                });
                nextContent += "\n";
                nextContent += AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                {
                    "8dacc8",
                    Localization.Get("STR_SHENGMINGJIACHENG295")
                });
                nextContent += AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                {
                    "ffffff",
                    "+" + (data.MaxLifePercent * 100f).ToString() + "%"
                });
                nextContent += "\n";
                this.NextEffectContent = nextContent;
            }
            else
            {
                this.NextEffectContent = AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                {
                    "ffffff",
                    Localization.Get("STR_Common_None")
                });
            }
        }

        /// <summary>
        /// Instance is cleared after the base close, so code that reaches the window through it
        /// sees null once it is closed.
        /// </summary>
        public override void Close()
        {
            base.Close();
            AldaRix.GameEngine.EffectTipsLogic.Instance = null;
        }

        private const string BakClose = "BakClose";

        private const string LblTitle = "LblTitle";

        private const string LblCurrentTitle = "LblCurrentTitle";

        private const string LblCurrentContent = "LblCurrentContent";

        private const string LblNextTitle = "LblNextTitle";

        private const string LblNextContent = "LblNextContent";

        private const string Next = "Next";

        /// <summary>
        /// Set once the layout has loaded and cleared on Close.
        /// </summary>
        public static AldaRix.GameEngine.EffectTipsLogic Instance;

        private UISprite m_BakClose;

        private UILabel m_LblTitle;

        private UILabel m_LblCurrentTitle;

        private UILabel m_LblCurrentContent;

        private UILabel m_LblNextTitle;

        private UILabel m_LblNextContent;

        private UnityEngine.GameObject m_Next;

        /// <summary>
        /// ID of the highest tier of the type last shown by DisplayExtra, or 0 when that type has
        /// no tiers. setExtraTips uses it to cap the next tier.
        /// </summary>
        private int MaxXmlBuffCount;
    }
}
