namespace GCloud.Dolphin
{
	/// <summary>
	/// Values start at 1, so a default zero is neither Normal nor Retry.
	/// </summary>
	public enum MessageBoxType
	{
		/// <summary>
		/// if you generally don't need to set this type, only use the Retry type
		/// </summary>
		MessageBoxType_Normal = 1,
		/// <summary>
		/// if you received a msg from OnUpdateMessageBoxInfo, please use this retry function to update continues
		/// </summary>
		MessageBoxType_Retry = 2
	}

}
