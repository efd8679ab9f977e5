/*
 * Defines key identifiers as public static fields in two classes. Keyboard holds three separate
 * tables: readable key names paired with private-use Unicode strings, small numeric key codes, and
 * a block of large consecutive codes. Key republishes a subset of the numeric codes under shorter
 * names, partly by reading Keyboard's fields and partly as literals. No field is const or
 * readonly, so none can serve as a switch case label, and any assignment at run time changes what
 * every later reader sees.
 */
using System;

using UnityEngine;
namespace AldaRix.GameEngine
{
    /// <summary>
    /// Several identifiers appear in more than one table with different types: DELETE, HOME, END,
    /// INSERT, PAUSE, STOP, MENU, NEXT and HELP exist as uint codes, while the KEYNAME_ and STRING_
    /// versions are strings, so the prefix and the type decide which table a value comes from.
    /// </summary>
    public class Keyboard
    {
        // --- KEYNAMES ---
		public static String KEYNAME_UPARROW		= "Up";
		public static String KEYNAME_DOWNARROW	    = "Down";
		public static String KEYNAME_LEFTARROW	    = "Left";
		public static String KEYNAME_RIGHTARROW	    = "Right";
		/// <summary>
		/// Key names go up to F35, well past the F1 to F15 covered by the numeric codes further
		/// down, so a name here does not guarantee a matching numeric code.
		/// </summary>
		public static String KEYNAME_F1			    = "F1";
		public static String KEYNAME_F2			    = "F2";
		public static String KEYNAME_F3			    = "F3";
		public static String KEYNAME_F4			    = "F4";
		public static String KEYNAME_F5			    = "F5";
		public static String KEYNAME_F6			    = "F6";
		public static String KEYNAME_F7			    = "F7";
		public static String KEYNAME_F8			    = "F8";
		public static String KEYNAME_F9			    = "F9";
		public static String KEYNAME_F10			= "F10";
		public static String KEYNAME_F11			= "F11";
		public static String KEYNAME_F12			= "F12";
		public static String KEYNAME_F13			= "F13";
		public static String KEYNAME_F14			= "F14";
		public static String KEYNAME_F15			= "F15";
		public static String KEYNAME_F16			= "F16";
		public static String KEYNAME_F17			= "F17";
		public static String KEYNAME_F18			= "F18";
		public static String KEYNAME_F19			= "F19";
		public static String KEYNAME_F20			= "F20";
		public static String KEYNAME_F21			= "F21";
		public static String KEYNAME_F22			= "F22";
		public static String KEYNAME_F23			= "F23";
		public static String KEYNAME_F24			= "F24";
		public static String KEYNAME_F25			= "F25";
		public static String KEYNAME_F26			= "F26";
		public static String KEYNAME_F27			= "F27";
		public static String KEYNAME_F28			= "F28";
		public static String KEYNAME_F29			= "F29";
		public static String KEYNAME_F30			= "F30";
		public static String KEYNAME_F31			= "F31";
		public static String KEYNAME_F32			= "F32";
		public static String KEYNAME_F33			= "F33";
		public static String KEYNAME_F34			= "F34";
		public static String KEYNAME_F35 			= "F35";
		/// <summary>
		/// From here the names are shortened forms such as PgUp, PrntScrn, ScrlLck, ClrLn and
		/// ModeSw; comparing with == in C# is case-sensitive, so text must match these exact
		/// spellings.
		/// </summary>
		public static String KEYNAME_INSERT		    = "Insert";
		public static String KEYNAME_DELETE		    = "Delete";
		public static String KEYNAME_HOME		    = "Home";
		public static String KEYNAME_BEGIN		    = "Begin";
		public static String KEYNAME_END			= "End";
		public static String KEYNAME_PAGEUP		    = "PgUp";
		public static String KEYNAME_PAGEDOWN	    = "PgDn";
		public static String KEYNAME_PRINTSCREEN	= "PrntScrn";
		public static String KEYNAME_SCROLLLOCK	    = "ScrlLck";
		public static String KEYNAME_PAUSE		    = "Pause";
		public static String KEYNAME_SYSREQ		    = "SysReq";
		public static String KEYNAME_BREAK		    = "Break";
		public static String KEYNAME_RESET		    = "Reset";
		public static String KEYNAME_STOP		    = "Stop";
		public static String KEYNAME_MENU		    = "Menu";
		public static String KEYNAME_USER		    = "User";
		public static String KEYNAME_SYSTEM		    = "Sys";
		public static String KEYNAME_PRINT		    = "Print";
		public static String KEYNAME_CLEARLINE	    = "ClrLn";
		public static String KEYNAME_CLEARDISPLAY	= "ClrDsp";
		public static String KEYNAME_INSERTLINE	    = "InsLn";
		public static String KEYNAME_DELETELINE	    = "DelLn";
		public static String KEYNAME_INSERTCHAR	    = "InsChr";
		public static String KEYNAME_DELETECHAR	    = "DelChr";
		public static String KEYNAME_PREV		    = "Prev";
		public static String KEYNAME_NEXT		    = "Next";
		public static String KEYNAME_SELECT		    = "Select";
		public static String KEYNAME_EXECUTE		= "Exec";
		public static String KEYNAME_UNDO		    = "Undo";
		public static String KEYNAME_REDO		    = "Redo";
		public static String KEYNAME_FIND		    = "Find";
		public static String KEYNAME_HELP		    = "Help";
		public static String KEYNAME_MODESWITCH	    = "ModeSw";

		/// <summary>
		/// Each STRING_ value is a single character in the Unicode private-use area, starting at
		/// U+F700 and rising by one per key in the same order as the 72 KEYNAME_ entries, so the
		/// entry at position k, counting from 0, is U+F700 + k. For example, Up at position 0 gives
		/// U+F700, F1 at position 4 gives U+F704, F12 at position 15 gives U+F70F, and ModeSw at
		/// position 71 gives U+F747.
		/// </summary>
		public static String STRING_UPARROW	        = "\uF700";
		public static String STRING_DOWNARROW	    = "\uF701";
		public static String STRING_LEFTARROW	    = "\uF702";
		public static String STRING_RIGHTARROW	    = "\uF703";
		public static String STRING_F1		        = "\uF704";
		public static String STRING_F2		        = "\uF705";
		public static String STRING_F3		        = "\uF706";
		public static String STRING_F4		        = "\uF707";
		public static String STRING_F5		        = "\uF708";
		public static String STRING_F6		        = "\uF709";
		public static String STRING_F7		        = "\uF70A";
		public static String STRING_F8		        = "\uF70B";
		public static String STRING_F9		        = "\uF70C";
		public static String STRING_F10		        = "\uF70D";
		public static String STRING_F11		        = "\uF70E";
		public static String STRING_F12		        = "\uF70F";
		public static String STRING_F13		        = "\uF710";
		public static String STRING_F14		        = "\uF711";
		public static String STRING_F15		        = "\uF712";
		public static String STRING_F16		        = "\uF713";
		public static String STRING_F17		        = "\uF714";
		public static String STRING_F18		        = "\uF715";
		public static String STRING_F19		        = "\uF716";
		public static String STRING_F20		        = "\uF717";
		public static String STRING_F21		        = "\uF718";
		public static String STRING_F22		        = "\uF719";
		public static String STRING_F23		        = "\uF71A";
		public static String STRING_F24		        = "\uF71B";
		public static String STRING_F25		        = "\uF71C";
		public static String STRING_F26		        = "\uF71D";
		public static String STRING_F27		        = "\uF71E";
		public static String STRING_F28		        = "\uF71F";
		public static String STRING_F29		        = "\uF720";
		public static String STRING_F30		        = "\uF721";
		public static String STRING_F31		        = "\uF722";
		public static String STRING_F32		        = "\uF723";
		public static String STRING_F33		        = "\uF724";
		public static String STRING_F34		        = "\uF725";
		public static String STRING_F35		        = "\uF726";
		/// <summary>
		/// Insert is at position 39 and gives U+F727, directly after F35 at U+F726; the editing and
		/// system keys continue the run with no gaps up to U+F747.
		/// </summary>
		public static String STRING_INSERT	        = "\uF727";
		public static String STRING_DELETE	        = "\uF728";
		public static String STRING_HOME		    = "\uF729";
		public static String STRING_BEGIN	        = "\uF72A";
		public static String STRING_END		        = "\uF72B";
		public static String STRING_PAGEUP	        = "\uF72C";
		public static String STRING_PAGEDOWN	    = "\uF72D";
		public static String STRING_PRINTSCREEN 	= "\uF72E";
		public static String STRING_SCROLLLOCK 	= "\uF72F";
		public static String STRING_PAUSE	        = "\uF730";
		public static String STRING_SYSREQ	        = "\uF731";
		public static String STRING_BREAK	        = "\uF732";
		public static String STRING_RESET	        = "\uF733";
		public static String STRING_STOP		    = "\uF734";
		public static String STRING_MENU		    = "\uF735";
		public static String STRING_USER		    = "\uF736";
		public static String STRING_SYSTEM	        = "\uF737";
		public static String STRING_PRINT	        = "\uF738";
		public static String STRING_CLEARLINE	    = "\uF739";
		public static String STRING_CLEARDISPLAY 	= "\uF73A";
		public static String STRING_INSERTLINE	    = "\uF73B";
		public static String STRING_DELETELINE	    = "\uF73C";
		public static String STRING_INSERTCHAR	    = "\uF73D";
		public static String STRING_DELETECHAR	    = "\uF73E";
		public static String STRING_PREV		    = "\uF73F";
		public static String STRING_NEXT		    = "\uF740";
		public static String STRING_SELECT	        = "\uF741";
		public static String STRING_EXECUTE	        = "\uF742";
		public static String STRING_UNDO		    = "\uF743";
		public static String STRING_REDO		    = "\uF744";
		public static String STRING_FIND		    = "\uF745";
		public static String STRING_HELP		    = "\uF746";
		public static String STRING_MODESWITCH	    = "\uF747";

        // --- CHARCODES ---
		public static  uint NUMBER_0     = 48;
		/// <summary>
		/// Digit codes equal the character codes of '0' to '9', so NUMBER_n is 48 + n; for example,
		/// NUMBER_7 is 55, which equals (uint)'7'.
		/// </summary>
		public static  uint NUMBER_1     = 49;
		public static  uint NUMBER_2     = 50;
		public static  uint NUMBER_3     = 51;
		public static  uint NUMBER_4     = 52;
		public static  uint NUMBER_5     = 53;
		public static  uint NUMBER_6     = 54;
		public static  uint NUMBER_7     = 55;
		public static  uint NUMBER_8     = 56;
		public static  uint NUMBER_9     = 57;
		/// <summary>
		/// Letter codes equal the character codes of uppercase 'A' to 'Z', 65 to 90. A lowercase
		/// char such as 'a' is 97 and will not match, so a char must be made uppercase before it is
		/// compared with these fields.
		/// </summary>
		public static  uint A            = 65;
		public static  uint B            = 66;
		public static  uint C            = 67;
		public static  uint D            = 68;
		public static  uint E            = 69;
		public static  uint F            = 70;
		public static  uint G            = 71;
		public static  uint H            = 72;
		public static  uint I            = 73;
		public static  uint J            = 74;
		public static  uint K            = 75;
		public static  uint L            = 76;
		public static  uint M            = 77;
		public static  uint N            = 78;
		public static  uint O            = 79;
		public static  uint P            = 80;
		public static  uint Q            = 81;
		public static  uint R            = 82;
		public static  uint S            = 83;
		public static  uint T            = 84;
		public static  uint U            = 85;
		public static  uint V            = 86;
		public static  uint W            = 87;
		public static  uint X            = 88;
		public static  uint Y            = 89;
		public static  uint Z            = 90;
		/// <summary>
		/// Punctuation codes lie between 186 and 222 and do not equal the character codes of the
		/// symbols they are named after: ';' is 59 as a char but SEMICOLON is 186, and '=' is 61
		/// while EQUAL is 187.
		/// </summary>
		public static  uint SEMICOLON    = 186;
		public static  uint EQUAL        = 187;
		public static  uint COMMA        = 188;
		public static  uint MINUS        = 189;
		public static  uint PERIOD       = 190;
		public static  uint SLASH        = 191;
		public static  uint BACKQUOTE    = 192;
		public static  uint LEFTBRACKET  = 219;
		public static  uint BACKSLASH    = 220;
		public static  uint RIGHTBRACKET = 221;
		public static  uint QUOTE        = 222;
		/// <summary>
		/// From here the codes are declared in alphabetical order of name, not in numeric order;
		/// ALTERNATE is 18, BACKSPACE 8 and COMMAND 15. Any lookup therefore has to go by name or
		/// by value, not by position in the list.
		/// </summary>
		public static  uint ALTERNATE    = 18;
		public static  uint BACKSPACE    = 8;
		public static  uint CAPS_LOCK    = 20;
		public static  uint COMMAND      = 15;
		public static  uint CONTROL      = 17;
		public static  uint DELETE       = 46;
		public static  uint DOWN         = 40;
		public static  uint END          = 35;
		public static  uint ENTER        = 13;
		public static  uint ESCAPE       = 27;
		/// <summary>
		/// Function key codes run from 112 to 126, so Fn is 111 + n for n from 1 to 15; for
		/// example, F10 is 111 + 10 = 121.
		/// </summary>
		public static  uint F1           = 112;
		public static  uint F2           = 113;
		public static  uint F3           = 114;
		public static  uint F4           = 115;
		public static  uint F5           = 116;
		public static  uint F6           = 117;
		public static  uint F7           = 118;
		public static  uint F8           = 119;
		public static  uint F9           = 120;
		public static  uint F10          = 121;
		public static  uint F11          = 122;
		public static  uint F12          = 123;
		public static  uint F13          = 124;
		public static  uint F14          = 125;
		public static  uint F15          = 126;
		public static  uint HOME         = 36;
		public static  uint INSERT       = 45;
		public static  uint LEFT         = 37;
		public static  uint NUMPAD       = 21;
		/// <summary>
		/// Keypad digit codes are 96 + n, so NUMPAD_5 is 101. They are exactly 48 above the top-row
		/// NUMBER_n codes (101 - 53 = 48), so the two rows of digits can be told apart by code.
		/// </summary>
		public static  uint NUMPAD_0     = 96;
		public static  uint NUMPAD_1     = 97;
		public static  uint NUMPAD_2     = 98;
		public static  uint NUMPAD_3     = 99;
		public static  uint NUMPAD_4     = 100;
		public static  uint NUMPAD_5     = 101;
		public static  uint NUMPAD_6     = 102;
		public static  uint NUMPAD_7     = 103;
		public static  uint NUMPAD_8     = 104;
		public static  uint NUMPAD_9     = 105;
		/// <summary>
		/// The keypad operator codes fill 106 to 111 with no gaps, although they are declared in a
		/// different order: MULTIPLY is 106, ADD 107, ENTER 108, SUBTRACT 109, DECIMAL 110 and
		/// DIVIDE 111.
		/// </summary>
		public static  uint NUMPAD_ADD   = 107;
		public static  uint NUMPAD_DECIMAL  = 110;
		public static  uint NUMPAD_DIVIDE 	= 111;
		public static  uint NUMPAD_ENTER 	= 108;
		public static  uint NUMPAD_MULTIPLY = 106;
		public static  uint NUMPAD_SUBTRACT = 109;
		public static  uint PAGE_DOWN 		= 34;
		public static  uint PAGE_UP  		= 33;
		public static  uint RIGHT  			= 39;
		public static  uint SHIFT  			= 16;
		public static  uint SPACE  			= 32;
		public static  uint TAB  			= 9;
		public static  uint UP 				= 38;

		// --- KEY_CODES A---
		public static  uint RED  			= 16777216;
		/// <summary>
		/// This block starts at RED, 16777216 (2 to the power 24, hex 0x01000000), and rises by one
		/// per field up to SEARCH at 16777247, 32 codes in all; for example, PAUSE is RED + 8.
		/// Every one is far above 222, the largest code in the block before, so values from the two
		/// blocks cannot collide.
		/// </summary>
		public static  uint GREEN  			= 16777217;
		public static  uint YELLOW  		= 16777218;
		public static  uint BLUE 			= 16777219;
		public static  uint CHANNEL_UP  	= 16777220;
		public static  uint CHANNEL_DOWN  	= 16777221;
		public static  uint RECORD  		= 16777222;
		public static  uint PLAY  			= 16777223;
		public static  uint PAUSE  			= 16777224;
		public static  uint STOP  			= 16777225;
		public static  uint FAST_FORWARD  	= 16777226;
		public static  uint REWIND  		= 16777227;
		public static  uint SKIP_FORWARD  	= 16777228;
		public static  uint SKIP_BACKWARD  	= 16777229;
		public static  uint NEXT  			= 16777230;
		public static  uint PREVIOUS  		= 16777231;
		public static  uint LIVE  			= 16777232;
		public static  uint LAST  			= 16777233;
		public static  uint MENU  			= 16777234;
		public static  uint INFO  			= 16777235;
		public static  uint GUIDE  			= 16777236;
		public static  uint EXIT  			= 16777237;
		public static  uint BACK  			= 16777238;
		public static  uint AUDIO  			= 16777239;
		public static  uint SUBTITLE  		= 16777240;
		public static  uint DVR  			= 16777241;
		public static  uint VOD  			= 16777242;
		public static  uint INPUT  			= 16777243;
		public static  uint SETUP  			= 16777244;
		public static  uint HELP  			= 16777245;
		public static  uint MASTER_SHELL  	= 16777246;
		public static  uint SEARCH  		= 16777247;

        public static Array CharCodeStrings;



    }

/// <summary>
/// Key copies its values when its own static fields are initialised. Each field holds a uint by
/// value, so a later assignment to a Keyboard field does not change the Key field that was read
/// from it.
/// </summary>
public class Key
{
    //键盘ASCIICODE
    public static uint None     = 0;
    /// <summary>
    /// Reading Keyboard.BACKSPACE (8) here runs Keyboard's static initialisation first if it has
    /// not already run, so Back gets whatever value that field holds at that moment.
    /// </summary>
    public static uint Back     = Keyboard.BACKSPACE;
    public static uint Tab      = Keyboard.TAB;
    public static uint Enter    = Keyboard.ENTER;
	public static uint Shift    = Keyboard.SHIFT;
	public static uint Ctrl     = Keyboard.CONTROL;

	/// <summary>
	/// Alt is written as the literal 18 instead of being read from Keyboard, so it equals
	/// Keyboard.ALTERNATE only while that field still holds 18.
	/// </summary>
	public static uint Alt      = 18;
	public static uint CapsLock = Keyboard.CAPS_LOCK;
	public static uint Escape   = Keyboard.ESCAPE;
	public static uint Space    = Keyboard.SPACE;
	public static uint PageUp   = Keyboard.PAGE_UP;
	public static uint PageDown = Keyboard.PAGE_DOWN;
	public static uint End      = Keyboard.END;
	public static uint Home     = Keyboard.HOME;
	public static uint Left     = Keyboard.LEFT;
    public static uint Up       = Keyboard.UP;
	public static uint Right    = Keyboard.RIGHT;
    public static uint Down     = Keyboard.DOWN;
	public static uint Insert   = Keyboard.INSERT;
    public static uint Delete   = Keyboard.DELETE;


	/// <summary>
	/// D0 to D9 are literals equal to Keyboard.NUMBER_0 to NUMBER_9, that is 48 + n, and they are
	/// not linked to those fields.
	/// </summary>
	public static uint D0       = 48;
	public static uint D1       = 49;
	public static uint D2       = 50;
	public static uint D3       = 51;
	public static uint D4       = 52;
	public static uint D5       = 53;
	public static uint D6       = 54;
	public static uint D7       = 55;
	public static uint D8       = 56;
    public static uint D9       = 57;


	/// <summary>
	/// The letters are also literals that repeat Keyboard.A to Z (65 to 90) instead of reading
	/// them, so changing a Keyboard letter field leaves these unchanged.
	/// </summary>
	public static uint A        = 65;
	public static uint B        = 66;
	public static uint C        = 67;
	public static uint D        = 68;
	public static uint E        = 69;
	public static uint F        = 70;
	public static uint G        = 71;
	public static uint H        = 72;

	public static uint I        = 73;
	public static uint J        = 74;
	public static uint K        = 75;
	public static uint L        = 76;
	public static uint M        = 77;
	public static uint N        = 78;
	public static uint O        = 79;
	public static uint P        = 80;

	public static uint Q        = 81;
	public static uint R        = 82;
	public static uint S        = 83;
	public static uint T        = 84;
	public static uint U        = 85;
	public static uint V        = 86;
	public static uint W        = 87;
	public static uint X        = 88;
	public static uint Y        = 89;
    public static uint Z        = 90;

    /// <summary>
    /// Only F1 to F12 are exposed here, even though Keyboard has codes up to F15; F12 is 111 + 12 =
    /// 123.
    /// </summary>
    public static uint F1       = Keyboard.F1;
	public static uint F2       = Keyboard.F2;
	public static uint F3       = Keyboard.F3;
	public static uint F4       = Keyboard.F4;
	public static uint F5       = Keyboard.F5;
	public static uint F6       = Keyboard.F6;
	public static uint F7       = Keyboard.F7;
	public static uint F8       = Keyboard.F8;
	public static uint F9       = Keyboard.F9;
	public static uint F10      = Keyboard.F10;
	public static uint F11      = Keyboard.F11;
    public static uint F12      = Keyboard.F12;


	public static uint NumPad0            = Keyboard.NUMPAD_0;
	public static uint NumPad1            = Keyboard.NUMPAD_1;
	public static uint NumPad2            = Keyboard.NUMPAD_2;
	public static uint NumPad3            = Keyboard.NUMPAD_3;
	public static uint NumPad4            = Keyboard.NUMPAD_4;
	public static uint NumPad5            = Keyboard.NUMPAD_5;
	public static uint NumPad6            = Keyboard.NUMPAD_6;
	public static uint NumPad7            = Keyboard.NUMPAD_7;
	public static uint NumPad8            = Keyboard.NUMPAD_8;
	public static uint NumPad9            = Keyboard.NUMPAD_9;
	/// <summary>
	/// These keypad operators are literals equal to Keyboard's NUMPAD_MULTIPLY, NUMPAD_ADD,
	/// NUMPAD_SUBTRACT, NUMPAD_DECIMAL and NUMPAD_DIVIDE; like Alt, they do not follow any change
	/// to those fields.
	/// </summary>
	public static uint Multiply           = 106;
	public static uint Add                = 107;
	public static uint Subtract           = 109;
	public static uint Decimal            = 110;
	public static uint Divide             = 111;

	/// <summary>
	/// Unknown is 255, which is above every other value in Key (the highest is Reduction at 189),
	/// so it cannot be mistaken for one of the listed keys.
	/// </summary>
	public static uint Unknown            = 255;

    /// <summary>
    /// Reduction (189) and Equal (187) equal Keyboard.MINUS and Keyboard.EQUAL, but they are
    /// literals, not reads of those fields.
    /// </summary>
    public static uint Reduction          = 189;
    public static uint Equal              = 187;

}
}
