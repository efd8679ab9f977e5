/// <summary>
/// Pairs an attribute id with its float value; ShenGeJueXingTuPoPartItem reads both to fill one
/// row.
/// </summary>
public class ShenGeJueXingShuXing
{
	public int shuxing_Id;
	public float shuxing_Value;
}
