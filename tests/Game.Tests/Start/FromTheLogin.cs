using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Xunit;
using Xunit.Sdk;

[assembly: Game.Tests.Start.FromTheLogin]

namespace Game.Tests.Start
{
    // The test classes share the one game of the process and run in any order: once a class's tests have run, the
    // game goes back to where the start leaves a player, the login window on a fresh connection, so the next class
    // begins there. A class that left the world open, or the role screens a sign-in opened, goes back through the play
    // zone, as leaving the game from the settings does; its own tests keep what the class did before them.
    public sealed class FromTheLogin : BeforeAfterTestAttribute
    {
        private static readonly Dictionary<Type, int> s_Run = new Dictionary<Type, int>();

        public override void After(MethodInfo methodUnderTest)
        {
            Type type = methodUnderTest.DeclaringType;
            s_Run.TryGetValue(type, out int run);
            s_Run[type] = ++run;
            if (run < type.GetMethods().Count(m => m.IsDefined(typeof(FactAttribute), true)))
            {
                return;
            }
            if (World.InWorld.PastTheLogin())
            {
                PlayZone.GetInstance().ReturnLogin();
            }
            GameInstance.Game.Disconnect();
            GameInstance.Game.Release();
            GameInstance.Game = new TCPGame();
            Super.HideNetWaiting();
            GameStart.RunUntil(() =>
            {
                SelroRel login = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI);
                return login != null && login.isOpen() && login.isUILoadFinish && login.aTmUIPanel != null;
            });
        }
    }
}
