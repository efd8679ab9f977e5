/*
 * Declares the abstract GCloud entry point for logging, initialization, plugin switching,
 * connector creation and teardown, service lookup and user info, and exposes one shared instance
 * backed by IIPSMobile.GCloud.
 */
using System;
using IIPSMobile;
namespace GCloud
{
	public abstract class IGCloud{

		public abstract void SetLogger(LogPriority pri, LogHandler callback);
		
		public abstract Result Initialize(InitializeInfo initInfo);
		
		public abstract bool SwitchPlugin(string pluginName);
		
		public abstract IConnector CreateConnection(ChannelType platform, string url, int maxBufferSize);
		
		public abstract void DestroyConnector(IConnector Connector);
		
		public abstract IServiceBase GetService(ServiceType service);
		
		public abstract IntPtr GetConnectorFactory();
		
		public abstract void SetUserInfo(UserInfo userInfo);

		static IGCloud instance = null;
		
		public static IGCloud Instance {
			get {
				// The instance is created on the first read; every later read returns the same
				// cached object.
				if (instance == null) {
					instance = new IIPSMobile.GCloud ();
				}
				return instance;
			}
		}
	}
}
