/*
 * Connects engine lifecycle callbacks to the UI framework and several per-frame managers. The
 * constructor stores the main game in a static field, so m_MainGame returns whatever the last
 * constructed instance was given. Create sets up the UI manager before the UI frame logic, and
 * OnDestroy releases them in the opposite order, after releasing the base and disconnecting the
 * network. Tick passes each frame's delta time to the managers in a fixed order and ends with the
 * play zone once one exists.
 */
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.Common;

namespace AldaRix.GameEngine
{
    public class GameAppRoot : TMLogicBase
    {
        static private MainGame m_Main;

        public GameAppRoot(MainGame _iMain)
        {
            m_Main = _iMain;
        }

        static public MainGame m_MainGame
        {
            get
            {
                return m_Main;
            }
        }

        public void Create()
        {
            UIManage.GetInstance().InitGUIManage();

            GameUIFrameLogic.GetInstance().Init();
        }

        public void OnDestroy()
        {
            // Base resources are released first, and Net is disconnected only when it is set.
            base.Release();

            if( Net != null )
            {
                Net.DisConnect();
            }
            GameUIFrameLogic.GetInstance().Release();

            UIManage.GetInstance().Release();
        }

        void GameModuleInit()
        {
            GameUIFrameLogic.GetInstance().Init();
        }

        public void OnLevelWasLoaded(int nLevel)
        {
            GameUIFrameLogic.GetInstance().OnLevelLoaded();
        }

        public void OnApplicationQuit()
        {
            GameUIFrameLogic.GetInstance().OnApplicationQuit();
        }

        public override void OnApplicationPause()
        {
            // The base pause handling runs before the UI frame logic is told of the pause.
            base.OnApplicationPause();
            GameUIFrameLogic.GetInstance().OnApplicationPause();
        }

        public override void OnApplicationPause(bool pauseStatus)
        {
            base.OnApplicationPause(pauseStatus);
            GameUIFrameLogic.GetInstance().OnApplicationPause(pauseStatus);
        }

        public override void Tick(float deltaTime)
        {
            // The frame logic and the relation manager are null-checked before use, so a frame can
            // tick before either singleton exists.
            if( GameUIFrameLogic.GetInstance() != null )
            {
                GameUIFrameLogic.GetInstance().Tick(deltaTime);
            }

            if(SelroRelManager.GetInstance() != null)
            {
                SelroRelManager.GetInstance().Update(deltaTime);
            }

            ActivityTipManager.CheckAndShowActivityMsgBox();

            //FightTeam
            FightTeamFightManager.UpdateTime(deltaTime);

            Super.UpdateNetWaiting(deltaTime);

            // The play zone, once the game has started, runs its scene.
            if (Super.GData.PlayZoneRoot != null)
            {
                Super.GData.PlayZoneRoot.Update(deltaTime);
            }
        }
    }
}
