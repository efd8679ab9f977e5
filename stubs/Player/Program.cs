// Stand-in for the engine's player: loads the first scene (FirstScene: the game's assets, the scene's objects
// and the one carrying MainGame), then runs frames through the engine stand-in, at the frame rate in real
// time, until the game quits or for the number of frames given on the command line.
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
        FirstScene.Load();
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
}
