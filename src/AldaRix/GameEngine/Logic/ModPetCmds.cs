
namespace AldaRix.GameEngine.Logic
{
    //宠物操作列表
    public enum ModPetCmds
    {
        /// <summary>
        /// Values count from zero in order, so reordering the members changes what each command
        /// number means.
        /// </summary>
        Rename = 0,     //改名
        Remove,         //删除
        Feed,           //喂食
        Realive,        //复活
        UpLevel,        //升级
        GetThing,       //领奖
    }
}
