using System;
using Server.Data;

namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// What a list, grid or tip hands its owner when the player picks something: the ID and its
    /// kind, the goods on either hand, and the values a few windows add.
    /// </summary>
    public class DPSelectedItemEventArgs : EventArgs
    {
        public int ID;

        public int IDType;

        public long MyID;

        public int Type;

        public int Index;

        public int Flag;

        public int FilterType;

        public int NeedYuanBao;

        public int GetThingOpt;

        public string Title;

        public object Data;

        public object Tag;

        public bool ShowFlagUpdate;

        public GoodsData ZhuZhuangBei;

        public GoodsData FuZhuangBei;
    }
}
