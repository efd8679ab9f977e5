/*
 * Holds Inspector-assigned widgets for one row of a HuanYingSiYuan rank list, with no logic.
 */
using UnityEngine;

public class HuanYingSiYuanRankItem : MonoBehaviour {

    public UILabel RankNumLb;
    public UISprite RankSp;
    public UILabel ServerNameLb;
    public ShowNetImage ZhuanZhiNetImg;
    public UILabel RoleNameLb;
    public UILabel MultiKillLb;
    public GameObject Bg;

}
