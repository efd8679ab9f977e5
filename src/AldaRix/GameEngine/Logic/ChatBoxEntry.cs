/*
 * Sets chat box item limits of 20 normally and 4 in mini mode, and defines three chat content
 * types.
 */
namespace AldaRix.GameEngine.Logic
{
	public enum ChatBoxItemMax
	{
		Max 		= 20,
		MiniModeMax	= 4,
	}
	
	//聊天类型
	public enum ChatType
	{
		TextOrSymbol = 0,                           		//文本和表情混合类型
		Voice = 1,						            		//语音类型
		Special = 2,                                		//特殊类型
		TEXT = TextOrSymbol, VOICE = Voice,
	}

}
