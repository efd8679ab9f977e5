/*
 * Publishes layout words such as Left, Stretch and Vertical as static strings equal to their own
 * field names; the constructor sets nothing, since every field is static.
 */
using System;
namespace AldaRix.GameEngine
{
	public class Layout
	{
        public static String Left        = "Left";
        public static String Right       = "Right";
        public static String Top         = "Top";
        public static String Bottom      = "Bottom";
        public static String Stretch     = "Stretch";
        public static String Center      = "Center";     
        public static String Horizontal  = "Horizontal";     
        public static String Vertical    = "Vertical";      

	public Layout ()
	{
	}
}
}
