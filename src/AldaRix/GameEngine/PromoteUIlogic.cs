/*
 * Drives a window with two kinds of rows: a progress list that rates the role's current values
 * against thresholds, and per-category lists of links. InitializeComponent looks up the widgets
 * and calls CreatePromoteTypeObj, which builds one tab per PromoteTypeVO, fills the progress list
 * and selects the first tab. Tab clicks send tab 1 to InitPromonte and any other tab to
 * InitGetResources; both draw rows from one shared pool of hidden items. ShoeItemTweenAnim then
 * scales the rows in and sets canTween again, which re-enables tab switching. A row's go button
 * opens another window and closes this one, and the static curSelectObj lets RefreshLastInfo
 * restore the chosen tab when that window's close callback reopens this one.
 */
namespace AldaRix.GameEngine
{
    using AldaRix.Common;
    using AldaRix.GameEngine.Logic;
    using static AldaRix.GameFramework.Logic.Super;
    using AldaRix.UIEngine;
    using Server.Data;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using RalroTia;
    using UnityEngine;

    /// <summary>
    /// Window logic for the E_UIWindows_Promote window at the NormalTop level. The string constants
    /// are child object names looked up in the loaded prefab and in each row or tab instance, so
    /// renaming a child in the prefab means changing the matching constant here.
    /// </summary>
    public class PromoteUIlogic : SelroRel
    {
        private const string CloseBtn = "CloseBtn";
        /// <summary>
        /// Name of the last clicked tab, which is that tab's type ID as a string. It is static, so
        /// it outlives this instance's Close and is still set when the window is reopened after a
        /// linked window closes; an empty value makes RefreshLastInfo do nothing.
        /// </summary>
        public static string curSelectObj = string.Empty;
        private TMButton m_CloseBtn;
        private GameObject m_PromoteItemObj;
        private GameObject m_PromoteTypeObj;
        /// <summary>
        /// Format string for row icons. The {0} placeholder is filled with the row's Icon value
        /// from its table entry, in both InitPromonte and InitGetResources.
        /// </summary>
        private static string PathIcon = "NetImages/GameRes/MU2ImagesNew/BianQian/{0}.png";
        private const string PromoteItemObj = "PromoteItemObj";
        /// <summary>
        /// Pool of instantiated row objects under the item table. Rows are hidden rather than
        /// destroyed when a list is rebuilt, so this list grows to the largest number of rows ever
        /// shown at once and never shrinks.
        /// </summary>
        private List<GameObject> PromoteItemList = new List<GameObject>();
        /// <summary>
        /// Tab objects in the order CreatePromoteTypeObj made them. Index 0 is the tab selected
        /// first, and every object's name is its type ID.
        /// </summary>
        private List<GameObject> PromoteTypeList = new List<GameObject>();
        private const string PromoteTypeObj = "PromoteTypeObj";
        private const string ItemTable = "ItemTable";
        private const string ItemScrollView = "ItemScrollView";
        private const string TypeGrid = "TypeGrid";
        private const string Icon = "Icon";
        private const string Name = "Name";
        private const string NeedDic = "NeedDic";
        private const string NeedDicValue = "NeedDicValue";
        private const string PromoteDic = "PromoteDic";
        private const string HongDian = "HongDian";
        private const string GoLabel = "GoLabel";
        private const string JinDuTiao = "JinDuTiao";
        private static string TypeBg = "TypeBg";
        private static string TypeLabel = "TypeLabel";
        private static string TypeHongDian = "TypeHongDian";
        private static string TypeIcon = "TypeIcon";
        private UIGrid m_ItemTable;
        private UIScrollView m_ItemScrollView;
        private UIGrid m_TypeGrid;
        /// <summary>
        /// The tab currently drawn as selected. ChooseTypeState must be called with false on the
        /// old value before it is replaced, or two tabs stay highlighted and the icon suffix is not
        /// removed.
        /// </summary>
        private GameObject CurrChooseType;
        /// <summary>
        /// False from construction until ShoeItemTweenAnim finishes its first run, and set false
        /// again on every tab switch, so tab clicks are ignored while rows are still animating in.
        /// </summary>
        private bool canTween;

        public PromoteUIlogic()
        {
        }

        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_Promote;
        }

        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
        }

        /// <summary>
        /// Closing first when the window is already open stops its running coroutines before a new
        /// load starts. While the loading-map window is open the method returns after that Close,
        /// so in that case the window ends up closed instead of reopened. The prefab is loaded by
        /// path and then OpenForm and the opening sound follow; widget setup happens later in
        /// InitializeComponent.
        /// </summary>
        public override void Open()
        {
            this.m_bIsFullScreenUI = false;
            if (this.isOpen())
            {
                this.Close();
            }
            LoadingMapUILogic loadingMap = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoadingMapUI) as LoadingMapUILogic;
            if ((loadingMap != null) && loadingMap.isOpen())
            {
                return;
            }
            base.Open();
            this.LoadUIByPath(UIConst.UI_PromotePath);
            this.OpenForm();
            RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenPromote", 1f, 0f, false);
        }

        /// <summary>
        /// Stops every coroutine on the panel, including a ShoeItemTweenAnim still waiting between
        /// rows, so it cannot touch the rows or set canTween after base.Close has run.
        /// </summary>
        public override void Close()
        {
            if (this.m_aTMPanel != null)
            {
                this.m_aTMPanel.StopAllCoroutines();
            }
            base.Close();
        }

        /// <summary>
        /// Runs once the prefab load reports its result. A failed load closes the window. On
        /// success it caches the widgets that CreatePromoteTypeObj and the row builders use, so
        /// those must not be called before this point. The close button handler only calls Close.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                this.Close();
                return;
            }
            this.m_CloseBtn = this.GetTMButton(CloseBtn);
            this.m_PromoteTypeObj = this.GetGameObject(PromoteTypeObj);
            this.m_PromoteItemObj = this.GetGameObject(PromoteItemObj);
            this.m_ItemTable = this.GetGrid(ItemTable);
            this.m_ItemScrollView = this.GetUIScrollView(ItemScrollView);
            this.m_TypeGrid = this.GetGrid(TypeGrid);
            this.m_CloseBtn.MouseLeftButtonUp = new ButtonUpEventHandler((GameObject s) =>
            {
                this.Close();
            });
            this.CreatePromoteTypeObj();
        }

        protected override void OnUILoadFinish(bool bSuccess)
        {
        }

        /// <summary>
        /// Builds the tab strip and the first list. It needs at least one PromoteTypeVO, because
        /// PromoteTypeList[0] is indexed without a check and an empty list throws there. The item
        /// list is always filled by InitPromonte here, whatever the first tab's ID is, and the
        /// first tab is then highlighted to match.
        /// </summary>
        public void CreatePromoteTypeObj()
        {
            ListView<PromoteTypeVO> typeList = PromoteTypeVO.GetPromotetypeList();
            for (int i = 0; i < typeList.Count; i++)
            {
                PromoteTypeVO typeVO = typeList[i];
                GameObject typeObj = NGUITools.AddChild(this.m_TypeGrid.gameObject, this.m_PromoteTypeObj);
                typeObj.gameObject.SetActive(true);
                // The tab's name holds its type ID. ClickTypeObj and RefreshLastInfo parse this
                // name with int.Parse, and curSelectObj stores it, so it must remain a plain
                // integer string.
                typeObj.name = typeVO.ID.ToString();
                UIEventListener.Get(typeObj).onClick = new UIEventListener.VoidDelegate(this.ClickTypeObj);
                UILabel typeLabel = typeObj.transform.FindChild(TypeLabel).GetComponent<UILabel>();
                typeLabel.text = typeVO.PromoteTypeID;
                UISprite typeIcon = typeObj.transform.FindChild(TypeIcon).GetComponent<UISprite>();
                // The tab starts with the unselected icon name. ChooseTypeState later adds or
                // strips the "_Light" suffix on top of this name.
                typeIcon.spriteName = typeVO.NotSelectedIcon;
                this.PromoteTypeList.Add(typeObj);
            }
            this.m_TypeGrid.Reposition();
            this.InitPromonte();
            this.m_ItemTable.Reposition();
            this.m_ItemScrollView.ResetPosition();
            // The first animation runs on the panel's coroutine runner. canTween stays false until
            // it completes, so the tabs do not respond to clicks before that.
            this.m_aTMPanel.StartCoroutine(this.ShoeItemTweenAnim(true));
            this.CurrChooseType = this.PromoteTypeList[0];
            this.ChooseTypeState(this.CurrChooseType, true);
        }

        /// <summary>
        /// Switches one tab between its selected and unselected look. Selecting appends "_Light" to
        /// the icon name, and deselecting keeps only the text before the first underscore, so "Abc"
        /// becomes "Abc_Light" and then "Abc" again. This round trip only holds while the
        /// unselected name has no underscore of its own, and selecting a tab twice in a row would
        /// give "Abc_Light_Light". The red-dot sprite is hidden in both states, and a null tab is
        /// ignored.
        /// </summary>
        private void ChooseTypeState(GameObject obj, bool b)
        {
            if (obj == null)
            {
                return;
            }
            UISprite bg = obj.transform.FindChild(TypeBg).GetComponent<UISprite>();
            UISprite icon = obj.transform.FindChild(TypeIcon).GetComponent<UISprite>();
            UISprite hongDian = obj.transform.FindChild(TypeHongDian).GetComponent<UISprite>();
            UILabel label = obj.transform.FindChild(TypeLabel).GetComponent<UILabel>();
            if (b)
            {
                bg.spriteName = "AnNiu03_YouLight";
                icon.spriteName = icon.spriteName + "_Light";
                label.color = TMUITool.HexToColorEx(16777215u);
                hongDian.gameObject.SetActive(false);
            }
            else
            {
                bg.spriteName = "AnNiu03_YouNormal";
                icon.spriteName = icon.spriteName.Split(new char[] { '_' })[0];
                label.color = TMUITool.HexToColorEx(7963290u);
                hongDian.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Called from a linked window's close callback after this window has been reopened. It
        /// moves the highlight to the tab named by curSelectObj and rebuilds that tab's list, so
        /// the user returns to the tab they left from. It returns early when nothing is stored or
        /// when that tab is already selected, which also stops the icon from gaining a second
        /// "_Light" suffix.
        /// </summary>
        public void RefreshLastInfo()
        {
            if (string.IsNullOrEmpty(curSelectObj) || (this.CurrChooseType.name == curSelectObj))
            {
                return;
            }
            this.ChooseTypeState(this.CurrChooseType, false);
            // When no tab's name matches curSelectObj, CurrChooseType stays the tab that was just
            // deselected, and the next line selects it again.
            if ((this.PromoteTypeList != null) && (this.PromoteTypeList.Count > 0))
            {
                foreach (GameObject typeObj in this.PromoteTypeList)
                {
                    if (typeObj.name == curSelectObj)
                    {
                        this.CurrChooseType = typeObj;
                        break;
                    }
                }
            }
            this.ChooseTypeState(this.CurrChooseType, true);
            // Tab ID 1 shows the progress list and any other ID shows that type's link list, the
            // same split ClickTypeObj uses.
            if (int.Parse(curSelectObj) == 1)
            {
                this.InitPromonte();
            }
            else
            {
                this.InitGetResources(int.Parse(curSelectObj));
            }
            this.m_ItemScrollView.ResetPosition();
            // Unlike the first run, this one is started by name through the window's own
            // StartCoroutine and plays the row scale-in after the list has been rebuilt.
            this.StartCoroutine(this.ShoeItemTweenAnim(false), "PromoteUIlogic.ShoeItemTweenAnim", false);
        }

        /// <summary>
        /// Handles a tab click. curSelectObj is written before the guard, so a click made while
        /// rows are still animating records the tab name even though the visible tab does not
        /// change. Otherwise it swaps the highlight, rebuilds the list for the clicked tab's ID and
        /// restarts the animation, clearing canTween so more clicks wait until the animation is
        /// done.
        /// </summary>
        public void ClickTypeObj(GameObject typeObj)
        {
            if ((this.CurrChooseType == null) || (typeObj == null))
            {
                return;
            }
            curSelectObj = typeObj.name;
            if ((this.CurrChooseType.name != typeObj.name) && this.canTween)
            {
                this.canTween = false;
                this.ChooseTypeState(this.CurrChooseType, false);
                this.CurrChooseType = typeObj;
                this.ChooseTypeState(this.CurrChooseType, true);
                if (int.Parse(typeObj.name) == 1)
                {
                    this.InitPromonte();
                }
                else
                {
                    this.InitGetResources(int.Parse(typeObj.name));
                }
                this.m_ItemScrollView.ResetPosition();
                this.StartCoroutine(this.ShoeItemTweenAnim(false), "PromoteUIlogic.ShoeItemTweenAnim", false);
            }
        }

        /// <summary>
        /// Plays the row entry animation. Every active row is first flattened to a y scale of 0.
        /// The row names are then sorted as strings and walked from last to first, waiting 0.15
        /// seconds before each row and then playing its TweenScale forward. For example, rows
        /// "101", "205" and "310" open in the order 310, 205, 101, about 0.45 seconds in all. The
        /// frist argument is not read. canTween is set back to true only after the last row, so a
        /// Close that stops the coroutine partway leaves it false.
        /// </summary>
        private IEnumerator ShoeItemTweenAnim(bool frist = false)
        {
            this.m_ItemTable.Reposition();
            this.m_ItemScrollView.ResetPosition();
            Transform itemRoot = this.m_ItemTable.transform;
            List<string> strs = new List<string>();
            for (int i = 0; i < itemRoot.childCount; i++)
            {
                if (itemRoot.GetChild(i).gameObject.activeSelf)
                {
                    strs.Add(itemRoot.GetChild(i).name);
                    itemRoot.GetChild(i).localScale = new Vector3(1f, 0f, 1f);
                }
            }
            strs.Sort();
            for (int i = strs.Count - 1; i >= 0; i--)
            {
                // Rows are found again by name after each wait, and FindChild returns the first
                // child with that name. A row that was hidden or removed during the wait is
                // skipped rather than scaled.
                if ((itemRoot.FindChild(strs[i]) != null) && itemRoot.FindChild(strs[i]).gameObject.activeSelf)
                {
                    yield return new WaitForSeconds(0.15f);
                    if ((itemRoot.FindChild(strs[i]) != null) && (itemRoot.FindChild(strs[i]).GetComponent<TweenScale>() != null))
                    {
                        itemRoot.FindChild(strs[i]).GetComponent<TweenScale>().PlayForward();
                    }
                }
            }
            this.canTween = true;
        }

        /// <summary>
        /// Builds the progress list for the role's level. Every pooled row is hidden first, so rows
        /// not reused keep their old content but stay invisible. The entries are sorted by
        /// SortCompare, which puts the lowest rating (0, at or below half the target) first. Each
        /// entry then passes its open condition and feature-forbid check before a row is taken from
        /// the pool and filled. A null list from GetVOByLevel leaves the list empty.
        /// </summary>
        public void InitPromonte()
        {
            for (int i = 0; i < this.PromoteItemList.Count; i++)
            {
                this.PromoteItemList[i].SetActive(false);
            }
            ListView<PromoteStandardVO> standardList = PromoteStandardVO.GetVOByLevel(Global.Data.roleData.Level);
            if (standardList == null)
            {
                return;
            }
            standardList.Sort(new Comparison<PromoteStandardVO>(this.SortCompare));
            for (int i = 0; i < standardList.Count; i++)
            {
                PromoteStandardVO standardVO = standardList[i];
                if (standardVO == null)
                {
                    continue;
                }
                // OpenParameter takes two forms. With OpenType 1 it holds an inclusive "min,max"
                // level range: for "30,60" a level 45 role sees the entry and a level 61 role does
                // not. With OpenType 2 it is a main task ID that must already be completed. Any
                // other OpenType shows the entry with no condition.
                if (standardVO.OpenType == 1)
                {
                    string[] levelRange = standardVO.OpenParameter.Split(new char[] { ',' });
                    int minLevel = int.Parse(levelRange[0]);
                    int maxLevel = int.Parse(levelRange[1]);
                    if ((Global.Data.roleData.Level < minLevel) || (Global.Data.roleData.Level > maxLevel))
                    {
                        continue;
                    }
                }
                else if (standardVO.OpenType == 2)
                {
                    int taskID = int.Parse(standardVO.OpenParameter);
                    if (Global.Data.roleData.CompletedMainTaskID < taskID)
                    {
                        continue;
                    }
                }
                // An entry whose link is 251 is dropped while Global.IsForbidFun(3130, false)
                // returns true, the same check InitGetResources applies.
                if ((standardVO.link == 251) && Global.IsForbidFun(3130, false))
                {
                    continue;
                }
                GameObject item = this.PromoteItemPool();
                item.SetActive(true);
                item.name = standardVO.ID.ToString();
                UILabel nameLabel = this.GetLabel(Name, item);
                nameLabel.text = standardVO.Name;
                UILabel promoteLabel = this.GetLabel(PromoteDic, item);
                promoteLabel.gameObject.SetActive(true);
                int currValue = 0;
                // PrasePromoteZLDic returns the status text and also sets currValue, which the
                // need text and the slider below both use.
                promoteLabel.text = this.PrasePromoteZLDic(standardVO.StandardType, standardVO.StandardParameter, out currValue);
                // The color is chosen by comparing the status text with the same localized strings
                // GetStr returns. An empty status, from a type with no case, matches none of them
                // and leaves the label's color as it was.
                if (promoteLabel.text.Equals(Localization.Get("STR_JIXUTISHENG3925")))
                {
                    promoteLabel.color = TMUITool.HexToColorEx(14919246u);
                }
                else if (promoteLabel.text.Equals(Localization.Get("STR_YOUDAITISHENG1540")))
                {
                    promoteLabel.color = TMUITool.HexToColorEx(15641660u);
                }
                else if (promoteLabel.text.Equals(Localization.Get("STR_WANMEIWUXIA3927")))
                {
                    promoteLabel.color = TMUITool.HexToColorEx(8053882u);
                }
                UILabel needLabel = this.GetLabel(NeedDic, item);
                // The entry's Text is used as a format string, with {0} replaced by the role's
                // current value.
                needLabel.text = string.Format(standardVO.Text, currValue);
                UISprite hongDian = this.GetSprite(HongDian, item);
                TMButton goBtn = this.GetTMButton(GoLabel, item);
                // The link ID is stored as text on the button, because the handler below only
                // receives the clicked GameObject and reads the ID back from it.
                goBtn.BtnTag = standardVO.link.ToString();
                goBtn.MouseLeftButtonUp = new ButtonUpEventHandler((GameObject s) =>
                {
                    // Parses the stored link back into a window type. The social-privilege window
                    // is opened through its own handler and gets no close callback. Every other
                    // window is opened and given a close callback that reopens this window and, if
                    // it reports open, calls RefreshLastInfo to restore the saved tab. This window
                    // is closed in both cases.
                    E_UIWindows_Type windowType = (E_UIWindows_Type)int.Parse(s.GetComponent<TMButton>().BtnTag);
                    if (windowType == E_UIWindows_Type.E_UIWindow_SheJiaoTeQuan)
                    {
                        SheJiaoTeQuanUILogic.OpenSheJiaoTeQuanHandler(true);
                    }
                    else
                    {
                        TMUITool.UI(windowType, true, true, true, true, null);
                        int linkType = int.Parse(s.GetComponent<TMButton>().BtnTag);
                        TMUITool.SetUICloseCallBack((E_UIWindows_Type)linkType, new Action(() =>
                        {
                            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Promote, true, true, true, true, null);
                            PromoteUIlogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Promote) as PromoteUIlogic;
                            if ((logic != null) && logic.isOpen())
                            {
                                logic.RefreshLastInfo();
                            }
                        }));
                    }
                    this.Close();
                });
                UISlider slider = this.GetSlider(JinDuTiao, item);
                if (slider != null)
                {
                    slider.gameObject.SetActive(true);
                    // For StandardType 6 and 11 the fill is currValue over a fixed 10, so a value
                    // of 7 fills 0.7. For every other type it is currValue over StandardParameter,
                    // so 15 against a parameter of 30 fills 0.5.
                    if ((standardVO.StandardType == 6) || (standardVO.StandardType == 11))
                    {
                        slider.value = currValue / 10f;
                    }
                    else
                    {
                        slider.value = currValue / (1f * standardVO.StandardParameter);
                    }
                }
                ShowNetImage iconImage = this.GetNetImage(Icon, item);
                iconImage.URL = string.Format(PathIcon, standardVO.Icon);
            }
        }

        /// <summary>
        /// Sort key for the progress list: compares the 0, 1, 2 or 4 ratings from
        /// PrasePromoteZLInt, so the lowest ratings come first and entries whose type has no case
        /// there come last.
        /// </summary>
        private int SortCompare(PromoteStandardVO item1, PromoteStandardVO item2)
        {
            int state1 = this.PrasePromoteZLInt(item1.StandardType, item1.StandardParameter);
            int state2 = this.PrasePromoteZLInt(item2.StandardType, item2.StandardParameter);
            return state1.CompareTo(state2);
        }

        /// <summary>
        /// Builds a link-only list for a type ID other than 1. Its rows have no status label and no
        /// slider. Each entry must first pass its platform flag: 0 always shows it, while 1, 2 and
        /// 3 show it only when ShareManager.ShareOpen is true and the MSDK platform is
        /// ePlatform_QQ, ePlatform_Weixin, or either of them. It then passes the same level, task
        /// and forbid checks as InitPromonte. The pool already activates the rows it returns, so no
        /// SetActive call is needed here.
        /// </summary>
        public void InitGetResources(int typeID)
        {
            for (int i = 0; i < this.PromoteItemList.Count; i++)
            {
                this.PromoteItemList[i].gameObject.SetActive(false);
            }
            ListView<PromoteVO> promoteList = PromoteVO.GetVOByTypeId(typeID);
            if (promoteList == null)
            {
                return;
            }
            for (int i = 0; i < promoteList.Count; i++)
            {
                PromoteVO promoteVO = promoteList[i];
                bool canShow = false;
                if (promoteVO.Tencent == 0)
                {
                    canShow = true;
                }
                else if (ShareManager.ShareOpen)
                {
                    Msdk.ePlatform platform = PlatSDKMgr.MsdkPlatform;
                    if (promoteVO.Tencent == 1)
                    {
                        canShow = platform == Msdk.ePlatform.ePlatform_QQ;
                    }
                    else if (promoteVO.Tencent == 2)
                    {
                        canShow = platform == Msdk.ePlatform.ePlatform_Weixin;
                    }
                    else if (promoteVO.Tencent == 3)
                    {
                        canShow = (platform == Msdk.ePlatform.ePlatform_QQ) || (platform == Msdk.ePlatform.ePlatform_Weixin);
                    }
                }
                if (!canShow)
                {
                    continue;
                }
                if (promoteVO.OpenType == 1)
                {
                    string[] levelRange = promoteVO.OpenParameter.Split(new char[] { ',' });
                    int minLevel = int.Parse(levelRange[0]);
                    int maxLevel = int.Parse(levelRange[1]);
                    if ((Global.Data.roleData.Level < minLevel) || (Global.Data.roleData.Level > maxLevel))
                    {
                        continue;
                    }
                }
                else if (promoteVO.OpenType == 2)
                {
                    int taskID = 0;
                    // TryParse is used here instead of int.Parse. An unparsable parameter leaves
                    // taskID at 0, so the entry passes unless CompletedMainTaskID is negative.
                    int.TryParse(promoteVO.OpenParameter, out taskID);
                    if (Global.Data.roleData.CompletedMainTaskID < taskID)
                    {
                        continue;
                    }
                }
                if ((promoteVO.Link == 251) && Global.IsForbidFun(3130, false))
                {
                    continue;
                }
                GameObject item = this.PromoteItemPool();
                item.name = promoteVO.ID.ToString();
                UILabel nameLabel = this.GetLabel(Name, item);
                nameLabel.text = promoteVO.Name;
                UILabel needLabel = this.GetLabel(NeedDic, item);
                needLabel.text = promoteVO.Text;
                UILabel promoteLabel = this.GetLabel(PromoteDic, item);
                // The status label and, further down, the slider are hidden explicitly, because a
                // pooled row may still have them shown from an earlier progress list.
                promoteLabel.gameObject.SetActive(false);
                UISprite hongDian = this.GetSprite(HongDian, item);
                TMButton goBtn = this.GetTMButton(GoLabel, item);
                goBtn.BtnTag = promoteVO.Link.ToString();
                goBtn.MouseLeftButtonUp = new ButtonUpEventHandler((GameObject s) =>
                {
                    E_UIWindows_Type windowType = (E_UIWindows_Type)int.Parse(s.GetComponent<TMButton>().BtnTag);
                    if (windowType == E_UIWindows_Type.E_UIWindow_SheJiaoTeQuan)
                    {
                        SheJiaoTeQuanUILogic.OpenSheJiaoTeQuanHandler(true);
                    }
                    else
                    {
                        TMUITool.UI(windowType, true, true, true, true, null);
                        int linkType = int.Parse(s.GetComponent<TMButton>().BtnTag);
                        TMUITool.SetUICloseCallBack((E_UIWindows_Type)linkType, new Action(() =>
                        {
                            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Promote, true, true, true, true, null);
                            PromoteUIlogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Promote) as PromoteUIlogic;
                            if ((logic != null) && logic.isOpen())
                            {
                                logic.RefreshLastInfo();
                            }
                        }));
                    }
                    this.Close();
                });
                UISlider slider = this.GetSlider(JinDuTiao, item);
                if (slider != null)
                {
                    slider.gameObject.SetActive(false);
                }
                ShowNetImage iconImage = this.GetNetImage(Icon, item);
                iconImage.URL = string.Format(PathIcon, promoteVO.Icon);
            }
        }

        /// <summary>
        /// Returns a visible row: either the first inactive row in the pool or a new copy of the
        /// row template added under the item table. A reused row has its TweenScale disabled, its
        /// scale reset to 1 and its tween start set to a y scale of 0, so ShoeItemTweenAnim can
        /// play it again. Newly created rows skip that reset and keep the template's settings.
        /// Every row returned is active.
        /// </summary>
        private GameObject PromoteItemPool()
        {
            for (int i = 0; i < this.PromoteItemList.Count; i++)
            {
                GameObject pooled = this.PromoteItemList[i];
                if (!pooled.gameObject.activeSelf)
                {
                    pooled.gameObject.SetActive(true);
                    pooled.GetComponent<TweenScale>().enabled = false;
                    pooled.transform.localScale = new Vector3(1f, 1f, 1f);
                    pooled.GetComponent<TweenScale>().from = new Vector3(1f, 0f, 1f);
                    return pooled;
                }
            }
            GameObject item = NGUITools.AddChild(this.m_ItemTable.gameObject, this.m_PromoteItemObj);
            item.gameObject.SetActive(true);
            this.PromoteItemList.Add(item);
            return item;
        }

        /// <summary>
        /// Looks up the role's current value for a StandardType, returns it through currValue, and
        /// returns a status string from GetStr that compares it with the target count. Types with
        /// no case, or cases 1, 9 and 15 when the wing or mount data is null, give an empty string
        /// and a currValue of 0. Each case should stay in step with the same case in
        /// PrasePromoteZLInt, which sorts the rows.
        /// </summary>
        public string PrasePromoteZLDic(int StandardType, int count, out int currValue)
        {
            string result = string.Empty;
            currValue = 0;
            switch (StandardType)
            {
                case 1:
                    if (Global.Data.roleData.MyWingData != null)
                    {
                        currValue = Global.Data.roleData.MyWingData.WingID;
                        result = this.GetStr(count, Global.Data.roleData.MyWingData.WingID);
                    }
                    break;

                case 2:
                    {
                        // The value is read from RoleCommonUseIntPamams under key 33, and an
                        // absent key counts as 0.
                        int medalValue = 0;
                        if (Global.Data.roleData.RoleCommonUseIntPamams.ContainsKey(33))
                        {
                            medalValue = Global.Data.roleData.RoleCommonUseIntPamams[33];
                        }
                        currValue = medalValue;
                        result = this.GetStr(count, medalValue);
                        break;
                    }

                case 5:
                    currValue = Global.Data.roleData.MoHunFireProperty.mohunlevel;
                    result = this.GetStr(count, Global.Data.roleData.MoHunFireProperty.mohunlevel);
                    break;

                case 6:
                    currValue = (int)this.GetAvergeEquipQiangHuaLevel(count);
                    result = this.GetStr(count, currValue);
                    break;

                case 7:
                    // GetAvergeEquipZhuiJia returns the sum divided by 10, and the cast truncates
                    // it: a sum of 47 becomes 4.7 and then 4.
                    currValue = (int)this.GetAvergeEquipZhuiJia();
                    result = this.GetStr(count, currValue);
                    break;

                case 9:
                case 15:
                    {
                        int rank = 0;
                        MountsDataV2 mountsData = Global.Data.roleData.mountsDataV2;
                        if (mountsData != null)
                        {
                            // The mount's rank comes from the MountLevelUpVO entry for the current
                            // MountID. A missing entry leaves the rank at 0, but the status is
                            // still computed.
                            MountLevelUpVO levelUpVO = ConfigVO<MountLevelUpVO>.Instance.GetData(mountsData.MountID);
                            if (levelUpVO != null)
                            {
                                rank += levelUpVO.Rank;
                            }
                            currValue = rank;
                            result = this.GetStr(count, rank);
                        }
                        break;
                    }

                case 10:
                    currValue = (int)this.GetTuJianDengJi();
                    result = this.GetStr(count, currValue);
                    break;

                case 11:
                    // In this case count is the minimum SuitID an equipped item needs before it is
                    // counted, and the status compares that number of items against a fixed 10, so
                    // 6 matching items rate in the middle band.
                    currValue = (int)this.GetAvergeEquipJieShu(count);
                    result = this.GetStr(10f, currValue);
                    break;

                case 12:
                    currValue = this.GetTotalRonglianLevel();
                    result = this.GetStr(count, currValue);
                    break;

                case 13:
                    currValue = Global.Data.roleData.ZhanHunSchemeLvl;
                    result = this.GetStr(count, Global.Data.roleData.ZhanHunSchemeLvl);
                    break;

                case 14:
                    currValue = this.GetAllPetLevel();
                    result = this.GetStr(count, currValue);
                    break;

                case 16:
                    currValue = this.GetAllEquipAddLevel();
                    result = this.GetStr(count, currValue);
                    break;

                case 17:
                    currValue = this.GetRankOfArchAngle();
                    result = this.GetStr(count, currValue);
                    break;

                case 18:
                    currValue = this.GetCountEquipQiangHuaLevel();
                    result = this.GetStr(count, currValue);
                    break;

                case 19:
                    {
                        int usedPoint = 0;
                        if (Global.Data.roleData.guruTalentData != null)
                        {
                            usedPoint = Global.Data.roleData.guruTalentData.nUsedPoint;
                        }
                        currValue = usedPoint;
                        MUDebug.LogError<string>(new string[] { "talentData:" + usedPoint });
                        result = this.GetStr(count, currValue);
                        break;
                    }

                case 20:
                    currValue = this.GetMingWenTotalLevel();
                    MUDebug.LogError<string>(new string[] { "铭文强化:" + currValue });
                    result = this.GetStr(count, currValue);
                    break;

                case 21:
                    currValue = this.GetBaoShiEquipTotalLevel();
                    MUDebug.LogError<string>(new string[] { "宝石镶嵌:" + currValue });
                    result = this.GetStr(count, currValue);
                    break;

                case 22:
                    currValue = this.GetEquipElementHeartLevel();
                    MUDebug.LogError<string>(new string[] { "精灵之心:" + currValue });
                    result = this.GetStr(count, currValue);
                    break;

                case 23:
                    currValue = this.GetFashionForLevel();
                    MUDebug.LogError<string>(new string[] { "外观强化:" + currValue });
                    result = this.GetStr(count, currValue);
                    break;

                case 24:
                    currValue = Global.Data.roleData.GodHeadLevel;
                    result = this.GetStr(count, currValue);
                    break;

                case 25:
                    currValue = XinZuoManager.GetLightUpStarNum();
                    MUDebug.LogError<string>(new string[] { "星座守护:" + currValue });
                    result = this.GetStr(count, currValue);
                    break;

                case 26:
                    currValue = YSGuardData.GetYSGuardLevel();
                    MUDebug.LogError<string>(new string[] { "元素守护:" + currValue });
                    result = this.GetStr(count, currValue);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Turns a current value into one of three localized status strings. At or below half the
        /// target gives the first string, strictly between half and the target gives the second,
        /// and at or above the target gives the third. With a target of 20, a value of 10 gets the
        /// first, 11 to 19 the second, and 20 or more the third. A target of 0 and a value of 0
        /// fall in the first branch. A NaN value matches no branch and returns an empty string.
        /// </summary>
        public string GetStr(float needNum, float currNum)
        {
            string result = string.Empty;
            if (currNum <= (needNum * 0.5f))
            {
                result = Localization.Get("STR_JIXUTISHENG3925");
            }
            else if (((needNum * 0.5f) < currNum) && (currNum < needNum))
            {
                result = Localization.Get("STR_YOUDAITISHENG1540");
            }
            else if (currNum >= needNum)
            {
                result = Localization.Get("STR_WANMEIWUXIA3927");
            }
            return result;
        }

        /// <summary>
        /// Sums TuJianPart.GetTuJianLvByGoodsNum over every key and count pair in
        /// PictureJudgeReferInfo. A null dictionary gives 0.
        /// </summary>
        private float GetTuJianDengJi()
        {
            int total = 0;
            if (Global.Data.roleData.PictureJudgeReferInfo != null)
            {
                foreach (KeyValuePair<int, int> pair in Global.Data.roleData.PictureJudgeReferInfo)
                {
                    total += TuJianPart.GetTuJianLvByGoodsNum(pair.Key, pair.Value);
                }
            }
            return total;
        }

        /// <summary>
        /// Sums RongLianLevel over the dictionary returned by GoodsManager.GetUsingGoodsDataList,
        /// skipping null entries. A null dictionary gives 0.
        /// </summary>
        private int GetTotalRonglianLevel()
        {
            int total = 0;
            Dictionary<long, GoodsData> usingGoods = GoodsManager.GetUsingGoodsDataList();
            if (usingGoods != null)
            {
                foreach (KeyValuePair<long, GoodsData> pair in usingGoods)
                {
                    GoodsData goodsData = pair.Value;
                    if (goodsData != null)
                    {
                        total += goodsData.RongLianLevel;
                    }
                }
            }
            return total;
        }

        /// <summary>
        /// Counts equipped items whose config entry exists, whose Categoriy is not 30, and whose
        /// SuitID is at least level. With level 5 and items of SuitID 4, 5 and 7, the result is 2.
        /// GoodsManager.GetUsingGoodsDataList is called only when GData.RoleUsingGoodsDataList is
        /// empty, its return value is discarded, and the count always reads
        /// GData.RoleUsingGoodsDataList.
        /// </summary>
        private float GetAvergeEquipJieShu(int level)
        {
            int count = 0;
            if (GData.RoleUsingGoodsDataList.Count <= 0)
            {
                GoodsManager.GetUsingGoodsDataList();
            }
            Dictionary<long, GoodsData> usingGoods = GData.RoleUsingGoodsDataList;
            foreach (KeyValuePair<long, GoodsData> pair in usingGoods)
            {
                GoodVO goodVO = ConfigGoods.GetGoodsXmlNodeByID(pair.Value.GoodsID);
                if ((goodVO != null) && (goodVO.Categoriy != 30) && (level <= goodVO.SuitID))
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Returns the sum, not the mean, of Forge_level over items in GoodsDataList whose Using is
        /// 1, without filtering by category. Null entries are skipped and a null list gives 0.
        /// </summary>
        private float GetAvergeEquipQiangHuaLevel(int needLv)
        {
            int total = 0;
            if (Global.Data.roleData.GoodsDataList != null)
            {
                for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
                {
                    GoodsData goodsData = Global.Data.roleData.GoodsDataList[i];
                    if ((goodsData != null) && (goodsData.Using == 1))
                    {
                        total += goodsData.Forge_level;
                    }
                }
            }
            return total;
        }

        /// <summary>
        /// Reads RoleEquipPartDataDic by the indexes 0 to Count - 1 and returns the sum of
        /// byZhuling_lv divided by 10. For example, part levels adding up to 47 return 4.7.
        /// </summary>
        private float GetAvergeEquipZhuiJia()
        {
            int total = 0;
            if (Global.Data.roleData.RoleEquipPartDataDic != null)
            {
                for (int i = 0; i < Global.Data.roleData.RoleEquipPartDataDic.Count; i++)
                {
                    total += Global.Data.roleData.RoleEquipPartDataDic[i].byZhuling_lv;
                }
            }
            return total / 10f;
        }

        private float GetAvergeEquipFumo()
        {
            double total = 0.0;
            if (Global.Data.roleData.RoleEquipPartDataDic != null)
            {
                for (int i = 0; i < Global.Data.roleData.RoleEquipPartDataDic.Count; i++)
                {
                    foreach (KeyValuePair<int, double> pair in Global.Data.roleData.RoleEquipPartDataDic[i].enchant_props)
                    {
                        total += pair.Value;
                    }
                }
            }
            return (float)total;
        }

        private int GetStoneTotalLevel()
        {
            int total = 0;
            if (Global.Data.roleStoneData.Count == 0)
            {
                return 0;
            }
            for (int i = 0; i < Global.Data.roleStoneData.Count; i++)
            {
                for (int j = 1; j <= Global.Data.roleStoneData[i].Count; j++)
                {
                    total += Global.Data.roleStoneData[i][j].Level;
                }
            }
            return total;
        }

        private float GetAvergeShengWuTotalLevel()
        {
            int total = 0;
            if (Global.Data.keyHolyData == null)
            {
                return 0f;
            }
            for (int i = 0; i < Global.Data.keyHolyData.HolyList.Count; i++)
            {
                total += Global.Data.keyHolyData.HolyList[i].Level;
            }
            return total / 6f;
        }

        /// <summary>
        /// Sums Forge_level over every entry in Global.Data.allPet. A null or empty collection
        /// gives 0.
        /// </summary>
        private int GetAllPetLevel()
        {
            int total = 0;
            if ((Global.Data.allPet != null) && (Global.Data.allPet.Count > 0))
            {
                foreach (GoodsData pet in Global.Data.allPet)
                {
                    total += pet.Forge_level;
                }
            }
            return total;
        }

        /// <summary>
        /// Sums Forge_level of equipped items whose config entry exists and whose Categoriy is not
        /// 500. GetMingWenTotalLevel covers the opposite set, Categoriy 500, so the two split the
        /// same equipped items, and items without a config entry count in neither.
        /// </summary>
        private int GetCountEquipQiangHuaLevel()
        {
            int total = 0;
            if (Global.Data.roleData.GoodsDataList != null)
            {
                for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
                {
                    GoodsData goodsData = Global.Data.roleData.GoodsDataList[i];
                    if (goodsData == null)
                    {
                        continue;
                    }
                    GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
                    if ((goodVO == null) || (goodVO.Categoriy == 500))
                    {
                        continue;
                    }
                    if (goodsData.Using == 1)
                    {
                        total += goodsData.Forge_level;
                    }
                }
            }
            return total;
        }

        /// <summary>
        /// Sums Forge_level over UsingElementHeartList, skipping null entries. A null list gives 0.
        /// </summary>
        private int GetEquipElementHeartLevel()
        {
            int total = 0;
            if (Global.Data.roleData.UsingElementHeartList != null)
            {
                for (int i = 0; i < Global.Data.roleData.UsingElementHeartList.Count; i++)
                {
                    GoodsData goodsData = Global.Data.roleData.UsingElementHeartList[i];
                    if (goodsData != null)
                    {
                        total += goodsData.Forge_level;
                    }
                }
            }
            return total;
        }

        /// <summary>
        /// Sums Forge_level of the goods linked to the role's surfaces. Surfaces that are null,
        /// that report isAvailable as false, or whose goods_dbid is 0 are skipped, and so is any
        /// surface whose goods lookup by database ID returns null.
        /// </summary>
        private int GetFashionForLevel()
        {
            int total = 0;
            List<SurfaceData> surfaceList = Global.Data.GetSurfaceList(Global.Data.RoleID);
            if ((surfaceList == null) || (surfaceList.Count == 0))
            {
                return total;
            }
            for (int i = 0; i < surfaceList.Count; i++)
            {
                SurfaceData surface = surfaceList[i];
                if ((surface == null) || !surface.isAvailable() || (surface.goods_dbid == 0L))
                {
                    continue;
                }
                GoodsData goodsData = GoodsManager.GetGoodsDataByDbID(surface.goods_dbid, null);
                if (goodsData != null)
                {
                    total += goodsData.Forge_level;
                }
            }
            return total;
        }

        /// <summary>
        /// Sums Forge_level of items in GoodsDataList that are equipped (Using is 1) and whose
        /// config Categoriy is 500. Null items and items without a config entry are skipped.
        /// </summary>
        private int GetMingWenTotalLevel()
        {
            List<GoodsData> goodsList = Global.Data.roleData.GoodsDataList;
            int total = 0;
            if (goodsList != null)
            {
                for (int i = 0; i < goodsList.Count; i++)
                {
                    GoodsData goodsData = goodsList[i];
                    if (goodsData == null)
                    {
                        continue;
                    }
                    GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
                    if ((goodVO != null) && (goodVO.Categoriy == 500) && (goodsData.Using == 1))
                    {
                        total += goodsData.Forge_level;
                    }
                }
            }
            return total;
        }

        /// <summary>
        /// Adds up the config SuitID of each gem in UsingGemGoodsList, not its Forge_level. Gems
        /// that are null or have no config entry add nothing.
        /// </summary>
        private int GetBaoShiEquipTotalLevel()
        {
            List<GoodsData> gemList = Global.Data.roleData.UsingGemGoodsList;
            int total = 0;
            if (gemList != null)
            {
                for (int i = 0; i < gemList.Count; i++)
                {
                    GoodsData goodsData = gemList[i];
                    if (goodsData != null)
                    {
                        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
                        if (goodVO != null)
                        {
                            total += goodVO.SuitID;
                        }
                    }
                }
            }
            return total;
        }

        /// <summary>
        /// Returns the highest SuitID among equipped items whose Categoriy is between 11 and 25
        /// inclusive and that qualify in one of two ways: the item has a JinJie above 0, or its ID
        /// appears as an AnglesWeaponID in the AnglesWeaponVO table. The table is scanned linearly
        /// for each item that has no JinJie, and the scan stops at the first match. The result is 0
        /// when no item qualifies.
        /// </summary>
        private int GetRankOfArchAngle()
        {
            int rank = 0;
            if ((Global.Data.roleData.GoodsDataList != null) && (Global.Data.roleData.GoodsDataList.Count > 0))
            {
                for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
                {
                    GoodsData goodsData = Global.Data.roleData.GoodsDataList[i];
                    if ((goodsData == null) || (goodsData.Using == 0))
                    {
                        continue;
                    }
                    GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
                    if (goodVO == null)
                    {
                        continue;
                    }
                    int category = goodVO.Categoriy;
                    if (goodVO.JinJie > 0)
                    {
                        if ((category >= 11) && (category <= 25) && (rank < goodVO.SuitID))
                        {
                            rank = goodVO.SuitID;
                        }
                    }
                    else
                    {
                        DictionaryView<int, AnglesWeaponVO> weapons = ConfigVO<AnglesWeaponVO>.Instance.GetData();
                        DictionaryView<int, AnglesWeaponVO>.Enumerator enumerator = weapons.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            if (enumerator.Current.Value.AnglesWeaponID == goodVO.ID)
                            {
                                if ((category >= 11) && (category <= 25) && (rank < goodVO.SuitID))
                                {
                                    rank = goodVO.SuitID;
                                }
                                break;
                            }
                        }
                    }
                }
            }
            return rank;
        }

        /// <summary>
        /// Sums AppendPropLev over items in GoodsDataList whose Using is 1. Null entries are
        /// skipped and a null list gives 0.
        /// </summary>
        private int GetAllEquipAddLevel()
        {
            int total = 0;
            if (Global.Data.roleData.GoodsDataList != null)
            {
                for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
                {
                    GoodsData goodsData = Global.Data.roleData.GoodsDataList[i];
                    if ((goodsData != null) && (goodsData.Using == 1))
                    {
                        total += goodsData.AppendPropLev;
                    }
                }
            }
            return total;
        }

        /// <summary>
        /// Gives a numeric rating used only for sorting: 0, 1 or 2 from GetInt, in the same bands
        /// as GetStr. It stays 4 for types with no case here, including 24 and 25, and for cases 1,
        /// 9 and 15 when the wing or mount data is null, so those entries sort after all rated
        /// ones. Cases 7 and 11 compare against a fixed 10 rather than count.
        /// </summary>
        private int PrasePromoteZLInt(int StandardType, int count)
        {
            int result = 4;
            switch (StandardType)
            {
                case 1:
                    if (Global.Data.roleData.MyWingData != null)
                    {
                        result = this.GetInt(count, Global.Data.roleData.MyWingData.WingID);
                    }
                    break;

                case 2:
                    {
                        int medalValue = 0;
                        if (Global.Data.roleData.RoleCommonUseIntPamams.ContainsKey(33))
                        {
                            medalValue = Global.Data.roleData.RoleCommonUseIntPamams[33];
                        }
                        result = this.GetInt(count, medalValue);
                        break;
                    }

                case 5:
                    result = this.GetInt(count, Global.Data.roleData.MoHunFireProperty.mohunlevel);
                    break;

                case 6:
                    result = this.GetInt(count, this.GetAvergeEquipQiangHuaLevel(count));
                    break;

                case 7:
                    // Here the unrounded average is passed to GetInt: a sum of 47 gives 4.7
                    // against 10, which rates 0 because it is not above 5.
                    result = this.GetInt(10f, this.GetAvergeEquipZhuiJia());
                    break;

                case 9:
                case 15:
                    {
                        int rank = 0;
                        MountsDataV2 mountsData = Global.Data.roleData.mountsDataV2;
                        if (mountsData != null)
                        {
                            MountLevelUpVO levelUpVO = ConfigVO<MountLevelUpVO>.Instance.GetData(mountsData.MountID);
                            if (levelUpVO != null)
                            {
                                rank += levelUpVO.Rank;
                            }
                            result = this.GetInt(count, rank);
                        }
                        break;
                    }

                case 10:
                    result = this.GetInt(count, this.GetTuJianDengJi());
                    break;

                case 11:
                    result = this.GetInt(10f, this.GetAvergeEquipJieShu(count));
                    break;

                case 12:
                    result = this.GetInt(count, this.GetTotalRonglianLevel());
                    break;

                case 13:
                    result = this.GetInt(count, Global.Data.roleData.ZhanHunSchemeLvl);
                    break;

                case 14:
                    result = this.GetInt(count, this.GetAllPetLevel());
                    break;

                case 16:
                    result = this.GetInt(count, this.GetAllEquipAddLevel());
                    break;

                case 17:
                    result = this.GetInt(count, this.GetRankOfArchAngle());
                    break;

                case 18:
                    result = this.GetInt(count, this.GetCountEquipQiangHuaLevel());
                    break;

                case 19:
                    {
                        int usedPoint = 0;
                        if (Global.Data.roleData.guruTalentData != null)
                        {
                            usedPoint = Global.Data.roleData.guruTalentData.nUsedPoint;
                        }
                        result = this.GetInt(count, usedPoint);
                        break;
                    }

                case 20:
                    result = this.GetInt(count, this.GetMingWenTotalLevel());
                    break;

                case 21:
                    result = this.GetInt(count, this.GetBaoShiEquipTotalLevel());
                    break;

                case 22:
                    result = this.GetInt(count, this.GetEquipElementHeartLevel());
                    break;

                case 23:
                    result = this.GetInt(count, this.GetFashionForLevel());
                    break;

                case 26:
                    result = this.GetInt(count, YSGuardData.GetYSGuardLevel());
                    break;
            }
            return result;
        }

        /// <summary>
        /// Numeric counterpart of GetStr with the same bands: 0 at or below half the target, 1
        /// strictly between half and the target, 2 at or above it. A NaN value matches no band and
        /// keeps 4, which sorts last.
        /// </summary>
        public int GetInt(float needNum, float currNum)
        {
            int result = 4;
            if (currNum <= (needNum * 0.5f))
            {
                result = 0;
            }
            else if (((needNum * 0.5f) < currNum) && (currNum < needNum))
            {
                result = 1;
            }
            else if (currNum >= needNum)
            {
                result = 2;
            }
            return result;
        }
    }
}
