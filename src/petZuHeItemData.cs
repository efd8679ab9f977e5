public class PetZuHeItemData : System.IDisposable
{
	public int id = 0;
	public bool isActive = false;//是否激活
	public bool isAwaken = false;//true : 觉醒状态  false : 激活状态
	
	/// <summary>
	/// Resets to the same defaults as the field initializers, ready for reuse.
	/// </summary>
	public void Dispose()
	{
		id = 0;
		isActive = false;
		isAwaken = false;
	}
}
