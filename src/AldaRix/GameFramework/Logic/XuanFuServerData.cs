/*
 * Keeps the client's server list and splits it into ordinary servers and servers grouped by their
 * zhuanshuid. Assigning ServerInfos filters that list in place and clears the cached ordinary
 * list. NormalServerInfos and ZhuanShuInfoDir are built lazily on first read from ServerInfos and
 * zhuanShuInfo. Assigning zhuanShuInfo drops the grouping so it is rebuilt on the next read. Clear
 * resets every collection and the comma list held in ZhuanShuSeverList.
 */
using System.Collections;
using System.Collections.Generic;
using Server;
using Server.Data;
using AldaRix.GameEngine.Logic;
namespace AldaRix.GameFramework.Logic
{
    public class XuanFuServerData
    {
        public BuffServerInfo RecommendServer;
        public BuffServerInfo LastServer;
        public List<BuffServerInfo> RecordServerInfos;
        public List<BuffServerInfo> RecommendServerInfos;
        public int ClientInfo;
        public List<BuffServerInfo> HuiGuiZhuanShuListServerData;
        public string ZhuanShuSeverList;

        /// <summary>
        /// Backing list for ServerInfos; the setter removes entries from this same object, so the
        /// caller's list is changed too.
        /// </summary>
        private List<BuffServerInfo> serverInfos;
        /// <summary>
        /// Cached result of NormalServerInfos; it may be the very same object as serverInfos.
        /// </summary>
        private List<BuffServerInfo> normalServerInfos;

        public List<BuffServerInfo> ServerInfos
        {
            get { return serverInfos; }
            set
            {
                // The cache is emptied, not set to null, so the next NormalServerInfos read
                // rebuilds it; if it was the same object as the previous server list, that list is
                // emptied as well.
                serverInfos = value;
                if (normalServerInfos != null && normalServerInfos.Count > 0)
                {
                    normalServerInfos.Clear();
                }
                FilterHuiGuiZhuanShuFuServer();
            }
        }
        /// <summary>
        /// Removes, in place, entries whose zhuanshuid is "100" unless their nServerID appears in
        /// ZhuanShuSeverList. For example, with "3,7", such entries with IDs 3 or 7 stay and every
        /// other one is removed; with an empty or null list, all of them are removed.
        /// </summary>
        private void FilterHuiGuiZhuanShuFuServer()
        {
            if (serverInfos == null)
            {
                return;
            }
            List<int> serverIdList = null;
            if (!string.IsNullOrEmpty(ZhuanShuSeverList))
            {
                string[] severIds = ZhuanShuSeverList.Split(',');
                if (severIds != null && severIds.Length > 0)
                {
                    serverIdList = new List<int>();
                    for (int i = 0; i < severIds.Length; i++)
                    {
                        serverIdList.Add(Global.SafeConvertToInt32(severIds[i]));
                    }
                }
            }
            // Walks backwards so RemoveAt only shifts entries that have already been checked.
            for (int i = serverInfos.Count - 1; i >= 0; i--)
            {
                if (serverInfos[i].zhuanshuid == "100")
                {
                    if (serverIdList == null)
                    {
                        serverInfos.RemoveAt(i);
                    }
                    else
                    {
                        if (!serverIdList.Contains(serverInfos[i].nServerID))
                        {
                            serverInfos.RemoveAt(i);
                        }
                    }

                }
            }
        }

        public bool IsShowHuiGuiRecommonUI()
        {
            return !string.IsNullOrEmpty(ZhuanShuSeverList);
        }
        /// <summary>
        /// Returns true only when the first zhuanShuInfo entry with this id has iszhuanshu exactly
        /// "1"; a null or empty id, no list, no match or any other flag gives false.
        /// </summary>
        public bool IsZhuanShuUser(string zhuanShuId)
        {
            bool result = false;
            if (string.IsNullOrEmpty(zhuanShuId))
            {
                return result;
            }
            if (zhuanshuInfo != null && zhuanshuInfo.Count > 0)
            {
                BuffZhuanShuInfo info = zhuanshuInfo.Find(x => { return x.id.Equals(zhuanShuId); });
                if (info != null)
                {
                    string iszhuanshu = info.iszhuanshu;
                    if (string.IsNullOrEmpty(iszhuanshu))
                    {
                        return false;
                    }
                    return iszhuanshu.Equals("1");
                }
            }
            return result;
        }
        public void Clear()
        {
            RecommendServer = null;
            LastServer = null;
            if (RecordServerInfos != null)
            {
                RecordServerInfos.Clear();
                RecordServerInfos = null;
            }
            if (RecommendServerInfos != null)
            {
                RecommendServerInfos.Clear();
                RecommendServerInfos = null;
            }
            // Assigning null goes through the setter; the filter returns at once on null. The
            // Clear before it empties the list object itself, so every holder of that reference
            // sees it empty.
            if (ServerInfos != null)
            {
                ServerInfos.Clear();
                ServerInfos = null;
            }
            if (normalServerInfos != null)
            {
                normalServerInfos.Clear();
                normalServerInfos = null;
            }
            if (zhuanshuInfo != null)
            {
                zhuanshuInfo.Clear();
                zhuanshuInfo = null;
            }
            if (zhuanShuInfoDir != null)
            {
                zhuanShuInfoDir.Clear();
                zhuanShuInfoDir = null;
            }
            if (HuiGuiZhuanShuListServerData != null)
            {
                HuiGuiZhuanShuListServerData.Clear();
                HuiGuiZhuanShuListServerData = null;
            }
            ZhuanShuSeverList = null;
        }
        /// <summary>
        /// Rebuilt whenever the cache is null or empty. It holds the servers whose zhuanshuid is
        /// not a key of ZhuanShuInfoDir. When there are no groups, it is ServerInfos itself rather
        /// than a copy. It stays null or empty while ServerInfos is null or empty.
        /// </summary>
        public List<BuffServerInfo> NormalServerInfos
        {
            get
            {
                if (normalServerInfos == null || normalServerInfos.Count <= 0)
                {
                    if (ServerInfos != null && ServerInfos.Count > 0)
                    {
                        if (ZhuanShuInfoDir != null && ZhuanShuInfoDir.Count > 0)
                        {
                            normalServerInfos = ServerInfos.FindAll(x =>
                            {
                                return !ZhuanShuInfoDir.ContainsKey(x.zhuanshuid);
                            });
                        }
                        else
                        {
                            normalServerInfos = ServerInfos;
                        }
                    }
                }
                return normalServerInfos;
            }
        }
        /// <summary>
        /// Ascending by nServerID: comparing ID 5 with ID 12 gives a negative result.
        /// </summary>
        private int NormalServerSort(BuffServerInfo info1, BuffServerInfo info2)
        {
            return info1.nServerID.CompareTo(info2.nServerID);
        }
        private List<BuffZhuanShuInfo> zhuanshuInfo;
        public List<BuffZhuanShuInfo> zhuanShuInfo
        {
            get { return zhuanshuInfo; }
            set
            {
                // Dropping the grouping makes the next ZhuanShuInfoDir read regroup the servers
                // against the new entries.
                zhuanshuInfo = value;
                if (zhuanShuInfoDir != null)
                {
                    zhuanShuInfoDir = null;
                }
            }
        }
        private Dictionary<string, List<BuffServerInfo>> zhuanShuInfoDir;
        public Dictionary<string, List<BuffServerInfo>> ZhuanShuInfoDir
        {
            get
            {
                if (zhuanShuInfoDir == null)
                {
                    // The dictionary is created before loading because LoadZhuanShuInfo fills the
                    // field. It stays cached even when left empty, until zhuanShuInfo is assigned
                    // again.
                    zhuanShuInfoDir = new Dictionary<string, List<BuffServerInfo>>();
                    LoadZhuanShuInfo();
                }
                return zhuanShuInfoDir;
            }
        }
        /// <summary>
        /// Linear search that returns the first server with this ID, or null when there is none or
        /// the list is empty.
        /// </summary>
        public BuffServerInfo GetServerInfo(int zoneID)
        {
            if (ServerInfos == null || ServerInfos.Count <= 0)
            {
                return null;
            }
            for (int i = 0; i < ServerInfos.Count; i++)
            {
                if (ServerInfos[i].nServerID == zoneID)
                    return ServerInfos[i];
            }
            return null;
        }
        /// <summary>
        /// Reading ZhuanShuInfoDir builds the grouping if needed; only ids matching at least one
        /// server are counted.
        /// </summary>
        public int GetZhuanShuTypeCount()
        {
            return ZhuanShuInfoDir.Count;
        }
        /// <summary>
        /// Groups servers by each non-empty zhuanShuInfo id. With ids "a" and "b" and two servers
        /// whose zhuanshuid is "a", the result is {a: [both servers]} and "b" is left out. A
        /// repeated id replaces its earlier entry with an equal list.
        /// </summary>
        private void LoadZhuanShuInfo()
        {
            if (zhuanShuInfo == null || zhuanShuInfo.Count <= 0)
            {
                return;
            }
            IEnumerator<BuffZhuanShuInfo> iter = zhuanShuInfo.GetEnumerator();
            while (iter.MoveNext())
            {
                if (string.IsNullOrEmpty(iter.Current.id))
                {
                    continue;
                }
                List<BuffServerInfo> list = ServerInfos.FindAll(x =>
                {
                    return x.zhuanshuid.Equals(iter.Current.id);
                });
                if (list == null || list.Count <= 0)
                {
                    continue;
                }
                if (zhuanShuInfoDir.ContainsKey(iter.Current.id))
                {
                    zhuanShuInfoDir[iter.Current.id] = list;
                }
                else
                {
                    zhuanShuInfoDir.Add(iter.Current.id, list);
                }
            }
        }
    }
}
