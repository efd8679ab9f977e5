// Stand-in for the engine's player: makes the first scene's GameObject carrying MainGame, then runs frames
// through the engine stand-in, at the frame rate in real time, until the game quits or for the number of
// frames given on the command line. The game's art is not here: a prefab it loads is a blank window
// placeholder, an empty panel.
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class PlayerMain
{
    public static int Main(string[] args)
    {
        Application.isEditor = true;
        args = HostOptions.Take(args);
        int frames = args.Length > 0 ? int.Parse(args[0]) : int.MaxValue;
        Resources.Placeholder = BlankPrefab;
        GameObject main = new GameObject("MainGame");
        main.AddComponent<MainGame>();
        Stopwatch clock = Stopwatch.StartNew();
        for (int i = 0; i < frames && !FrameLoop.QuitRequested; i++)
        {
            FrameLoop.RunFrame();
            int ahead = (int)(Time.unscaledTime * 1000f - clock.ElapsedMilliseconds);
            if (ahead > 0)
            {
                Thread.Sleep(ahead);
            }
        }
        return 0;
    }

    private static Object BlankPrefab(string path, System.Type type)
    {
        if (type != typeof(Object) && type != typeof(GameObject))
        {
            return null;
        }
        GameObject prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        prefab.SetActive(false);
        prefab.AddComponent<UIPanel>();
        prefab.AddComponent<TMUIModulePanel>();
        return prefab;
    }
}
