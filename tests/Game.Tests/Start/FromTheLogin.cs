using System;
using System.Reflection;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Xunit.Sdk;

[assembly: Game.Tests.Start.FromTheLogin]

namespace Game.Tests.Start
{
    // The test classes share the one game of the process and run in any order: each class begins where the start
    // leaves a player, at the login window on a fresh connection. A class that left the world open goes back to
    // the login through the play zone, as leaving the game from the settings does; its tests keep what the class
    // did before them.
    public sealed class FromTheLogin : BeforeAfterTestAttribute
    {
        private static Type s_LastClass;

        public override void Before(MethodInfo methodUnderTest)
        {
            if (methodUnderTest.DeclaringType == s_LastClass)
            {
                return;
            }
            s_LastClass = methodUnderTest.DeclaringType;
            GameStart.Start();
            MainUILogic main = GameUIFrameLogic.GetInstance().m_MainUILogic;
            if (main != null && main.isOpen())
            {
                PlayZone.GetInstance().ReturnLogin();
            }
            GameInstance.Game.Disconnect();
            GameInstance.Game.Release();
            GameInstance.Game = new TCPGame();
            Super.HideNetWaiting();
            if (!GameStart.RunUntil(() =>
            {
                SelroRel login = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI);
                return login != null && login.isOpen() && login.isUILoadFinish && login.aTmUIPanel != null;
            }))
            {
                throw new InvalidOperationException("the login window did not open again");
            }
        }
    }
}
