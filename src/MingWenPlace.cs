using UnityEngine;
using Server.Data;

public class MingWenPlace : MonoBehaviour
{
    /// <summary>
    /// Server storage slot, numbered from 0.
    /// </summary>
    public int PlaceID;//对应服务器存储位置 第一 第二 第三 from 0
    public GoodsData NowGoodsData;
}
