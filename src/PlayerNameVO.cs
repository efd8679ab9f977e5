/*
 * Builds random character names from the name table. PreLoadConfig reads every row from a binary
 * stream and sorts its strings into static pools: first parts, one-character extras, and given
 * names keyed by length and split by sex. GetRandomName then joins a random first part, an
 * optional extra and a given name while keeping the total length within NameLength. The pools are
 * static and shared by all callers, so PreLoadConfig must run before any name is generated.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ProtoBuf;
using Mellalia.Xml;
using Mellalia.Contract;

/// <summary>
/// 随机名字表配置VO
/// </summary>
public class PlayerNameVO
{
    /// <summary>
    /// 名字长度
    /// </summary>
    private const int NameLength = 6;
    /// <summary>
    /// 人名1
    /// </summary>
    public string nan;
    /// <summary>
    /// 人名1长度
    /// </summary>
    public int nan_num;
    /// <summary>
    /// 人名2
    /// </summary>
    public string nv;
    /// <summary>
    /// 人名2长度
    /// </summary>
    public int nv_num;
    /// <summary>
    /// 角色名字子集
    /// </summary>
    public string xing;
    public int xing_num;
    /// <summary>
    /// 角色名字附加子集
    /// </summary>
    public string fuhao;
    public int fuhao_num;

    /// <summary>
    /// Given-name pools keyed by string length, so a length can be chosen first and then a name of
    /// that length.
    /// </summary>
    private static Dictionary<int, List<string>> nan_Dic = new Dictionary<int, List<string>>();
    private static Dictionary<int, List<string>> nv_Dic = new Dictionary<int, List<string>>();
    private static List<string> xing_List = new List<string>();
    private static List<string> fuhao_List = new List<string>();
    /// <summary>
    /// A single generator is shared by every pick. It is seeded from a new Guid's hash.
    /// </summary>
    private static System.Random global_random = new System.Random(Guid.NewGuid().GetHashCode());

    /// <summary>
    /// The stream starts with a row count, followed by that many records in the layout written by
    /// WriteStream. The pools are emptied only when XmlDataManager.isDirty is set. Otherwise the
    /// new rows are appended to whatever is already loaded.
    /// </summary>
    public static void PreLoadConfig(ConfigStreamReader sr)
    {
        if (XmlDataManager.isDirty)
        {
            //清理上次的数据
            nan_Dic.Clear();
            nv_Dic.Clear();
            xing_List.Clear();
            fuhao_List.Clear();
        }

        int NameCount = sr.ReadInt();
        for (int i = 0; i < NameCount; i++)
        {
            //依次读名字配置
            PlayerNameVO petVO = new PlayerNameVO();
            petVO.ReadStream(sr);

            //人名1
            if (petVO.nan_num > 0)
            {
                if (!nan_Dic.ContainsKey(petVO.nan_num))
                {
                    nan_Dic.Add(petVO.nan_num, new List<string>());
                }
                nan_Dic[petVO.nan_num].Add(petVO.nan);
            }
            //人名2
            if (petVO.nv_num > 0)
            {
                if (!nv_Dic.ContainsKey(petVO.nv_num))
                {
                    nv_Dic.Add(petVO.nv_num, new List<string>());
                }
                nv_Dic[petVO.nv_num].Add(petVO.nv);
            }
            //角色名称
            if (petVO.xing_num > 0)
            {
                if (!xing_List.Contains(petVO.xing))
                {
                    xing_List.Add(petVO.xing);
                }
            }
            //角色名称2
            if (petVO.fuhao_num == 1)
            {
                // Only extras of exactly one character are pooled, and each is stored once.
                // GetRandomFuHao depends on this because it counts every added extra as length 1.
                if (!fuhao_List.Contains(petVO.fuhao))
                {
                    fuhao_List.Add(petVO.fuhao);
                }
            }

        }
    }

    /// <summary>
    /// 随机角色名字
    /// </summary>
    /// <param name="sex">角色性别</param>
    public static string GetRandomName(int sex)
    {
        // Example with NameLength 6: a 2-character first part, then one extra (length 3), then a
        // given name of at most 3 characters.
        string name = string.Empty;
        int nowLength = GetRandomXing(ref name);
        nowLength += GetRandomFuHao(ref name, nowLength);
        GetRandomName(ref name, nowLength, sex);
        return name;
    }

    /// <summary>
    /// The index is a large random number reduced modulo the pool size. An empty xing_List makes
    /// the modulo throw DivideByZeroException.
    /// </summary>
    public static int GetRandomXing(ref string xing)
    {
        int index = global_random.Next(0, 1000000000) % xing_List.Count;

        xing = xing_List[index];

        return xing.Length;
    }

    private static int GetRandomFuHao(ref string xing, int nowLength)
    {
        // The result is 1 while one more character still fits, and otherwise 6 minus nowLength. A
        // 6-character first part gives 0, so no extra is added. The returned value is what
        // GetRandomName adds to the running length.
        int toAddLength = ((1 + nowLength) <= NameLength) ? 1 : (NameLength - nowLength);

        if (toAddLength > 0)
        {
            int index = global_random.Next(0, 1000000000) % fuhao_List.Count;

            xing = xing + fuhao_List[index];
        }

        return toAddLength;
    }

    /// <summary>
    /// Any sex other than 0 selects the nv pool.
    /// </summary>
    private static void GetRandomName(ref string xing, int nowLength, int sex)
    {
        Dictionary<int, List<string>> dic = sex == 0 ? nan_Dic : nv_Dic;

        // dic.Count is the number of distinct name lengths, not the number of names. Example: keys
        // {1,2} with nowLength 3 gives 2 + 3 <= 6, so toAddLength is 2.
        int toAddLength = ((dic.Count + nowLength) <= NameLength) ? dic.Count : (NameLength - nowLength);

        if (toAddLength > 0)
        {
            // A length from 1 to toAddLength is drawn and used as the dictionary key. If no names
            // of that length exist, TryGetValue fails and nothing is appended.
            toAddLength = global_random.Next(1, toAddLength + 1);

            List<string> subList = null;
            if (dic.TryGetValue(toAddLength, out subList))
            {
                int index = global_random.Next(0, 1000000000) % subList.Count;

                xing = xing + subList[index];
            }
        }
    }

    /// <summary>
    /// 由节点初始化
    /// </summary>
    /// <param name="xml">节点信息</param>
    public void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // Each *_num field is simply the length of its string. PreLoadConfig relies on these
        // lengths for grouping and filtering.
        nan = xml.GetAttributeStr("nan");
        nan_num = nan.Length;

        nv = xml.GetAttributeStr("nv");
        nv_num = nv.Length;

        xing = xml.GetAttributeStr("xing");
        xing_num = xing.Length;

        fuhao = xml.GetAttributeStr("fuhao");
        fuhao_num = fuhao.Length;
    }

    /// <summary>
    /// 配置数据写到二进制流 - 用于二进制初始化随机名字配置
    /// </summary>
    /// <param name="sw">配置流数据</param>
    public void WriteStream(ConfigStreamWriter sw)
    {
        // The order is four strings and then four ints. ReadStream must read in exactly this
        // order.
        sw.WriteString(nan);
        sw.WriteString(nv);
        sw.WriteString(xing);
        sw.WriteString(fuhao);
        sw.WriteInt(nan_num);
        sw.WriteInt(nv_num);
        sw.WriteInt(xing_num);
        sw.WriteInt(fuhao_num);
    }

    /// <summary>
    /// 二进制流读取配置 - 用于二进制初始化随机名字配置
    /// </summary>
    /// <param name="sr">配置流数据</param>
    public void ReadStream(ConfigStreamReader sr)
    {
        nan = sr.ReadString(false);
        nv = sr.ReadString(false);
        xing = sr.ReadString(false);
        fuhao = sr.ReadString(false);
        nan_num = sr.ReadInt();
        nv_num = sr.ReadInt();
        xing_num = sr.ReadInt();
        fuhao_num = sr.ReadInt();
    }


    /// <summary>
    /// 判断是否为配置的附加子集
    /// </summary>
    public static bool HasFuHao(string fuHao)
    {
        // fuhao_List is created in its static initializer, so in practice this is a plain
        // membership test against the loaded extras.
        if (null == fuhao_List)
        {
            return false;
        }
        return fuhao_List.Contains(fuHao);
   }
}
