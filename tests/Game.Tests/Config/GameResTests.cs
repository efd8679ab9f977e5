using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using AldaRix.GameEngine.Logic;
using UnityEngine;
using Xunit;

namespace Game.Tests.Config
{
    // The config tables as the start loads them: the two GameRes bundles under the web root, the split index,
    // then the tables through ConfigVO. Each test leaves the shipped bundles and the monsters' table as the start
    // leaves them, for the classes after it.
    public class GameResTests : IDisposable
    {
        private static string WebRoot()
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "src", "GameRes")))
            {
                dir = dir.Parent;
            }
            return new Uri(Path.Combine(dir.FullName, "src", "GameRes") + "/").AbsoluteUri;
        }

        private static AssetBundle Download(string relativePath)
        {
            WWW www = new WWW(PathUtils.WebPath(relativePath));
            while (!www.isDone)
            {
                System.Threading.Thread.Sleep(1);
            }
            Assert.Null(www.error);
            return www.assetBundle;
        }

        // As UpdateUILogic.InitGame does: the two bundles under the web root, registered by name.
        private static void LoadShippedBundles()
        {
            Context.XapAbsoluteWebPath = WebRoot();
            AssetBundleManager.AddAssetBundle("GameRes_VO", Download("GameSite/local/GameRes_VO.unity3d"));
            AssetBundleManager.AddAssetBundle("GameRes", Download("GameSite/local/GameRes.unity3d"));
        }

        // The table caches start empty, as at the program's start, whatever other tests looked up before.
        private static void FreshTable<T>() where T : TableVO, new()
        {
            typeof(ConfigVO<T>).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        private static void LoadSplitIndex()
        {
            XmlDataManager.SetVOBinSplitDataDirty();
            XmlDataManager.InitMultiSplitVO();
        }

        public void Dispose()
        {
            LoadShippedBundles();
            ConfigMonsters.SetDataDirty();
            FreshTable<MonsterVO>();
            LoadSplitIndex();
        }

        [Fact]
        public void ShippedTablesLoadThroughTheGameLoaders()
        {
            LoadShippedBundles();
            ConfigGoods.SetDataDirty();
            ConfigSystemParam.SetDataDirty();
            FreshTable<GoodVO>();
            FreshTable<TaskVO>();
            FreshTable<TaskZhangJieVO>();
            LoadSplitIndex();

            GoodVO equip = ConfigVO<GoodVO>.Instance.GetData(1001);
            Assert.Equal(1, equip.Categoriy);
            Assert.Equal(1, equip.ToLevel);
            Assert.Equal(237, equip.EquipProps.Length);
            // The next row empties the properties the equipment's row set.
            GoodVO drug = ConfigVO<GoodVO>.Instance.GetData(2001);
            Assert.Equal(1, drug.UsingMode);
            Assert.Null(drug.EquipProps);
            Assert.Equal(2, ConfigVO<TaskVO>.Instance.GetData(1).NextTask);
            // A split table whose part is XML: the task chapters, which only the split index names.
            Assert.Equal(2, ConfigVO<TaskZhangJieVO>.Instance.GetData(1).EndTaskID);
            Assert.Equal(1, ConfigSystemParam.GetSystemParamIntByName("FirstMainTaskID"));
        }

        [Fact]
        public void ConfigAssetIsReadSectionAfterSection()
        {
            LoadShippedBundles();
            // A reload's short path reads the config asset again, the name parts after the task awards.
            XmlDataManager.isDirty = true;
            try
            {
                XmlDataManager.PreLoadXmlData().MoveNext();
            }
            finally
            {
                XmlDataManager.isDirty = false;
            }
            Assert.Equal("102", PlayerNameVO.GetRandomName(0));
            Assert.Equal("103", PlayerNameVO.GetRandomName(1));
        }

        private static byte[] Zip(params (string name, byte[] bytes)[] files)
        {
            MemoryStream stream = new MemoryStream();
            using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                foreach ((string name, byte[] bytes) in files)
                {
                    using (Stream s = zip.CreateEntry(name).Open())
                    {
                        s.Write(bytes, 0, bytes.Length);
                    }
                }
            }
            return stream.ToArray();
        }

        private static int Index(string field)
        {
            foreach (var pair in VOBinOperator.BuildPropertyIndexDict(typeof(MonsterVO)))
            {
                if (pair.Value == field)
                {
                    return pair.Key;
                }
            }
            throw new ArgumentException(field);
        }

        // One row of a delta table: its changes from the row before, as (property index, int value) pairs.
        private static void Row(ConfigStreamWriter writer, params (string field, int value)[] changes)
        {
            writer.WriteByte((byte)changes.Length);
            foreach ((string field, int value) in changes)
            {
                writer.WriteByte((byte)Index(field));
                writer.WriteInt(value);
            }
        }

        [Fact]
        public void SplitTableReadsThePartOfAnIdAndEachRowCarriesTheOneBefore()
        {
            ConfigStreamWriter low = new ConfigStreamWriter();
            low.WriteInt(2);
            Row(low, ("ID", 1), ("MonsterLevel", 5), ("MaxLife", 70));
            Row(low, ("ID", 2), ("MaxLife", 80));
            ConfigStreamWriter high = new ConfigStreamWriter();
            high.WriteInt(1);
            Row(high, ("ID", 11), ("MaxLife", 90));
            string index = "{\"AssetInfoDic\":{\"MonsterVO\":[{\"MinID\":1,\"MaxID\":10,\"VOBinName\":\"Low\"},{\"MinID\":11,\"MaxID\":20,\"VOBinName\":\"High\"}]}}";
            AssetBundleManager.AddAssetBundle("GameRes", AssetBundle.LoadFromMemory(Zip(("VOBinKeyInfo.json", System.Text.Encoding.UTF8.GetBytes(index)))));
            AssetBundleManager.AddAssetBundle("GameRes_VO", AssetBundle.LoadFromMemory(Zip(("Low.bytes", low.ToByteArray()), ("High.bytes", high.ToByteArray()))));
            ConfigMonsters.SetDataDirty();
            FreshTable<MonsterVO>();
            LoadSplitIndex();

            MonsterVO second = ConfigVO<MonsterVO>.Instance.GetData(2);
            Assert.Equal(5, second.MonsterLevel);
            Assert.Equal(80, second.MaxLife);
            Assert.False(ConfigVO<MonsterVO>.Instance.isAllMultiFileInit);
            Assert.Null(ConfigVO<MonsterVO>.Instance.GetData(30));

            Assert.Equal(3, ConfigVO<MonsterVO>.Instance.GetData().Count);
            Assert.True(ConfigVO<MonsterVO>.Instance.isAllMultiFileInit);
            Assert.Equal(0, ConfigVO<MonsterVO>.Instance.GetData(11).MonsterLevel);
            Assert.Equal(70, ConfigVO<MonsterVO>.Instance.GetData(1).MaxLife);
        }
    }
}
