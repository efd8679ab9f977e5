/*
 * Provides static helpers that hide UI without deactivating GameObjects. SetObjActive shifts an
 * object 10000 units along local x to move it out of view and back. SetObjEnable toggles
 * components down the hierarchy. ShowText and SetLocalizationText hide a label whose text is empty
 * and show it otherwise. SetScrollViewPosByIndex springs a scroll view to the given offset when
 * asked.
 */
using System;
using UnityEngine;

public class ShowHideTool
{
    public static void SetObjActive(GameObject obj, bool isShow)
    {
        Vector3 p = obj.transform.localPosition;
        float px = p.x;
        float py = p.y;
        float pz = p.z;
        if (isShow)
        {
            // An x below 5000 counts as shown, which keeps repeated calls from stacking shifts.
            // For example, hiding at x=200 moves the object to 10200, showing moves it back to
            // 200, and a second show does nothing.
            if (px < 5000)
            {
                return;
            }
            Vector3 p1 = new Vector3(px - 10000, py, pz);
            obj.transform.localPosition = p1;
        }
        else
        {
            if (px >= 5000)
            {
                return;
            }
            Vector3 p1 = new Vector3(px + 10000, py, pz);
            obj.transform.localPosition = p1;
        }
    }

    /// <summary>
    /// Turns off colliders and widgets down the hierarchy without deactivating the objects. When
    /// onlyUI is false, animation, particles and mesh renderers are also toggled on this object
    /// and its children.
    /// </summary>
    public static void SetObjEnable(GameObject obj, bool isShow, bool onlyUI = true)
    {
        Animation a = obj.GetComponent<Animation>();
        Animator aa = obj.GetComponent<Animator>();
        Modal3DShow m3s = obj.GetComponent<Modal3DShow>();
        ParticleSystem ps = obj.GetComponent<ParticleSystem>();

        // When hiding, particles stop and animation components turn off before colliders and
        // widgets; when showing, they come back after those.
        if (!onlyUI && !isShow)
        {
            if (ps != null)
            {
                ps.Stop();
            }

            if (a != null)
            {
                a.enabled = isShow;
            }

            if (aa != null)
            {
                aa.enabled = isShow;
            }

            if (m3s != null)
            {
                m3s.enabled = isShow;
            }
           
        }

        BoxCollider bc = obj.GetComponent<BoxCollider>();
        if (bc != null)
        {
            bc.enabled = isShow;
        }

        UIWidget uiW = obj.GetComponent<UIWidget>();
        // A UIWidget takes precedence. The MeshRenderer is toggled only when there is no widget,
        // and the SkinnedMeshRenderer only when there is no MeshRenderer either.
        if (uiW != null)
        {
            uiW.enabled = isShow;
        }
        else if (!onlyUI)
        {
            MeshRenderer mr = obj.GetComponent<MeshRenderer>();
            if (mr != null)
            {
                mr.enabled = isShow;
            }
            else
            {
                SkinnedMeshRenderer smr = obj.GetComponent<SkinnedMeshRenderer>();
                if (smr != null)
                {
                    smr.enabled = isShow;
                }
            }
        }

        if (!onlyUI)
        {
            if (isShow)
            {
                if (m3s != null)
                {
                    m3s.enabled = isShow;
                }

                if (a != null)
                {
                    a.enabled = isShow;
                }

                if (aa != null)
                {
                    aa.enabled = isShow;
                }

                if (ps != null)
                {
                    ps.Play();
                }
            }
        }

        // Each child is visited recursively with the same flags, so the whole subtree is toggled.
        if (obj.transform.childCount > 0)
        {
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                Transform t = obj.transform.GetChild(i);
                if (t != null)
                {
                    SetObjEnable(t.gameObject, isShow, onlyUI);
                }
            }
        }
    }

    public static void ShowText(UILabel obj, string str)
    {
        // A null or empty string hides the label but leaves its previous text in place.
        if (string.IsNullOrEmpty(str))
        {
            SetObjEnable(obj.gameObject, false);
        }
        else
        {
            obj.text = str;
            SetObjEnable(obj.gameObject, true);
        }
    }

    public static void SetLocalizationText(UILabel obj, string key)
    {
        // Literal backslash-n sequences in the localized text become real line breaks.
        string str = TMUITool.GetStringByLocalization(key).Replace(@"\n", "\n");

        if (string.IsNullOrEmpty(str))
        {
            ShowText(obj, string.Empty);
        }
        else
        {
            ShowText(obj, str);
        }
    }

    public static void SetScrollViewPosByIndex(UIScrollView scroll, Vector2 offset, Vector2 cPos, int index, int max, bool isChange = false)
    {
        if (scroll == null)
        {
            return;
        }

        UIPanel up = scroll.GetComponent<UIPanel>();

        bool hs = scroll.movement != UIScrollView.Movement.Vertical;
        bool vs = scroll.movement != UIScrollView.Movement.Horizontal;
        Vector2 pos = up.clipOffset;
        // For example, max 10, index 3 and a cPos.y of 80 give i = 7 and y = 560 on a vertical
        // scroll view.
        int i = max - index;
        float x = hs ? i * cPos.x : 0;
        float y = vs ? i * cPos.y : 0;
        if (isChange)
        {
            // The spring target comes only from offset, with strength 8, and nothing moves unless
            // isChange is true.
            SpringPanel sp = NGUITools.AddMissingComponent<SpringPanel>(scroll.gameObject);
            SpringPanel.Begin(scroll.gameObject, new Vector3(offset.x, offset.y, 0), 8);

            MUDebug.Log(offset.y + ":" + y + ":" + (y - offset.y));
        }
    }
}
