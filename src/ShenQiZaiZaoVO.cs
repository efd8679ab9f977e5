/// <summary>
/// A rebirth (ZaiSheng) row of Config/ZaiZao.xml.
/// </summary>
public class ShenQiZaiZaoVO : TableVO
{
}
