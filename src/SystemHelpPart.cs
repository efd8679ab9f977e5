/*
 * Every static entry point goes through GGetInstance, which makes a bare GameObject with this
 * component on first use. The public object fields are null until something assigns them, so each
 * show or hide step checks for null first. IsInMoveGuide is a static flag set only by
 * ShowDirectionWizard. Countdown runs as a coroutine on this object, so it stops if the object is
 * deactivated or destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The guide overlay: the mask around the guided control, the finger effects, the hint text with
/// or without a target, the guide text and NPC model, the skip button, the move-direction wizard
/// and the start countdown. One instance lives for the run.
/// </summary>
public class SystemHelpPart : MonoBehaviour
{
    /// <summary>
    /// A destroyed component compares equal to null in Unity, so GGetInstance then builds a new
    /// one.
    /// </summary>
    private static SystemHelpPart s_Instance;

    /// <summary>
    /// Follows the show argument of ShowDirectionWizard even when MoveGuideHintObj is missing.
    /// </summary>
    public static bool IsInMoveGuide;

    public GameObject MaskObj;
    public GameObject MaskBak;
    public GameObject GuideHintObj;
    public GameObject MoveGuideHintObj;
    public GameObject HintNoTargetObj;
    public UILabel HintNoTargetLabel;
    public UILabel GuideTextLabel;
    public UILabel CountdownLabel;
    public GameObject _Skip;
    public Modal3DShow npcModel;
    /// <summary>
    /// Finger effects by name. SetMaskEx leaves only the named one active, and HideMask hides them
    /// all.
    /// </summary>
    public Dictionary<string, GameObject> _HelpAnim = new Dictionary<string, GameObject>();

    public static SystemHelpPart GGetInstance()
    {
        if (s_Instance == null)
        {
            GameObject go = new GameObject("SystemHelpPart");
            s_Instance = go.AddComponent<SystemHelpPart>();
        }
        return s_Instance;
    }

    private static void SetActive(GameObject go, bool active)
    {
        if (go != null)
        {
            go.SetActive(active);
        }
    }

    public static void ShowHintTextNoTarget(bool show = false, string text = null, int showType = -1)
    {
        SystemHelpPart part = GGetInstance();
        if (part.HintNoTargetLabel != null)
        {
            // The label is emptied whenever show is false, so stale text never remains behind a
            // hidden box.
            part.HintNoTargetLabel.text = show ? (text ?? string.Empty) : string.Empty;
        }
        // The box appears only when show is true and text is non-null and non-empty.
        part.ShowHintNoTarget(show && !string.IsNullOrEmpty(text));
    }

    public void ShowHintNoTarget(bool show)
    {
        SetActive(HintNoTargetObj, show);
    }

    /// <summary>
    /// Counts secs seconds down on the countdown label, then calls onEnd.
    /// </summary>
    public static void Countdown(int secs, EventHandler onEnd, bool showNumber = false)
    {
        SystemHelpPart part = GGetInstance();
        part.StartCoroutine(part.CountdownProc(secs, onEnd, showNumber));
    }

    /// <summary>
    /// Shows the seconds left one second apart, then hides the label and calls onEnd. Example: secs
    /// 3 shows 3, 2, 1. With secs 0 or less, onEnd runs inside the Countdown call itself, before
    /// StartCoroutine returns. When showNumber is false the label stays hidden throughout.
    /// </summary>
    private IEnumerator CountdownProc(int secs, EventHandler onEnd, bool showNumber)
    {
        for (int left = secs; left > 0; left--)
        {
            if (CountdownLabel != null)
            {
                CountdownLabel.text = showNumber ? left.ToString() : string.Empty;
                CountdownLabel.gameObject.SetActive(showNumber);
            }
            yield return new WaitForSeconds(1f);
        }
        if (CountdownLabel != null)
        {
            CountdownLabel.gameObject.SetActive(false);
        }
        if (onEnd != null)
        {
            // onEnd receives this instance as its sender.
            onEnd(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Leaves MaskBak, the hints and the guide text as they are; only the mask and the fingers are
    /// hidden.
    /// </summary>
    public static void HideMask()
    {
        SystemHelpPart part = GGetInstance();
        SetActive(part.MaskObj, false);
        foreach (GameObject anim in part._HelpAnim.Values)
        {
            SetActive(anim, false);
        }
    }

    /// <summary>
    /// Puts the mask over target (moved by offset, bound = centre x, y and size x, y) and shows the
    /// finger effect fingerName at fingerPos from the target, turned and scaled.
    /// </summary>
    public static void SetMaskEx(Component target, Vector2 offset, Vector4 bound, string fingerName, bool drag, Vector3 fingerRotation, float fingerScale, Vector3 fingerPos)
    {
        SystemHelpPart part = GGetInstance();
        // A null target hides the mask and fingers instead of moving them.
        if (target == null)
        {
            HideMask();
            return;
        }
        // offset is added to the target's world position on x and y. z is unchanged.
        Vector3 at = target.transform.position + new Vector3(offset.x, offset.y, 0f);
        if (part.MaskObj != null)
        {
            part.MaskObj.SetActive(true);
            part.MaskObj.transform.position = at;
        }
        // bound's x and y become MaskBak's local centre, and z and w become its size. Example: (0,
        // 0, 200, 80) gives a 200 by 80 box at the local origin.
        part.SetMaskBak(true, new Bounds(new Vector3(bound.x, bound.y, 0f), new Vector3(bound.z, bound.w, 0f)));
        foreach (KeyValuePair<string, GameObject> anim in part._HelpAnim)
        {
            // An unknown or empty fingerName leaves every finger hidden.
            SetActive(anim.Value, anim.Key == fingerName);
        }
        GameObject finger;
        if (!string.IsNullOrEmpty(fingerName) && part._HelpAnim.TryGetValue(fingerName, out finger) && finger != null)
        {
            // The finger is placed on the target first and then shifted by fingerPos in local
            // space, so fingerPos is relative to the target.
            finger.transform.position = at;
            finger.transform.localPosition += fingerPos;
            finger.transform.localRotation = Quaternion.Euler(fingerRotation);
            // A scale of 0 or less keeps the finger's current scale.
            if (fingerScale > 0f)
            {
                finger.transform.localScale = new Vector3(fingerScale, fingerScale, fingerScale);
            }
        }
    }

    public void SetMaskBak(bool show, Bounds bound)
    {
        SetActive(MaskBak, show);
        if (show && MaskBak != null)
        {
            MaskBak.transform.localPosition = bound.center;
            // Each size is raised to at least 1, so a zero-size bound still gives a non-zero
            // scale.
            MaskBak.transform.localScale = new Vector3(Mathf.Max(bound.size.x, 1f), Mathf.Max(bound.size.y, 1f), 1f);
        }
    }

    public static void ShowDirectionWizard(bool show, Vector3 targetPos)
    {
        SystemHelpPart part = GGetInstance();
        IsInMoveGuide = show;
        SetActive(part.MoveGuideHintObj, show);
        if (show && part.MoveGuideHintObj != null)
        {
            Vector3 dir = targetPos - part.MoveGuideHintObj.transform.position;
            // Turns the arrow about z toward targetPos in world space. Example: a target straight
            // above gives Atan2(1, 0), which is 90 degrees.
            part.MoveGuideHintObj.transform.localRotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
        }
    }

    public void ShowGuideText(bool show, Vector2 picPoint, string text, bool firstGoods)
    {
        SetActive(GuideHintObj, show);
        if (!show)
        {
            return;
        }
        if (GuideHintObj != null)
        {
            // picPoint sets the hint's local position; its z is always 0.
            GuideHintObj.transform.localPosition = new Vector3(picPoint.x, picPoint.y, 0f);
        }
        if (GuideTextLabel != null)
        {
            GuideTextLabel.text = text ?? string.Empty;
        }
    }

    public void ShowModel(int modelID, Vector2 modelPos, int rotationY, float scale)
    {
        // Without a model target nothing happens. The model keeps its own z position.
        if (npcModel == null || npcModel._Target == null)
        {
            return;
        }
        Transform t = npcModel._Target.transform;
        npcModel._Target.SetActive(true);
        t.localPosition = new Vector3(modelPos.x, modelPos.y, t.localPosition.z);
        t.localRotation = Quaternion.Euler(0f, rotationY, 0f);
        // A scale of 0 or less keeps the model's current scale.
        if (scale > 0f)
        {
            t.localScale = new Vector3(scale, scale, scale);
        }
    }

    public void HideModel()
    {
        if (npcModel != null && npcModel._Target != null)
        {
            npcModel._Target.SetActive(false);
        }
    }

    public void SetSkipBtnPos(Vector3 pos, bool show)
    {
        SetActive(_Skip, show);
        // A position of (-1, -1, -1) means keep the current position while still showing the
        // button.
        if (show && _Skip != null && pos != new Vector3(-1, -1, -1))
        {
            _Skip.transform.localPosition = pos;
        }
    }
}
