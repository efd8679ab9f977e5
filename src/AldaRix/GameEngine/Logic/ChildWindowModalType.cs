namespace AldaRix.GameEngine.Logic
{
	public enum ChildWindowModalType
	{
	    /// <summary>
	    /// None is zero, so a default window has no modal background.
	    /// </summary>
	    None		=0,
		BlackBak	=1,		//带黑色的背景
		TransBak	=2,		//带透明的背景
	    Translucent	=3,		//半透明背景
	    Translucent2=4,		//半透明背景2
		TranslucentGUI=5,	//半透明背景Grid用这个
		TransluceNew = 6,	//乌玉样背景
	}
}
