/*
 * Holds integer codes as mutable public static fields for cursor, scroll-bar and stretch modes,
 * each numbered from 0, plus a data class carrying two public ints, key and num.
 */
namespace AldaRix.GameEngine
{
   public class Cursors
    {
        public static int Auto = 0;
        public static int Hand = 1;
    }
   public class ScrollBarVisibility
    {
        public static int Disabled = 0;
        public static int Auto = 1;
        public static int Hidden = 2;
        public static int Visible = 3;
    }


   public class StretchSL
   {
       public static int None=0;
       public static int Fill = 1;
       public static int Uniform = 2;
       public static int UniformToFill = 3;
   }

   public class ShengXiaoYunChenXiaZhuData
   {
       public int key;
       public int num;
   }

}
