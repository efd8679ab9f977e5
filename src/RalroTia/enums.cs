/*
 * Holds the audio enums: player names and types, footstep kinds, clip load categories and
 * multi-sound modes, mostly with implicit sequential values.
 */
namespace RalroTia
{
	public enum AudioPlayerName
	{
		// 声音播放器名称枚举
		CG,

		MAP,

		MOTION,

		AMB_Global,

		AMB_3D,

		HUD_Game,

		HUD_Interface,

		INTERFACE_Button,

		INTERFACE_Window,

		MISC_Operation,

		MISC_Footstep,

		MISC_Shout,

		MISC_Others,

		MONSTER_Normal,

		MONSTER_Boss,

		SKILL_Atk,

		SKILL_Hit,

		SKILL_Normal,

		MONSTERVOX,

		NPC,

		SYSTEM,

		
	}
	public enum AudioPlayerType
	{
		// 声音播放器类型枚举
		Game_CG,

		Game_VOX,

		Game_MAPmusic,

		Game_UI,

		Game_Button,

		Game_Play,

		Game_AMB,
		/// <summary>
		/// These aliases reuse earlier values (Game_MAP is 2, Game_BUTTON is 4, Game_PLAY is 5), so
		/// ToString on those values may return either name.
		/// </summary>
		Game_MAP = Game_MAPmusic, Game_BUTTON = Game_Button, Game_PLAY = Game_Play,

		
	}
	public enum FootType
	{
		// 脚步声的类型枚举
		// 跑步声
		Run,

		// 走步声
		Walk,

		// 飞行声
		Fly,

		// 骑马跑
		HorseRun,

		// 骑马走
		HorseWalk,

		
	}
	public enum NetClipLoadType
	{
		// 资源加载的打包类型枚举
		Dynamic,

		// 资源加载的Scene类型枚举
		Scene,

		// 资源加载的Player类型枚举
		Player,

		// 资源加载的Common类型枚举
		Common,

		
	}
	public enum MultiSoundPlayerMode
	{
		// MultiSoundPlayer的播放模式
		Override,

		Exclusive,

		NoDuplicate,

		
	}
}
