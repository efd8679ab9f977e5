/*
 * Holds one row of the random-attribute table: a name, a property string, twenty numbered groups
 * of Quality, RamdomNum and Probablity columns, and a Zhanli value. CopyFrom reads ID through the
 * base class and then each column by its exact attribute name. Groups 1 to 4 are parsed into typed
 * fields, int Quality and float Probablity, while groups 5 to 20 are kept as strings, so code
 * reading those later groups has to convert them itself. GetDataByID and GetEnumrator read from
 * ConfigVO<SuiJiShuXingVO>.
 */
using AldaRix.Common;
/// <summary>
/// 随机属性表
/// </summary>
public class SuiJiShuXingVO : TableVO
{
    public string Name;

    public string Property;

    /// <summary>
    /// Group 1 of 20; groups 1 to 4 use int for Quality and float for Probablity.
    /// </summary>
    public int Quality1;

    /// <summary>
    /// Stored as text in every group, including the typed ones.
    /// </summary>
    public string RamdomNum1;

    public float Probablity1;

    public int Quality2;

    public string RamdomNum2;

    public float Probablity2;

    public int Quality3;

    public string RamdomNum3;

    public float Probablity3;

    public int Quality4;

    public string RamdomNum4;

    public float Probablity4;

    /// <summary>
    /// From group 5 on, Quality, RamdomNum and Probablity are all strings, so comparing them
    /// numerically with Quality1 to Quality4 needs a parse first.
    /// </summary>
    public string Quality5;

    public string RamdomNum5;

    public string Probablity5;

    public string Quality6;

    public string RamdomNum6;

    public string Probablity6;

    public string Quality7;

    public string RamdomNum7;

    public string Probablity7;

    public string Quality8;

    public string RamdomNum8;

    public string Probablity8;

    public string Quality9;

    public string RamdomNum9;

    public string Probablity9;

    public string Quality10;

    public string RamdomNum10;

    public string Probablity10;

    public string Quality11;

    public string RamdomNum11;

    public string Probablity11;

    public string Quality12;

    public string RamdomNum12;

    public string Probablity12;

    public string Quality13;

    public string RamdomNum13;

    public string Probablity13;

    public string Quality14;

    public string RamdomNum14;

    public string Probablity14;

    public string Quality15;

    public string RamdomNum15;

    public string Probablity15;

    public string Quality16;

    public string RamdomNum16;

    public string Probablity16;

    public string Quality17;

    public string RamdomNum17;

    public string Probablity17;

    public string Quality18;

    public string RamdomNum18;

    public string Probablity18;

    public string Quality19;

    public string RamdomNum19;

    public string Probablity19;

    public string Quality20;

    public string RamdomNum20;

    public string Probablity20;
    /// <summary>
    /// A float here, unlike the int ZhanLi fields of SoulBeastVO and StarChainVO.
    /// </summary>
    public float Zhanli;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // Reads ID first; the fields below follow in group order, each attribute name matching its
        // field name exactly, RamdomNum and Probablity spellings included.
        base.CopyFrom(xml);

        xml.ParseStr("Name", ref this.Name);
        xml.ParseStr("Property", ref this.Property);
        // Groups 1 to 4 are converted at load time through ParseInt and ParseFloat.
        xml.ParseInt("Quality1", ref this.Quality1);
        xml.ParseStr("RamdomNum1", ref this.RamdomNum1);
        xml.ParseFloat("Probablity1", ref this.Probablity1);
        xml.ParseInt("Quality2", ref this.Quality2);
        xml.ParseStr("RamdomNum2", ref this.RamdomNum2);
        xml.ParseFloat("Probablity2", ref this.Probablity2);
        xml.ParseInt("Quality3", ref this.Quality3);
        xml.ParseStr("RamdomNum3", ref this.RamdomNum3);
        xml.ParseFloat("Probablity3", ref this.Probablity3);
        xml.ParseInt("Quality4", ref this.Quality4);
        xml.ParseStr("RamdomNum4", ref this.RamdomNum4);
        xml.ParseFloat("Probablity4", ref this.Probablity4);
        // Groups 5 to 20 are read with ParseStr only, leaving any conversion to the caller.
        xml.ParseStr("Quality5", ref this.Quality5);
        xml.ParseStr("RamdomNum5", ref this.RamdomNum5);
        xml.ParseStr("Probablity5", ref this.Probablity5);
        xml.ParseStr("Quality6", ref this.Quality6);
        xml.ParseStr("RamdomNum6", ref this.RamdomNum6);
        xml.ParseStr("Probablity6", ref this.Probablity6);
        xml.ParseStr("Quality7", ref this.Quality7);
        xml.ParseStr("RamdomNum7", ref this.RamdomNum7);
        xml.ParseStr("Probablity7", ref this.Probablity7);
        xml.ParseStr("Quality8", ref this.Quality8);
        xml.ParseStr("RamdomNum8", ref this.RamdomNum8);
        xml.ParseStr("Probablity8", ref this.Probablity8);
        xml.ParseStr("Quality9", ref this.Quality9);
        xml.ParseStr("RamdomNum9", ref this.RamdomNum9);
        xml.ParseStr("Probablity9", ref this.Probablity9);
        xml.ParseStr("Quality10", ref this.Quality10);
        xml.ParseStr("RamdomNum10", ref this.RamdomNum10);
        xml.ParseStr("Probablity10", ref this.Probablity10);
        xml.ParseStr("Quality11", ref this.Quality11);
        xml.ParseStr("RamdomNum11", ref this.RamdomNum11);
        xml.ParseStr("Probablity11", ref this.Probablity11);
        xml.ParseStr("Quality12", ref this.Quality12);
        xml.ParseStr("RamdomNum12", ref this.RamdomNum12);
        xml.ParseStr("Probablity12", ref this.Probablity12);
        xml.ParseStr("Quality13", ref this.Quality13);
        xml.ParseStr("RamdomNum13", ref this.RamdomNum13);
        xml.ParseStr("Probablity13", ref this.Probablity13);
        xml.ParseStr("Quality14", ref this.Quality14);
        xml.ParseStr("RamdomNum14", ref this.RamdomNum14);
        xml.ParseStr("Probablity14", ref this.Probablity14);
        xml.ParseStr("Quality15", ref this.Quality15);
        xml.ParseStr("RamdomNum15", ref this.RamdomNum15);
        xml.ParseStr("Probablity15", ref this.Probablity15);
        xml.ParseStr("Quality16", ref this.Quality16);
        xml.ParseStr("RamdomNum16", ref this.RamdomNum16);
        xml.ParseStr("Probablity16", ref this.Probablity16);
        xml.ParseStr("Quality17", ref this.Quality17);
        xml.ParseStr("RamdomNum17", ref this.RamdomNum17);
        xml.ParseStr("Probablity17", ref this.Probablity17);
        xml.ParseStr("Quality18", ref this.Quality18);
        xml.ParseStr("RamdomNum18", ref this.RamdomNum18);
        xml.ParseStr("Probablity18", ref this.Probablity18);
        xml.ParseStr("Quality19", ref this.Quality19);
        xml.ParseStr("RamdomNum19", ref this.RamdomNum19);
        xml.ParseStr("Probablity19", ref this.Probablity19);
        xml.ParseStr("Quality20", ref this.Quality20);
        xml.ParseStr("RamdomNum20", ref this.RamdomNum20);
        xml.ParseStr("Probablity20", ref this.Probablity20);
        // Parsed as a float to match the field type.
        xml.ParseFloat("Zhanli", ref this.Zhanli);
    }

    /// <summary>
    /// 根据ID获取表数据
    /// </summary>
    /// <param name="id">ID</param>
    /// <returns></returns>
    public static SuiJiShuXingVO GetDataByID(int id)
    {
        // Lookup by the table ID read in base.CopyFrom.
        return ConfigVO<SuiJiShuXingVO>.Instance.GetData(id);
    }

    /// <summary>
    ///获取所有表数据的枚举类
    /// </summary>
    /// <returns></returns>
    public static DictionaryView<int, SuiJiShuXingVO>.Enumerator GetEnumrator()
    {
        // Enumerates all loaded rows of this table.
        return ConfigVO<SuiJiShuXingVO>.Instance.GetData().GetEnumerator();
    }
}
