/*
 * Keeps one shared StringBuilder behind a static Instance so callers can build text without
 * allocating new builders. A caller clears it, adds text with Append or AppendFormat, then reads
 * the result with ParseString. All callers share the same buffer, so each sequence should start
 * with Clear.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class StringBuilderTool
{
    private System.Text.StringBuilder sbr;

    private StringBuilderTool()
    {
        sbr = new System.Text.StringBuilder();
    }

    /// <summary>
    /// 单实实例化代码
    /// </summary>
    private static StringBuilderTool stringBuilder = new StringBuilderTool();

    public static StringBuilderTool Instance
    {
        get
        {
            return stringBuilder;
        }
    }
    /// <summary>
    /// 清空字符串
    /// </summary>
    public void Clear()
    {
        // Removing from index 0 for the full length empties the buffer but keeps the same builder;
        // earlier text stays until this runs.
        sbr.Remove(0, sbr.Length);
    }


    /// <summary>
    /// 拼接字符
    /// </summary>
    /// <param name="str">需要拼接的字符</param>
    public void Append(string str)
    {
        sbr.Append(str);
    }

    /// <summary>
    /// 返回拼接完成后的字符串
    /// </summary>
    /// <returns></returns>
    public string ParseString()
    {
        return sbr.ToString();
    }

    /// <summary>
    /// These overloads pass one to three string arguments straight to StringBuilder.AppendFormat.
    /// </summary>
    public void AppendFormat( string str, string par1 )
    {
        sbr.AppendFormat(str, par1);
    }

    public void AppendFormat( string str, string par1 ,string par2 )
    {
        sbr.AppendFormat(str, par1, par2);
    }

    public void AppendFormat(string str, string par1, string par2,string par3)
    {
        sbr.AppendFormat(str, par1, par2,par3);
    }
}
