// Stand-in for the GCloud update service (Dolphin), held beside its SDK half in src: makes update managers.
namespace GCloud.Dolphin
{
    public class DolphinFactory
    {
        public DolphinMgrInterface CreateDolphinMgr(DolphinCallBackInterface callBack, DolphinDateInterface data)
        {
            return new DolphinMgrImp(callBack, data);
        }
    }
}
