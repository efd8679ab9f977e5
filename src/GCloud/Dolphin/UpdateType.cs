namespace GCloud.Dolphin
{
	/// <summary>
	/// Values are single bits, 1 and 2; UpdateInitType_Normal, 3, equals both of them ORed
	/// together.
	/// </summary>
	public enum UpdateType
	{
		/// <summary>
		/// When received update type of UpdateType_Source, please update source by calling other unity interface
		/// </summary>
		UpdateType_Source = 0x0001,
		/// <summary>
		/// When received update type of UpdateType_Program, please update program by calling IsUpdateProgram()
		/// </summary>
		UpdateType_Program = 0x0002,
	}
}
