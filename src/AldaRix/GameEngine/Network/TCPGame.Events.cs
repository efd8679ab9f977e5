namespace AldaRix.GameEngine.Network
{
    /// <summary>
    /// The mall's, welfare's and events' requests that the other pieces do not hold.
    /// </summary>
    public partial class TCPGame
    {
        /// <summary>
        /// 商城的商店列表
        /// </summary>
        public void GetAllShopInfo()
        {
            SendRequest(TCPGameServerCmds.CMD_SPR_GETALLSHOPINFO, CurrentSession.RoleID);
        }
    }
}
