// Stand-in for the engine's player: where the game's data are. The player gives the game the web root of its
// bundles as the root parameter XapWebPath: the folder src/GameRes of the repository the program was built
// from, as a file:// address.
using System;
using System.IO;

public static class GameData
{
    public static string WebRoot()
    {
        for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            if (File.Exists(Path.Combine(dir.FullName, "src", "Game.csproj")))
            {
                return new Uri(Path.Combine(dir.FullName, "src", "GameRes") + "/").AbsoluteUri;
            }
        }
        return string.Empty;
    }
}
