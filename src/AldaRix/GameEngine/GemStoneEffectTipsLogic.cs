/*
 * Shows a message-box tip for gem stone points, with the current and next attribute tiers. The
 * static ShowGemStoneEffectTips asks TMUITool for the window and fills it only if the returned
 * instance is open. SetCurrentGemPoint builds each section's text and adjusts the layout.
 * SetIsShowBlackBagroud picks one of two backdrops, either of which closes the window when
 * clicked. SetCurrentGemPoint reuses one StringBuilder, clearing it after each section, and pads a
 * missing section with empty lines.
 */
using AldaRix.Common;
using AldaRix.UIEngine;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace AldaRix.GameEngine
{
    public class GemStoneEffectTipsLogic : AldaRix.UIEngine.SelroRel
    {
        public GemStoneEffectTipsLogic()
        {
        }

        public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
        {
            return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_GemStoneEffectTipsUI;
        }

        public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
        {
            return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_MsgBox;
        }

        /// <summary>
        /// Reopening an open window closes it first, which clears the stored widget references
        /// before the layout loads again.
        /// </summary>
        public override void Open()
        {
            this.m_bIsFullScreenUI = false;
            if (this.isOpen())
            {
                this.Close();
            }
            base.Open();
            base.LoadUIByPath(UIConst.UI_GEM_STONE_EffectTips_Path);
            base.OpenForm();
        }

        /// <summary>
        /// On a failed load the window closes before any widget is looked up.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                this.Close();
                return;
            }
            this.m_BakCloseBlack = this.GetGameObject("BakClose_black");
            this.m_BakCloseWhite = this.GetGameObject("BakClose_white");
            this.m_LblTitle = this.GetLabel("LblTitle");
            this.m_LblCurrentTitle = this.GetLabel("LblCurrentTitle");
            this.m_LblCurrentContent = this.GetLabel("LblCurrentContent");
            this.m_LblNextTitle = this.GetLabel("LblNextTitle");
            this.m_LblNextContent = this.GetLabel("LblNextContent");
            this.m_Next = this.GetGameObject("Next");
            this.m_Title = this.GetGameObject("Title");
            this.m_ContentTable = this.GetTable("ContentTable");
        }

        /// <summary>
        /// Handlers are attached after load and read the backdrop fields that InitializeComponent
        /// fills; a backdrop that was not found gets no handler.
        /// </summary>
        protected override void OnUILoadFinish(bool bSuccess)
        {
            this.InitEvent();
        }

        private void InitEvent()
        {
            if (this.m_BakCloseBlack != null)
            {
                UIEventListener.Get(this.m_BakCloseBlack).onClick = delegate(UnityEngine.GameObject s)
                {
                    this.Close();
                };
            }
            if (this.m_BakCloseWhite != null)
            {
                UIEventListener.Get(this.m_BakCloseWhite).onClick = delegate(UnityEngine.GameObject s)
                {
                    this.Close();
                };
            }
        }

        /// <summary>
        /// If the window is not open after the TMUITool call, nothing is filled in. isSelfData is
        /// passed to GoodsManager.GetRoleBaoShiStonePoint to get the point total.
        /// </summary>
        public static void ShowGemStoneEffectTips(bool isSelfData = true, bool isShowBlackBagroud = true)
        {
            TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_GemStoneEffectTipsUI, true, false, true, true, null);
            AldaRix.GameEngine.GemStoneEffectTipsLogic gemStoneEffectTipsLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_GemStoneEffectTipsUI) as AldaRix.GameEngine.GemStoneEffectTipsLogic;
            if (gemStoneEffectTipsLogic != null && gemStoneEffectTipsLogic.isOpen())
            {
                int roleBaoShiStonePoint = GoodsManager.GetRoleBaoShiStonePoint(isSelfData);
                gemStoneEffectTipsLogic.SetCurrentGemPoint(roleBaoShiStonePoint);
                gemStoneEffectTipsLogic.SetIsShowBlackBagroud(isShowBlackBagroud);
            }
        }

        private void SetCurrentGemPoint(int point)
        {
            System.Collections.Generic.Dictionary<int, float> dictionary;
            GemStoneAttributeVO currentTierVO;
            GemStoneAttributeVO nextTierVO;
            // The code treats currentTierVO as the current tier and nextTierVO as
            // the next tier. Either one can be null.
            GemStoneAttributeVO currentGemStoneAttributeVO = GemStoneAttributeVO.GetCurrentGemStoneAttributeVO(point, out dictionary, out currentTierVO, out nextTierVO);
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            int extraLines = 0;
            // maxLines is the line budget for each section: it goes to GetAttributeStr, and any
            // lines reported beyond it move the title.
            int maxLines = 5;
            if (currentTierVO != null)
            {
                // The current tier reads as activated, in green, once point reaches its TotalPoint
                // (for example 120 points against 100), and as not activated, in red, below that.
                bool isOpen = point >= currentTierVO.TotalPoint;
                int lineCount = 0;
                stringBuilder.Append(currentTierVO.GetTitle());
                if (!isOpen)
                {
                    stringBuilder.Append(AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                    {
                        "f94f4f",
                        string.Format(Localization.Get("STR_WEIJIHUO349"), point, currentTierVO.TotalPoint)
                    }));
                }
                else
                {
                    stringBuilder.Append(AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                    {
                        "00ff00",
                        string.Format(Localization.Get("STR_YIJIHUO350"), point, currentTierVO.TotalPoint)
                    }));
                }
                stringBuilder.AppendLine();
                stringBuilder.Append(currentTierVO.GetAttributeStr(isOpen, maxLines, out lineCount));
                string text = stringBuilder.ToString();
                stringBuilder.Remove(0, stringBuilder.Length);
                this.m_LblCurrentContent.text = text;
                // Lines beyond maxLines add to extraLines; a section of 7 lines adds 2.
                if (lineCount > maxLines)
                {
                    extraLines += lineCount - maxLines;
                }
            }
            else
            {
                // A missing tier shows None followed by maxLines empty lines, so the label still
                // spans that many lines.
                stringBuilder.Append(Localization.Get("STR_Common_None"));
                for (int i = 0; i < maxLines; i++)
                {
                    stringBuilder.AppendLine();
                }
                string text = stringBuilder.ToString();
                this.m_LblCurrentContent.text = text;
                stringBuilder.Remove(0, stringBuilder.Length);
            }
            if (nextTierVO != null)
            {
                // The next tier is never treated as activated, so its header always uses the red
                // not-activated text.
                bool isOpen = false;
                int lineCount = 0;
                stringBuilder.Append(nextTierVO.GetTitle());
                if (!isOpen)
                {
                    stringBuilder.Append(AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText(new object[]
                    {
                        "f94f4f",
                        string.Format(Localization.Get("STR_WEIJIHUO351"), point, nextTierVO.TotalPoint)
                    }));
                }
                stringBuilder.AppendLine();
                stringBuilder.Append(nextTierVO.GetAttributeStr(isOpen, maxLines, out lineCount));
                string text = stringBuilder.ToString();
                stringBuilder.Remove(0, stringBuilder.Length);
                this.m_LblNextContent.text = text;
                if (lineCount > maxLines)
                {
                    extraLines += lineCount - maxLines;
                }
            }
            else
            {
                stringBuilder.Append(Localization.Get("STR_Common_None"));
                for (int i = 0; i < maxLines; i++)
                {
                    stringBuilder.AppendLine();
                }
                string text = stringBuilder.ToString();
                this.m_LblNextContent.text = text;
                stringBuilder.Remove(0, stringBuilder.Length);
            }
            if (extraLines > 0)
            {
                // Each extra line counts 16 units, and the title moves up by half the total: 3
                // extra lines give 48 units and a 24-unit rise.
                int offset = extraLines * 16;
                UnityEngine.Vector3 localPosition = this.m_Title.transform.localPosition;
                this.m_Title.transform.localPosition = new UnityEngine.Vector3(localPosition.x, localPosition.y + (float)(offset / 2), localPosition.z);
            }
            // The table is repositioned on every call so it follows the new label text.
            this.m_ContentTable.Reposition();
        }

        /// <summary>
        /// Black shows when the flag is set and white otherwise; each is switched only if it was
        /// found.
        /// </summary>
        private void SetIsShowBlackBagroud(bool isShowBlackGroud)
        {
            if (this.m_BakCloseBlack != null)
            {
                this.m_BakCloseBlack.SetActive(isShowBlackGroud);
            }
            if (this.m_BakCloseWhite != null)
            {
                this.m_BakCloseWhite.SetActive(!isShowBlackGroud);
            }
        }

        /// <summary>
        /// Clears the listed widget references after the base close; InitializeComponent looks them
        /// up again on the next load.
        /// </summary>
        public override void Close()
        {
            base.Close();
            this.m_BakCloseBlack = null;
            this.m_LblTitle = null;
            this.m_LblCurrentTitle = null;
            this.m_LblCurrentContent = null;
            this.m_LblNextTitle = null;
            this.m_LblNextContent = null;
            this.m_Next = null;
        }

        private const string BakCloseBlack = "BakClose_black";

        private const string BakCloseWhite = "BakClose_white";

        private const string LblTitle = "LblTitle";

        private const string LblCurrentTitle = "LblCurrentTitle";

        private const string LblCurrentContent = "LblCurrentContent";

        private const string LblNextTitle = "LblNextTitle";

        private const string LblNextContent = "LblNextContent";

        private const string Next = "Next";

        private const string ContentTable = "ContentTable";

        private const string Title = "Title";

        private UnityEngine.GameObject m_BakCloseBlack;

        private UnityEngine.GameObject m_BakCloseWhite;

        private UILabel m_LblTitle;

        private UILabel m_LblCurrentTitle;

        private UILabel m_LblCurrentContent;

        private UILabel m_LblNextTitle;

        private UILabel m_LblNextContent;

        private UITable m_ContentTable;

        private UnityEngine.GameObject m_Next;

        private UnityEngine.GameObject m_Title;
    }
}
