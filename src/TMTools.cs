/*
 * Static helpers of several kinds: joining strings, logging a failed check on a received command,
 * playing sounds by id, clearing and searching child transforms, sampling a Bezier curve, and
 * forwarding to the goods tip window and the number keyboard. Every ShowTip overload and
 * ShowPiliangUseWindow goes through GetGoodIconTip, which gets the tip instance from
 * GameUIFrameLogic and opens it when it is shut before passing the call on. The number keyboard
 * lives on GameUIFrameLogic.m_KeyBoardLogic. It is created on first use and reused afterwards, so
 * each open sets up the same instance again.
 */
using System.Collections.Generic;
using System.Text;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using RalroTia;
using Server.Data;
using UnityEngine;

/// <summary>
/// Small helpers the windows share: strings, goods tips, the number pad, sounds, children.
/// </summary>
public static class TMTools
{
    public static string GetStringWithSplitStr(string split, params object[] args)
    {
        // string.Join writes each argument's text between separators and turns null elements into
        // empty text, e.g. (",", 1, "a") gives "1,a".
        return string.Join(split, args);
    }

    public static string GetString(params object[] args)
    {
        // Null arguments add nothing, e.g. (1, null, "x") gives "1x".
        return string.Concat(args);
    }

    public static string StrCombine(params string[] args)
    {
        return string.Concat(args);
    }

    /// <summary>
    /// A failed check of a received command is only logged; the caller returns on false.
    /// </summary>
    public static bool AssertNetworkException(bool result, int length, TCPGameServerCmds cmd)
    {
        if (!result)
        {
            // The logged text is the localized prefix, then the length, then the localized command
            // text, then the enum name of cmd.
            StringBuilder builder = new StringBuilder(Localization.Get("STR_WANGLUOXIEYICUOWU136"));
            builder.Append(length);
            builder.Append(Localization.Get("STR_MINGLING137")).Append(cmd.ToString());
            MUDebug.Log(builder.ToString());
            return false;
        }
        return true;
    }

    public static void PlaySoundAudio(int soundID)
    {
        if (RalroTiaManager.Instance != null)
        {
            // The decimal text of the id is used as the sound name, e.g. 12 is played as "12".
            RalroTiaManager.Instance.PlaySound(soundID.ToString());
        }
    }

    public static void ClearAllChild(Transform parent)
    {
        if (parent == null)
        {
            return;
        }
        // Runs from the last index down because detaching a child shifts the indices of those
        // after it.
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Transform child = parent.GetChild(i);
            // Detaching first empties the parent at once; Destroy only takes effect later in the
            // frame, so without this childCount would still count the children.
            child.parent = null;
            Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Every transform under root (at any depth) whose name is in names is added to result.
    /// </summary>
    public static void FindInChild(Transform root, HashSet<string> names, List<Transform> result)
    {
        if (root == null)
        {
            return;
        }
        for (int i = 0; i < root.childCount; i++)
        {
            Transform child = root.GetChild(i);
            // root itself is never tested; matches are appended in depth-first order, and nothing
            // already in result is removed.
            if (names.Contains(child.name))
            {
                result.Add(child);
            }
            // The search also goes on below a child that matched.
            FindInChild(child, names, result);
        }
    }

    /// <summary>
    /// The Bezier curve that the points control, sampled in count steps (count + 1 points).
    /// </summary>
    public static List<Vector3> GetPonitList(Vector3[] points, int count)
    {
        List<Vector3> list = new List<Vector3>();
        // Gives an empty list for null or empty points or for count of zero or less; a single
        // point gives count + 1 copies of itself.
        if (points == null || points.Length == 0 || count <= 0)
        {
            return list;
        }
        Vector3[] work = new Vector3[points.Length];
        for (int s = 0; s <= count; s++)
        {
            // count 4 gives t = 0, 0.25, 0.5, 0.75 and 1, so the first and last samples are the
            // end points.
            float t = (float)s / count;
            // The reduction below overwrites work, so it is reset from points for each sample.
            System.Array.Copy(points, work, points.Length);
            // Each pass replaces the first n entries with blends of neighbours until work[0] holds
            // the curve point; for A, B, C at t 0.5 this gives (A+B)/2 and (B+C)/2, then
            // (A+2B+C)/4.
            for (int n = points.Length - 1; n > 0; n--)
            {
                for (int i = 0; i < n; i++)
                {
                    work[i] = Vector3.Lerp(work[i], work[i + 1], t);
                }
            }
            list.Add(work[0]);
        }
        return list;
    }

    /// <summary>
    /// The goods tip window, opened first when it is shut.
    /// </summary>
    private static GoodIconTip GetGoodIconTip()
    {
        // When no instance of this type is registered, tip is null and every ShowTip call does
        // nothing.
        GoodIconTip tip = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GoodIconTip) as GoodIconTip;
        if (tip != null && !tip.isOpen())
        {
            // Opened only when the instance exists but is shut; an open tip is reused as it is.
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_GoodIconTip, true, false, true, true);
        }
        return tip;
    }

    public static void ShowTip(IGoodTipSender sender, TipTypes tipType, GoodsOwnerTypes goodsOwner, GoodsData goodData, bool isSelfData = true,
        RoleEquipData RoleEquipPartData = null, bool SelfBagOnly = true, bool uiBackground = true, bool IsBangDing = false)
    {
        GoodIconTip tip = GetGoodIconTip();
        if (tip != null)
        {
            tip.ShowTip(sender, tipType, goodsOwner, goodData, isSelfData, RoleEquipPartData, SelfBagOnly, uiBackground, IsBangDing);
        }
    }

    public static void ShowTip(IGoodTipSender sender, TipTypes tipType, GoodsOwnerTypes goodsOwner, GoodsPriceUnitTypes goodsPriceUnit, int price, int goodsID,
        long goodsDbID = -1, int roleID = -1, bool SelfBagOnly = true, bool IsBangDing = false)
    {
        GoodIconTip tip = GetGoodIconTip();
        if (tip != null)
        {
            tip.ShowTip(sender, tipType, goodsOwner, goodsPriceUnit, price, goodsID, goodsDbID, roleID, SelfBagOnly, IsBangDing);
        }
    }

    public static void ShowTip(GoodsData goodData, TipTypes tipType, GoodsOwnerTypes goodsOwner, int roleID, bool SelfBagOnly = true, bool IsBangDing = false)
    {
        GoodIconTip tip = GetGoodIconTip();
        if (tip != null)
        {
            tip.ShowTip(goodData, tipType, goodsOwner, roleID, SelfBagOnly, IsBangDing);
        }
    }

    public static void ShowTip(IGoodTipSender sender, TipTypes tipType, GoodsOwnerTypes goodsOwner, int goodsPriceUnit, int price, GoodsData goodsData,
        bool SelfBagOnly = true, bool IsBangDing = false)
    {
        GoodIconTip tip = GetGoodIconTip();
        if (tip != null)
        {
            tip.ShowTip(sender, tipType, goodsOwner, goodsPriceUnit, price, goodsData, SelfBagOnly, IsBangDing);
        }
    }

    public static void ShowTip(IGoodTipSender sender, TipTypes tipType, GoodsOwnerTypes goodsOwner, GoodsPriceUnitTypes goodsPriceUnit, int price, GoodsData goodsData,
        int MaxBuyNum = 0, bool SelfBagOnly = true, bool IsBangDing = false)
    {
        GoodIconTip tip = GetGoodIconTip();
        if (tip != null)
        {
            tip.ShowTip(sender, tipType, goodsOwner, goodsPriceUnit, price, goodsData, MaxBuyNum, SelfBagOnly, IsBangDing);
        }
    }

    public static void ShowPiliangUseWindow(long dbID, TipUserBtnType btnType, int price, GoodsData goodsData)
    {
        GoodIconTip tip = GetGoodIconTip();
        if (tip != null)
        {
            tip.ShowPiliangUsePart(dbID, btnType, goodsData);
        }
    }

    public static void OpenNumberKeyBoard(DPSelectedItemEventHandler callback, UILabel label, long maxNum, bool isHaveCollider, bool toMaxIsChangeToMax)
    {
        // This overload passes no per-press callback, a zero position, and leaves isNotClose
        // false.
        OpenNumberKeyBoard(callback, label, maxNum, null, new Vector3(), isHaveCollider, toMaxIsChangeToMax);
    }

    /// <summary>
    /// Opens the number pad on label; with isNotClose the pad is left only by OK.
    /// </summary>
    public static void OpenNumberKeyBoard(DPSelectedItemEventHandler callback, UILabel label, long maxNum = -1, DPSelectedItemEventHandler everyPressCallback = null,
        Vector3 keyboardPos = new Vector3(), bool isHaveCollider = true, bool toMaxIsChangeToMax = false, bool isNotClose = false)
    {
        GameUIFrameLogic frame = GameUIFrameLogic.GetInstance();
        if (frame.m_KeyBoardLogic == null)
        {
            // Created only once, then kept on the frame and reused by every later call.
            frame.m_KeyBoardLogic = new NumberKeyBoardLogic();
        }
        NumberKeyBoardLogic keyBoard = frame.m_KeyBoardLogic;
        keyBoard.Open();
        frame.m_KeyBoardLogic = keyBoard;
        keyBoard.KeyBoardInit(callback, label, maxNum, everyPressCallback, keyboardPos, isHaveCollider, toMaxIsChangeToMax);
        // SetClose is called only when isNotClose is true; with false, the pad's close setting is
        // left as it was.
        if (isNotClose)
        {
            keyBoard.SetClose(true);
        }
    }
}
