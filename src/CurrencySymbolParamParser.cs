/*
 * Converts currency symbol text to and from a CurrencySymbolParam. Parse trims commas from both
 * ends, splits on commas, and reads the first field as the cost type and the second as the amount.
 * Missing fields keep their defaults, and any exception is logged while the partly filled
 * parameter is still returned. Encode joins its values with commas and wraps them between two
 * Currency flags through TMTools.
 */
using System;
using System.Text;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;

public class CurrencySymbolParamParser : ISymbolParamParser
{
    public SymbolParam Parse(string str)
    {
        CurrencySymbolParam param = new CurrencySymbolParam();
        try
        {
            char splitChar = SplitChar();
            // Trimming first keeps edge commas from making empty fields: ",3,100," becomes
            // "3,100", which gives cost type 3 and amount 100.
            string[] split = str.Trim(new char[] { splitChar }).Split(splitChar);
            if (split.Length >= 1)
            {
                param.costType = (CostType)(Global.SafeConvertToInt32(split[0]));
            }
            if (split.Length >= 2)
            {
                param.costNum = Global.SafeConvertToInt32(split[1]);
            }
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError(e);
        }

        return param;
    }

    public char SplitChar()
    {
        return ',';
    }

    public int CharLength()
    {
        return 7;
    }

    public string Encode(params Object[] str)
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < str.Length; i++)
        {
            builder.Append(str[i]);
            if (i != str.Length - 1)
            {
                builder.Append(SplitChar());
            }
        }
        return TMTools.GetStringWithSplitStr(SplitChar().ToString(), SymbolFlag.Currency, builder.ToString(), SymbolFlag.Currency);
    }
}
