// Stand-in for the GCloud update service (Dolphin), built into the game library beside its SDK half: what an update pass is set up with.
namespace GCloud.Dolphin
{
    public class UpdateInitInfo
    {
        public UpdateInitType updateInitType;

        public string gameUpdateUrl;

        public uint updateChannelId;

        public bool grayUpdate;

        public string userId;

        public string worldId;
    }
}
