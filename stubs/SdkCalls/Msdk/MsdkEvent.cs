// Stand-in for the MSDK, built into the game library beside its SDK half: the events its calls answer through.
namespace Msdk
{
    public class MsdkEvent
    {
        private static MsdkEvent m_instance;

        public static MsdkEvent Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new MsdkEvent();
                }
                return m_instance;
            }
        }

        public event LoginDelegate LoginEvent;

        public event WakeupDelegate WakeupEvent;

        public event RealNameAuthDelegate RealNameAuthEvent;

        public event ShareDelegate ShareEvent;

        public event RelationDelegate RelationEvent;

        public event NearbyDelegate NearbyEvent;

        public event LocateDelegate LocateEvent;

        public event FeedbackDelegate FeedbackEvent;

        public event CreateWXGroupDelegate CreateWXGroupEvent;

        public event QueryGroupDelegate QueryGroupEvent;

        public event JoinWXGroupDelegate JoinWXGroupEvent;

        public event AddWXCardDelegate AddWXCardEvent;

        public event BindGroupDelegate BindGroupEvent;

        public event UnbindGroupDelegate UnbindGroupEvent;

        public event QueryQQGroupKeyDelegate QueryQQGroupKeyEvent;

        public event CheckUpdateDelegate CheckUpdateEvent;

        public event DownloadAppProgressDelegate DownloadAppProgressEvent;

        public event DownloadAppStateDelegate DownloadAppStateEvent;

        public event DownloadYYBProgressDelegate DownloadYYBProgressEvent;

        public event DownloadYYBStateDelegate DownloadYYBStateEvent;

        public event OnUnbindGroupV2Delegate UnbindGroupV2Event;

        public event OnJoinGroupV2Delegate OnJoinGroupV2Event;

        public event OnCreateGroupV2Delegate OnCreateGroupV2Event;

        internal void RaiseLoginEvent(LoginRet ret)
        {
            if (LoginEvent != null)
            {
                LoginEvent(ret);
            }
        }
    }
}
