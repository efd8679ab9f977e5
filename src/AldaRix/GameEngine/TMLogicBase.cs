/*
 * Base node of a tree of game logic objects: a parent adds children with InitSubLogic, and Tick,
 * both pause calls and Release then pass down to those children. Init runs three empty hooks in a
 * fixed order: socket events, then game event commands, then attaching listeners. Subclasses
 * override these hooks to register their own handlers. Both SendMessage overloads go through the
 * game-wide network instance that the Net property returns.
 */
using System;
using System.Collections.Generic;

namespace AldaRix.GameEngine
{
    /*逻辑接口类*/
    public partial class TMLogicBase
    {
        /*SOCKET接口*/
        protected InterfaceNet m_iNet      = null;
        /*子逻辑列表*/
        protected List<TMLogicBase> m_iLogicBase;

        /// <summary>
        /// 停止调用Tick，效果是，Tick事件不会向下一级的节点传递
        /// </summary>
        protected bool isStopTickEven;
        
        /// <summary>
        /// The child list is created here, so every loop below can read Count without a null check
        /// on the list itself.
        /// </summary>
        public TMLogicBase()
        {
            m_iLogicBase = new List<TMLogicBase>();
        }

        /*获取SOCKET（NET）接口*/
        public InterfaceNet Net
        {
	        get
	        {
		        // The getter reads the global game instance on every access and does not read
		        // m_iNet, so sends always use whatever instance is current at call time.
		        return Network.GameInstance.Game;
	        }
        }

        /*初始化逻辑*/
        public virtual void Init ()
        {
            /*注册网络接口*/
            RegisterSocketEvent();
            /*注册游戏事件接口*/
            RegisterGameEventCommand();
            /*挂接游戏事件管理器*/
            AddListenerToGameEventComMangerPtr();
		}

        /*反初始化逻辑*/
        public virtual void Release()
        {
            /*解挂游戏事件管理器*/
            RemoveListenerGameEventToComMangerPtr();

            /*释放子逻辑*/
            for (int i = 0; i < m_iLogicBase.Count; i++)
            {
                // Null entries in the child list are skipped rather than released.
                if (m_iLogicBase [i] != null)
                {
                    m_iLogicBase[ i ].Release ();
                }
            }

            // Clearing the list after releasing means a later Tick, pause call or Release on this
            // node reaches no released child.
            m_iLogicBase.Clear ();
        }
        
        /*初始化子逻辑*/
        protected virtual void InitSubLogic(TMLogicBase iLogic)
        {
            // The child is initialized before it is added to the list, so it gets no Tick, pause
            // or Release call before its registration hooks have run.
            iLogic.Init();

            TMLogicBase iLogicBase = null;
            try
            {
                iLogicBase = (TMLogicBase)iLogic;
            }
            catch (Exception e)
            {
                MUDebug.LogError(e);
            }

            if (iLogicBase != null)
            {
                m_iLogicBase.Add(iLogicBase);
            }
        }
        
        /// <summary>
        /// 向服务器发送信息
        /// </summary>
        /*发送数据包*/
        public bool SendMessage(AldaRix.GameEngine.Network.TCPGameServerCmds iMsgID, string striMsgData)
        {
	        // With no network instance this returns false without sending; otherwise it returns
	        // whatever the instance's send returns.
	        if (Net == null)
	        {
		        return ( false );
	        }
	        
	        return ( Net.SendMessage(iMsgID, striMsgData) );
        }

        /*发送数据包*/
        public bool SendMessage(AldaRix.GameEngine.Network.TCPGameServerCmds iMsgID, byte[] byteData)
        {
	        if (Net == null)
	        {
		        return ( false );
	        }
	        
	        return ( Net.SendMessage(iMsgID, byteData) );
        }

        /// <summary>
        /// 注册类中所有的网络事件
        /// </summary>
        protected virtual void RegisterSocketEvent()
        {
        }

        /// <summary>
        /// Init calls this second, after RegisterSocketEvent and before
        /// AddListenerToGameEventComMangerPtr.
        /// </summary>
        protected virtual void RegisterGameEventCommand()
        {
        }

        protected virtual void AddListenerToGameEventComMangerPtr()
        {
        }

        /// <summary>
        /// Release calls this before any child is released.
        /// </summary>
        protected virtual void RemoveListenerGameEventToComMangerPtr()
        {
        }

        // ------------------------ 主游戏帧循环 ----------------------
        /*游戏帧循环*/
        public virtual void Tick(float deltaTime)
        {
            // When the flag is set, this node returns at once and none of its children, or their
            // own children, get Tick.
            if (isStopTickEven)
            {
                return;
            }
            
            for (int i = 0; i < m_iLogicBase.Count; i++)
            {
	            if (m_iLogicBase [i] != null)
	            {
		            m_iLogicBase[ i ].Tick ((float) deltaTime);
	            }
            }
        }

        /*应用程序暂停*/
        public virtual void OnApplicationPause()
        {
	        // This forwards only the parameterless overload; the bool overload forwards on its
	        // own, so overriding one leaves the other unchanged.
	        for (int i = 0; i < m_iLogicBase.Count; i++)
	        {
		        if ( m_iLogicBase [i] != null )
		        {
			        m_iLogicBase[ i ].OnApplicationPause();
		        }
	        }
        }

        /// <summary>
        /// 应用程序暂停 true暂停 false非暂停
        /// </summary>
        public virtual void OnApplicationPause(bool pauseStatus)
        {
            for (int i = 0; i < m_iLogicBase.Count; i++)
            {
                if (m_iLogicBase[i] != null)
                {
                    m_iLogicBase[i].OnApplicationPause(pauseStatus);
                }
            }
        }

        /*当应用程序focus*/
        public virtual void OnApplicationFocus()
        {
        }

        /*当游戏关卡加载*/
        public virtual void OnLevelLoaded()
        {
        }
    }
}
