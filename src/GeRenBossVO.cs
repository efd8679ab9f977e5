/*
 * Holds one boss row, read from XML with BossId as its ID, and answers boss questions through the
 * loaded table. Lookups go by FuBenID: GetBossData finds the row, GetBossDifficultyCopy collects
 * every row sharing its BossType keyed by DifficultyType, and GetCopyPreCopy picks the row one
 * difficulty lower. GetCurTopDifficultyByCopyId uses both to find the highest difficulty whose
 * lower step has stars in the player's data. isOpen fills a static FuBenID-keyed cache on first
 * use and compares TaskID with the player's completed main task.
 */
using System;
using System.Linq;
using Mellalia.Contract;
using Server.Data;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;

public class GeRenBossVO : TableVO
{
    public string BossName;
    public float Scale;
    public int FuBenID;
    public int TaskID;
    public int PingFen;
    public string Describe;
    public int DifficultyType;
    public string DifficultyTypeText;
    public int BossType;
    public string Pos;
    public int Show;
    public string FubenPic;
    public int EnterTime;
    public int EnterType;
    public int RecommendZL;
    public string FubenAward;
    public int OpenLevel;
    public GeRenBossVO()
    {
    }

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // The row's ID comes from BossId, while the lookups below match on FuBenID instead.
        xml.ParseInt("BossId", ref ID);
        xml.ParseStr("BossName", ref BossName);
        xml.ParseFloat("Scale", ref Scale);
        xml.ParseInt("FuBenID", ref FuBenID);
        xml.ParseInt("TaskID", ref TaskID);
        xml.ParseInt("PingFen", ref PingFen);
        xml.ParseStr("Describe", ref Describe);
        xml.ParseInt("DifficultyType", ref DifficultyType);
        xml.ParseStr("DifficultyTypeText", ref DifficultyTypeText);
        xml.ParseInt("BossType", ref BossType);
        xml.ParseStr("pos", ref Pos);
        xml.ParseInt("Show", ref Show);

        xml.ParseStr("FubenPic", ref FubenPic);
        xml.ParseInt("EnterTime", ref EnterTime);
        xml.ParseInt("EnterType", ref EnterType);
        xml.ParseStr("FubenAward", ref FubenAward);

        xml.ParseInt("RecommendZL", ref RecommendZL);
    }

    /// <summary>
    /// Copies every loaded row into a new list in the dictionary's enumeration order.
    /// </summary>
    public static ListView<GeRenBossVO> GetAllBossData()
    {
        ListView<GeRenBossVO> list = new ListView<GeRenBossVO>();
        DictionaryView<int, GeRenBossVO> dic = ConfigVO<GeRenBossVO>.Instance.GetData();
        DictionaryView<int, GeRenBossVO>.Enumerator eum = dic.GetEnumerator();
        
        while (eum.MoveNext())
        {
            list.Add(eum.Current.Value);
        }
        return list;
    }

    /// <summary>
    /// Returns the first row whose FuBenID equals copyId. When none matches it returns a fresh
    /// default instance rather than null, so callers get zero-valued fields.
    /// </summary>
    public static GeRenBossVO GetBossData(int copyId)
    {
        GeRenBossVO bossVo = new GeRenBossVO();
        DictionaryView<int, GeRenBossVO> dic = ConfigVO<GeRenBossVO>.Instance.GetData();
        DictionaryView<int, GeRenBossVO>.Enumerator eum = dic.GetEnumerator();
        while (eum.MoveNext())
        {
            if (copyId == eum.Current.Value.FuBenID)
            {
                bossVo = eum.Current.Value;
                break;
            }
        }
        return bossVo;
    }

    /// <summary>
    /// Searches copyId's BossType group for the row whose DifficultyType is one lower. For example,
    /// copyId at difficulty 3 yields the difficulty-2 row. It returns null when no such row exists,
    /// as at the lowest difficulty.
    /// </summary>
    public static GeRenBossVO GetCopyPreCopy(int copyId)
    {
        GeRenBossVO bossVo = null;
        DictionaryView<int, GeRenBossVO> bossDifficultyCopy = GetBossDifficultyCopy(copyId);

        DictionaryView<int, GeRenBossVO>.Enumerator eum = bossDifficultyCopy.GetEnumerator();

        while (eum.MoveNext())
        {
            if (eum.Current.Value.DifficultyType + 1 == GetBossData(copyId).DifficultyType)
            {
                bossVo = eum.Current.Value;
                break;
            }
        }
        return bossVo;
    }

    /// <summary>
    /// key 为难度
    /// </summary>
    /// <param name="copyId"></param>
    /// <returns></returns>
    public static DictionaryView<int, GeRenBossVO> GetBossDifficultyCopy(int copyId)
    {
        GeRenBossVO bossVo = GetBossData(copyId);

        DictionaryView<int, GeRenBossVO> dic = new DictionaryView<int, GeRenBossVO>();
        
        DictionaryView<int, GeRenBossVO> list = ConfigVO<GeRenBossVO>.Instance.GetData();
        DictionaryView<int, GeRenBossVO>.Enumerator eum = list.GetEnumerator();
        while (eum.MoveNext())
        {
            if (bossVo.BossType == eum.Current.Value.BossType)
            {
                dic.Add(eum.Current.Value.DifficultyType, eum.Current.Value);
            }
        }
        return dic;
    }
    
    /// <summary>
    /// Cache of rows keyed by FuBenID, filled by isOpen. A later row with the same FuBenID replaces
    /// an earlier one.
    /// </summary>
    private static DictionaryView<int, GeRenBossVO> geRenDir = new DictionaryView<int, GeRenBossVO>();
    public static bool isOpen(int fubenId)
    {
        
        // The cache is built only while it is empty, so later changes to the loaded table do not
        // reach it.
        if (geRenDir == null || geRenDir.Count <= 0)
        {
            ListView<GeRenBossVO> list = GetAllBossData();
            foreach (GeRenBossVO item in list)
            {
                if (geRenDir != null)
                {
                    if (!geRenDir.ContainsKey(item.FuBenID))
                    {
                        geRenDir.Add(item.FuBenID, item);
                    }
                    else
                    {
                        geRenDir[item.FuBenID] = item;
                    }
                }

            }
        }

        if (geRenDir == null || geRenDir.Count <= 0)
            return false;

        GeRenBossVO bossVo = geRenDir[fubenId];

        if (bossVo == null)
            return false;

        // Open only once the completed main task ID is strictly greater than TaskID. For example,
        // TaskID 100 needs 101 or more.
        if (Global.Data.roleData.CompletedMainTaskID <= bossVo.TaskID)
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// 通过副本Id 得到下一个可挑战难度等级
    /// </summary>
    /// <param name="copyId"></param>
    /// <returns></returns>
    public static int GetCurTopDifficultyByCopyId(int copyId)
    {
        // Starts at 1 and rises to any difficulty whose next-lower row has FuBenData with
        // StarCount above 0; rows with no lower step are skipped. With difficulties 1, 2 and 3 and
        // stars only on 1, the difficulty-2 row passes and the difficulty-3 row fails, giving 2.
        DictionaryView<int, GeRenBossVO> copys = GetBossDifficultyCopy(copyId);
        DictionaryView<int, GeRenBossVO>.Enumerator eum = copys.GetEnumerator();
        int topDifficulty = 1;
        while (eum.MoveNext())
        {
            GeRenBossVO preVO = GetCopyPreCopy(eum.Current.Value.FuBenID);
            if (preVO == null)
                continue;
            FuBenData data = AldaRix.GameEngine.Logic.Global.GetFuBenData(preVO.FuBenID);
            if (eum.Current.Value.DifficultyType > topDifficulty && data != null && data.StarCount > 0)
                topDifficulty = eum.Current.Value.DifficultyType;
        }
        return topDifficulty;
    }

}
