// Stand-in for the GCloud SDK, built into the game library beside its SDK half: the IGCloud that IGCloud.Instance makes. No native
// library is loaded, so it offers no plugin, connection or service.
using System;
using GCloud;

namespace IIPSMobile
{
    public class GCloud : IGCloud
    {
        public override void SetLogger(LogPriority pri, LogHandler callback)
        {
        }

        public override Result Initialize(InitializeInfo initInfo)
        {
            return new Result();
        }

        public override bool SwitchPlugin(string pluginName)
        {
            return false;
        }

        public override IConnector CreateConnection(ChannelType platform, string url, int maxBufferSize)
        {
            return null;
        }

        public override void DestroyConnector(IConnector Connector)
        {
        }

        public override IServiceBase GetService(ServiceType service)
        {
            return null;
        }

        public override IntPtr GetConnectorFactory()
        {
            return IntPtr.Zero;
        }

        public override void SetUserInfo(UserInfo userInfo)
        {
        }
    }
}
