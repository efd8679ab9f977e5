/// <summary>
/// Three modes with explicit values: Attr 0, upGrade 1 and upStar 2.
/// </summary>
public enum UpType
{
    Attr = 0,
    upGrade = 1,
    upStar = 2,
}
