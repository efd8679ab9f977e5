/*
 * Builds per-map grid data for GScene from map XML files and runs the leader's delayed skill hits.
 * The loaders read the anquanqu, teleports, link and guangmu files for the current map and write
 * values into CurrentMapData.TerrainWithTeleports or CurrentMapData.fixedObstruction, so
 * CurrentMapData must already hold grids of the right size when they run.
 * InitLuolanFazhenTeleports rebuilds the map's teleports from server gate data, destroying and
 * recreating objects registered in ObjectsManager. For skills, DoSkill queues one HitDate per
 * skill action into HitLst with a due time. DoHit, called repeatedly, takes out entries whose time
 * has passed and passes them to HitEnemyBySkill, which picks targets through CanAttack and shape
 * tests such as IsInCircle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;
using AldaRix.GameEngine.Common;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Utilities;
using AldaRix.GameEngine.Teleport;
using AldaRix.GameEngine.Decoration;
using AldaRix.GameFramework.Logic;
using AldaRix.Drawing;

using Server.Tools;
using Server.Data;

using UnityEngine;


using Mellalia.Xml;


namespace AldaRix.GameEngine.Scene
{
    public partial class GScene
    {
        /// <summary>
        /// 加载安全区的配置
        /// </summary>
        private void LoadAnQuanQuXml()
        {
            //加载安全区的配置
            string anfangqu = string.Format("anquanqu.Xml");

            // This file is looked up by MapPicCode, while every settings file below is looked up
            // by MapCode, so maps that share a picture share this grid data.
            XElement x_MapAnQuan = ConfigMap.GetGameMapXml(MapPicCode, anfangqu);
            // Value holds comma-separated "x_y" pairs; an empty attribute skips all work.
            string anQuanQu = XmlManager.GetXElementAttributeStr(x_MapAnQuan, "Value");
            if (anQuanQu!= string.Empty)
            {
                string[] anQuanQus = anQuanQu.Split(',');
                for (int i = 0; i < anQuanQus.Length; i++)
                {
                    // Blank entries, such as the one left by a trailing comma in "40_60,", are
                    // skipped instead of failing the split below.
                    if (anQuanQus[i].Trim() == string.Empty)
                        continue;

                    string[] split = anQuanQus[i].Split('_');
                    // Integer division halves each coordinate to reach the grid's index space:
                    // "41_60" gives cell (20,30), and "1_1" gives (0,0).
                    int x = Convert.ToInt32(split[0])/2;
                    int y = Convert.ToInt32(split[1])/2;

                    // Pairs that fall outside the grid are dropped silently rather than raising an
                    // index exception.
                    if (x < 0 || x >= CurrentMapData.GridSizeXNum ||
                        y < 0 || y >= CurrentMapData.GridSizeYNum)
                        continue;

                    try
                    {
                        // InitTeleports writes teleport keys into this same grid, so in a cell
                        // both touch, the value from whichever method runs later is kept.
                        CurrentMapData.TerrainWithTeleports[x,y] = 255;
                    }
                    catch (Exception ex)
                    {
                        // A failure is logged and the loop moves on to the next pair, so one bad
                        // cell does not stop the rest from loading.
                        MUDebug.LogException(ex);
                    }
                }
            }
         }
        
        /// <summary>
        /// Returns the list that InitTeleports clears and refills in place, so a caller holding
        /// this reference sees its contents change after each re-init.
        /// </summary>
        public ListView<GTeleport> ListAllGTeleport
        {
            get { return _listAllGTeleport; }
        }
        /// <summary>
        /// 初始化fmp中teleport
        /// </summary>
        private void InitTeleports()
        {

            // && binds tighter than ||, so this returns when map 6090 is loaded with
            // Global.ShowTeleport false, or when the scene UI class is LuolanFazhen, whatever
            // ShowTeleport is. SetXueSeChengBaoTeleportActive sets the flag to true around its
            // call to pass the first test.
            if (MapCode == 6090 && !Global.ShowTeleport || Global.GetMapSceneUIClass(-1) == SceneUIClasses.LuolanFazhen)
            {
                return;
            }
            // An existing list is cleared rather than replaced, so references handed out by
            // ListAllGTeleport stay valid.
            if (_listAllGTeleport != null)
            {
                _listAllGTeleport.Clear();
            }
            else
            {
                _listAllGTeleport = new ListView<GTeleport>();
            }
            string confilepath = StringUtil.substitute("teleports.xml");
            //每张地图的settings文件中加载。这个是必然文件，会保证生成
            XElement mapSettingStream = ConfigMap.GetGameMapSettingsXml(MapCode, confilepath);
            if (null == mapSettingStream)
            {
                // A missing teleports.xml is reported through GError, and the list is left empty.
                GError.AddErrMsg(string.Format(Localization.Get("STR_JIAZAIDITUCHUANSONG82"), confilepath));
                return;
            }
            List<XElement> teleportList = XmlManager.GetXElementList(mapSettingStream, "Teleport");
            if (null == teleportList)
                return;
            for (int i = 0; i < teleportList.Count; i++)
            {
                XElement itemXml = teleportList[i];
                // Each teleport is kept in two places, this scene's list and ObjectsManager, and
                // Start runs only after both adds.
                GTeleport teleport = ConfigTeleport.GetTeleport(itemXml);
                _listAllGTeleport.Add(teleport);
                ObjectsManager.Add(teleport);
                teleport.Start();
                // The footprint is the square around the teleport's coordinate, shrunk by two
                // cells on each side; int casts truncate toward zero. With X=1000, Radius=300 and
                // GridSizeX=100, x runs from 7+2=9 to 13-2=11, which is three columns. With
                // Radius=100, the range is 11 to 9, so the teleport marks no cell at all.
                Point point = teleport.Coordinate;
                //记录teleport所处的地图块
                for (int x = (int)((point.X - teleport.Radius) / CurrentMapData.GridSizeX) + 2;
                    x <= (int)((teleport.Coordinate.X + teleport.Radius) / CurrentMapData.GridSizeX) - 2; x++)
                {
                    for (int y = (int)((teleport.Coordinate.Y - teleport.Radius) / CurrentMapData.GridSizeY) + 2;
                        y <= (int)((teleport.Coordinate.Y + teleport.Radius) / CurrentMapData.GridSizeY) - 2; y++)
                    {
                        if (x >= 0 && x < CurrentMapData.TerrainWithTeleports.GetUpperBound(0) &&
                            y >= 0 && y < CurrentMapData.TerrainWithTeleports.GetUpperBound(1))
                        {

                            try
                            {
                                // The teleport's Key is the value stored. Where two teleport
                                // squares overlap, the later entry in teleports.xml overwrites the
                                // earlier one.
                                CurrentMapData.TerrainWithTeleports[x, y] = teleport.Key;
                            }
                            catch (Exception ex)
                            {
                                MUDebug.LogError(ex.Message);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads guangmu.xml from the map settings and calls GGuangMuData.GetGuangMu for each Item
        /// element. A missing file or list returns without an error message, unlike teleports.xml.
        /// </summary>
        public void InitGuangMus()
        {
            string confilepath = StringUtil.substitute("guangmu.xml");
            XElement mapSettingStream = ConfigMap.GetGameMapSettingsXml(MapCode, confilepath);
            if (null == mapSettingStream)
            {
                return;
            }
            List<XElement> itemList = XmlManager.GetXElementList(mapSettingStream, "Item");
            if (null == itemList)
                return;
            for (int i = 0; i < itemList.Count; i++)
            {
                XElement itemXml = itemList[i];

                GGuangMuData guangMuData = GGuangMuData.GetGuangMu(itemXml);
            }
        }


        /// <summary>
        /// Draws each Link element as a thickened line of value 5 in fixedObstruction. It runs from
        /// (ToX,ToY) to (X,Y), both converted from centimetres to grid cells, and fills only cells
        /// that are still 0.
        /// </summary>
        private void InitLinkLine()
        {
            string confilepath = StringUtil.substitute("link.xml");
            XElement mapSettingStream = ConfigMap.GetGameMapSettingsXml(MapCode, confilepath);
            if (null == mapSettingStream)
            {
                return;
            }

            List<XElement> teleportList = XmlManager.GetXElementList(mapSettingStream, "Link");
            if (null == teleportList)
                return;

            foreach (XElement item in teleportList)
            {
                Point lineStart = Global.CurrentMapData.CentiMeter2Grid(
                     XmlManager.GetXElementAttributeInt(item, "ToX"), XmlManager.GetXElementAttributeInt(item, "ToY"));
                Point lineEnd = Global.CurrentMapData.CentiMeter2Grid(
                    XmlManager.GetXElementAttributeInt(item, "X"), XmlManager.GetXElementAttributeInt(item, "Y"));
                // The +1 guarantees dis is at least 1, so ite/dis never divides by zero for a
                // zero-length link. Stepping by 0.5 samples twice per unit. If the distance comes
                // back as 5, dis is 6 and ite takes 0, 0.5 … 6, giving 13 samples with t moving by
                // 1/12 from 0 to 1.
                int dis = (int)MovingUtils.GetTwoPointDistance(lineStart, lineEnd) + 1;
                for (float ite = 0; ite <= dis; ite += 0.5f)
                {
                    // Mathf.Lerp clamps t to 0..1 and the cast truncates, so every sample lands on
                    // a whole cell between the two endpoints.
                    int m = (int)Mathf.Lerp(lineStart.X, lineEnd.X, ite / dis);
                    int n = (int)Mathf.Lerp(lineStart.Y, lineEnd.Y, (float)ite / dis);

                    // Only cells holding 0 are marked, so an obstruction value already in the grid
                    // is never overwritten by a link.
                    if (CurrentMapData.fixedObstruction[m, n] == 0)
                    {
                        CurrentMapData.fixedObstruction[m, n] = 5;
                    }
                    // The cell to the right, and after it the cell one step further in y, are
                    // marked under the same only-if-zero rule. This widens each sample to more
                    // than one cell.
                    m = (int)Mathf.Lerp(lineStart.X, lineEnd.X, (float)ite / dis) + 1;
                    n = (int)Mathf.Lerp(lineStart.Y, lineEnd.Y, (float)ite / dis);

                    if (CurrentMapData.fixedObstruction[m, n] == 0)
                    {
                        CurrentMapData.fixedObstruction[m, n] = 5;
                    }
                    m = (int)Mathf.Lerp(lineStart.X, lineEnd.X, (float)ite / dis);
                    n = (int)Mathf.Lerp(lineStart.Y, lineEnd.Y, (float)ite / dis) + 1;

                    if (CurrentMapData.fixedObstruction[m, n] == 0)
                    {
                        CurrentMapData.fixedObstruction[m, n] = 5;
                    }
                    m = (int)Mathf.Lerp(lineStart.X, lineEnd.X, (float)ite / dis) - 1;
                    n = (int)Mathf.Lerp(lineStart.Y, lineEnd.Y, (float)ite / dis);

                    if (m >= CurrentMapData.fixedObstruction.GetUpperBound(0) && CurrentMapData.fixedObstruction[m, n] == 0)
                    {
                        CurrentMapData.fixedObstruction[m, n] = 5;
                    }
                    m = (int)Mathf.Lerp(lineStart.X, lineEnd.X, (float)ite / dis);
                    n = (int)Mathf.Lerp(lineStart.Y, lineEnd.Y, (float)ite / dis) - 1;
                    if (n >= CurrentMapData.fixedObstruction.GetUpperBound(1) && CurrentMapData.fixedObstruction[m, n] == 0)
                    {
                        CurrentMapData.fixedObstruction[m, n] = 5;
                    }
                }
            }
        }


        /// <summary>
        /// Given show &gt;= 0, that state is forced onto every entry in GuangMuDict. The default -1
        /// reapplies each entry's own stored Show, bringing the scene objects and obstruction back
        /// in line with the stored values.
        /// </summary>
        public void SetGuangMuStateAll(int show = -1)
        {
            Dictionary<int, GGuangMuData>.Enumerator enumerator = CurrentMapData.GuangMuDict.GetEnumerator();
            while (enumerator.MoveNext())
            {
                GGuangMuData guangMuData = enumerator.Current.Value;
                if (show >= 0)
                {
                    SetGuangMuState(guangMuData, show);
                }
                else
                {
                    SetGuangMuState(guangMuData, guangMuData.Show);
                }
            }
        }

        /// <summary>
        /// A mapCode of 0 or more that differs from the player's current map drops the call; the
        /// default -1 skips that check. Unknown ids are ignored. Without force, the work is done
        /// only when show differs from the stored Show.
        /// </summary>
        public void SetGuangMuState(int id, int show, bool force = false, int mapCode = -1)
        {
            if (mapCode >= 0 && mapCode != Global.Data.roleData.MapCode)
            {
                return;
            }
            GGuangMuData guangMuData;
            if (CurrentMapData.GuangMuDict.TryGetValue(id, out guangMuData))
            {
                if (force || show != guangMuData.Show)
                {
                    SetGuangMuState(guangMuData, show);
                }
            }
        }
        /// <summary>
        /// Finds the scene object in one of two ways. Without Res, each segment of Path such as
        /// "a/b/c" is found under the previous result, starting from null, and any missing segment
        /// returns at once. With Res, the name is "{Res}_{ID}", so Res "door" with ID 3 looks up
        /// "door_3".
        /// </summary>
        public void SetGuangMuState(GGuangMuData guangMuData, int show)
        {
            GameObject gm = null;
            if (guangMuData.Res == null || guangMuData.Res.Trim().Length == 0)
            {
                string[] sArray = guangMuData.Path.Split('/');
                for (int i = 0; i < sArray.Length; i++)
                {
                    gm = U3DUtils.FindGameObjectByName(gm, sArray[i]);
                    if (null == gm)
                    {
                        return;
                    }
                }
            }
            else
            {
                string path = string.Format("{0}_{1}", guangMuData.Res, guangMuData.ID);
                gm = U3DUtils.FindGameObjectByName(null, path);
            }
            // Show is updated only when the object was found. If the lookup fails, the stored
            // state stays old, so a later SetGuangMuState(id, …) with the same show value still
            // differs and tries again.
            if (null != gm)
            {
                guangMuData.Show = show;
                gm.SetActive(show != 0);
                // The first two ZuDangs points are the segment ends, sampled the same way as in
                // InitLinkLine. At each sample the cell itself, its +1 x neighbour and its +1 y
                // neighbour are written. Only show == 1 applies SetValue with the entry's type;
                // every other value, 0 or not, calls ResetValue.
                if (null != guangMuData.ZuDangs && guangMuData.ZuDangs.Length >= 2)
                {
                    int dis = (int)MovingUtils.GetTwoPointDistance(guangMuData.ZuDangs[0], guangMuData.ZuDangs[1]) + 1;
                    for (float ite = 0; ite <= dis; ite += 0.5f)
                    {
                        int m = (int)Mathf.Lerp(guangMuData.ZuDangs[0].X, guangMuData.ZuDangs[1].X, (float)ite / dis);
                        int n = (int)Mathf.Lerp(guangMuData.ZuDangs[0].Y, guangMuData.ZuDangs[1].Y, (float)ite / dis);
                        if (show == 1)
                        {
                            CurrentMapData.fixedObstruction[m, n] = guangMuData.SetValue(m, n, (byte)guangMuData.type, CurrentMapData);
                        }
                        else
                        {
                            CurrentMapData.fixedObstruction[m, n] = guangMuData.ResetValue(m, n, CurrentMapData);
                        }
                        m = (int)Mathf.Lerp(guangMuData.ZuDangs[0].X, guangMuData.ZuDangs[1].X, (float)ite / dis) + 1;
                        n = (int)Mathf.Lerp(guangMuData.ZuDangs[0].Y, guangMuData.ZuDangs[1].Y, (float)ite / dis);
                        if (show == 1)
                        {
                            CurrentMapData.fixedObstruction[m, n] = guangMuData.SetValue(m, n, (byte)guangMuData.type, CurrentMapData);
                        }
                        else
                        {
                            CurrentMapData.fixedObstruction[m, n] = guangMuData.ResetValue(m, n, CurrentMapData);
                        }
                        m = (int)Mathf.Lerp(guangMuData.ZuDangs[0].X, guangMuData.ZuDangs[1].X, (float)ite / dis);
                        n = (int)Mathf.Lerp(guangMuData.ZuDangs[0].Y, guangMuData.ZuDangs[1].Y, (float)ite / dis) + 1;
                        if (show == 1)
                        {
                            CurrentMapData.fixedObstruction[m, n] = guangMuData.SetValue(m, n, (byte)guangMuData.type, CurrentMapData);
                        }
                        else
                        {
                            CurrentMapData.fixedObstruction[m, n] = guangMuData.ResetValue(m, n, CurrentMapData);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Sets Global.ShowTeleport to true for the length of one InitTeleports call so the map
        /// 6090 gate lets it through. The flag is left false afterwards, whatever it held before.
        /// </summary>
        public void SetXueSeChengBaoTeleportActive(bool active)
        {
            Global.ShowTeleport = true;
            InitTeleports();
            Global.ShowTeleport = false;
        }

        /// <summary>
        /// Sets six fixedObstruction cells to 0: (44,51), (44,52), (45,52), (45,53), (46,53) and
        /// (46,54). These are the pairs (i,i+7) and (i,i+8) for i = 44..46.
        /// </summary>
        public void AddTiaShiShenDianZuDang0()
        {
            for (int i = 44; i < 47; i++)
            {
                CurrentMapData.fixedObstruction[i, i + 7] = 0;
                CurrentMapData.fixedObstruction[i, i + 8] = 0;
            }
        }

        /// <summary>
        /// Applies server gate data to this map's teleports.xml entries. The data is ignored unless
        /// its SrcMapCode matches the loaded map. Teleports handled here go into ObjectsManager but
        /// not into _listAllGTeleport, so ListAllGTeleport does not list them.
        /// </summary>
        public void InitLuolanFazhenTeleports(FazhenMapProtoData fazhenTeleData)
        {
            int xSrcMapCode = fazhenTeleData.SrcMapCode;
            List<FazhenTelegateProtoData> FazhenTelegates = fazhenTeleData.listTelegate;

            if (xSrcMapCode != MapCode)
            {
                return;
            }
            #region 建立查询表 安装目标
            Dictionary<int, int> tempTarMap = new Dictionary<int, int>();

            DictionaryView<int, ConfigLuolanFazhen> luolanFazhenDic = ConfigLuolanFazhen.GetLuolanFazhenConfig();
            Dictionary<string, string> luolanMonsterDic = new Dictionary<string, string>();

            GTeleport xTeleport = null;

            // Maps gateId to DestMapCode. When a gate id appears more than once, the first entry
            // wins and later ones are skipped.
            for (int i = 0; i < FazhenTelegates.Count; i++)
            {
                if (!tempTarMap.ContainsKey(FazhenTelegates[i].gateId))
                {
                    tempTarMap.Add(FazhenTelegates[i].gateId, FazhenTelegates[i].DestMapCode);
                }
            }
            #endregion

            string confilepath = StringUtil.substitute("teleports.xml");
            XElement mapSettingStream = ConfigMap.GetGameMapSettingsXml(fazhenTeleData.SrcMapCode, confilepath);
            if (null == mapSettingStream)
            {
                GError.AddErrMsg(string.Format(Localization.Get("STR_JIAZAIDITUCHUANSONG83"), confilepath));
                return;
            }
            List<XElement> teleportList = XmlManager.GetXElementList(mapSettingStream, "Teleport");
            if (null == teleportList)
                return;

            for (int i = 0; i < teleportList.Count; i++)
            {
                XElement itemXml = teleportList[i];

                int teleportGateId = XmlManager.GetXElementAttributeInt(itemXml, "Key");
                // Existing teleports are found by name, "Teleport" followed by the Key, so Key 12
                // looks up "Teleport12".
                xTeleport = ObjectsManager.FindObject("Teleport" + teleportGateId) as GTeleport;

                if (tempTarMap.ContainsKey(teleportGateId))
                {
                    // Only a gate whose destination is 0 and that has no live object is created
                    // plainly. Every other listed gate, including one with destination 0 that
                    // already exists, goes to the else branch. There the old object is removed and
                    // destroyed, and a new one is built.
                    if (tempTarMap[teleportGateId] == 0 && xTeleport == null)
                    {
                        xTeleport = ConfigTeleport.GetTeleport(itemXml);
                        ObjectsManager.Add(xTeleport);
                    }
                    else
                    {
                        if (xTeleport != null)
                        {
                            ObjectsManager.Remove(xTeleport);
                            xTeleport.Destroy();
                        }

                        if (luolanFazhenDic != null && luolanFazhenDic.ContainsKey(xSrcMapCode))
                        {
                            luolanMonsterDic = luolanFazhenDic[xSrcMapCode].DicMapToMen;

                            // The destination map code is turned into a string to look up
                            // DicMapToMen. That dictionary must hold more than one entry. The
                            // value found is converted to int and passed as GetTeleport's second
                            // argument; otherwise the plain overload is used.
                            if (luolanMonsterDic.Count > 1 && luolanMonsterDic.ContainsKey(tempTarMap[teleportGateId].ToString()))
                            {
                                xTeleport = ConfigTeleport.GetTeleport(itemXml, ConvertExt.SafeConvertToInt32(luolanMonsterDic[tempTarMap[teleportGateId].ToString()]));
                            }
                            else
                            {
                                xTeleport = ConfigTeleport.GetTeleport(itemXml);
                            }
                        }
                        else
                        {
                            xTeleport = ConfigTeleport.GetTeleport(itemXml);
                        }
                        if (xTeleport != null)
                        {
                            ObjectsManager.Add(xTeleport);
                        }
                    }
                }
                // Gates missing from the server list keep whatever FindObject returned; an
                // existing object is simply started again. If no object exists, one is built from
                // the XML and started.
                if (xTeleport != null)
                {
                    xTeleport.Start();
                }
                else
                {
                    xTeleport = ConfigTeleport.GetTeleport(itemXml);
                    xTeleport.Start();
                }
                // The footprint marked here follows the same shrunk-square rule as in
                // InitTeleports, but with no try/catch around the write.
                Point point = xTeleport.Coordinate;

                //记录teleport所处的地图块
                for (int x = (int)((point.X - xTeleport.Radius) / CurrentMapData.GridSizeX) + 2;
                    x <= (int)((xTeleport.Coordinate.X + xTeleport.Radius) / CurrentMapData.GridSizeX) - 2; x++)
                {
                    for (int y = (int)((xTeleport.Coordinate.Y - xTeleport.Radius) / CurrentMapData.GridSizeY) + 2;
                        y <= (int)((xTeleport.Coordinate.Y + xTeleport.Radius) / CurrentMapData.GridSizeY) - 2; y++)
                    {
                        if (x >= 0 && x < CurrentMapData.TerrainWithTeleports.GetUpperBound(0) &&
                            y >= 0 && y < CurrentMapData.TerrainWithTeleports.GetUpperBound(1))
                        {
                            CurrentMapData.TerrainWithTeleports[x, y] = xTeleport.Key;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing until the scene allows map changes and the leader is loaded, or when no
        /// sprite has the given id.
        /// </summary>
        public void RemoveShengbeiDec(int enemy, int bufferID)
        {
            //游戏场景还没启动
            if (EnableChangMap == false)
            {
                return;
            }

            if (Leader == null)//还没有载入leader
            {
                return;
            }

            GSprite enemySprite = ObjectsManager.FindSprite(enemy);
            if (enemySprite == null)
            {
                return;
            }
            RoleData enemyData = null;
            // Buffer data comes from OtherRoles when the sprite's RoleID is there; any other
            // sprite falls back to the local player's roleData.
            if (Global.Data.OtherRoles.ContainsKey(enemySprite.RoleID))
            {
                enemyData = Global.Data.OtherRoles[enemySprite.RoleID];
            }
            else
            {
                enemyData = Global.Data.roleData;
            }

            if (enemyData.BufferDataList != null)
            {
                for (int i = 0; i < enemyData.BufferDataList.Count; i++)
                {
                    if (enemyData.BufferDataList[i].BufferID == bufferID)
                    {
                        enemyData.BufferDataList.Remove(enemyData.BufferDataList[i]);
                    }
                }
            }

            // The visual buff effect is found by the name "BufferDecoration_{id}" and removed from
            // the sprite body. Separately, the decoration named "DelayDecoration_45" is made
            // active again.
            int bufferDecorationID = BuffManager.GetBufferDecID(bufferID);

            string bufferName = string.Format("BufferDecoration_{0}", bufferDecorationID);
            GDecoration bufferDec = enemySprite.FindName(bufferName) as GDecoration;
            if (bufferDec != null)
            {
                SpriteBodyManager.RemoveObject(bufferDec, true);
                bufferDec = null;
            }

            string delayName = string.Format("DelayDecoration_{0}", 45);
            GDecoration delayDec = enemySprite.FindName(delayName) as GDecoration;
            if (delayDec != null)
            {
                delayDec.The3DGameObject.SetActive(true);
            }
        }

        /// <summary>
        /// type 0 restores unit scale. type 1 scales all three axes by the ModelPercent system
        /// parameter, so 1.5 gives (1.5, 1.5, 1.5). Any other type leaves the model unchanged.
        /// </summary>
        public void ProcessRoleBigBuff(GSprite sprite, int type)
        {
            //下buff
            if (type == 0)
            {
                sprite.The3DGameObject.transform.localScale = Vector3.one;
            }
            //上buff
            else if (type == 1)
            {
                float multi = ConfigSystemParam.GetSystemParamFloatByName("ModelPercent");
                sprite.The3DGameObject.transform.localScale = new Vector3(multi, multi, multi);
            }
        }
        #region 伤害怪物的逻辑

        public void DoHit()
        {
            // Walking backwards lets the current entry be removed without shifting entries that
            // have not yet been visited.
            for (int i = HitLst.Count - 1; i >= 0; i--)
            {
                if (HitLst[i].HitTime <= Time.time)
                {
                    Vector2 AttackCenter;
                    // TargetPos picks the centre. 1 uses the caster's live coordinate at hit time.
                    // 2 uses the target's live coordinate, or the cast-time SelfPos when there is
                    // no target. 3 uses the stored TargetPos. 4 and every other value use SelfPos,
                    // which DoSkill captured when the skill was cast.
                    if (HitLst[i].MagicInfo.TargetPos == 1)
                    {
                        AttackCenter = new Vector2(HitLst[i].Self.Coordinate.X, HitLst[i].Self.Coordinate.Y);
                    }
                    else if (HitLst[i].MagicInfo.TargetPos == 2)
                    {
                        if (HitLst[i].Target != null)
                            AttackCenter = new Vector2(HitLst[i].Target.Coordinate.X, HitLst[i].Target.Coordinate.Y);
                        else
                            AttackCenter = HitLst[i].SelfPos;
                    }
                    else if (HitLst[i].MagicInfo.TargetPos == 3)
                    {
                        AttackCenter = HitLst[i].TargetPos;
                    }
                    else if (HitLst[i].MagicInfo.TargetPos == 4)
                    {
                        AttackCenter = HitLst[i].SelfPos;
                    }
                    else
                        AttackCenter = HitLst[i].SelfPos;

                    HitEnemyBySkill(AttackCenter, HitLst[i]);
                    HitLst.Remove(HitLst[i]);
                }
            }
        }

        /// <summary>
        /// Queues one HitDate per skill action; nothing is queued if the skill has no MagicInfo or
        /// no action list. StartTime is in milliseconds, so 250 makes the hit due 0.25 s after the
        /// cast. Actions with StartTime -1 are skipped, but HitCombo still takes the raw index i,
        /// so a skipped action 0 means no entry has HitCombo 0.
        /// </summary>
        public void DoSkill(int skillID, Vector2 TarPos, GSprite Target)
        {
            MagicInfoVO Info = ConfigVO<MagicInfoVO>.Instance.GetData(skillID);
            ListView<SkillActionsVO> list = SkillActionsVO.GetSkillAction(skillID);
            if (Info == null || list == null)
            {
                return;
            }
            HitSkillId = skillID;
            for (int i = 0; i < list.Count; i++)
            {
                HitDate date = new HitDate();
                date.MagicInfo = Info;
                if (list[i].StartTime == -1) continue;
                date.HitTime = (float)(list[i].StartTime / 1000f) + Time.time;
                // An action's own scan shape overrides the skill's, unless the action's scan type
                // is ScanType.Error.
                if (list[i].scanType != ScanType.Error)
                {
                    date.scanType = list[i].scanType;
                    date.ScanPara = list[i].ScanPara;
                }
                else
                {
                    date.scanType = Info.ScanType;
                    date.ScanPara = Info.ScanPara;
                }
                // Leader's position and YAngle are copied now, while Self stays a live reference.
                // That is why DoHit's TargetPos 1 and 4 can give different centres.
                date.Self = Leader;
                date.SelfPos = new Vector2(Leader.Coordinate.X, Leader.Coordinate.Y);
                date.Target = Target;
                date.TargetPos = TarPos;
                date.SelfAngle = Leader.YAngle;
                date.SkillVO = list[i];
                date.HitCombo = i;

                HitLst.Add(date);
            }
        }

        /// <summary>
        /// Checks run in order. The leader's damage test must pass first. Help skills then return
        /// at once and hit only non-monster sprites that are in the copy team.
        /// </summary>
        bool CanAttack(GSprite sp, HitDate date)
        {
            bool targetCanBeDamaged = Global.Data.GameScene.Leader.TargetCharacter.TargetCanBeDamage(sp.TargetCharacter);

            if (!targetCanBeDamaged)
                return false;
            bool helpSkill = date.SkillVO.IsHelpSkill();
            if (helpSkill)
            {
                return sp.SpriteType != GSpriteTypes.Monster && TeamUIManager.IsPlayerInCopyTeam(sp.RoleID);
            }
            if (sp.SpriteType == GSpriteTypes.Monster)
            {
                MonsterSprite ms = sp as MonsterSprite;
                if (ms != null)
                {
                    if (ms.MonsterAction != null)
                    {
                        var state = ms.MonsterAction.GetCurrentState();
                        // A monster being born or dying can be hit only when the skill's
                        // DeadTargetDecoration is 1. Monsters whose MonsterVO Select is 3 or 4 are
                        // never hit.
                        if (state == ActionState.Birth || state == ActionState.Death)
                        {
                            if (date.MagicInfo.DeadTargetDecoration != 1) // 出生怪物的光效可否受到伤害
                                return false;
                        }
                    }

                    var monsterExtVO = ConfigVO<MonsterVO>.Instance.GetData(ms.ExtensionID);
                    if (monsterExtVO != null)
                    {
                        if (monsterExtVO.Select == 3 ||
                            monsterExtVO.Select == 4
                            )
                            return false;
                    }
                }
            }
            // The final rule allows non-pet monsters. It also allows any sprite the leader opposes
            // under the map's PK mode, but only while the leader is outside a safe region and not
            // in Peace mode.
            return ((sp.SpriteType == GSpriteTypes.Monster && sp.MonsterType != MonsterTypes.DSPetMonster && sp.MonsterType != MonsterTypes.PetMonster) || (!Leader.IsInSafeRegion && Leader.PKMode != GPKModes.Peace && Global.IsOpposition(Leader, sp, false, CurrentMapData.PKMode)));
        }
        public void HitEnemyBySkill(Vector2 Src, HitDate date)
        {
            if (date != null)
            {
                // Entries with no usable scan shape are dropped before any hit or camera shake.
                if (date.scanType == ScanType.Error || date.ScanPara == null || date.ScanPara.Length == 0) return;
            }

            bool isAttackSomeone = false;

            // With a positive DecorationLimit and a target, only the target is hit and no area
            // scan runs. Limit 2 hits on combo index 0 alone; limit 1 hits on every combo. Other
            // positive values hit nothing but still count as an attack for the shake below.
            if (date != null && date.MagicInfo != null && date.MagicInfo.DecorationLimit > 0 && date.Target != null)//攻击者不在攻击对象范围之内，那么不会计算范围伤害
            {
                // When the target is the leader and the skill's Uifx is 1, IsInjured is cleared
                // before the hit is applied.
                if (date.Target.SpriteType == GSpriteTypes.Leader && date.MagicInfo.Uifx == 1)
                {
                    date.IsInjured = false;
                }
                if (date.MagicInfo.DecorationLimit == 2)
                {
                    if (date.HitCombo == 0)
                        date.Target.HitBySkill(date.MagicInfo, date.SkillVO, date);
                }
                else if (date.MagicInfo.DecorationLimit == 1)
                {
                    date.Target.HitBySkill(date.MagicInfo, date.SkillVO, date);
                }
                isAttackSomeone = true;
            }
            else if (date != null && date.MagicInfo != null)
            {
                switch (date.scanType)
                {
                    // For the sector, ScanPara[1] is the radius and ScanPara[0] is the full
                    // opening angle passed to IsInCircle.
                    case ScanType.FRONT_SECTOR:
                        {
                            DictionaryView<int, GSprite>.Enumerator enumerator = ObjectsManager.GetSpriteEnumerator();
                            while (enumerator.MoveNext())
                            {
                                GSprite sp = enumerator.Current.Value;
                                if (sp != null &&
                                    CanAttack(sp, date) &&
                                    IsInCircle(date.ScanPara[1], sp, date.ScanPara[0], Src)
                                    )
                                {
                                    sp.HitBySkill(date.MagicInfo, date.SkillVO, date);
                                    isAttackSomeone = true;
                                }
                            }
                        }
                        break;
                    case ScanType.ROUNDSCAN:
                    case ScanType.ROUND_BEMOVE_SCAN:
                        {
                            DictionaryView<int, GSprite>.Enumerator enumerator = ObjectsManager.GetSpriteEnumerator();
                            while (enumerator.MoveNext())
                            {
                                GSprite sp = enumerator.Current.Value;
                                if (CanAttack(sp, date) && IsInCircle(date.ScanPara[0], sp, Src))
                                {
                                    sp.HitBySkill(date.MagicInfo, date.SkillVO, date);
                                    isAttackSomeone = true;
                                }
                            }
                        }
                        break;
                    case ScanType.SCAN_SQUARE:
                    case ScanType.SCAN_BEMOVE_SQUARE:
                        {
                            DictionaryView<int, GSprite>.Enumerator enumerator = ObjectsManager.GetSpriteEnumerator();
                            while (enumerator.MoveNext())
                            {
                                GSprite sp = enumerator.Current.Value;
                                if (CanAttack(sp, date) && IsInRect(date.ScanPara[0], date.ScanPara[1], date.SelfAngle, sp, Src))
                                {
                                    sp.HitBySkill(date.MagicInfo, date.SkillVO, date);
                                    isAttackSomeone = true;
                                }
                            }
                        }
                        break;
                    // The centre is moved ScanPara[0] units along the caster's facing, and a
                    // circle of radius ScanPara[1] is tested there. The vector (0,d) is rotated by
                    // 360 - SelfAngle: angle 0 gives an offset of (0,d), and angle 90 gives sin -1
                    // and cos 0, so the offset is (d,0).
                    case ScanType.FROUNT_ROUND:
                        {
                            float sin_theta = (float)Math.Sin((360 - date.SelfAngle) * Math.PI / 180d);
                            float cos_theta = (float)Math.Cos((360 - date.SelfAngle) * Math.PI / 180d);
                            Vector2 tempV = new Vector2(0, date.ScanPara[0]);
                            Vector2 tempHeigh = new Vector2(tempV.x * cos_theta + tempV.y * (-sin_theta), tempV.x * sin_theta + tempV.y * cos_theta);
                            Src = Src + tempHeigh;

                            DictionaryView<int, GSprite>.Enumerator enumerator = ObjectsManager.GetSpriteEnumerator();
                            while (enumerator.MoveNext())
                            {
                                GSprite sp = enumerator.Current.Value;
                                if (CanAttack(sp, date) && IsInCircle(date.ScanPara[1], sp, Src))
                                {
                                    sp.HitBySkill(date.MagicInfo, date.SkillVO, date);
                                    isAttackSomeone = true;
                                }
                            }
                        }
                        break;
                }
            }

            //如果范围内没有目标，依然计算范围特效
            if (date != null && date.MagicInfo != null && date.MagicInfo.DecorationLimit == 1 && !isAttackSomeone)
            {
                // This branch can run only when there was no direct target, because a limit-1
                // skill with a target always sets isAttackSomeone. The target effect is then
                // played at the caster's world position. It is limited only if the decoration says
                // so and the caster is not the leader.
                int magicid2 = Global.GetMagicCode(date.MagicInfo.TargetDecoration, null);

                DecorationVO DecoVO;
                if (ConfigVO<DecorationVO>.Instance.GetData().TryGetValue(magicid2, out DecoVO))
                {
                    FxResLoaderData LoaderData  = new FxResLoaderData();
                    LoaderData.assetName = DecoVO.ResName;
                    LoaderData.isLimited = DecoVO.Limit && (!(date.Self.SpriteType == GSpriteTypes.Leader));
                    LoaderData.magicID = date.MagicInfo.ID;
                    LoaderData.soundName = DecoVO.Sound;
                    LoaderData.parent = null;
                    LoaderData.localPosition = date.Self.The3DGameObject.transform.position;
                    new FxResLoader(LoaderData);
                }
            }

            // A hit uses ShakeTime and ShakeRange; a miss uses the UnHit pair instead. In both
            // cases the shake happens only when time and range are both non-zero.
            if (isAttackSomeone)
            {
                if (date != null && date.SkillVO.ShakeRange != 0f && date.SkillVO.ShakeTime != 0f)
                {
                    CameraShake cmShake = CameraShake.GetInstance(Global.MainCamera);
                    if (null != cmShake)
                    {
                        cmShake.ShakeForSeconds(date.SkillVO.ShakeTime, 0.01f, date.SkillVO.ShakeRange, date.SkillVO.ShakeRange);
                    }
                }
            }
            else
            {
                if (date != null && date.SkillVO.UnHitShakeRange != 0f && date.SkillVO.UnHitShakeTime != 0f)
                {
                    CameraShake cmShake = CameraShake.GetInstance(Global.MainCamera);
                    if (null != cmShake)
                    {
                        cmShake.ShakeForSeconds(date.SkillVO.UnHitShakeTime, 0.01f, date.SkillVO.UnHitShakeRange, date.SkillVO.UnHitShakeRange);
                    }
                }
            }
        }

        /// <summary>
        /// The cheap squared-distance test runs first, so Radius 300 rejects anything farther than
        /// 90000 squared units. The direction is then rotated by the leader's current YAngle, not
        /// by the HitDate's SelfAngle. It is accepted when its y part exceeds cos(angle/2): angle
        /// 90 needs more than 0.707, meaning within 45° of either side of the facing.
        /// </summary>
        public bool IsInCircle(int Radius, GSprite point, float angle, Vector2 center)
        {
            Vector2 point1 = new Vector2(point.Coordinate.X, point.Coordinate.Y);
            Vector2 dt = point1 - center;
            float mSqrRadius = Radius * Radius;

            if (dt.sqrMagnitude > mSqrRadius)
            {
                return false;
            }
            float sin_theta = (float)Math.Sin(Leader.YAngle / 180d * Math.PI);
            float cos_theta = (float)Math.Cos(Leader.YAngle / 180d * Math.PI);
            double scalarV = Math.Cos(angle / 2 * Math.PI / 180);
            // Vector2.Normalize leaves a zero vector at zero, so a sprite standing exactly on the
            // centre gives y = 0. It passes only when angle is over 180, where cos(angle/2) is
            // negative.
            dt.Normalize();
            Vector2 tempV = new Vector2(dt.x * cos_theta + dt.y * (-sin_theta), dt.x * sin_theta + dt.y * cos_theta);//对范围向量变换成以Y轴方向为基准的向量
            if (tempV.y > scalarV)
            {
                return true;
            }
            return false;
        }

        #endregion
      }
    }
