/*
 * Routes incoming socket commands to handlers by command ID. Handlers are registered once per
 * TCPGameServerCmds value into a lazily created dictionary. GameSocketCommand, used as the event
 * handler, looks up e.CmdID and queues the matching handler onto the main thread. The handler runs
 * only if the sender is still the current game connection by then, and anything it throws is
 * logged with the command ID instead of propagating.
 */
using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Network;
using UnityEngine;

public class GameSocketCenterManager
{
    public delegate bool GameSocketEventDelegate(MUSocketConnectEventArgs iMsg);
    private static GameSocketCenterManager m_instance;

    private Dictionary<int, GameSocketEventDelegate> m_gameSocketEventDic;

    public static GameSocketCenterManager GetInstance()
    {
        if (m_instance == null)
        {
            m_instance = new GameSocketCenterManager();
        }

        return m_instance;
    }

    /// <summary>
    /// 将相应socket指令事件，注册到指定的消息处理类中
    /// </summary>
    /// <param name="socketEventDelegate">消息处理回掉事件处理方法</param>
    /// <param name="_cmdType">对应于当前消息类别的socket指令类别</param>
    /// <returns></returns>
    public bool RegisterSocketEvent(GameSocketEventDelegate socketEventDelegate, TCPGameServerCmds _cmdType)
    {
        if (m_gameSocketEventDic == null)
        {
            m_gameSocketEventDic = new Dictionary<int, GameSocketEventDelegate>();
        }

        // The first registration wins: a second handler for the same command is refused with
        // false, and the earlier handler stays in place.
        if (!m_gameSocketEventDic.ContainsKey((int)_cmdType))
        {
            m_gameSocketEventDic.Add((int)_cmdType, socketEventDelegate);
            return true;
        }
        else//已经存在时，先直接返回false
        {
            return false;
        }
    }


    /// <summary>
    /// 响应Socket回调事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void GameSocketCommand(object sender, MUSocketConnectEventArgs e)
    {
        if (m_gameSocketEventDic == null)
        {
            m_gameSocketEventDic = new Dictionary<int, GameSocketEventDelegate>();
        }

        GameSocketEventDelegate callback;
        // A command with no registered handler is dropped without any log.
        if (m_gameSocketEventDic.TryGetValue(e.CmdID, out callback))
        {
            MainGame.QueueOnMainThread(delegate
            {
                // A connection the game has let go for a new one by now is no longer heard.
                if (sender != GameInstance.Game)
                {
                    return;
                }
                try
                {
                    callback(e);
                }
                catch (Exception ex)
                {

                    MUDebug.Log(string.Format("指令处理时发生异常: {0} Exception:{1}", e.CmdID, ex.ToString()));
                    // Tags the exception with the command ID so the ID travels with it into
                    // LogException.
                    ex.Data.Add("CmdID", e.CmdID);
                    MUDebug.LogException(ex);
                }
            });
        }
    }
}
