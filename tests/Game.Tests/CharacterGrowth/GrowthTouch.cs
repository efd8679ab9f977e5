using System;
using System.IO;
using Game.Tests.World;
using ServerStandIn;
using UnityEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.CharacterGrowth
{
    // What the growth systems' tests share: the role of InWorld given what stubs/GameServer/seed.growth.json gives (the
    // run's seed file of growth.script), or another seed file, as it first begins the game, and touches on the widgets
    // shown, found by name as the click script finds them (a path, its last names enough).
    public static class GrowthTouch
    {
        public static void Seed(InWorld world, string file = "seed.growth.json")
        {
            if (world.Servers.Seed == null)
            {
                for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                {
                    string path = Path.Combine(dir.FullName, "stubs", "GameServer", file);
                    if (File.Exists(path))
                    {
                        world.Servers.Seed = ServerStandIn.Seed.Load(path);
                        break;
                    }
                }
            }
            world.EnterWorld();
        }

        public static GameObject Shown(string path)
        {
            GameObject go = ClickScript.Find(path);
            Assert.True(go != null, path + " shown");
            return go;
        }

        public static void Press(string path)
        {
            Press(Shown(path));
        }

        public static void Press(GameObject go)
        {
            UICamera.Notify(go, "OnPress", true);
            UICamera.Notify(go, "OnPress", false);
            UICamera.Notify(go, "OnClick", null);
            FrameLoop.RunFrame();
        }

        public static string Text(string path)
        {
            return Shown(path).GetComponentInChildren<UILabel>(true).text;
        }

        public static bool ShownSoon(string path)
        {
            return RunUntil(() => ClickScript.Find(path) != null, 10);
        }
    }
}
