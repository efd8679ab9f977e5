/*
 * A collapsible group row in the team target list. SetData fills the header label from a
 * TeamTargetItemGroupData, clears the selection and searching markers, hooks the scale tween, and
 * shows the arrow sprite only when the group has open sub-entries. AddChild parents sub-entry
 * objects into the grid and records them in Childs. Setting IsOpen activates or deactivates the
 * grid and plays a vertical scale tween between flat and full height. OnTweenFinish hides the grid
 * if the row is closed when the tween ends. SetData should run before IsOpen is toggled, because
 * it sets the tween duration and the finish callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamTargetFubenItem : MonoBehaviour
{
    /// <summary>
    /// Sprite names assigned to openStateSpr for the closed and open states. They have to exist in
    /// the atlas that openStateSpr uses.
    /// </summary>
    public static readonly string STATE_CLOSE_STR = "GouMaiJianTouNormal";
	public static readonly string STATE_OPEN_STR = "XiaLaJianTou_Xia2";

	public TweenScale tweenScale;
	public UIGrid grid;
	public GameObject selectGo;
    public GameObject searchingFlagGo;
	public UILabel nameLb;
	public UISprite openStateSpr;

    /// <summary>
    /// Kept so the list logic can read the group's type and sub-entries through GetData.
    /// </summary>
    private TeamUIManager.TeamTargetItemGroupData m_Data;
    private bool m_IsOpen = false;
    /// <summary>
    /// Filled only through AddChild. SetData empties the list but does not destroy grid children.
    /// </summary>
    private List<TeamTargetFubenSubItem> subItems = new List<TeamTargetFubenSubItem>();

    public void SetData(TeamUIManager.TeamTargetItemGroupData data)
    {
        m_Data = data;

        string nameStr = data.GroupVOData.NameStr;
        // Set by GetGrouName when the name was split onto two lines. A split name gets a smaller
        // font that resizes freely instead of shrinking to fit.
        bool temExDaShiGrou = false;
        nameLb.text = GetGrouName(data.GroupVOData, ref temExDaShiGrou);
        if (temExDaShiGrou)
        {
            nameLb.fontSize = 18;
            nameLb.overflowMethod = UILabel.Overflow.ResizeFreely;
        }
        else
        {
            nameLb.fontSize = 20;
            nameLb.overflowMethod = UILabel.Overflow.ShrinkContent;
        }
        selectGo.SetActive(false);
        searchingFlagGo.SetActive(false);

        tweenScale.duration = 0.3f;
        tweenScale.AddOnFinished(OnTweenFinish);

        openStateSpr.spriteName = STATE_CLOSE_STR;

        subItems.Clear();

        // A null sub-entry list counts as empty, so the arrow is hidden.
        this.openStateSpr.gameObject.SetActive(data.OpenSubVODatas != null && data.OpenSubVODatas.Count > 0);
    }

    /// <summary>
    /// A HongDian type name is a format string filled with the current map name. Any other name is
    /// filled only when it holds exactly two '{' placeholders and a Level range matches the leader
    /// level; otherwise Name is returned unchanged.
    /// </summary>
    private string GetGrouName(TeamTargetListVO vo, ref bool isDaShi)
    {
        if (vo == null)
        {
            return string.Empty;
        }

        if (vo.type == (int)TeamUIManager.TeamTargetType.HongDian)
        {
            return string.Format(vo.Name, AldaRix.GameEngine.Logic.Global.GetCurrentMapName());
        }
        
        // Split gives one more part than there are '{' characters. For example, "{0}-{1}" splits
        // into 3 parts, so gNum is 2.
        int gNum = vo.Name.Split(new char[] { '{' }).Length - 1;
        switch (gNum)
        {
            case 0:
                return vo.Name;
            case 1:
                return vo.Name;
            case 2:
                //组队级别判断
                string[] level = vo.Level.Split(new char[] { '|' });
                int mCurrentLevel = TeamUIManager.TeamLeaderLv;
                for (int i = 0; i < level.Length; i++)
                {
                    string[] lvs = level[i].Split(new char[] { ',' });
                    // Entries that don't have exactly two comma-separated values are skipped.
                    if (lvs.Length != 2)
                    {
                        continue;
                    }

                    // Both bounds are inclusive, and the first matching pair wins.
                    if (mCurrentLevel >= AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(lvs[0]) &&
                        mCurrentLevel <= AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(lvs[1]))
                    {//在范围内

                        int vojdMaxLevel = int.Parse(lvs[0]);
                        int vojdMinLevel = int.Parse(lvs[1]);
                        string vojdName = string.Format(vo.Name, AldaRix.GameEngine.Logic.Global.SetLevel(vojdMaxLevel, true, false),
                             AldaRix.GameEngine.Logic.Global.SetLevel(vojdMinLevel, true, false));
                        // When either bound is 400 or more, the text from the first '(' through
                        // the first ')' moves onto its own line. For example, "X(a-b)" becomes
                        // "X\n(a-b)". If either parenthesis is missing, the one-line name is
                        // returned.
                        if (vojdMaxLevel >= 400 || vojdMinLevel >= 400)
                        {
                            int jIdx = vojdName.IndexOf('(');
                            int jdx = vojdName.IndexOf(')');
                            if (jIdx >= 0 && jdx >= 0)
                            {
                                string newName = string.Empty;
                                newName += vojdName.Substring(0, jIdx);
                                newName += "\n";
                                // The length jdx - jIdx + 1 keeps the closing parenthesis.
                                newName += vojdName.Substring(jIdx, jdx - jIdx + 1);

                                isDaShi = true;
                                return newName;
                            }
                        }

                        return vojdName;
                    }
                }
                return vo.Name;
            default:
                return vo.Name;
        }
    }

    public TeamUIManager.TeamTargetItemGroupData GetData()
    {
        return this.m_Data;
    }

    /// <summary>
    /// Runs after every tween. It only hides the grid when the row ended up closed.
    /// </summary>
    private void OnTweenFinish()
    {
        if(!m_IsOpen)
        {
            this.grid.gameObject.SetActive(false);
        }
    }

    public void AddChild(GameObject go)
    {
        // The grid lays the new child out on its next update, once repositionNow is set.
        go.transform.SetParent(this.grid.transform);
        this.subItems.Add(go.GetComponent<TeamTargetFubenSubItem>());
        this.grid.repositionNow = true;
    }

    public List<TeamTargetFubenSubItem> Childs { get { return this.subItems; } }

    /// <summary>
    /// Assigning the current value does nothing. The grid and the tween change only when the grid
    /// already has children, but the arrow sprite updates either way.
    /// </summary>
    public bool IsOpen 
    {
        get
        {
            return this.m_IsOpen;
        }
        set
        {
            if (this.m_IsOpen == value)
            {
                return;
            }

            m_IsOpen = value;

            if (grid.transform.childCount > 0)
            {
                grid.gameObject.SetActive(value);
                if (value)
                {
                    // Opening scales y from 0 to 1, starting from flat.
                    tweenScale.from = new Vector3(1, 0, 1);
                    tweenScale.to = Vector3.one;
                    tweenScale.ResetToBeginning();
                }
                else
                {
                    // Closing swaps from and to, so the same PlayForward shrinks y from 1 to 0.
                    tweenScale.from = Vector3.one;
                    tweenScale.to = new Vector3(1, 0, 1);
                    tweenScale.ResetToEnd();
                }
                tweenScale.PlayForward();
            }

            openStateSpr.spriteName = value ? STATE_OPEN_STR : STATE_CLOSE_STR;
        }
    }

    /// <summary>
    /// Toggles only this row's highlight. The list logic clears the other rows first.
    /// </summary>
    public void SetSelect(bool isSelect)
    {
        this.selectGo.SetActive(isSelect);
    }
}
