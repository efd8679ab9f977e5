/*
 * Holds one row of a table loaded from XML and finds a row by category and suit. CopyFrom fills
 * the four fields from attributes. GetVoByCategorityAndSuit scans the loaded list in order and
 * returns the first row whose comma-separated Categoriy holds the given number and whose
 * FuMoFuSuit equals the suit.
 */
using System;
using AldaRix.Common;

///符文对应表
public class FuMoVO : TableVO
{
    public int FuMoFuSuit;//-符文套装ID
    public string Categoriy;
    public string FuMoProPerty;

    public FuMoVO()
    {

    }

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("FuMoFuSuit", ref FuMoFuSuit);

        xml.ParseStr("Categoriy", ref Categoriy);
        xml.ParseStr("FuMoProPerty", ref FuMoProPerty);
    }


    public static FuMoVO GetVoByCategorityAndSuit(int cate, int suitId)
    {
        ListView<FuMoVO> list = ConfigVO<FuMoVO>.Instance.GetDataList();
        if(null != list)
        {
            foreach(var vo in list)
            {
                // A Categoriy such as "3,5" splits into two entries, so cate 5 with a matching
                // suit returns this row. An entry that is not an integer makes int.Parse throw.
                string[] idStr = vo.Categoriy.Split(',');
                if (idStr.Length == 1)
                {
                    if (int.Parse(idStr[0]) == cate && vo.FuMoFuSuit == suitId)
                        return vo;
                }
                else
                {
                    for (int i = 0; i < idStr.Length; ++i)
                    {
                        var modelId = int.Parse(idStr[i]);
                        if (modelId == cate && vo.FuMoFuSuit == suitId)
                            return vo;
                    }
                }
                
            }
        }

        // Reached when the list is null or when no row matches both values.
        return null;
    }
}
