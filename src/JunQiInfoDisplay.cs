using UnityEngine;

/// <summary>
/// The name over a battle flag (JunQi): a HUD label on a node that follows the target.
/// </summary>
public class JunQiInfoDisplay : MonoBehaviour
{
    private UIFollowTarget mFollowScript;
    private UILabel mNameLabel;
    private string mJunQiName = string.Empty;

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

    public string JunQiNameText
    {
        get { return mJunQiName; }
        set
        {
            mJunQiName = value ?? string.Empty;
            if (mNameLabel == null && HUDTextRoot.Instance != null)
            {
                mNameLabel = HUDTextRoot.Instance.GetLabel(mFollowScript.transform);
            }
            if (mNameLabel != null)
            {
                mNameLabel.text = mJunQiName;
            }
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
