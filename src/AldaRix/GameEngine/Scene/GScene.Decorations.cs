/*
 * Places and removes visual effects for the scene: map-wide effects from server data, timed buff
 * effects attached to sprites, named markers kept once per sprite or per scene, and scripted
 * bridge effects. It also loads fake role sprites and drives auto-follow of a teammate. Map
 * effects loaded through FxResLoader are tracked by AutoID in mSceneActiveDecorations so that
 * DelMapDeco can later hide them. Sprite effects are found again by their Name, which is how
 * duplicates are skipped or replaced. Auto-follow state lives partly in Global.Data.AutoFightData
 * and partly in the m-prefixed follow fields: StartAutoFollowFight sets both,
 * ProcessAutoFollowFight reads them each tick, and StopAutoFollowFight resets them.
 */
#region 包含空间/Using Directives
#region .NET Directives
using System;
using System.Collections.Generic;
using UnityEngine;
#endregion

#region Application Specific
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Decoration;
using AldaRix.Drawing;
using Server.Data;
using Server.Tools;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameFramework.Logic;
using static AldaRix.GameFramework.Logic.Super;
#endregion
#endregion

namespace AldaRix.GameEngine.Scene
{
    public partial class GScene
    {
        #region 画像

        /// <summary>
        /// Loads one map effect for the current map and records its GameObject under
        /// decoData.AutoID. Data for another map is dropped, and so is data whose lifetime has
        /// passed: with StartTicks 1000 and MaxLiveTicks 5000 the end is 6000, so at local time
        /// 6000 or later nothing loads. A MaxLiveTicks of 0 or less skips the expiry test.
        /// </summary>
        private bool AddNewMapDeco(DecorationData decoData)
        {
            if (Global.Data.roleData.MapCode != decoData.MapCode)
                return false;
            long endTicks = decoData.StartTicks + decoData.MaxLiveTicks; //开始时间加上消失之前存在的时间长度
            //计算得出结束时间，和客户端当前时间对比
            if (decoData.MaxLiveTicks > 0 && Global.GetCorrectLocalTime() >= endTicks)
                return false;
            //以免添加重复装饰
            if (mSceneActiveDecorations.ContainsKey(decoData.AutoID))
            {
                return false;
            }
            // The duplicate test above only sees loads that have already finished, because the
            // dictionary entry is written in the loader callback. A second request for the same
            // AutoID made while the first is still loading passes that test.
            DecorationVO decoConfig = ConfigVO<DecorationVO>.Instance.GetData(decoData.DecoID);
            if (decoConfig == null)
                return false;
            string resName = decoConfig.ResName;
            if (string.Empty == resName)
                return false;
            //得到坐标位置
            Point decoPos = new Point(decoData.PosX, decoData.PosY);
            // The loader data carries the AutoID so the callback can key the dictionary from
            // d.objID; isLimited comes from the config's Limit.
            FxResLoaderData loadData = new FxResLoaderData();
            loadData.assetName = resName;
            loadData.objID = decoData.AutoID;
            loadData.soundName = decoConfig.Sound;
            loadData.isLimited = decoConfig.Limit;
            //资源加载成功之后，加载地图特效
            new FxResLoader(loadData, delegate (FxResLoaderData d, GameObject go)
            {
                // A null go means the asset produced no object, so nothing is placed or recorded.
                if (null != go)
                {
                    //因为要贴在地上，所以强制重新转换一下U3D坐标下的Y坐标
                    Vector3 decoGroundPos = U3DUtils.GetGroundPosition(decoPos.X / 100f, decoPos.Y / 100f);
                    // Server positions are divided by 100 to get Unity units, e.g. PosX 7700 and
                    // PosY 6300 give x 77 and z 63. The height y comes from the ground under that
                    // point, so the effect sits on the terrain.
                    go.transform.localPosition = new Vector3(decoPos.X / 100f, decoGroundPos.y, decoPos.Y / 100f);
                    // Checked again here because another load for the same AutoID may have
                    // completed in the meantime; in that case the entry is pointed at this newer
                    // object.
                    if (!mSceneActiveDecorations.ContainsKey(d.objID))
                    {
                        mSceneActiveDecorations.Add(d.objID, go);
                    }
                    else
                    {
                        //直接修改vale
                        mSceneActiveDecorations[d.objID] = go;
                    }
                }
            });

            return false;
        }

        /// <summary>
        /// Plays one configured effect at each point in DecoPointList and on each living sprite in
        /// DecoRoleList, each after a delay of maxTime/1000 seconds (maxTime 2500 gives 2.5).
        /// Unlike AddNewMapDeco, it records nothing in mSceneActiveDecorations, so DelMapDeco does
        /// not reach these effects.
        /// </summary>
        private bool AddNewDecorationToMap(DecorationExData decoData)
        {
            if (Global.Data.roleData.MapCode != decoData.MapCode)
                return false;
            DecorationVO cachingDecoConfig = ConfigVO<DecorationVO>.Instance.GetData(decoData.DecoID);
            if (cachingDecoConfig == null)
                return false;
            string resName = cachingDecoConfig.ResName;
            if (string.IsNullOrEmpty(resName))
                return false;

            // 根据点位坐标提示
            // 多个点位
            if (decoData.DecoPointList != null && decoData.DecoPointList.Count > 0)
            {
                for (int i = 0; i < decoData.DecoPointList.Count; i++)
                {
                    // Each entry is read as "x,y", e.g. "7700,6300" gives Point(7700, 6300); only
                    // the first two fields are used.
                    string[] temp = decoData.DecoPointList[i].Split(',');
                    Point pos = new Point(Global.SafeConvertToInt32(temp[0]), Global.SafeConvertToInt32(temp[1]));
                    //得到坐标位置
                    //由于资源加载是需要异步加载的过程，故此要延时使用UIHelper.DelayInvokeOnlyOnce，避免特效显示过快
                    UIHelper.DelayInvokeOnlyOnce(decoData.maxTime / 1000f, (s, e) =>
                    {
                        PlayDecration(pos, resName, decoData.AutoID, cachingDecoConfig.Sound);
                    });
                }
            }

            // 根据角色提示
            // 多个角色
            if (decoData.DecoRoleList != null && decoData.DecoRoleList.Count > 0)
            {
                for (int i = 0; i < decoData.DecoRoleList.Count; i++)
                {
                    // Roles that are not found in ObjectsManager, or whose VLife is at or below
                    // zero, are skipped.
                    GSprite followSpr = ObjectsManager.FindSprite(decoData.DecoRoleList[i]);
                    if (followSpr != null)
                    {
                        if (followSpr.VLife <= 0)
                            continue;
                        // The position is read when the delay is scheduled, so the effect plays
                        // where the role stood at that moment.
                        Point pos = followSpr.Coordinate;
                        //得到坐标位置
                        //由于资源加载是需要异步加载的过程，故此要延时使用UIHelper.DelayInvokeOnlyOnce，避免特效显示过快
                        UIHelper.DelayInvokeOnlyOnce(decoData.maxTime / 1000f, (s, e) =>
                        {
                            PlayDecration(pos, resName, decoData.AutoID, cachingDecoConfig.Sound);
                        });
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Loads the asset and grounds it at pos with the same divide-by-100 and terrain height as
        /// AddNewMapDeco, but keeps no reference to the created object.
        /// </summary>
        private void PlayDecration(Point pos, string mResName, int mAutoId, string sound)
        {
            FxResLoaderData loadData = new FxResLoaderData();
            loadData.assetName = mResName;
            loadData.objID = mAutoId;
            loadData.soundName = sound;
            new FxResLoader(loadData, delegate (FxResLoaderData d, GameObject go)
            {
                if (null != go)
                {
                    //因为要贴在地上，所以强制重新转换一下U3D坐标下的Y坐标
                    Vector3 decoGroundPos = U3DUtils.GetGroundPosition(pos.X / 100f, pos.Y / 100f);
                    go.transform.localPosition = new Vector3(pos.X / 100f, decoGroundPos.y, pos.Y / 100f);
                }
            });
        }

        /// <summary>
        /// Hides and forgets a map effect recorded by AddNewMapDeco, and returns true only if the
        /// AutoID was present. The object is deactivated, not destroyed.
        /// </summary>
        private bool DelMapDeco(int decoAutoID)
        {
            GameObject deco;
            if (mSceneActiveDecorations.TryGetValue(decoAutoID, out deco))
            {
                deco.SetActive(false);
                mSceneActiveDecorations.Remove(decoAutoID);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Does nothing while the player's NewLifeV is 0 or less. posType 0 and 1 lead to the same
        /// SpritePlayDeco call; any other value plays nothing.
        /// </summary>
        public void ExternalPlayDeco(int decoID, int shakeMap, int posType = 0)
        {
            if (Global.Data.roleData.NewLifeV <= 0)
                return;
            //Server消息传输，特效统一播放
            if (posType == 0)
                GameInstance.Game.SpritePlayDeco(decoID, 2, 1, 0, 0, shakeMap);
            else if (posType == 1) //点击角色身上绑定的特效
                GameInstance.Game.SpritePlayDeco(decoID, 2, 1, 0, 0, shakeMap);
        }

        private void AddHuangHouDec(GSprite sprite, RoleData roleData)
        {
            if (null == sprite || null == roleData)
                return;
        }

        /// <summary>
        /// 移除皇后
        /// </summary>
        private void RemoveHuangHouDec(GSprite sprite)
        {
            if (null == sprite)
                return;
        }

        /// <summary>
        /// Attaches decoration 539 as a child of the sprite under the name HuangChengDeco. The name
        /// lookup comes first, so repeated calls add it only once.
        /// </summary>
        public void AddHuangChengDeco(GSprite sprite)
        {
            //特效添加前进行判断，避免重复添加到图
            GDecoration userDeco = sprite.FindName("HuangChengDeco") as GDecoration;
            if (userDeco != null)
                return;
            //得到坐标位置
            Point decoPosition = new Point(0, 0);
            userDeco = Global.GetDecoration(539, decoPosition);
            if (null != userDeco)
            {
                userDeco.Name = "HuangChengDeco";
                sprite.Add(userDeco);
            }
        }

        /// <summary>
        /// Finds the marker by name on the sprite and passes it to SpriteBodyManager.RemoveObject;
        /// if there is no marker, nothing is done.
        /// </summary>
        public void RemoveHuangChengDeco(GSprite sprite)
        {
            GDecoration userDeco = sprite.FindName("HuangChengDeco") as GDecoration;
            if (null == userDeco)
                return;
            SpriteBodyManager.RemoveObject(userDeco);
        }

        /// <summary>
        /// Keeps the marker only when the role's Faction is positive and equals the BHID owning
        /// territory 2. A missing owner record, a BHID of 0 or less, or another faction removes it:
        /// Faction 12 with owner 12 adds it, while owner 15 removes it.
        /// </summary>
        public void UpdateHuangChengDeco(GSprite sprite, RoleData roleData)
        {
            if (null == sprite)
                return;
            //玩家没帮派
            if (roleData.Faction <= 0)
            {
                RemoveHuangChengDeco(sprite);
                return;
            }
            //城主帮派为空
            BangHuiLingDiItemData cityOwnerData = Global.GetBHIDByLingDiID(2);
            if (null == cityOwnerData || cityOwnerData.BHID <= 0 || cityOwnerData.BHID != roleData.Faction)
            {
                RemoveHuangChengDeco(sprite);
                return;
            }
            AddHuangChengDeco(sprite);
        }

        /// <summary>
        /// For a dead monster (VLife 0 or less) that passes IsBloodCastleLingGuan, adds decoration
        /// 78 at its coordinate; CaiJi monsters and non-monsters get nothing. The effect goes to
        /// ObjectsManager rather than onto the sprite, so it stays at that spot.
        /// </summary>
        public void AddSpriteDeadDeco(GSprite sprite)
        {
            if (sprite.VLife > 0)
                return;
            if (sprite.SpriteType == GSpriteTypes.Monster)
            {
                if (sprite.MonsterType == MonsterTypes.CaiJi)
                    return;
                if (Global.IsBloodCastleLingGuan(sprite.ExtensionID))
                {
                    int decoID = 78;
                    GDecoration deco = Global.GetDecoration(decoID, sprite.Coordinate);
                    if (null != deco)
                    {
                        ObjectsManager.Add(deco);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps at most one guide effect in the scene, found by the name JDGQ_yindao. If one
        /// already exists the call does nothing, even for a different sprite. A SpriteLeadDeco
        /// component is added to the new effect's GameObject.
        /// </summary>
        public void AddSpriteLeadDeco(GSprite sprite)
        {
            GDecoration userDeco = ObjectsManager.FindObject("JDGQ_yindao") as GDecoration;
            if (userDeco == null)
            {
                int decoID = 80;
                userDeco = Global.GetDecoration(decoID, sprite.Coordinate);
                if (null != userDeco)
                {
                    userDeco.Name = "JDGQ_yindao";
                    ObjectsManager.Add(userDeco);
                    userDeco.The3DGameObject.AddComponent<SpriteLeadDeco>();
                }
            }
        }

        /// <summary>
        /// Removes the scene's JDGQ_yindao effect if one is found.
        /// </summary>
        public void RemoveSpriteLeadDeco()
        {
            GDecoration userDeco = ObjectsManager.FindObject("JDGQ_yindao") as GDecoration;
            if (null == userDeco)
                return;
            SpriteBodyManager.RemoveObject(userDeco);
        }

        /// <summary>
        /// Only sprites with Occupation 1 and a positive FSHuDunStart get timed decoration 31,
        /// which lasts FSHuDunSeconds from that start.
        /// </summary>
        private void AddFSHuDunDec(GSprite sprite, RoleData roleData)
        {
            if (null == sprite || null == roleData)
                return;
            if (sprite.Occupation != 1)
                return;

            if (roleData.FSHuDunStart <= 0)
                return;

            AddPoolingDelayDeco(sprite, 31, roleData.FSHuDunStart, roleData.FSHuDunSeconds);
        }

        /// <summary>
        /// Applies only to the NPC whose ExtensionID equals the SheLiZhiYuanNPCID system parameter.
        /// Any existing marker is removed first, and decoration 40001 is attached again only while
        /// HuangDiRoleID is 0 or less. Calling this after that value turns positive therefore
        /// clears the marker.
        /// </summary>
        private void HandleSheLiZhiYuanNPCDeco(GSprite sprite)
        {
            if (null == sprite)
                return;
            int npcID = (int)ConfigSystemParam.GetSystemParamIntByName("SheLiZhiYuanNPCID");
            if (sprite.ExtensionID != npcID)
            {
                return;
            }

            GDecoration userDeco = sprite.FindName("SheLiZhiYuanDeco") as GDecoration;
            if (null != userDeco)
            {
                SpriteBodyManager.RemoveObject(userDeco);
                userDeco = null;
            }

            //城主已经产生了
            if (Global.Data.roleData.HuangDiRoleID > 0)
                return;

            userDeco = Global.GetDecoration(40001, new Point(0, 0));
            if (null != userDeco)
            {
                userDeco.Name = "SheLiZhiYuanDeco";
                sprite.Add(userDeco);
                // A marker added to a hidden sprite is hidden too, so it does not show without its
                // owner.
                if (!sprite.Visible)
                {
                    userDeco.HideObject();
                }
            }
        }

        /// <summary>
        /// 添加调桥装饰
        /// </summary>
        public GameObject AddDiaoQiaoEffect(DecorationDestroyNotifyHandler decorationDestroyNotify)
        {
            // Decoration 101 is created at map point (77, 63), and then its localPosition is set
            // directly to a fixed Unity position.
            Point decoPosition = new Point(77, 63);
            GDecoration userDeco = Global.GetDecoration(101, decoPosition);
            if (null != userDeco)
            {
                userDeco.Name = "JuQing_DiaoQiaoFangXia";
                ObjectsManager.Add(userDeco);
                // The caller's handler is stored on the decoration as its DecorationDestroyNotify.
                userDeco.DecorationDestroyNotify = decorationDestroyNotify;
                userDeco.The3DGameObject.transform.localPosition = new Vector3(76.94f, 50.5f, 62.97f);

                // The bridge animation and the blocker object are looked up by path and name on
                // each call. If either is missing, that step is skipped, but the effect and CG
                // event still go ahead. When the decoration cannot be created, none of this runs
                // and null is returned.
                GameObject diaoqiaoAni = U3DUtils.FindGameObjectByName(null, "scene/diaoqiao/17_diaoqiao_ani");
                if (null != diaoqiaoAni)
                {
                    Animation diaoqiaoAnis = diaoqiaoAni.GetComponent<Animation>();
                    diaoqiaoAnis.CrossFade("17_diaoqiao_ani");
                }
                GameObject juqingDiaoQiaoZu = U3DUtils.FindGameObjectByName(null, "19_xscb_diaoqiao_zudang1");
                if (null != juqingDiaoQiaoZu)
                {
                    juqingDiaoQiaoZu.SetActive(false);
                }

                //调桥-调用CG动画
                CgCtrl.TriggleCgEvent(64);
                return userDeco.The3DGameObject;
            }
            return null;
        }
        /// <summary>
        /// Follows the same pattern as AddDiaoQiaoEffect with decoration 85 at the same fixed
        /// position, but without the animation, blocker or CG event.
        /// </summary>
        public GameObject AddDiaoQiaoBaoZhaEffect(DecorationDestroyNotifyHandler decorationDestroyNotify)
        {
            Point decoPosition = new Point(77, 63);
            GDecoration userDeco = Global.GetDecoration(85, decoPosition);
            if (null != userDeco)
            {
                userDeco.Name = "JuQing_DiaoQiaoBaoZha";
                ObjectsManager.Add(userDeco);
                userDeco.DecorationDestroyNotify = decorationDestroyNotify;
                userDeco.The3DGameObject.transform.localPosition = new Vector3(76.94f, 50.5f, 62.97f);
                return userDeco.The3DGameObject;
            }
            return null;
        }

        /// <summary>
        /// Places decoration 84 at a fixed Unity position and returns its GameObject, or null if it
        /// cannot be created.
        /// </summary>
        public GameObject AddShiGuanEffect(DecorationDestroyNotifyHandler decorationDestroyNotify)
        {
            Point decoPosition = new Point(0, 0);
            GDecoration userDeco = Global.GetDecoration(84, decoPosition);
            if (null != userDeco)
            {
                userDeco.Name = "JuQing_DiaoQiaoBaoZha";
                ObjectsManager.Add(userDeco);
                userDeco.DecorationDestroyNotify = decorationDestroyNotify;
                userDeco.The3DGameObject.transform.localPosition = new Vector3(97.61f, 50.5f, 62.86f);
                return userDeco.The3DGameObject;
            }
            return null;
        }

        /// <summary>
        /// Adds timed effects for the role's buffs. The BuffMagic parameter is loaded once into
        /// BuffManager.BuffMagicDict, keyed by the base occupation, and each value is read as pairs
        /// of decoration ID followed by buffer ID.
        /// </summary>
        private void AddMingZhongDec(GSprite sprite, RoleData roleData)
        {
            if (null == sprite || null == roleData || null == roleData.BufferDataList || roleData.BufferDataList.Count == 0)
                return;

            if (null == BuffManager.BuffMagicDict)
                BuffManager.BuffMagicDict = ConfigSystemParam.GetSystemParamIntDictByName("BuffMagic", '|', ',');
            int occupation = (int)Global.CalcOriginalOccupationID((int)sprite.Occupation);
            int[] effects = null;
            if (BuffManager.BuffMagicDict.TryGetValue(occupation, out effects))
            {
                //一次可附加多种状态特效
                for (int i = 0; i < roleData.BufferDataList.Count; i++)
                {
                    // Example: with effects {31, 5, 40, 7} and buff 7, j=0 compares effects[1]=5
                    // with no match, so the buff's skill ID from GetBuffSkillId is used if it is
                    // not -1. Then j=2 compares effects[3]=7, a match, so decoration 40 is used.
                    // The Length - 1 bound keeps j + 1 in range for odd lengths. Because
                    // AddPoolingDelayDeco replaces by name, repeats of one ID replace each other
                    // rather than stack.
                    for (int j = 0; j < effects.Length - 1; j += 2)
                    {
                        if (effects[j + 1] == roleData.BufferDataList[i].BufferID)
                        {
                            int decorationID = effects[j];
                            AddPoolingDelayDeco(sprite, decorationID, roleData.BufferDataList[i].StartTime, roleData.BufferDataList[i].BufferSecs);
                        }
                        else
                        {
                            int skillId = BuffManager.GetBuffSkillId((BufferItemTypes)roleData.BufferDataList[i].BufferID);
                            if (skillId != -1)
                                AddPoolingDelayDeco(sprite, skillId, roleData.BufferDataList[i].StartTime, roleData.BufferDataList[i].BufferSecs);
                        }
                    }
                }
            }
            // Buff 101 inside a HuanYingSiYuan scene also gets AddShengbeiSlowDown, passed
            // BufferSecs plus 10000. This loop runs even when the occupation has no BuffMagic
            // entry.
            for (int i = 0; i < roleData.BufferDataList.Count; i++)
            {
                if (roleData.BufferDataList[i].BufferID == 101 && Global.GetMapSceneUIClass(-1) == SceneUIClasses.HuanYingSiYuan)
                {
                    AddShengbeiSlowDown(sprite, roleData.BufferDataList[i].StartTime, (roleData.BufferDataList[i].BufferSecs + 10 * 1000), roleData.BufferDataList[i].BufferID);
                }
            }
        }
        /// <summary>
        /// Shows a timed effect (a buff's) on a sprite, named DelayDecoration_{id}, for what is
        /// left of its time (seconds from startTicks); a new one replaces the last of that id.
        /// </summary>
        private void AddPoolingDelayDeco(GSprite sprite, int decorationID, long startTicks, int seconds)
        {
            // Remaining time in milliseconds; the 1000L keeps the multiply in long. For example,
            // start 10000, seconds 5 and local time 12000 give 3000, so the effect runs for 3
            // seconds. Expired effects, null sprites and negative IDs are ignored.
            long left = startTicks + seconds * 1000L - Global.GetCorrectLocalTime();
            if (null == sprite || decorationID < 0 || left <= 0)
                return;
            string name = string.Format("DelayDecoration_{0}", decorationID);
            GDecoration old = sprite.FindName(name) as GDecoration;
            // An earlier effect with the same ID is removed first, so a refreshed buff restarts
            // with the new remaining time.
            if (old != null)
                SpriteBodyManager.RemoveObject(old, true);
            GDecoration deco = Global.GetDecoration(decorationID, new Point(0, 0));
            if (null == deco)
                return;
            deco.Name = name;
            sprite.Add(deco);
            FxPlayController timer = deco.The3DGameObject.AddComponent<FxPlayController>();
            // When the duration set below runs out, the controller's onEnd removes this decoration
            // through SpriteBodyManager.
            timer.onEnd = (s, go) => SpriteBodyManager.RemoveObject(deco, true);
            timer.SetDuration(left / 1000f);
        }

        #region 巫医特效
        /// <summary>
        /// Reads the decoration ID from common decoration entry 2. If that entry is missing, the ID
        /// stays -1 and AddPoolingDelayDeco shows nothing.
        /// </summary>
        private void AddHunMiDec(GSprite sprite, long startTicks, int seconds)
        {
            if (null == sprite || seconds == 0) //seconds==0表示巫医已被杀死(清除buffer状态)
                return;

            int decorationID = -1;
            CommonDecorationVO decoration = ConfigVO<CommonDecorationVO>.Instance.GetData(2);
            if (null != decoration)
            {
                decorationID = decoration.DecorationID;
            }
            AddPoolingDelayDeco(sprite, decorationID, startTicks, seconds);
        }
        #endregion

        #region 减速
        /// <summary>
        /// This helper and the ones after it each map one status to a fixed decoration ID (1901,
        /// 1900, 120, 305, 204) and pass the buff timing on to AddPoolingDelayDeco.
        /// </summary>
        private void AddSlowDec(GSprite sprite, long startTicks, int seconds)
        {
            if (null == sprite)
                return;
            AddPoolingDelayDeco(sprite, 1901, startTicks, seconds);
        }
        private void AddDingShenDec(GSprite sprite, long startTicks, int seconds)
        {
            if (null == sprite)
                return;
            AddPoolingDelayDeco(sprite, 1900, startTicks, seconds);
        }

        private void AddAttackDownDec(GSprite sprite, long startTicks, int seconds)
        {
            if (null == sprite)
                return;

            AddPoolingDelayDeco(sprite, 120, startTicks, seconds);
        }

        private void AddDefenseDownDec(GSprite sprite, long startTicks, int seconds)
        {
            if (null == sprite)
                return;

            AddPoolingDelayDeco(sprite, 305, startTicks, seconds);
        }

        private void AddHitDownDec(GSprite sprite, long startTicks, int seconds)
        {
            if (null == sprite)
                return;

            AddPoolingDelayDeco(sprite, 204, startTicks, seconds);
        }
        private void AddShengbeiSlowDown(GSprite sprite, long startTicks, int seconds, int BufferID)
        {
            if (null == sprite)
                return;
            // The decoration ID comes from BuffManager.GetBufferDecID for the given buffer, and it
            // is passed to AddPoolingDeco rather than AddPoolingDelayDeco.
            int decorationID = BuffManager.GetBufferDecID(BufferID);
            AddPoolingDeco(sprite, decorationID, startTicks, seconds);
        }
        #endregion

        #region 假人操作
        /// <summary>
        /// 加载指定假人
        /// </summary>
        /// <param name="fakeRoleData"></param>
        /// <returns>假人GSprite</returns>
        public GSprite LoadFakeRole(FakeRoleData fakeRoleData, bool addToCanvas)
        {
            // Only RoleName is taken from the converted RoleData. Position and direction are read
            // from MyRoleDataMini and truncated to int.
            RoleData roleData = Global.ClientDataToRoleDataMini(fakeRoleData.MyRoleDataMini);
            double posX = fakeRoleData.MyRoleDataMini.PosX;
            double posY = fakeRoleData.MyRoleDataMini.PosY;
            double roleDirection = fakeRoleData.MyRoleDataMini.RoleDirection;
            // The sprite is named after the fake role, e.g. Role_42 for FakeRoleID 42.
            string spriteName = StringUtil.substitute("Role_{0}", fakeRoleData.FakeRoleID);
            GSprite spriteFakeRole;
            spriteFakeRole = new FakeRoleSprite(fakeRoleData);
            // Coordinate changes keep the fake role's map grid cell and IsInSafeRegion flag
            // current through UpdateFakeRoleEvent.
            spriteFakeRole.CoordinateChanged += UpdateFakeRoleEvent;
            spriteFakeRole.FakeRoleType = (FakeRoleTypes)fakeRoleData.FakeRoleType;
            spriteFakeRole.Name = spriteName;
            spriteFakeRole.VSName = roleData.RoleName;
            spriteFakeRole.ExtensionID = fakeRoleData.ToExtensionID;
            spriteFakeRole.Coordinate = new Point((int)posX, (int)posY);
            spriteFakeRole.Direction = (int)roleDirection;

            // The sprite is started before it is added to ObjectsManager, and the new sprite is
            // returned to the caller.
            spriteFakeRole.Start();
            ObjectsManager.Add(spriteFakeRole);
            return spriteFakeRole;
        }

        /// <summary>
        /// Applies buff effects, the death pose and other status markers from the RoleData stored
        /// in OtherRoles under the sprite's RoleID. If there is no entry, nothing happens.
        /// </summary>
        public void InitFakeRoleDec(GSprite spriteFakeRole)
        {
            RoleData roleData = null;
            if (Global.Data.OtherRoles.TryGetValue(spriteFakeRole.RoleID, out roleData))
            {
                AddMingZhongDec(spriteFakeRole, roleData);
                if (roleData.NewLifeV <= 0)
                {
                    spriteFakeRole.Action = GActions.Death;
                }
                AddHuangHouDec(spriteFakeRole, roleData);
                AddFSHuDunDec(spriteFakeRole, roleData);
                AddMaBiStatus(spriteFakeRole, roleData);
            }
        }

        /// <summary>
        /// 更新假人坐标
        /// </summary>
        private void UpdateFakeRoleEvent(GSprite sprite)
        {
            // Does nothing while EnableChangMap is false. Grid bookkeeping runs only when the
            // centimeter coordinate lands in a new cell, so moves inside one cell skip it.
            if (!EnableChangMap)
                return;
            Point newPoint = CurrentMapData.CentiMeter2Grid(sprite.Coordinate);
            if (newPoint.X != sprite.OldGridX || newPoint.Y != sprite.OldGridY)
            {
                // The grid move must happen before OldGridX and OldGridY are overwritten, since
                // they name the source cell for MoveObjectEx.
                Global.CurrentMapData._MapGrid.MoveObjectEx(sprite.OldGridX, sprite.OldGridY, newPoint.X, newPoint.Y, sprite);
                sprite.OldGridX = newPoint.X;
                sprite.OldGridY = newPoint.Y;
                bool state = InSafeRegion(sprite);
                if (state != sprite.IsInSafeRegion)
                {
                    sprite.IsInSafeRegion = state;
                }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// 标识是否处于跟随状态
        /// </summary>
        public bool IsFollowingTarget
        {
            // Cleared by StopAutoFollowFight; ProcessAutoFollowFight uses it to choose the
            // path-following branch over the around-target branches.
            get { return mIsFollowingTarget; }
        }
        /// <summary>
        /// 开启自动跟随
        /// </summary>
        /// <param name="followRoleID"></param>
        public void StartAutoFollowFight(int followRoleID)
        {
            // Copies the teammate's team data; an unknown followRoleID leaves all state unchanged.
            mFollowTeamateData = TeamUIManager.GetCopyMemberTeamData(followRoleID);
            if (null == mFollowTeamateData)
                return;
            // Current auto pathing and auto fighting are cancelled before the follow flags are
            // set.
            CancelAutoFindRoad(true);
            CancelAutoFight(0, true);

            Global.Data.AutoFightData.FollowRoleID = followRoleID;

            // Positions are divided by 100 with integer division to give grid cells, e.g. PosX
            // 7750 gives 77.
            mLastTargetGrid.X = mFollowTeamateData.PosX / 100;
            mLastTargetGrid.Y = mFollowTeamateData.PosY / 100;
            mLastTargetMapCode = mFollowTeamateData.MapCode;

            // A check time of 0 makes the first position check in UpdateFollowTargetState or
            // UpdateWalkAroundTarget run on the next tick.
            mNextCheckTargetPosTime = 0.0f;
            Global.Data.AutoFightData.FollowFighting = true;
            Global.Data.AutoFightData.Fighting = true;
            AddFollowFightDeco();

            StartFollowTarget();
        }
        /// <summary>
        /// 停止自动跟随
        /// </summary>
        public void StopAutoFollowFight()
        {
            // Returns at once when not following, so a second call changes nothing.
            if (!Global.Data.AutoFightData.FollowFighting)
                return;

            Global.Data.AutoFightData.FollowFighting = false;
            StopFollowTarget();

            Global.Data.AutoFightData.FollowAutoFight = false;
            Global.Data.AutoFightData.Fighting = false;
            mIsFollowingTarget = false;

            mFollowTeamateData = null;
            mLastTargetGrid.X = 0;
            mLastTargetGrid.Y = 0;
            // -1 is the cleared value for the last target map code.
            mLastTargetMapCode = -1;

            RemoveFollowFightDeco();
        }

        /// <summary>
        /// 添加跟随角色标识装饰
        /// </summary>
        public void AddFollowFightDeco()
        {
            // Listeners get state 0 to add the marker, but only while Global.IsAutoFollowing is
            // true; removal sends state 1.
            if (!Global.IsAutoFollowing())
                return;
            if (null != AutoFollowDecoNotify)
            {
                AutoFollowDecoNotify(this, new StateNotifyEventArgs {state = 0 });
            }
        }
        /// <summary>
        /// 移除跟随角色标识装饰
        /// </summary>
        public void RemoveFollowFightDeco()
        {
            if (null != AutoFollowDecoNotify)
            {
                AutoFollowDecoNotify(this, new StateNotifyEventArgs { state = 1 });
            }
        }

        /// <summary>
        /// 处理自动跟随的情况
        /// </summary>
        private void ProcessAutoFollowFight()
        {
            // Runs each tick, but only while the map is usable and follow fighting is on. The
            // teammate data is refreshed on every run, and if the teammate is gone or its
            // OnlineState is not 1, following stops.
            if (!EnableChangMap || Global.Data.WaitingForMapChange || Global.Data.WaitingForSystemHelp || CurrentMapData == null)
                return;
            if (!Global.Data.AutoFightData.FollowFighting || !Global.Data.AutoFightData.Fighting)
                return;
            mFollowTeamateData = TeamUIManager.GetCopyMemberTeamData(Global.Data.AutoFightData.FollowRoleID);
            if (null == mFollowTeamateData || mFollowTeamateData.OnlineState != 1)
            {
                StopAutoFollowFight();
                return;
            }
            else if (Global.Data.roleData.MapInstID != mFollowTeamateData.MapInstanceID)
            {
                // A different map instance triggers ChangeMapLine to the teammate's instance on
                // the player's map code; the rest of the method still runs this tick.
                GameInstance.Game.ChangeMapLine(Global.Data.roleData.MapCode, mFollowTeamateData.MapInstanceID);
            }
            // After the drink options run, one of three modes follows: tracking the path to the
            // target, fighting around it, or walking around it.
            AutoDrinkOptions();
            if (mIsFollowingTarget)
                UpdateFollowTargetState(mFollowTeamateData);
            else if (Global.Data.AutoFightData.FollowAutoFight)
                UpdateFightAroundTarget(mFollowTeamateData);
            else
                UpdateWalkAroundTarget(mFollowTeamateData);
        }
        /// <summary>
        /// 更新跟随目标的状况
        /// </summary>
        /// <param name="target"></param>
        private void UpdateFollowTargetState(CopyTeamMemberData target)
        {
            // If the target's map code differs from the one recorded, following restarts at once.
            if (mLastTargetMapCode != target.MapCode)
            {
                StartFollowTarget();
                return;
            }
            // At most every 0.5 seconds, following restarts when the target has moved 3 or more
            // grid cells on either axis from mLastTargetGrid. For example, a last cell of (10,10)
            // and a current cell of (13,11) restart it, while (12,12) does not.
            if (Time.time > mNextCheckTargetPosTime)
            {
                mNextCheckTargetPosTime = Time.time + 0.5f;
                Point targetCurGrid = new Point(target.PosX / 100, target.PosY / 100);
                if (Mathf.Abs(targetCurGrid.X - mLastTargetGrid.X) >= 3 ||
                    Mathf.Abs(targetCurGrid.Y - mLastTargetGrid.Y) >= 3)
                {
                    StartFollowTarget();
                    return;
                }
            }
            // A null AutoRoadItemsList stops following the target.
            if (null == Global.Data.AutoRoadItemsList)
            {
                StopFollowTarget();
            }
        }
        /// <summary>
        /// 更新绕路径行走的情况
        /// </summary>
        /// <param name="target"></param>
        private void UpdateWalkAroundTarget(CopyTeamMemberData target)
        {
            // Limits CheckWalkAroundTarget to once per 0.5 seconds.
            if (Time.time >= mNextCheckTargetPosTime)
            {
                mNextCheckTargetPosTime = Time.time + 0.5f;

                CheckWalkAroundTarget();
            }
        }

        /// <summary>
        /// 检查绕路径行走的情况
        /// </summary>
        /// <returns></returns>
        public bool CheckWalkAroundTarget()
        {
            // Returns true only when it restarted following because Leader's grid cell (coordinate
            // divided by 100) is outside IsInFollowRange. It returns false when follow fighting is
            // off, when Leader is null, or when the leader is still in range.
            if (!Global.Data.AutoFightData.FollowFighting)
                return false;
            if (Leader != null)
            {
                Point checkPoint = Leader.Coordinate;
                if (!IsInFollowRange(new Point(checkPoint.X / 100, checkPoint.Y / 100)))
                {
                    StartFollowTarget();
                    return true;
                }
            }
            return false;
        }
    }
}
