using AldaRix.GameEngine;
using AldaRix.GameFramework.Logic;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene for the whole run, so the tests go one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests.Start
{
    // The start: the first scene's object carries MainGame, and the engine's frames drive it.
    public class MainGameTests
    {
        [Fact]
        public void MainGameCreatesGameAppRootAndTicksItEveryFrame()
        {
            MainGame game = GameStart.Start();
            Assert.Same(game, MainGame._current);
            Assert.Same(game, GameAppRoot.m_MainGame);

            // What an earlier test's connection queued runs first.
            FrameLoop.RunFrame();
            bool queued = false;
            MainGame.QueueOnMainThread(() => queued = true);
            Super.ShowNetWaiting("wait", true);
            FrameLoop.RunFrame();
            Assert.True(queued);
            Assert.True(Super.IsNetWaiting);

            // A time-limited net wait ends once GameAppRoot's ticks add up to its limit.
            int frames = (int)(Super.NetWaitingMaxSeconds * 30f) + 5;
            for (int i = 0; i < frames; i++)
            {
                FrameLoop.RunFrame();
            }
            Assert.False(Super.IsNetWaiting);
        }
    }
}
