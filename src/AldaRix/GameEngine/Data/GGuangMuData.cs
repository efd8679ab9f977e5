/*
 * Builds GGuangMuData records from XML attributes, registers each in the current map's GuangMuDict
 * and applies its Show state through SetGuangMuState. Records with a blank Res are registered
 * directly. Other records reuse a scene object named Res_ID if one exists, or start an
 * asynchronous FxResLoader load. SetValue and ResetValue keep each grid cell's original
 * fixedObstruction value in OldObsValue so it can be restored later.
 */
using System;
using UnityEngine;
using AldaRix.Drawing;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Common;
using Mellalia.Xml;

namespace AldaRix.GameEngine.Data{
	public class GGuangMuData {
		public int ID;

		public int Show;

		[Obsolete("使用动态光幕时这个字段，将要被废弃")]
		public string Path;

		public string Res;//新的光幕获取方法

		public Vector3 Pos;

		public Vector3 Rotation;

		public Vector3 Scale;

		public Point[] ZuDangs;
		
		public string  Description;

        public string Animation;

        public int type;

		/// <summary>
		/// Saves the cell's original obstruction value only on the first call, so later calls keep
		/// the first value. It returns value unchanged and does not write to fixedObstruction.
		/// </summary>
		public byte SetValue(int x, int y, byte value, GMapData CurrentMapData) {
			// Puts x in the high 32 bits and y in the low bits; for example, x=3 and y=5 give
			// 3·2^32+5.
			var key = (((long)x) << 32) + y;
			if (!CurrentMapData.OldObsValue.ContainsKey(key)) {
				CurrentMapData.OldObsValue[key] = CurrentMapData.fixedObstruction[x, y];
			}
			return value;
		}

		/// <summary>
		/// Returns the saved original value for the cell if one exists, otherwise the current
		/// value. The saved entry is left in place.
		/// </summary>
		public byte ResetValue(int x, int y, GMapData CurrentMapData) {
			var key = (((long)x) << 32) + y;
			var val = CurrentMapData.fixedObstruction[x, y];
			if (CurrentMapData.OldObsValue.ContainsKey(key)) {
				val = CurrentMapData.OldObsValue[key];
			}
			return val;
		}

		public static GGuangMuData GetGuangMu(XElement teleXml){
			GGuangMuData guangmu = new GGuangMuData();

			guangmu.ID = XmlManager.GetXElementAttributeInt(teleXml, "ID");

			guangmu.Show = XmlManager.GetXElementAttributeInt(teleXml, "Show");

			guangmu.Path = XmlManager.GetXElementAttributeStr(teleXml,"Path");
			guangmu.Res = XmlManager.GetXElementAttributeStr(teleXml, "Res");

			guangmu.Description = XmlManager.GetXElementAttributeStr(teleXml,"Description");

			int type = XmlManager.GetXElementAttributeInt(teleXml, "type"); ;
			// A type of -1 is replaced with 2.
			guangmu.type = type != -1 ? type : 2; 

			int[] posarray = XmlManager.GetXElementAttributeIntArray(teleXml, "Pos");
			// Pos is stored in hundredths, so 150 becomes 1.5. If there are not exactly three
			// values, Pos keeps its default.
			if (posarray.Length == 3) {
				guangmu.Pos = new Vector3(posarray[0] / 100f, posarray[1] / 100f, posarray[2] / 100f);
			}
			
			posarray = XmlManager.GetXElementAttributeIntArray(teleXml,"Rotation");
			if (posarray.Length == 3) {
				guangmu.Rotation = new Vector3(posarray[0], posarray[1], posarray[2]);
			}
			
			string[] strarray = XmlManager.GetXElementAttributeStrArray(teleXml,"Scale",',');
			if (strarray.Length == 3) {
				guangmu.Scale = new Vector3(float.Parse(strarray[0]),float.Parse(strarray[1]),float.Parse(strarray[2]));
			}
			string zd = XmlManager.GetXElementAttributeStr(teleXml, "ZuDang");
			guangmu.ZuDangs = ConvertExt.StrToPointArray2(zd); 
			if (guangmu.ZuDangs != null)
			{ 
				for (int i = 0; i < guangmu.ZuDangs.Length; i++)
				{
					// Converts each ZuDang point in place through CentiMeter2Grid.
					guangmu.ZuDangs[i] = Global.CurrentMapData.CentiMeter2Grid(guangmu.ZuDangs[i]);
				}
			} 
			//老的光幕没有Res
			if(guangmu.Res == null || guangmu.Res.Trim().Length == 0){
				// Dictionary.Add throws if this ID is already registered.
				Global.Data.GameScene.CurrentMapData.GuangMuDict.Add(guangmu.ID,guangmu);
				Global.Data.GameScene.SetGuangMuState(guangmu, guangmu.Show);
			}else{
				string goName = string.Format("{0}_{1}",guangmu.Res,guangmu.ID); 
				GameObject existingGo = U3DUtils.FindGameObjectByName(null,goName);
				if(existingGo != null){
					GGuangMuData g;
					if(Global.Data.GameScene.CurrentMapData.GuangMuDict.TryGetValue(guangmu.ID,out g)){
						// If the ID is already registered, the stored record's Show is applied and
						// the dictionary entry is not replaced.
						Global.Data.GameScene.SetGuangMuState(guangmu,g.Show);
					}else{
						Global.Data.GameScene.CurrentMapData.GuangMuDict.Add(guangmu.ID,guangmu);
						Global.Data.GameScene.SetGuangMuState(guangmu,guangmu.Show);
					}
					return guangmu;
				}

                FxResLoaderData fxResLoaderData = new FxResLoaderData();
                fxResLoaderData.assetName = guangmu.Res;
                fxResLoaderData.isLimited = false;
                fxResLoaderData.localPosition = guangmu.Pos;
                fxResLoaderData.localRotation = Quaternion.Euler(guangmu.Rotation);
                // The callback runs once the asset is ready. It names the object with the same
                // Res_ID format used in the lookup above, so later parses find it and skip
                // loading. It then reapplies Show from the dictionary.
                new FxResLoader(fxResLoaderData, delegate (FxResLoaderData data, GameObject go) 
				{
					U3DUtils.ReplaceLayerInChildren(go,LayerMask.NameToLayer("Non-Barrier"), null);
					go.name = string.Format("{0}_{1}",guangmu.Res,guangmu.ID);
					go.transform.localScale = guangmu.Scale;
					//已出现的光幕，直接修改显示状态
					GGuangMuData g;
					if(Global.Data.GameScene.CurrentMapData.GuangMuDict.TryGetValue(guangmu.ID,out g)){
						Global.Data.GameScene.SetGuangMuState(guangmu,g.Show);
					} 
				});
				// Registers the record when the load is requested, so the callback's TryGetValue
				// can find it.
				Global.Data.GameScene.CurrentMapData.GuangMuDict.Add(guangmu.ID,guangmu);
				Global.Data.GameScene.SetGuangMuState(guangmu, guangmu.Show);
			}

			return guangmu;
		}
	}
}
