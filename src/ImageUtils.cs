/*
 * Identifies an image format by checking the leading signature bytes of an in-memory file. Each
 * check returns false for null or too-short arrays instead of throwing, and none of them checks
 * anything past the signature.
 */
using UnityEngine;
/// <summary>
/// 图片工具类
/// </summary>
public class ImageUtils
{
    /// <summary>
    /// 判断是否为gif图片
    /// </summary>
    public static bool IsGif(byte[] datas)
    {
        if (datas == null)
        {
            return false;
        }
        if (datas.Length < 3)
        {
            return false;
        }
        // Only the three-letter tag is compared, so any version text after it is accepted.
        if (datas[0] != (byte)'G' ||
            datas[1] != (byte)'I' ||
            datas[2] != (byte)'F')
        {
            return false;

        }
        return true;
    }
    /// <summary>
    /// 是否png图片
    /// </summary>
    public static bool IsPng(byte[] datas)
    {
        if (datas == null)
        {
            return false;
        }
        if (datas.Length < 8)
        {
            return false;
        }
        // All eight leading bytes must equal the fixed signature exactly.
        if (datas[0] != 0x89 ||
            datas[1] != 0x50 ||
            datas[2] != 0x4E ||
            datas[3] != 0x47 ||
            datas[4] != 0x0D ||
            datas[5] != 0x0A ||
            datas[6] != 0x1A ||
            datas[7] != 0x0A)
        {
            return false;
        }
        return true;

       
    }

    /// <summary>
    /// 是否jpg文件
    /// </summary>
    public static bool IsJpg(byte[] datas)
    {
        if (datas == null)
        {
            return false;
        }
        if (datas.Length < 4)
        {
            return false;
        }
        // The first three bytes must match exactly; the fourth only has to be 0xC0 or higher.
        if (datas[0] != 0xFF ||
            datas[1] != 0xD8 ||
            datas[2] != 0xFF ||
            datas[3] < 0xC0)
        {
            return false;
        }
        return true;
    }


}
