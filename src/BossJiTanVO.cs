/// <summary>
/// A boss altar row of Config/BossZhiJia.Xml.
/// </summary>
public class BossJiTanVO : TableVO
{
}
