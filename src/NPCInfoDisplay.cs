using UnityEngine;

/// <summary>
/// The name over an NPC shown outside the map's NPC manager: a HUD label on a node that follows
/// the target.
/// </summary>
public class NPCInfoDisplay : MonoBehaviour
{
    private UIFollowTarget mFollowScript;
    private UILabel mNameLabel;
    private string mNPCName = string.Empty;
    private Vector3 mOffset = Vector3.zero;

    void Awake()
    {
        GameObject go = NGUITools.AddChild(HUDTextRoot.go);
        mFollowScript = go.AddComponent<UIFollowTarget>();
        mFollowScript.target = this.transform;
    }

    public Transform Target
    {
        get { return mFollowScript.target; }
        set { mFollowScript.target = value; }
    }

    public string NPCNameText
    {
        get { return mNPCName; }
        set
        {
            mNPCName = value ?? string.Empty;
            if (mNameLabel == null && HUDTextRoot.Instance != null)
            {
                mNameLabel = HUDTextRoot.Instance.GetLabel(mFollowScript.transform);
                if (mNameLabel != null)
                {
                    mNameLabel.transform.localPosition = mOffset;
                }
            }
            if (mNameLabel != null)
            {
                mNameLabel.text = mNPCName;
            }
        }
    }

    /// <summary>
    /// Where the name sits relative to the followed point.
    /// </summary>
    public void SetPostion(Vector3 pos)
    {
        mOffset = pos;
        if (mNameLabel != null)
        {
            mNameLabel.transform.localPosition = mOffset;
        }
    }

    void OnDestroy()
    {
        if (mNameLabel != null && HUDTextRoot.Instance != null)
        {
            HUDTextRoot.Instance.ReleaseLabel(mNameLabel);
        }
        mNameLabel = null;
        if (mFollowScript)
        {
            Destroy(mFollowScript.gameObject);
        }
    }
}
