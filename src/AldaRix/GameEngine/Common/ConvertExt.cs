/*
 * Parses config strings with the invariant culture, so "." is the decimal mark whatever the device
 * locale is. Single values fall back to a default, and the list parsers turn each part that won't
 * parse into zero.
 */
using System;
using System.Globalization;
using AldaRix.Drawing;

namespace AldaRix.GameEngine.Common
{
    /// <summary>
    /// Conversions of config text that never throw: text that does not parse gives the default.
    /// </summary>
    public static class ConvertExt
    {
        public static int SafeConvertToInt32(string str)
        {
            int result;
            // Integer style allows surrounding spaces and a leading sign: " -5 " gives -5, while
            // "1.5" or null gives 0.
            return int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        public static long SafeConvertToInt64(string str)
        {
            long result;
            return long.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        public static float SafeConvertToFloat(string str, float defaultValue = 0)
        {
            float result;
            // Float style accepts decimals and exponents, so "1e3" gives 1000; "1,5" fails and
            // gives defaultValue.
            return float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        /// <summary>
        /// "1,2,3" gives {1, 2, 3}; null or empty text gives null.
        /// </summary>
        public static int[] String2IntArray(string str, char separator = ',')
        {
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }
            // Empty parts are kept, so "1,,3" gives {1, 0, 3} and the array length is the
            // separator count plus one.
            string[] parts = str.Split(separator);
            int[] result = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                result[i] = SafeConvertToInt32(parts[i].Trim());
            }
            return result;
        }

        public static double[] String2DoubleArray(string str, char separator = ',')
        {
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }
            string[] parts = str.Split(separator);
            double[] result = new double[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                // A failed TryParse writes 0 into the slot, so a bad part reads as 0.
                double.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out result[i]);
            }
            return result;
        }

        /// <summary>
        /// "x1,y1|x2,y2" gives one point a pair; null or empty text gives null.
        /// </summary>
        public static Point[] StrToPointArray2(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }
            // Empty pairs are dropped, so "1,2||3,4" gives two points. A pair with no comma gets Y
            // 0, so "5" gives (5, 0).
            string[] pairs = str.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            Point[] result = new Point[pairs.Length];
            for (int i = 0; i < pairs.Length; i++)
            {
                string[] xy = pairs[i].Split(',');
                result[i] = new Point(SafeConvertToInt32(xy[0].Trim()), xy.Length > 1 ? SafeConvertToInt32(xy[1].Trim()) : 0);
            }
            return result;
        }
    }
}
