/*
 * Shows short hint messages in three animated slots, each made of a label, a network image and
 * position and alpha tweens. AddTextToHint puts hints in a waiting list with a size cap and an
 * optional per-text cap. Every Update offers the head of the list to AddAnHint. AddAnHint starts
 * it in a slot only when no other playing slot is still below y 175, and otherwise leaves it for
 * the next frame. Hiding the panel rewinds all three slots, and Close drops the tween and label
 * lists.
 */
using System.Collections.Generic;
using UnityEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;
using AldaRix.UIEngine;

public partial class MainHintLogic : SelroRel
{
    const string Lbl_Hint_1 = "Lbl_Hint_1";
    const string Lbl_Hint_2 = "Lbl_Hint_2";
    const string Lbl_Hint_3 = "Lbl_Hint_3";
    const string Item_1 = "Item_1";
    const string Item_2 = "Item_2";
    const string Item_3 = "Item_3";

    const string NetImg_Hint_1 = "NetImg_Hint_1";
    const string NetImg_Hint_2 = "NetImg_Hint_2";
    const string NetImg_Hint_3 = "NetImg_Hint_3";

    UILabel m_Lbl_Hint_1;
    UILabel m_Lbl_Hint_2;
    UILabel m_Lbl_Hint_3;
    GameObject m_Item_1;
    GameObject m_Item_2;
    GameObject m_Item_3;

    ShowNetImage m_NetImg_Hint_1;
    ShowNetImage m_NetImg_Hint_2;
    ShowNetImage m_NetImg_Hint_3;

    public class HintInfo    
    {
        public string            text = string.Empty;
        public int               goodsId = 0;
        public HintIconType      iconType = HintIconType.Goods;
        public int               buffLevel = -1;

    }

    public enum HintIconType
    {
        Goods,
        Buff,
    }

    /// <summary>
    /// Index i in each of these lists belongs to slot i+1. InitializeComponent fills each with
    /// three entries in the same order.
    /// </summary>
    List<TweenAlpha>    tweenAlpha = null;
    List<TweenPosition> tweenPos = null;
    List<ShowNetImage>  NetImageList = null;
    List<UILabel>       LabelList = null;

    /// <summary>
    /// FIFO of hints not yet shown. Entries leave it only when AddAnHint starts them or
    /// ClearHintData empties it.
    /// </summary>
    List<HintInfo>     WaitingQueueList = new List<HintInfo>();

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_MainHint;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_Loading;
    }

    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }

        base.Open();

        LoadUIByPath(UIConst.UI_MAINHINT_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Re-parents the panel under the game's SpecialStage transform.
        aTmUIPanel.transform.parent = GameAppRoot.m_MainGame.SpecialStage.transform;
    }

    /// <summary>
    /// Clearing the panel callback stops ResetHint from running on the nulled lists.
    /// </summary>
    public override void Close()
    {
        tweenAlpha = null;
        tweenPos = null;
        LabelList = null;
        if (aTmUIPanel != null)
        {
            aTmUIPanel.Callback = null;
        }
        base.Close();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        m_Lbl_Hint_1 = GetLabel(Lbl_Hint_1);
        m_Lbl_Hint_2 = GetLabel(Lbl_Hint_2);
        m_Lbl_Hint_3 = GetLabel(Lbl_Hint_3);

        m_Item_1 = GetGameObject(Item_1);
        m_Item_2 = GetGameObject(Item_2);
        m_Item_3 = GetGameObject(Item_3);

        m_NetImg_Hint_1 = GetNetImage(NetImg_Hint_1);
        m_NetImg_Hint_2 = GetNetImage(NetImg_Hint_2);
        m_NetImg_Hint_3 = GetNetImage(NetImg_Hint_3);

        tweenAlpha = new List<TweenAlpha>();
        tweenPos = new List<TweenPosition>();

        LabelList = new List<UILabel>();
        NetImageList = new List<ShowNetImage>();

        tweenAlpha.Add(m_Item_1.GetComponent<TweenAlpha>());
        tweenAlpha.Add(m_Item_2.GetComponent<TweenAlpha>());
        tweenAlpha.Add(m_Item_3.GetComponent<TweenAlpha>());
        tweenPos.Add(m_Item_1.GetComponent<TweenPosition>());
        tweenPos.Add(m_Item_2.GetComponent<TweenPosition>());
        tweenPos.Add(m_Item_3.GetComponent<TweenPosition>());

        LabelList.Add(m_Lbl_Hint_1);
        LabelList.Add(m_Lbl_Hint_2);
        LabelList.Add(m_Lbl_Hint_3);

        NetImageList.Add(m_NetImg_Hint_1);
        NetImageList.Add(m_NetImg_Hint_2);
        NetImageList.Add(m_NetImg_Hint_3);

        if (aTmUIPanel != null)
        {
            aTmUIPanel.Callback = (s) =>
                {
                    if (!s)
                    {
                        ResetHint();
                    }
                };
        }
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        // Tries at most one hint per frame, always the oldest.
        if (WaitingQueueList.Count > 0)
        {
            AddAnHint(WaitingQueueList[0]);
        }

    }

    /// <summary>
    /// Returns each slot to its start: tweens stopped and rewound, slot at (0,125) and its panel
    /// fully transparent. A hidden panel therefore never resumes with half-played hints.
    /// </summary>
    private void ResetHint()
    {
        if (tweenPos != null)
        {
            for (int i = 0; i < 3; ++i)
            {
                if (tweenPos[i] != null)
                {
                    tweenPos[i].enabled = false;
                    tweenPos[i].transform.localPosition = new Vector3(0, 125);
                    tweenPos[i].ResetToBeginning();

                    tweenAlpha[i].enabled = false;
                    tweenAlpha[i].ResetToBeginning();
                    tweenPos[i].GetComponent<UIPanel>().alpha = 0;
                }
            }
        }
    }

    /// <summary>
    /// Static shortcut that forwards the text to the framework's HintMainText.
    /// </summary>
    public static void HintMainText(string text)
    {
        AldaRix.GameFramework.Logic.Super.HintMainText(text);
    }

    /// <summary>
    /// Silently drops the hint when the queue is over its cap. limitCount above 0 also drops it
    /// once that many hints with the same text are already waiting.
    /// </summary>
    public void AddTextToHint(string text, int goodsId = 0, HintIconType iconType = HintIconType.Goods, int buffLevel = -1, int limitCount = -1)
    {
        //设置fl_txt_tixing，数值6为读取系统表字段TiXingNum
        long sysNum = ConfigSystemParam.GetSystemParamIntByName("TiXingNum");

        // A missing or non-positive "TiXingNum" falls back to 6.
        if (sysNum <= 0)
        {
            sysNum = 6;
        }

        // The check is strictly greater, so with a cap of 6 the queue can reach 7 entries.
        if (WaitingQueueList.Count > sysNum)
        {
            return;
        }

        if (limitCount > 0)
        {
            int queuedCount = 0;
            for (int i = 0; i < WaitingQueueList.Count; ++i)
            {
                if (text == WaitingQueueList[i].text)
                {
                    queuedCount++;
                }
            }

            if (queuedCount >= limitCount)
            {
                return;
            }
        }

        HintInfo info = new HintInfo();
        
        info.text = text;
        info.goodsId = goodsId;
        info.iconType = iconType;
        info.buffLevel = buffLevel;

        WaitingQueueList.Add(info);

    }

    /// <summary>
    /// Uses the first slot that is free and whose two other slots are either idle or already above
    /// y 175. If none qualifies, nothing changes and the hint stays queued.
    /// </summary>
    void AddAnHint(HintInfo info)
    {
        for (int i = 0; i < 3; ++i)
        {
            // nextSlot and slotAfterNext are the other two slot indices, wrapped within 0–2. For example, i =
            // 2 gives 0 and 1.
            int nextSlot = i + 1;
            int slotAfterNext = i + 2;

            //只有当上面有一个提示信息在播放(不管是当前播放的前面这3格中的哪一个)
            //那么这一次就可以显示在这个格子
            if (nextSlot > 2)
            {
                nextSlot = i - 2;
            }

            if (slotAfterNext > 2)
            {
                slotAfterNext = i - 1;
            }

            // A slot that is still playing is never reused.
            if (tweenPos[i].enabled == true)
            {
                continue;
            }
            if (tweenPos[nextSlot].enabled == true)
            {
                if (tweenPos[nextSlot].enabled == true)
                {
                    // A playing neighbour below 175 blocks this slot. New hints therefore start
                    // only after the earlier ones have risen past that height, which spaces them
                    // out.
                    if (!(tweenPos[nextSlot].transform.localPosition.y > 175))
                    {
                        continue;
                    }
                }
            }

            if (tweenPos[slotAfterNext].enabled == true)
            {
                if (tweenPos[slotAfterNext].enabled == true)
                {
                    if (!(tweenPos[slotAfterNext].transform.localPosition.y > 175))
                    {
                        continue;
                    }
                }

            }

            tweenPos[i].ResetToBeginning();
            tweenAlpha[i].ResetToBeginning();

            // Every slot starts with its "Kuang" frame hidden, and only goods icons turn it back
            // on.
            GetSprite("Kuang" + (i + 1)).gameObject.SetActive(false);

            NetImageList[i].enabled = info.goodsId > 0;

            if (info.goodsId > 0)
            {
                GoodVO good = ConfigVO<GoodVO>.Instance.GetData(info.goodsId);

                switch (info.iconType)
                {
                    case HintIconType.Goods:
                        {
                            // Uses the item's IconCode, or the item's ID when the code is empty,
                            // or goodsId itself when the item is not found.
                            if (good != null)
                            {
                                string code = good.IconCode;
                                //防止策划配置码表错误
                                if (string.IsNullOrEmpty(code)) { code = good.ID.ToString(); }
                                NetImageList[i].URL = string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", code);
                            }
                            else
                                NetImageList[i].URL = string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", info.goodsId);

                            GetSprite("Kuang" + (i + 1)).gameObject.SetActive(true);
                        }
                        break;
                    case HintIconType.Buff:
                        {
                            // A negative buffLevel falls back to level 1.
                            BuffInfoVO buffVO = BuffInfoVO.GetBuffInfoVO(info.goodsId, (info.buffLevel < 0) ? 1 : info.buffLevel);
                            NetImageList[i].URL = PathUtils.GetSkillBuffIconString(buffVO.BuffIcon);
                        }
                        break;
                }

                string[] nameAndValue = info.text.Split('@');
                // Only text with exactly one '@' is split into a name and a value. Anything else
                // shows whole and without an icon.
                if (nameAndValue.Length != 2)
                {
                    LabelList[i].text = info.text;
                    NetImageList[i].enabled = false;
                }
                else
                {
                    // For equipment, the value is prefixed with the name of the suit entry whose
                    // index matches this slot, when that entry exists.
                    if (good != null && GoodsManager.IsEquip(good))
                    {
                        ListView<EquipSuitVO> suitList = EquipSuitVO.GetEquipSuitList(good.SuitGroup);
                        if (suitList.Count > 0 && suitList.Count > i && nameAndValue.Length > 1)
                        {
                            nameAndValue[1] = suitList[i].Name + " " + nameAndValue[1];
                        }
                    }

                    LabelList[i].text = nameAndValue[0];

                    // The label holds only the name at this point, so its width puts the 30-unit
                    // icon just after it. The spaces appended next leave room for that icon before
                    // the value.
                    int width = LabelList[i].width;
                    UITexture texture = NetImageList[i].GetComponent<UITexture>();
                    texture.leftAnchor.absolute = width - 2;
                    texture.rightAnchor.absolute = width + 28;

                    LabelList[i].text = LabelList[i].text + "       " + nameAndValue[1];
                }
            }
            else
            {
                LabelList[i].text = info.text;

                UITexture texture = NetImageList[i].GetComponent<UITexture>();
                texture.mainTexture = null;
                NetImageList[i].URL = string.Empty;
            }
            tweenPos[i].PlayForward();
            tweenAlpha[i].PlayForward();

            NetImageList[i].ForceShow();

            // Removes the first queued hint with the same text. Coming from Update, that is the
            // head of the list, so the same hint is not shown twice.
            for (int j = 0; j < WaitingQueueList.Count; ++j)
            {
                if (WaitingQueueList[j].text == info.text)
                {
                    WaitingQueueList.RemoveAt(j);
                    break;
                }
            }

            // Stops after one slot, so each call shows at most one hint.
            break;
        }
    }

    /// <summary>
    /// Empties only the waiting list. Hints already playing finish their tweens.
    /// </summary>
    public void ClearHintData()
    {
        WaitingQueueList.Clear();
    }
}
