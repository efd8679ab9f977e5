/*
 * Declares parameter holders for currency and goods symbols, the flag strings that mark them in
 * text, and a lazily created manager that maps a flag string to its parser. Only the Currency flag
 * gets a parser, registered in the constructor. Looking up Goods or any other name returns false
 * and a null parser.
 */
using System.Collections.Generic;
using System.Text;
using AldaRix.GameEngine;
//检查符号具化

public abstract class SymbolParam
{
}

public class CurrencySymbolParam : SymbolParam
{
    public CostType costType;
    public int costNum;
}


public class GoodsSymbolParam : SymbolParam
{
    public int goodId;
    public int goodNum;
}

public class SymbolFlag
{
    public static readonly string Currency = "{Currency}";
    public static readonly string Goods = "{Goods}";
}


public class SymbolPaserManager
{
    public SymbolPaserManager()
    {
        m_parser.Add(SymbolFlag.Currency, new CurrencySymbolParamParser());
    }

    private static Dictionary<string, ISymbolParamParser> m_parser = new Dictionary<string, ISymbolParamParser>();
    private static SymbolPaserManager m_inst = null;

    /// <summary>
    /// Returns count spaces; zero or a negative count gives an empty string.
    /// </summary>
    public static string GetSpaceStr(int count)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < count; i++)
        {
            sb.Append(" ");
        }
        return sb.ToString();
    }

    public static SymbolPaserManager Inst
    {
        get
        {
            if (m_inst == null)
            {
                m_inst = new SymbolPaserManager();
            }
            return m_inst;
        }
    }

    public bool TryGetSymbolParser(string symbolName, out ISymbolParamParser parser)
    {

        return m_parser.TryGetValue(symbolName, out parser);
    }
}
