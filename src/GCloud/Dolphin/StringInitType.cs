namespace GCloud.Dolphin
{
	/// <summary>
	/// enum for init the user define string language
	/// </summary>
	public enum StringInitType
	{
		/// <summary>
		/// Values start at 1, so a default zero selects no language.
		/// </summary>
		Chinese = 0x01,
		English = 0x02,
	}
}
