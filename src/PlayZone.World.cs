using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Scene;

/// <summary>
/// The world's own commands: the leader, the other roles, monsters, goods and tasks on the map,
/// handed to the scene that shows them.
/// </summary>
public partial class PlayZone
{
    private void ProcessWorldCommand(MUSocketConnectEventArgs e)
    {
        GScene gameScene = scene;
        if (null == gameScene)
        {
            return;
        }
        switch ((TCPGameServerCmds)e.CmdID)
        {
            case TCPGameServerCmds.CMD_SPR_NEWUSER:
                gameScene.ServerPlayGame(Global.SafeConvertToInt32(e.fields[0]));
                break;
        }
    }
}
