/*
 * Holds one buff definition per BuffID and level, keyed as BuffID * 1000 + BuffLevel and read from
 * a binary config stream. ReadStream and WriteStream share one field order. Deserialize and
 * PreLoadConfig fill the static buffInfoDatas from a stream, Deserialize then hands that store to
 * ConfigVO, and both GetBuffInfoVO overloads look up through ConfigVO with the same key.
 */
using System;
using System.Text;
using System.Collections.Generic;

using UnityEngine;

using Server.Data;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;

    [Serializable]
    public class BuffInfoVO : TableVO, XmlDataManager.IVOStream
    {
        public int BuffID;
        public int BuffLevel;
        public string BuffName;
        public string BuffTooltips;
        public int BuffIcon;
        public int MaxLayer;
        public string flags;
        public int DecorationID;
        public string ImmuStatus;
        public int Duration;
        public int BuffStatus;

        /// <summary>
        /// ReadStream fills this from the paired property id and value arrays; it is excluded from
        /// serialization.
        /// </summary>
        [NonSerialized]
        public Dictionary<int, float> ExtProPertyDict = new Dictionary<int, float>();

        private int[] extraProperties;
        private float[] extraPropValues;

        /// <summary>
        /// Shared across calls, so entries accumulate until PreLoadConfig clears them while
        /// XmlDataManager.isDirty is set.
        /// </summary>
        private static DictionaryView<int, BuffInfoVO> buffInfoDatas = new DictionaryView<int, BuffInfoVO>();

        /// <summary>
        /// Reads a count and that many records from an asset in an already cached AssetBundle, then
        /// merges them into buffInfoDatas and publishes the store. Any exception is caught and
        /// logged.
        /// </summary>
        public static void Deserialize<T>(string xmlName, string resName, DictionaryView<int, T> dic) where T : TableVO
        {
            try
            {
                xmlName = XmlManager.GetOnlyFileName(xmlName);

                AssetBundle assetbundle = AssetBundleManager.GetAssetBundle(resName);
                // A missing bundle or asset logs an error and returns before any data changes.
                if (null == assetbundle)
                {
                    Debug.LogError(string.Format("GetResVOXml异常, 缓存中没找到 {0}", resName));
                    return;
                }
                TextAsset data = assetbundle.LoadAsset(xmlName) as TextAsset;
                if (null == data)
                {
                    Debug.LogError(string.Format("GetResVOXml异常, 从缓存获取 {0}后，解析: {1} 失败", resName, xmlName));
                    return;
                }

                ConfigStreamReader reader = new ConfigStreamReader(data.bytes);
                UnityEngine.Object.DestroyImmediate(data, true);

                DictionaryView<int, BuffInfoVO> buffInfos = new DictionaryView<int,BuffInfoVO>();
                int dataCount = reader.ReadInt();
                for (int i = 0; i < dataCount; i++)
                {
                    BuffInfoVO vo = new BuffInfoVO();
                    vo.ReadStream(reader);

                    // A repeated ID within one file makes Add throw, and the catch logs it, so
                    // nothing from that file reaches buffInfoDatas or ConfigVO.
                    buffInfos.Add(vo.ID, vo);
                }
                Debug.LogError("解析文件:" + xmlName + "生成数据个数:" + buffInfos.Count);
                reader.Dispose();

                using (DictionaryView<int, BuffInfoVO>.Enumerator it = buffInfos.GetEnumerator())
                {
                    while (it.MoveNext())
                    {
                        // Indexer assignment replaces entries left by earlier calls instead of
                        // throwing.
                        buffInfoDatas[it.Current.Key] = it.Current.Value;
                    }
                }
                ConfigVO<BuffInfoVO>.Instance.SetData(buffInfoDatas);
            }
            catch (Exception ex)
            {
                MUDebug.LogException(ex);
            }
        }

        /// <summary>
        /// Fills buffInfoDatas from an open stream, clearing it first only when
        /// XmlDataManager.isDirty is set. This method neither disposes the stream nor publishes to
        /// ConfigVO.
        /// </summary>
        public static void PreLoadConfig(ConfigStreamReader stream)
        {
            if (XmlDataManager.isDirty)
            {
                buffInfoDatas.Clear();
            }
            int dataCount = stream.ReadInt();
            for (int i = 0; i < dataCount; i++)
            {
                BuffInfoVO vo = new BuffInfoVO();
                vo.ReadStream(stream);

                // BuffID 25 at level 3 gives 25003; keys stay distinct only while BuffLevel is
                // between 0 and 999.
                int id = vo.BuffID * 1000 + vo.BuffLevel;
                // A repeated key logs the BuffID and level and skips the record, so the first
                // record is kept.
                if (buffInfoDatas.ContainsKey(id))
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(Localization.Get("STR_PEIBIAOCUOWU144"));
                    sb.Append(vo.BuffID);
                    sb.Append(" Level:");
                    sb.Append(vo.BuffLevel);
                    MUDebug.LogError(sb.ToString());
                    continue;
                }

                buffInfoDatas.Add(id, vo);
            }
        }

        /// <summary>
        /// 用BuffData 来取 数据 ，这样就可以知道buff的等级了
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static BuffInfoVO GetBuffInfoVO(BuffData data)
        {
            if (data == null)
            {
                MUDebug.LogError("Buffer Is Null");
                return null;
            }
            int id = data.BuffID * 1000 + data.BuffLevel;


            BuffInfoVO vo = ConfigVO<BuffInfoVO>.Instance.GetData(id);

            return vo;
        }

        /// <summary>
        /// 这个方法一般是在瞬发型技能中使用的 
        /// 在瞬发类技能中 需要调用一个技能描述的方法
        /// </summary>
        /// <param name="BuffID"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public static BuffInfoVO GetBuffInfoVO(int BuffID, int level = 1)
        {
            // Level defaults to 1, so GetBuffInfoVO(25) looks up 25001.
            return ConfigVO<BuffInfoVO>.Instance.GetData(BuffID * 1000 + level);
        }

        /// <summary>
        /// The order must match ReadStream exactly, including both arrays before Duration and
        /// ImmuStatus before BuffStatus; changing one side alone misaligns every later field.
        /// </summary>
        public void WriteStream(ConfigStreamWriter writer)
        {
            writer.WriteInt(BuffID);
            writer.WriteInt(BuffLevel);
            writer.WriteString(BuffName);
            writer.WriteString(BuffTooltips);
            writer.WriteInt(BuffIcon);
            writer.WriteInt(MaxLayer);
            writer.WriteString(flags);
            writer.WriteInt(DecorationID);
            writer.WriteIntArray(extraProperties);
            writer.WriteFloatArray(extraPropValues);
            writer.WriteInt(Duration);
            writer.WriteString(ImmuStatus);
            writer.WriteInt(BuffStatus);
        }

        /// <summary>
        /// BuffStatus 2 sets DingShen and 1 sets XuanYun; any other value sets neither.
        /// </summary>
        public bool DingShen { get { return BuffStatus == 2; } }
        public bool XuanYun { get { return BuffStatus == 1; } }

        public void ReadStream(ConfigStreamReader reader)
        {
            BuffID = reader.ReadInt();
            BuffLevel = reader.ReadInt();
            BuffName = reader.ReadString(true);
            BuffTooltips = reader.ReadString(true);
            BuffIcon = reader.ReadInt();
            MaxLayer = reader.ReadInt();
            flags = reader.ReadString(true);
            DecorationID = reader.ReadInt();
            int[] properties = reader.ReadIntArray();
            float[] propValues = reader.ReadFloatArray();
            // The arrays are paired by index, and a null array or unequal lengths store nothing. A
            // repeated id keeps its last value: ids {3,3} with values {1,2} leave 3 mapped to 2.
            if (properties != null && propValues != null && properties.Length == propValues.Length)
            {
                for (int i = 0; i < properties.Length; i++)
                {
                    this.ExtProPertyDict[properties[i]] = propValues[i];
                }
            }
            Duration = reader.ReadInt();
            ImmuStatus = reader.ReadString(true);
            // A stored "0" becomes null, so callers test ImmuStatus for null rather than for "0".
            if(ImmuStatus == "0")
            {
                ImmuStatus = null;
            }
            BuffStatus = reader.ReadInt();
            // ID is derived last, giving the same composite key that PreLoadConfig and the lookups
            // use.
            ID = BuffID * 1000 + BuffLevel;
        }

    }
