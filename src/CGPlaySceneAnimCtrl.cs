/*
 * Plays a full-screen scene animation as a CG step and restores game state when it ends. Start
 * reads the decoration ID, coordinates and skip target step from CgCodes[1..4], then pauses auto
 * fighting and auto pathing. It creates a GDecoration whose load handler turns the main camera off
 * and whose destroy handler undoes this. A skip window lets the player jump to the skip step, and
 * Release invokes the destroy handler so cleanup also runs when the step is released.
 */
using System;
using AldaRix.GameEngine;
using UnityEngine;
using AldaRix.GameEngine.Decoration;
using AldaRix.GameEngine.Logic;
using AldaRix.Drawing;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.AssetManagement;

/// <summary>
/// CG播放场景动画类
/// </summary>
public class CGPlaySceneAnimCtrl : CGCtrlItem
{
    public CGPlaySceneAnimCtrl(int id, string[] cgCodes) : base(id, cgCodes) { }

    private GDecoration deco;
    public override void Start()
    {
        base.Start();

        // The type is fixed at 2, so the block below always runs.
        int cacheType = 2;
        int cacheDecoid = Global.SafeConvertToInt32(CgCodes[1]);
        int cacheX = Global.SafeConvertToInt32(CgCodes[2]);
        int cacheY = Global.SafeConvertToInt32(CgCodes[3]);
        int skipID = Global.SafeConvertToInt32(CgCodes[4]);//跳过时跳转到的步骤

        if (cacheType == 2)
        {
            // The destroy handler captures this flag. It is set if auto fighting was active or a
            // pathfinding route was cancelled, and auto fighting then restarts after the
            // animation.
            bool IsInAutoFight = false;
            //如正处在挂机或者寻路状态需要暂停挂机或者寻路
            if(Global.Data != null && Global.Data.GameScene != null )
            {
                if(Global.IsAutoFighting() )
                {
                    IsInAutoFight = true;
                    Global.Data.GameScene.CancelAutoFight(0, true);
                }

                if (Global.Data.GameScene.CancelAutoFindRoad(true))
                {
                    IsInAutoFight = true;
                }
            }

            DecorationVO cachingDecoConfig = ConfigVO<DecorationVO>.Instance.GetData(cacheDecoid);
                    
            if (cachingDecoConfig == null || string.IsNullOrEmpty(cachingDecoConfig.ResName))
            {
                MUDebug.LogError(new string[] { "特效号" + cacheDecoid + "没有配置有效的资源" });
                return ;
            }

            deco = new GDecoration(cachingDecoConfig.ResName);
            deco.Coordinate = new Point(cacheX, cacheY);

            deco.HangPos = cachingDecoConfig.HangPos;

            //特效销毁事件
            deco.DecorationDestroyNotify = (s, ei) =>
            {
                // The destroy handler is assigned with =, so it replaces any earlier one. It
                // re-enables the camera that the load handler turned off and closes the skip
                // window. In a normal copy scene it resumes the main task route, then it restores
                // auto fighting and the main UI and frees the bundle.
                Global.MainCamera.enabled = true;

                PlayZone.GetInstance().ClosSkipWindow();
                if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.NormalCopy)
                {
                    #region 配置任务指引

                    TaskVO mainTask = TaskUILogic.GetMainTaskVO(TaskClasses.Main);

                    if (mainTask != null)
                    {
                        Super.ProccessAutoTaskFindRoad(mainTask.ID,false,true);
                    }

                    #endregion
                }

                if (IsInAutoFight)
                {
                    Global.Data.GameScene.StartAutoFight(-1);
                }
                //场景动画结束后，恢复主界面
                if (GameUIFrameLogic.GetInstance().m_MainUILogic != null)
                {
                    GameUIFrameLogic.GetInstance().m_MainUILogic.bSetVisible = true;
                }

                MuAssetManager.Instance.ReleaseResourceImmediately(deco.BundleID);
             };

            //特效加载完毕事件
            deco.DecorationLoadCompleteNotify += (s, e) =>
            {
                Global.MainCamera.enabled = false;
                //播放音效
                if (!string.IsNullOrEmpty(cachingDecoConfig.Sound))
                {
                    RalroTia.RalroTiaManager.Instance.PlaySound(cachingDecoConfig.Sound, 1f, 0f, false);
                }
            };

            //开始播放动画
            deco.Start();

            // Boss battle music plays for every resource except those ending in "_born_effect".
            if (!cachingDecoConfig.ResName.EndsWith("_born_effect"))
            {
                RalroTia.RalroTiaManager.Instance.PlayBackgroundSound("MAP_BossBattle");
            }

            // In a normal copy scene, skipping first logs the current CG type and step; every skip
            // then jumps to skipID.
            PlayZone.GetInstance().ShowSkipWindow(deco, (send, eventArgs) =>
            {
                if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.NormalCopy)
                {
                    //副本CG跳过
                    int currExeType = Super.CgCtrl.GetCurrExeType;
                    int currExeStep = Super.CgCtrl.GetCurrExeStep;

                    GameInstance.Game.SendClickSkipPlotTlog(currExeType, currExeStep);
                }

                Super.CgCtrl.SkipCGToStep(skipID);
                
            });
        }
    }
    
    public override void Release()
    {
        base.Release();
        // Runs the same cleanup as a natural end, so the camera, UI and auto fighting are restored
        // even if the step is cut off.
        if (deco != null && null != deco.DecorationDestroyNotify)
        {
            deco.DecorationDestroyNotify(null, null);
        }
    }
}
