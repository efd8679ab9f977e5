/*
 * Declares the multiplayer dungeon child window together with a static handler that turns
 * copy-team error replies into on-screen text. ProcessErrorCode reads the error number from
 * fields[0], picks a localized message for it and shows that message through Super.HintMainText.
 * For one code it instead asks the player to confirm and then sends a team-create request built
 * from values carried in the same reply.
 */
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using System;
using static PlayZone;
using UnityEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;

namespace AldaRix.GameEngine
{
    public class DuoRenFuBenUIlogic : SelroRel
    {
        /// <summary> 窗体ID </summary>
        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_DuoRenFuBenUIlogic;
        }

        /// <summary> 窗体级别 </summary>
        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
        }

        protected override void OnUILoadFinish(bool bSuccess)
        {
        }

        /// <summary>
        /// fields[0] must parse as an integer, since Convert.ToInt32 throws otherwise, and it is
        /// then cast to CopyTeamErrorCodes. Any value without a case leaves sz as string.Empty, and
        /// that value is still passed to HintMainText.
        /// </summary>
        public static void ProcessErrorCode(string[] fields)
        {
            var errcode = Convert.ToInt32(fields[0]);

            var code = (CopyTeamErrorCodes)errcode;

            string sz = string.Empty;

            // Each case only chooses a localization key, no state changes here, and the hint is
            // shown once after the switch.
            switch (code)
            {
                case CopyTeamErrorCodes.ERR_NO_TEAM:
                    sz = Localization.Get("STR_NIYIJINGBUZAIFANG5469");
                    break;
                case CopyTeamErrorCodes.ERR_TEAM_IS_DESTORYED:
                    sz = Localization.Get("STR_FANGJIANYIJIESAN5470");
                    break;
                case CopyTeamErrorCodes.ERR_ALLREADY_HAS_TEAM:
                    sz = Localization.Get("STR_YIYOUFANGJIAN5471");
                    break;
                case CopyTeamErrorCodes.ERR_NOT_TEAM_LEADER:
                    sz = Localization.Get("STR_NIBUSHIFANGZHUFANG5472");
                    break;
                case CopyTeamErrorCodes.ERR_TEAM_IS_FULL:
                    sz = Localization.Get("STR_DUIWUYIJINGMANYUAN5473");
                    break;
                case CopyTeamErrorCodes.ERR_FORCE_LOW:
                    sz = Localization.Get("STR_WEIDADAOFANGJIANDE5474");
                    break;
                case CopyTeamErrorCodes.ERR_NO_ACCEPTABLE_TEAM:
                    sz = Localization.Get("STR_DANGQIANWUKEJIARU5475");
                    break;
                case CopyTeamErrorCodes.ERR_HAS_NORMALTEAM:
                    sz = Localization.Get("STR_ZHIYOUDUICHANGCAIYOU5465");
                    break;
                case CopyTeamErrorCodes.NotInNormalMap:
                    sz = Localization.Get("STR_FUBENHUODONGZHONGWU5476");
                    break;
                case CopyTeamErrorCodes.ERR_LEAVE_TEAM:
                    sz = Localization.Get("STR_LIKAIFANGJIAN5477");
                    break;
                case CopyTeamErrorCodes.ERR_KICK_OUT:
                    sz = Localization.Get("STR_BEITICHUFANGJIAN5478");
                    break;
                case CopyTeamErrorCodes.ServerException:
                    sz = Localization.Get("STR_FUWUQIYICHANG3200");
                    break;
                case CopyTeamErrorCodes.CenterServerFailed:
                    sz = Localization.Get("STR_FUWUZHONGXINYICHANG5479");
                    break;
                case CopyTeamErrorCodes.TeamAlreadyStart:
                    sz = Localization.Get("STR_FANGJIANYIJINGKAISHI5480");
                    break;
                case CopyTeamErrorCodes.NotInMyTeam:
                    sz = Localization.Get("STR_BUZAIBENDUIWU5481");
                    break;
                case CopyTeamErrorCodes.MemeberNotReady:
                    sz = Localization.Get("STR_DUIYOUSHANGWEIZHUNBEI5482");
                    break;
                case CopyTeamErrorCodes.KFServerIsBusy:
                    sz = Localization.Get("STR_FUWUQIFANMANG5483");
                    break;
                case CopyTeamErrorCodes.EnterNumError:
                    sz = Localization.Get("STR_NINJINRIDEJINRU4337");
                    break;
                case CopyTeamErrorCodes.AllreadyHasTeam2:
                    sz = Localization.Get("STR_NINYIYOUDUIWU5484");
                    break;

                // This code needs at least five fields, because fields[3] is read as a dungeon id
                // and fields[4] as a minimum level. It shows a message box instead of a hint and
                // returns early, so HintMainText is not called for it.
                case CopyTeamErrorCodes.RealyKickTeamMembers:
                    {
                        int fubenId = Convert.ToInt32(fields[3]);
                        int minLv = Convert.ToInt32(fields[4]);

                        TMUITool.MessageBox(Localization.Get("STR_DUIWUZHONGYOUBUMAN5485"), (go) =>
                            {
                                // This callback is the box's first handler, and the second handler
                                // is null. It sends TeamCmds.Create with the dungeon id and
                                // minimum level from the reply, and the last two arguments are
                                // fixed at 0 and 1.
                                GameInstance.Game.SpriteCopyTeam(TeamCmds.Create, fubenId, minLv, 0, 1);
                            }, null);
                        return;
                    }
                case CopyTeamErrorCodes.NeedTaskError:
                    sz = Localization.Get("STR_XUYAOWANCHENGZHIDING5486");
                    break;
            }

            GameFramework.Logic.Super.HintMainText(sz);
        }
    }

}
