/*
 * Shared static state with no logic of its own. Goods, sale and suit entries are held as raw
 * strings that start empty. The flags, timings and lists use their own types and start as false,
 * zero or empty. Being static, the values last as long as the app domain, and any code can read or
 * change them.
 */
using System.Collections.Generic;

/// <summary>
/// What the test tool window shows and remembers between its commands.
/// </summary>
public static class TestGUIData
{
    /// <summary>
    /// Stored as entered text; nothing here parses or checks them.
    /// </summary>
    public static string GoodsID = string.Empty;
    public static string GoodsCount = string.Empty;
    public static string GoodsBind = string.Empty;
    public static string GoodsLevel = string.Empty;
    public static string GoodsAppLev = string.Empty;
    public static string GoodsLuck = string.Empty;
    public static string GoodsExcelence = string.Empty;
    public static string SaleType = string.Empty;
    public static string SaleID = string.Empty;
    public static string SaleMoney = string.Empty;
    public static string SaleColor = string.Empty;
    public static string SaleDesc = string.Empty;
    public static string SuitID = string.Empty;
    public static string SuitColorLevel = string.Empty;

    /// <summary>
    /// The other resolution that the screen size command switches to.
    /// </summary>
    public static int ScreenWidth = 1280;
    /// <summary>
    /// The default pair is 1280 by 720.
    /// </summary>
    public static int ScreenHeight = 720;

    public static bool ShowZuDang = false;
    public static bool ShowZhouWei = false;

    public static string DecryptName = string.Empty;
    public static float DecryptBeginTime = 0f;
    public static float DecryptEndTime = 0f;
    public static float VoiceLength = 0f;
    public static float TransmitLength = 0f;
    public static int TP_ProcID = 0;

    /// <summary>
    /// Both lists start empty and are never cleared here.
    /// </summary>
    public static List<string> Props_Titles = new List<string>();
    public static List<double[]> Props_VArray = new List<double[]>();
}
