namespace GCloud.Dolphin
{
	/// <summary>
	///  this enum should be set in initialization, for different scene
	/// </summary>
	public enum UpdateInitType
	{
		/// <summary>
		/// this type will not auto update source for you, only enables you to update program
		/// </summary>
		UpdateInitType_OnlyProgram = 0x0001,
		/// <summary>
		/// this type will not auto update program for you when in start up, but you can call the method to update program anytime you want
		/// </summary>
		UpdateInitType_OnlySource = 0x0002,
		/// <summary>
		/// this type will auto update both source and program when in start up
		/// </summary>
		UpdateInitType_Normal = 0x0003,
	}
}
