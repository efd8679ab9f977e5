using AldaRix.GameEngine.Logic;

namespace AldaRix.GameEngine.Data
{
    /// <summary>
    /// 系统设置数据 用于保存用户设置数据
    /// false 表示开启设置  true则默认关闭设置   eg- 设置值为false则显示 true则隐藏
    /// 避免出现数据找不到情况 默认值为开启状态
    /// </summary> 
    public class SystemSettingData
    {
        /// <summary>
        /// 是否隐藏其他人
        /// </summary>
        public bool HideOtherRoles = false;
        /// <summary>
        /// 是否隐藏队员头像
        /// </summary>
        public bool HideTeamMembersFace = false;
        /// <summary>
        /// 是否隐藏波波助手
        /// </summary>
        public bool HideChatPopupWin = false;
        /// <summary>
        /// 是否隐藏人物特效
        /// </summary>
        public bool HideGameEffect = false;
        /// <summary>
        /// 是否拒绝组队邀请
        /// </summary>
        public bool RefuseTeamRequest = false;
        /// <summary>
        /// 是否拒绝私聊
        /// </summary>
        public bool RefusePrivateChat = false;

        /// <summary>
        /// 是否拒绝交易邀请
        /// </summary>
        public bool RefuseExchangeRequest = false;

        /// <summary>
        /// 是否拒绝鲜花特效
        /// </summary>
        public bool RefuseShowFlowerEffect = false;

        /// <summary> 
        /// 是否自动组队
        /// </summary>
        private bool _AutoAcceptTeamInvite = true;
        //外面调用也统一           
        public bool AutoAcceptTeamInvite
        {
            // While WangZheXiaGuManager.IsSignUp is true this reports false whatever the player
            // chose.
            get
            {
                if (WangZheXiaGuManager.IsSignUp)
                {
                    return false;
                }
                else
                {
                    return _AutoAcceptTeamInvite;
                }
            }
            set
            {
                // The choice is always stored, even during sign-up, so it takes effect again once
                // sign-up ends.
                _AutoAcceptTeamInvite = value;
            }
        }

        /// <summary>
        /// 是否自动接受入队
        /// </summary>
        private bool _AutoAcceptTeamApply = true;
        //外面调用也统一
        public bool AutoAcceptTeamApply
        {
            // Same sign-up override as AutoAcceptTeamInvite: false while IsSignUp is true.
            get
            {
                if (WangZheXiaGuManager.IsSignUp)
                {
                    return false;
                }
                else
                {
                    return _AutoAcceptTeamApply;
                }
            }
            set
            {
                // Stored regardless of sign-up state.
                _AutoAcceptTeamApply= value;
            }
        }

        /// <summary>
        /// 自动拾取组队成员的物品
        /// </summary>
        public bool TeamPartAutoPickUp = true;

        /// <summary>
        /// 是否加入帮会
        /// </summary>
        public bool BangHuiJoin = true;

        /// <summary>
        /// 是否开启自由拾取模式
        /// </summary>
        public bool TeamFreePick = true;

        /// <summary>
        /// 是否隐藏其他人的血条
        /// </summary>
        public bool HideOtherRolesBloodBar = false;

        /// <summary>
        /// 是否关闭背景音乐
        /// </summary>
        private bool _closeGameMusic = false;
        /// <summary>
        /// Music counts as closed while GFMPlugin.Instance.InRoom is true; leaving the room
        /// restores the saved choice.
        /// </summary>
        public bool CloseGameMusic
        {
            // GFMPlugin.Instance is read on every get, so it must be available whenever this
            // setting is queried.
            get { return _closeGameMusic || GFMPlugin.Instance.InRoom; }
            // Only the saved choice is written; setting false does not reopen music while InRoom
            // holds.
            set { _closeGameMusic = value; }
        }

        /// <summary>
        /// 是否关闭音效
        /// </summary>
        public bool mCloseGameAudio = false;

        /// <summary>
        /// 是否显示怪物名字
        /// </summary>
        public bool ShowMonsterName = false;

        /// <summary>
        /// 隐藏排行榜头像
        /// </summary>
        public bool HidePaiHangHeaderPics = false;

        

        /// <summary>
        /// 是否显示物品包名字
        /// </summary>
        public bool ShowGoodsPackName = false;

        /// <summary>
        /// 是否开启私聊语音
        /// </summary>
        public bool SiLiaoYuYin = false;

        /// <summary>
        /// 是否开启好友语音
        /// </summary>
        public bool HaoYouYuYin = false;

        /// <summary>
        /// 是否开启队伍语音
        /// </summary>
        public bool DuiWuYuYin = false;

        /// <summary>
        /// 是否开启帮会语音
        /// </summary>
        public bool BangHuiYuYin = false;

        /// <summary>
        /// 携带人数
        /// </summary>
        public int PlayerNum = 0;

        /// <summary>
        /// 是否吃白装
        /// </summary>
        public bool eatBai = false;
        /// <summary>
        /// 是否吃绿装
        /// </summary>
        public bool eatlv = false;
        /// <summary>
        /// 是否吃蓝装
        /// </summary>
        public bool eatLan = false;
        /// <summary>
        /// 是否吃紫装
        /// </summary>
        public bool eatZi = false;
        /// <summary>
        /// 是否吃橙装
        /// </summary>
        public bool eatCheng = false;
        /// <summary>
        /// 是否吃红装
        /// </summary>
        public bool eatHong = false;
    }
}
