/*
 * One selectable entry inside a group row. It shows the VO's NameStr and starts unhighlighted, and
 * fubenItem links back to its group so the list can clear sibling highlights.
 */
using UnityEngine;

public class TeamTargetFubenSubItem : MonoBehaviour
{
    public GameObject selectGo;
    public UILabel nameLb;

    private TeamTargetListVO m_Datas;
    public TeamTargetFubenItem fubenItem;

    public void SetData(TeamTargetListVO vo)
    {
        this.m_Datas = vo;
        nameLb.text = vo.NameStr;
        this.SetSelect(false);
    }

    public TeamTargetListVO GetData()
    {
        return this.m_Datas;
    }

    public void SetSelect(bool isSelect)
    {
        this.selectGo.SetActive(isSelect);
    }
}
