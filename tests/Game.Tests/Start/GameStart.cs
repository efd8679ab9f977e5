using System;
using UnityEngine;

namespace Game.Tests.Start
{
    // Starts the game once in this test process, as stubs/Player does: the first scene (its objects and the one
    // carrying MainGame, views read from src/Resources), then frames. A second Start finds the game running.
    public static class GameStart
    {
        private static MainGame s_Game;

        // The player's resources are there from the start of the process, before any test touches the game's
        // code (TMUITool's tables read the localization table the first time the class is used).
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void PointAtTheViews()
        {
            Resources.ViewFolder = FirstScene.ViewFolder();
        }

        public static MainGame Start()
        {
            if (s_Game == null)
            {
                // The host runs the scripts from source, as the editor does (stubs/Player).
                Application.isEditor = true;
                s_Game = FirstScene.Load();
            }
            return s_Game;
        }

        // Starts the game if need be, then runs frames until the condition holds (true) or maxFrames have run (false).
        public static bool RunUntil(Func<bool> condition, int maxFrames = 3000)
        {
            Start();
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition())
                {
                    return true;
                }
                FrameLoop.RunFrame();
            }
            return condition();
        }
    }
}
