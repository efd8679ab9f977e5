/*
 * Plays a randomly chosen action on a CG target, and for the leader applies it by occupation along
 * with a selection sound that depends on the weapon. All the work happens once in Start:
 * CgCodes[1] names the target and CgCodes[2] lists weighted action entries.
 */
using System;
using AldaRix.GameEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using RalroTia;
using UnityEngine;

/// <summary>
/// CG角色动作播放类
/// </summary>
public class CGPlayActionCtrl : CGCtrlItem
{
    public CGPlayActionCtrl(int id, string[] cgCodes) : base(id, cgCodes) { }

    public override void Start()
    {
        base.Start();

        //获取角色
        GameObject go = FindObjectInScene(CgCodes[1]);
        if (go != null)
        {
            Animator ator = go.GetComponent<Animator>();
            if (ator == null)
                ator = go.GetComponentInChildren<Animator>();

            if (ator == null)
                return;

            //获取随机到的动画
            string aniCode = string.Empty;
            // Entries are "code#weight" separated by '|', and the weights add up as cumulative
            // thresholds.
            string[] anis = CgCodes[2].Split('|');
            if (anis.Length > 0)
            {
                // Integer Range excludes its upper bound, so the roll is 1 to 99. Example: with
                // "a#30|b#70" and a roll of 45, the running total of 30 is too low, then 100
                // reaches the roll and b is chosen. If the weights never reach the roll, no code
                // is chosen and Start returns.
                int xRomd = UnityEngine.Random.Range(1, 100);
                int cacheTotal = 0;

                for (int i = 0; i < anis.Length; i++)
                {
                    string[] actions = anis[i].Split('#');
                    int xCode = Global.SafeConvertToInt32(actions[1]);
                    cacheTotal += xCode;
                    if (cacheTotal >= xRomd)
                    {
                        aniCode = actions[0];
                        break;
                    }
                }
            }
            if (string.IsNullOrEmpty(aniCode))
                return;

            //只处理主角
            if (CgCodes[1] == "0")
            {
                //主角，按职业取动作
                LeaderSprite leader = Global.Data.GameScene.Leader;
                // The chosen code holds one '$'-separated segment per occupation, each "state" or
                // "state,magicId". With "3,101$5", occupation 0 gets state 3 and magic 101,
                // occupation 1 gets state 5 with its magic left unchanged, and any occupation past
                // the last segment returns.
                string[] occActions = aniCode.Split('$');
                if (occActions.Length <= Global.Data.roleData.Occupation)
                    return;

                string[] actionInfo = occActions[Global.Data.roleData.Occupation].Split(',');
                if (actionInfo.Length > 1)
                {
                    leader.MagicID = Global.SafeConvertToInt32(actionInfo[1]);
                }
                leader.RoleAction.SetSpriteState((ActionState)Global.SafeConvertToInt32(actionInfo[0]));

                //双手武器与单手武器播放不同的音效
                bool isDoubleHand = leader.WeaponState == WeaponStates.S || leader.WeaponState == WeaponStates.G;

                string occCode = null;
                switch (leader.Occupation)
                {
                    case 0: occCode = "ZS"; break;
                    case 1: occCode = "FS"; break;
                    case 2: occCode = "GS"; break;
                    case 3: occCode = "SD"; break;
                    case 4: occCode = "MJ"; break;
                }

                if (occCode != null)
                {
                    string soundName = "MISC_Select_" + occCode + (isDoubleHand ? "_Doublehand" : "_Singlehand");
                    // Only occupation 1 with a single-hand weapon waits 0.2 s before the sound.
                    // Every other case plays at once, and an occupation outside 0 to 4 plays no
                    // sound.
                    float delay = (leader.Occupation == 1 && !isDoubleHand) ? 0.2f : 0f;
                    UIHelper.DelayInvoke(delay, new EventHandler((s, e) =>
                    {
                        RalroTia.RalroTiaManager.Instance.PlaySound(soundName, 1f, 0f, false);
                    }));
                }
            }
        }
    }

    public override void OnUpdate()
    {
    }

    public override void Release()
    {
        base.Release();
    }
}
