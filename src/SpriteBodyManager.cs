/*
 * Static helpers that drive sprite bodies. DoInjure plays a monster's hit effect, reports the
 * attack to GameInstance.Game.SpriteAttack and starts the skill in the game scene. RemoveObject
 * detaches and destroys scene objects. The two GetActionName overloads and GetMonsterActionName
 * turn a sprite's state into an animation clip name and a WrapMode; the sprite overload reads its
 * state off the sprite and forwards to the parameter overload. GetMovingAction returns -1, 1 or 2
 * from the grid cells and distance between two points, reading Global.CurrentMapData and
 * Global.Data.MoveMode.
 */
using System;
using System.Collections.Generic;
using AldaRix.Drawing;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Utilities;
using AldaRix.GameEngine.Interface;
using AldaRix.GameEngine.Decoration;
using UnityEngine;

public class SpriteBodyManager
{
    /// <summary>
    /// enemy may be null: the monster effect is then skipped and -1 is sent as the target role id.
    /// </summary>
    public static void DoInjure(GSprite attacker, GSprite enemy, Point targetPos, int magicCode, bool atTargetPos = false)
    {

        // The as cast yields null both for a null enemy and for a non-monster enemy, so only
        // monsters whose config has a positive BehitDecoration load a hit effect.
        MonsterSprite monster = enemy as AldaRix.GameEngine.GameCore.MonsterSprite;
        if (monster != null)
        {
            if (monster.monsterVo != null && monster.monsterVo.BehitDecoration > 0)
                monster.LoadEffectObject(monster.monsterVo.BehitDecoration);
        }

        // YAngle is in degrees. The facing is sent as a unit vector scaled by 100000 and truncated
        // to int, e.g. 90 degrees gives about (0, 100000), since cos is a tiny fraction that
        // truncates to 0.
        float angle = attacker.YAngle * Mathf.Deg2Rad;
        GameInstance.Game.SpriteAttack(
            atTargetPos ? targetPos : attacker.Coordinate,
            enemy != null ? enemy.RoleID : -1,
            targetPos,
            magicCode,
            new Point((int)(Mathf.Cos(angle) * 100000),
                      (int)(Mathf.Sin(angle) * 100000)));
        
        // The scene skill is started after the attack is reported, using the same target position
        // converted to a Vector2.
        Vector2 targetPo = new Vector2((float)targetPos.X, (float)targetPos.Y);
        Global.Data.GameScene.DoSkill(magicCode, targetPo, enemy);
    }

    /// <summary>
    /// The sprite's story board is dropped by RoleID first. Parent removal happens only when
    /// clearFromParent is true, and Destroy runs in every case.
    /// </summary>
    public static void RemoveObject(IObject obj,bool clearFromParent=true)
    {
        GSprite sp = obj as GSprite;
        if (sp != null)
            StoryBoard.RemoveStoryBoard(sp.RoleID);
        if (clearFromParent)
        {
            GDecoration gb = obj as GDecoration;
            if (gb != null)
            {
                // A decoration with no Tag or no Parent is held by ObjectsManager. One with both
                // is detached from the sprite in its Tag, but only when that Tag is a GSprite.
                if (gb.Tag == null|| gb.Parent == null)
                {
                    ObjectsManager.Remove(gb);
                }
                else
                {
                    GSprite gsp = gb.Tag as GSprite;
                    if (gsp != null)
                        gsp.Remove(gb);
                }
            }
            else
            {
                ObjectsManager.Remove(obj);
            }
        }

        obj.Destroy();
        obj = null;
    }

    /// <summary>
    /// The attack clip number comes from sprite.GetAttackNum, keyed by the action's int value.
    /// </summary>
    public static string GetActionName(GSprite sprite, GActions action, bool inSafeRegion, out WrapMode wrapMode)
    {
        wrapMode = WrapMode.Loop;
        bool isFlying = sprite.IsFlying;
        bool inWater = sprite.InWater;
        bool onHorse = sprite.OnHorse;
        WeaponStates weaponState = sprite.WeaponState;
        return GetActionName(sprite.SpriteType, sprite.Occupation, action, weaponState, isFlying, inWater, onHorse, inSafeRegion, out wrapMode, sprite.GetAttackNum((int)action));
    }

    /// <summary>
    /// Sex 0 prefixes "M", 1 prefixes "W", and any other value adds no prefix, e.g. (1, "Stand")
    /// gives "WStand".
    /// </summary>
    public static string MakeString(int sex, WeaponStates weaponState, string actionName)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder(string.Empty);
        if (sex == 0)
            sb.Append("M");
        else if (sex == 1)
            sb.Append("W");
        sb.Append(actionName);
        return sb.ToString();
    }

    /// <summary>
    /// Actions not in the switch return "Stand" with Loop. Sprite types outside the inner lists get
    /// the bare clip name, such as "Walk" or "Attack", with no state prefix.
    /// </summary>
    public static string GetActionName(GSpriteTypes spriteType, int occupation, GActions action,
      WeaponStates weaponState, bool isFlying, bool inWater, bool onHorse, bool inSafeRegion, out WrapMode wrapMode, int attackNum = 1)
    {
        wrapMode = WrapMode.Loop;
        string actionName = "Stand";
        // Walking while flying outside a safe region is handled as Run, so it reaches the Fly_
        // naming in the Run branch, because the Walk branch has no flying case.
        if (action == GActions.Walk && isFlying && !inSafeRegion)
        {
            action = GActions.Run;
        }

        // The SD state only has attack clips. Every other action falls back to D clips.
        if (weaponState == WeaponStates.SD && action != GActions.Attack)
        {
            weaponState = WeaponStates.D;
        }

        switch (action)
        {
            case GActions.Stand:
                actionName = "Stand";
                switch (spriteType)
                {
                    case GSpriteTypes.User:
                    case GSpriteTypes.Other:
                    case GSpriteTypes.FakeRole:
                    case GSpriteTypes.Statue:
                        {
                            // A safe region overrides mount, water and weapon, always giving
                            // "KStand".
                            if (inSafeRegion)
                            {
                                actionName = WeaponStates.K.ToString() + actionName;
                            }
                            else if (onHorse)
                            {
                                // Mounted clips only distinguish K from everything else: any non-K
                                // state gives "Ride_WStand".
                                if (weaponState == WeaponStates.K)
                                {
                                    actionName = "Ride_" + "K" + actionName;
                                }
                                else
                                {
                                    actionName = "Ride_" + "W" + actionName;
                                }
                            }
                            else if (inWater || isFlying)
                            {
                                actionName = "Fly_" + weaponState.ToString() + actionName;
                            }
                            else
                            {
                                actionName = weaponState.ToString() + actionName;
                            }
                        }
                        break;
                }
                break;
            case GActions.Walk:
                actionName = "Walk";
                switch (spriteType)
                {
                    case GSpriteTypes.User:
                    case GSpriteTypes.Other:
                    case GSpriteTypes.FakeRole:
                    case GSpriteTypes.Statue:
                        {
                            // Same order as Stand, except water gives "Swim_Walk". Flying outside
                            // a safe region never reaches here, since it was turned into Run
                            // above.
                            if (inSafeRegion)
                            {
                                actionName = WeaponStates.K.ToString() + actionName;
                            }
                            else if (onHorse)
                            {
                                if (weaponState == WeaponStates.K)
                                {
                                    actionName = "Ride_" + "K" + actionName;
                                }
                                else
                                {
                                    actionName = "Ride_" + "W" + actionName;
                                }
                            }
                            else if (inWater)
                            {
                                actionName = "Swim_" + actionName;
                            }
                            else
                            {
                                actionName = weaponState.ToString() + actionName;
                            }
                        }
                        break;
                }
                break;
            case GActions.Run:
                actionName = "Run";
                switch (spriteType)
                {
                    case GSpriteTypes.User:
                    case GSpriteTypes.Other:
                    case GSpriteTypes.FakeRole:
                    case GSpriteTypes.Statue:
                        {
                            // Run has no safe-region case. The precedence is mount, then flying,
                            // then water, then the plain state prefix.
                            if (onHorse)
                            {
                                if (weaponState == WeaponStates.K)
                                {
                                    actionName = "Ride_" + "K" + actionName;
                                }
                                else
                                {
                                    actionName = "Ride_" + "W" + actionName;
                                }
                            }
                            else if (isFlying)
                            {
                                actionName = "Fly_" + weaponState.ToString() + actionName;
                            }
                            else if (inWater)
                            {
                                actionName = "Swim_" + actionName;
                            }
                            else
                            {
                                actionName = weaponState.ToString() + actionName;
                            }
                        }
                        break;
                }
                break;
            case GActions.Attack:
                wrapMode = WrapMode.Once;
                actionName = "Attack";
                switch (spriteType)
                {
                    case GSpriteTypes.User:
                    case GSpriteTypes.Other:
                    case GSpriteTypes.FakeRole:
                    case GSpriteTypes.Statue:
                        {
                            if (onHorse)
                            {
                                actionName = "Ride_" + "Attack";
                            }
                            else
                            {
                                // attackNum is padded to two digits: 3 gives "Attack03", and with
                                // state SD, kept because this is an attack, "SDAttack03". Values
                                // of 100 or more print in full.
                                actionName = string.Format("Attack{0:00}", attackNum);
                                actionName = weaponState.ToString() + actionName;
                            }
                        }
                        break;
                }
                break;
            case GActions.Injured:
                wrapMode = WrapMode.Once;
                // Only User and Other switch to "Ride_Hit" when mounted. FakeRole and Statue
                // always play "Hit".
                actionName = "Hit";
                switch (spriteType)
                {
                    case GSpriteTypes.User:
                    case GSpriteTypes.Other:
                        {
                            if (onHorse)
                            {
                                actionName = "Ride_" + "Hit";
                            }
                        }
                        break;
                }
                break;
            // Death and the actions below ignore sprite type, mount and weapon state.
            case GActions.Death:
                wrapMode = WrapMode.Once;
                actionName = "Die";
                break;
            case GActions.Sit:
                actionName = "Sit_Relax";
                break;
            case GActions.Italic:
                actionName = "Lean_Relax";
                break;
            case GActions.Collect:
                actionName = "Collect";
                break;
            case GActions.Plant:
                actionName = "PYHH";
                break;
            case GActions.IdleStand:
                wrapMode = WrapMode.Once;
                actionName = "Relax";
                break;
            // PreAttack reuses the Stand clip but plays it once instead of looping.
            case GActions.PreAttack:
                wrapMode = WrapMode.Once;
                actionName = "Stand";
                break;
            //情绪动作
            case GActions.Wenhao:
                wrapMode = WrapMode.Once;
                actionName = "wenhao";
                break;
            case GActions.Genwolai:
                wrapMode = WrapMode.Once;
                actionName = "guolai";
                break;
            case GActions.Guzhang:
                wrapMode = WrapMode.Once;
                actionName = "guzhang";
                break;
            case GActions.Huanhu:
                wrapMode = WrapMode.Once;
                actionName = "huanhu";
                break;
            case GActions.Jushang:
                wrapMode = WrapMode.Once;
                actionName = "jushang";
                break;
            case GActions.Xingli:
                wrapMode = WrapMode.Once;
                actionName = "xingli";
                break;
            case GActions.Chongfeng:
                wrapMode = WrapMode.Once;
                actionName = "chongfeng";
                break;
            case GActions.Mobai:
                wrapMode = WrapMode.Once;
                actionName = "mobai";
                break;
            case GActions.Tiaoxin:
                wrapMode = WrapMode.Once;
                actionName = "tiaoxin";
                break;
            case GActions.Zuoxia:
                wrapMode = WrapMode.Once;
                actionName = "zuoxia";
                break;
            case GActions.Shuijiao:
                wrapMode = WrapMode.Once;
                actionName = "shuijiao";
                break;
            case GActions.ZS_Orz:
                wrapMode = WrapMode.Loop;
                actionName = "ZS_Orz";
                break;
            case GActions.FS_Orz:
                wrapMode = WrapMode.Loop;
                actionName = "FS_Orz";
                break;
            case GActions.GS_Orz:
                wrapMode = WrapMode.Loop;
                actionName = "GS_Orz";
                break;
            case GActions.MJ_Orz:
                wrapMode = WrapMode.Loop;
                actionName = "MJ_Orz";
                break;
        }
        return actionName;
    }


    /// <summary>
    /// Both points are reduced to grid cells by integer division by the map grid size, and -1 means
    /// both fall in the same cell.
    /// </summary>
    public static int GetMovingAction(Point standPos, Point toPos)
    {
        GMapData mapData = Global.CurrentMapData;
        int startX = standPos.X / mapData.GridSizeX;
        int startY = standPos.Y / mapData.GridSizeY;
        int toX = toPos.X / mapData.GridSizeX;
        int toY = toPos.Y / mapData.GridSizeY;
        if (startX == toX && startY == toY)
            return -1;

        // In move mode 0, every move that changes cell returns 1, whatever its length.
        if (Global.Data.MoveMode == 0)
        {
            return 1;
        }
        else
        {
            // The thresholds depend on direction: up to 80 for left or right, 160 for up or down,
            // and 70 for any other direction give 1, and longer moves give 2. For example, a
            // 100-unit move gives 2 horizontally but 1 vertically.
            int direction = MovingUtils.GetDirectionByAspect(toPos.X, toPos.Y, standPos.X, standPos.Y);
            if (direction == (int)MapDirections.Left || direction == (int)MapDirections.Right)
            {
                if (MovingUtils.GetTwoPointDistance(standPos, toPos) <= 80)
                {
                    return 1;
                }
            }
            else if (direction == (int)MapDirections.Down || direction == (int)MapDirections.Up)
            {
                if (MovingUtils.GetTwoPointDistance(standPos, toPos) <= 160)
                {
                    return 1;
                }
            }
            else if (MovingUtils.GetTwoPointDistance(standPos, toPos) <= 70)
            {
                return 1;
            }
        }

        return 2;
    }

    /// <summary>
    /// The wrap mode is always Once. A configured skill action replaces the randomly or fixed
    /// chosen attack clip.
    /// </summary>
    public static string GetMonsterActionName(int currentMagic, out WrapMode wrapMode, bool isFix = true)
    {
        wrapMode = WrapMode.Once;
        string actionName = "";

        if (isFix)
            actionName = "Attack01";
        else//怪物攻击动作不确定
        {
            // The int overload of Random.Range returns 0 to 9, so values 6 to 9 (4 in 10) pick
            // "Attack01" and 0 to 5 (6 in 10) pick "Attack02".
            float random = UnityEngine.Random.Range(0, 10);
            if (random > 5)
                actionName = "Attack01";
            else
                actionName = "Attack02";
        }

        //技能动作
        MagicInfoVO vo = ConfigVO<MagicInfoVO>.Instance.GetData(currentMagic);
        // A missing config entry or an empty SkillAction keeps the attack clip chosen above.
        if (vo != null)
        {
            string skillAction = vo.SkillAction;
            if (!string.IsNullOrEmpty(skillAction))
            {
                actionName = skillAction;
            }
        }

        return actionName;
    }
}
