// Stand-in for the MSDK: one platform friend (or the player) of a relation query.
namespace Msdk
{
    public class PersonInfo
    {
        public string openId;

        public string nickName;

        public string pictureLarge;

        public override string ToString()
        {
            return string.Format("openId:{0} nickName:{1}", openId, nickName);
        }
    }
}
