/// <summary>
/// Holds a pet circle slot's name and three state flags; Dispose restores all four fields to their
/// declared initial values.
/// </summary>
public class PetCircleItem : System.IDisposable
{
	//激活&觉醒状态   false:激活状态  true：觉醒状态
	public bool isAwaken = false;
	//是否解锁
	public bool isLock = false;
	//是否为空
	public bool isNone = false;
	//名字
	public string name = string.Empty;
	
	/// <summary>
	/// Releases no resources; it only resets fields, so a disposed instance can be reused.
	/// </summary>
	public void Dispose()
	{
		name = string.Empty;
		isAwaken = false;
		isLock = false;
		isNone = false;		
	}
}
