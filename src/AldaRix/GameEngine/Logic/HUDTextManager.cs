/*
 * Shows floating text on the HUD in two ways. Experience and gold gains go to a single shared
 * HUDText that is created on first use, while combat numbers and labels are attached above a
 * sprite, or above the leader. For combat numbers the damage type picks the sign, and some types
 * are also counted in SkillBuffLog.
 */
using UnityEngine;
using Server.Data;
using AldaRix.GameEngine.GameCore;

namespace AldaRix.GameEngine.Logic
{
    public class HUDTextManager
    {
        /// <summary>
        /// Shared target for gain text. It stays null until PreloadLeaderGainText builds it, and is
        /// then reused for the rest of the session.
        /// </summary>
        public static HUDText LeaderGainTextHeadText; //经验金币获得

        public static void ShowTextForExpOrGold(Color picTextColor, string text, float moveTicks, float offsetX = 0, float fontSize = 0)
        {
            PreloadLeaderGainText();
            // moveTicks is divided by 1000 before it is passed on, so 1500 becomes 1.5.
            LeaderGainTextHeadText.Add(text, picTextColor, (float)moveTicks / 1000, offsetX, fontSize);
        }
            
        public static void PreloadLeaderGainText()
        {
            // The prefab is loaded and parented under HUDTextRoot.go only while the shared field
            // is null. Repeated calls therefore never create a second HUDText.
            if (null == LeaderGainTextHeadText)
            {
                GameObject hudText = Resources.Load("Prefabs/HUD/HUDText") as GameObject;
                GameObject goText = NGUITools.AddChild(HUDTextRoot.go, hudText);
                LeaderGainTextHeadText = goText.GetComponentInChildren<HUDText>();
                LeaderGainTextHeadText.transform.localPosition = new Vector3(280, -150, 0);
                LeaderGainTextHeadText.MaxCount = 6;
            }
        }

        #region 战斗头像头部飘字,以人物为中心

        /// <summary>
        /// Does nothing when there is no leader. For numType 0 the text is shown as "text+numVal";
        /// otherwise a numVal of 0 shows the text alone, and any other value shows "text-numVal".
        /// For example, ("Exp", 1, 30) shows "Exp-30".
        /// </summary>
        public static void ShowText(string text, int numType, long numVal, DmgInfoType textType = DmgInfoType.Normal)
        {
            if (Global.Data.GameScene.Leader == null) return;
            if (numType == 0)
            {
                Global.Data.GameScene.Leader.AddHeadText(string.Format("{0}+{1}",text,numVal), textType);
            }
            else if (numVal == 0)
            {
                Global.Data.GameScene.Leader.AddHeadText(text, textType);
            }
            else
            {
                Global.Data.GameScene.Leader.AddHeadText(string.Format("{0}-{1}", text,numVal), textType);
            }
        }

        /// <summary>
        /// With plusSymbol, the XiShou and HuiFu types get a leading "+". Without it, LeaderNormal
        /// and HolyShield show the negated value, so 25 becomes "-25". The SkillBuffLog recording
        /// below runs whatever plusSymbol is.
        /// </summary>
        public static void ShowNumberText(GSprite sprite, int numVal, DmgInfoType textType = DmgInfoType.Normal, bool plusSymbol = false)
        {
            if (plusSymbol)
            {
                if (textType == DmgInfoType.XiShou || textType == DmgInfoType.HuiFu)
                {
                    sprite.AddHeadText(string.Format("+{0}",numVal), textType);
                }
                else
                {
                    sprite.AddHeadText(numVal.ToString(), textType);
                }
            }
            else
            {
                if (textType == DmgInfoType.LeaderNormal || textType == DmgInfoType.HolyShield)
                {
                    sprite.AddHeadText((-numVal).ToString(), textType);
                }
                else
                {
                    sprite.AddHeadText(numVal.ToString(), textType);
                }
            }

            if (textType == DmgInfoType.FanTan)
            {
                SkillBuffLog.RecordDamageThornNum(numVal);
            }
            else if (textType == DmgInfoType.Miss)
            {
                SkillBuffLog.AddShowDogeTimes();
            }
            else if (textType == DmgInfoType.ZhuoYueAttack)
            {
                SkillBuffLog.AddFatalAttackTimes(numVal);
            }
            else if (textType == DmgInfoType.XiShou)
            {
                SkillBuffLog.AddDecreaseInjurePercentTimes();
            }
        }

        /// <summary>
        /// Always uses the LeaderNormal head-text type.
        /// </summary>
        public static void ShowText(GSprite sprite, Color picTextColor, string text)
        {
            sprite.AddHeadText(text, DmgInfoType.LeaderNormal);
        }

        public static void ShowText(GSprite sprite, string text)
        {
            sprite.AddHeadText(text, DmgInfoType.Normal);
        }
        #endregion
    }
}
