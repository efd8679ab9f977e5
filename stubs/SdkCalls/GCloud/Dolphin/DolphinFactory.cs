// Stand-in for the GCloud update service (Dolphin), built into the game library beside its SDK half: makes update managers.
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
