using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Game.Tests.Start;
using ProtoBuf;
using Server.Data;
using UnityEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.UI
{
    // The chat window as a player reaches it: a private chat asked for from another window opens it on the private
    // tab, and a line typed and sent goes out on the game's connection as the chat command to that role.
    public class ChatWindowTests
    {
        [Fact]
        public void APrivateChatOpensTheChatWindowAndATypedLineGoesOutToThatRole()
        {
            Assert.True(GameStart.RunUntil(() =>
            {
                SelroRel login = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI);
                return login != null && login.isUILoadFinish;
            }));
            // A connection of its own, whatever state another test class left the game's in; that one is put back after.
            TCPGame previous = GameInstance.Game;
            TCPGame game = new TCPGame();
            GameInstance.Game = game;
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            game.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            try
            {
                using (TcpClient server = listener.AcceptTcpClient())
                {
                    game.CurrentSession.PlayGame = true;
                    game.CurrentSession.roleData = new RoleData { RoleID = 1, RoleName = "Me", Level = 1, GoodsDataList = new List<GoodsData>() };

                    PlayZone.GetInstance().ShowPrivateChat(7, "Friend", 3);
                    ChatUILogic chat = Window<ChatUILogic>(E_UIWindows_Type.E_UIWindows_ChatUI);
                    Assert.True(RunUntil(() => chat.isOpen() && chat.isUILoadFinish));
                    Assert.Same(chat, ChatUILogic.Instance);
                    Assert.Equal((int)ChatUILogic.ENUM_ChatUI.Private, chat.aTmUIPanel.GetSelectedTab());

                    Type(chat, "BottonUI/TextContainer/Input", "hello");
                    Click(chat, "BottonUI/TextContainer/Send_Button");

                    NetworkStream stream = server.GetStream();
                    stream.ReadTimeout = 5000;
                    byte[] header = new byte[6];
                    stream.ReadExactly(header, 0, 6);
                    Assert.Equal((short)TCPGameServerCmds.CMD_SPR_CHATTOONE, BitConverter.ToInt16(header, 4));
                    byte[] body = new byte[BitConverter.ToInt32(header, 0) - 2];
                    stream.ReadExactly(body, 0, body.Length);
                    ChatMsgData sent = Serializer.Deserialize<ChatMsgData>(new MemoryStream(body));
                    Assert.Equal((int)ENUM_ChatChannel.Private, sent.ChatIndex);
                    Assert.Equal("hello", sent.Content);
                    Assert.Equal("Friend", sent.ToRoleName);
                    Assert.Equal(7, sent.ToRoleID);
                    Assert.Equal(3, sent.ToRoleZoneID);
                    Assert.Equal(string.Empty, chat.m_Input.value);
                    Assert.Contains("hello", ChatManager.GetInstance().TalkRecord);

                    Click(chat, "Close_Button");
                    Assert.False(chat.isOpen());
                    Assert.Null(ChatUILogic.Instance);
                }
            }
            finally
            {
                ChatManager.GetInstance().Clear();
                ChatUILogic.LastChannelSelect = -1;
                game.Release();
                game.ResetGameClient();
                game.GameState = TCPGame.GameStates.CLIENT_INIT;
                game.CurrentSession = new Session();
                GameInstance.Game = previous;
                listener.Stop();
            }
        }

        [Fact]
        public void TheContestWinnersLiveStateIsAskedOnTheCommandWhoseAnswerTheChatWindowTakes()
        {
            GameStart.Start();
            TCPGame previous = GameInstance.Game;
            TCPGame game = new TCPGame();
            GameInstance.Game = game;
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            game.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            try
            {
                using (TcpClient server = listener.AcceptTcpClient())
                {
                    MaiWangDataManager.RequestKingLiveState();
                    NetworkStream stream = server.GetStream();
                    stream.ReadTimeout = 5000;
                    byte[] header = new byte[6];
                    stream.ReadExactly(header, 0, 6);
                    Assert.Equal((short)TCPGameServerCmds.CMD_SPR_MaiWang_KingLiveState, BitConverter.ToInt16(header, 4));
                }
            }
            finally
            {
                FrameLoop.RunFrame();
                game.Release();
                game.ResetGameClient();
                GameInstance.Game = previous;
                listener.Stop();
            }
        }
    }
}
