/*
 * Handles clicks on link text in a UILabel. The link under the click is split on '_'. Unless IsUrl
 * is set, a "roleID" link opens role info through FightTeamHouseEventLogic and a "GoodsID" link
 * shows a goods tip. With IsUrl set, or with a link that has no '_', the whole trimmed link is
 * opened through WGPlatform.
 */
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;
using Msdk;

/// <summary>
/// 解析label中 平台发来的 goods中goodsid
/// 打开该goods的tip
/// </summary>
public class OpenURLOnClick : MonoBehaviour
{
    public bool IsUrl = false;

    public static string[] URL_TYPE = new string[]{
                                                      "roleID",
                                                      "GoodsID"
                                                  };

    void OnClick()
    {
        UILabel label = GetComponent<UILabel>();
        if (label != null)
        {
            // The click point in the label's local space, passed to ShowRoleInfo along with the
            // role.
            Vector3 pos = label.transform.InverseTransformPoint(UICamera.lastWorldPosition);
            //get the link that was clicked
            string url = label.GetUrlAtPosition(UICamera.lastWorldPosition);
            if (url == null) return;

            string[] strs = url.Split('_');

            if (!IsUrl && strs.Length > 1)
            {
                if (strs[0].Trim() == URL_TYPE[0])	//roleid
                {
                    // A roleID link needs a third '_' segment, which is passed on unchanged; a
                    // click on the player's own id does nothing.
                    int roleId = int.Parse(strs[1]);
                    if (roleId == Global.Data.RoleID) return;
                    if (FightTeamHouseEventLogic.Instance != null)
                        FightTeamHouseEventLogic.Instance.ShowRoleInfo(roleId, strs[2], pos);
                }
                else if (strs[0].Trim() == URL_TYPE[1])	//goodsid
                {
                    long id = long.Parse(strs[1]);
                    // Goods found locally show a tip at once; otherwise, if a third segment
                    // exists, it is parsed as a zone id and the goods are requested by db id.
                    GoodsData data = GoodsManager.GetGoodsDataByDbID(id);
                    if (data != null)
                        TMTools.ShowTip(
                            null,
                            AldaRix.GameFramework.Logic.TipTypes.GoodsText,
                            AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, data);
                    else if (strs.Length > 2)
                    {
                        int zoneId = int.Parse(strs[2]);
                        GameInstance.Game.SpriteGetGoodsByDbID(zoneId, id);
                    }
                }
            }
            else
            {
                url = url.Trim();
                MUDebug.LogError("the url is " + url);
                WGPlatform.Instance.WGOpenUrl(url);

                MUDebug.LogError("the end url is " + url);
            }
        }
    }
}
