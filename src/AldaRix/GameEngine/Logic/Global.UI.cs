/*
 * Static helpers shared by UI and game logic. They cover bit-flag arithmetic, server-name lookup,
 * time windows for forbidden functions, and name-based lookup of widgets collected by a
 * TMUIModulePanel. They also read notice text from XML config tables, scale web-view insets to the
 * screen width, detect emoji in strings, and dispatch events by name. The methods are independent
 * of one another except GlobalEventDispatcher, whose one static dictionary is shared by every
 * caller until ClearEventListener empties it.
 */
using System;
using UnityEngine;
using System.IO;
using System.Xml;
using AldaRix.JavaPlugins;
using Server.Tools;
using System.Collections.Generic;
using Server.Data;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.GameCore;


namespace AldaRix.GameEngine.Logic
{
    public static partial class Global
    {
        /// <summary> 将总的限制功能状态列表按功能类型分拣成一一对应的类型列表 </summary>
        private static Dictionary<int, bool> GetIndexList(ForbidFunInfoList infoList)
        {
            // Builds a map from function ID to whether that function is forbidden now, meaning the
            // corrected local time lies inside [StartTime, EndTime] with both ends inclusive. For
            // example, with StartTime 100 and EndTime 200, a time of 150 or 200 gives true and 201
            // gives false.
            long correctLocalTime = GetCorrectLocalTime();
            Dictionary<int, bool> indexList = new Dictionary<int, bool>();
            // A null list or null funList yields an empty map rather than null.
            if (infoList == null || infoList.funList == null) {
                return indexList;
            }

            for (int i = 0; i < infoList.funList.Count; i++) {
                ForbidFunInfo info = infoList.funList[i];
                if (info == null) {
                    continue;
                }

                bool isNotAllowed = correctLocalTime >= info.StartTime && correctLocalTime <= info.EndTime;
                // When several entries share a FunID, the last one in the list wins, even if an
                // earlier entry's window covers the current time.
                if (!indexList.ContainsKey(info.FunID)) {
                    indexList.Add(info.FunID, isNotAllowed);
                } else {
                    indexList[info.FunID] = isNotAllowed;
                }
            }

            return indexList;
        }

        /// <summary>
        /// 取出设置位所在的数字值
        /// </summary>
        /// <param name="whichOne"></param>
        /// <returns></returns>
        public static int GetBitValue(int whichOne)
        {
            // Returns 2 to the power whichOne - 1, so positions count from 1: whichOne 1 gives 1
            // and whichOne 4 gives 8. whichOne 0 gives 0.5, which the cast truncates to 0.
            int value = 0;
            value = (int)Math.Pow(2, whichOne - 1);
            return value;
        }

        /// <summary>
        /// 设置Flag上的某一位并返回Flag值
        /// </summary>
        /// <param name="whichOne"></param>
        public static int SetBitValue(int whichOne, int tmp)
        {
            int value = 0;
            // ORs the bit for position whichOne, counted from 1 as in GetBitValue, into tmp. For
            // example, tmp 5 (binary 101) with whichOne 2 gives 7, and setting an already-set bit
            // leaves tmp unchanged.
            value |= tmp | (int)Math.Pow(2, whichOne - 1);
            return value;
        }

        public static string GetServerName(int serverID)
        {
            // Returns an empty string, not null, when server data is not loaded or has no entry
            // for serverID.
            string lServerName = string.Empty;

            if (Data.ServerData != null)
            {
                BuffServerInfo lBuffServerInfo = Data.ServerData.GetServerInfo(serverID);
                if (lBuffServerInfo != null)
                {
                    lServerName = lBuffServerInfo.strServerName;
                }
            }

            return lServerName;
        }

        #region	GameObject自动生成控件容器的属性访问柄集合
        /// <summary>
        /// Each lookup in this region reads the TMUIModulePanel on eObj and scans one of its
        /// prefilled arrays for the first element whose name matches exactly, skipping null slots.
        /// It returns null when the panel is missing, the array is null or nothing matches. Only
        /// the panel's arrays are searched, not the child hierarchy.
        /// </summary>
        public static UILabel GetLabel(this GameObject eObj, string LabName)
        {
            TMUIModulePanel lPanel = eObj.gameObject.GetComponent<TMUIModulePanel>();

            if (null == lPanel || lPanel.m_allUILabel == null)
                return null;

            for (int i = 0; i < lPanel.m_allUILabel.Length; i++)
            {
                if (null == lPanel.m_allUILabel[i] || lPanel.m_allUILabel[i].name != LabName)
                {
                    continue;
                }
                return lPanel.m_allUILabel[i];
            }

            return null;

        }

        public static UIButton GetButton(this GameObject eObj, string strBtnName)
        {
            TMUIModulePanel lPanel = eObj.gameObject.GetComponent<TMUIModulePanel>();

            if (null == lPanel || lPanel.m_allUIButton == null)
                return null;

            for (int i = 0; i < lPanel.m_allUIButton.Length; i++)
            {
                if (null == lPanel.m_allUIButton[i] || lPanel.m_allUIButton[i].name != strBtnName)
                {
                    continue;
                }
                return lPanel.m_allUIButton[i];
            }

            return null;

        }

        public static UIToggle GetToggle(this GameObject eObj, string strName)
        {
            TMUIModulePanel lPanel = eObj.gameObject.GetComponent<TMUIModulePanel>();

            if (null == lPanel || lPanel.m_allUIToggle == null)
                return null;

            for (int i = 0; i < lPanel.m_allUIToggle.Length; i++)
            {
                if (null == lPanel.m_allUIToggle[i] || lPanel.m_allUIToggle[i].name != strName)
                {
                    continue;
                }
                return lPanel.m_allUIToggle[i];
            }

            return null;

        }
		
		public static UIProgressBar GetUIProgressBar(this GameObject eObj,string barName)
		{
			 TMUIModulePanel lPanel = eObj.gameObject.GetComponent<TMUIModulePanel>();
			
			if (null == lPanel || lPanel.m_allUIProgressBar == null)
				return null;
			
			for (int i = 0; i < lPanel.m_allUIProgressBar.Length; i++)
            {
                if (null == lPanel.m_allUIProgressBar[i] || lPanel.m_allUIProgressBar[i].name != barName)
                {
                    continue;
                }
                return lPanel.m_allUIProgressBar[i];
            }
			
			return null;
		}

        public static TMButton GetTMButton(this GameObject eObj, string strBtnName)
        {
            TMUIModulePanel lPanel = eObj.gameObject.GetComponent<TMUIModulePanel>();
            if (null == lPanel || lPanel.m_allTMButton == null)
                return null;
            for (int i = 0; i < lPanel.m_allTMButton.Length; i++)
            {
                if (null == lPanel.m_allTMButton[i] || lPanel.m_allTMButton[i].name != strBtnName)
                {
                    continue;
                }
                return lPanel.m_allTMButton[i];
            }
            return null;
        }

        public static UISprite GetSprite(this GameObject eObj, string strSpriteName)
        {
            TMUIModulePanel lPanel = eObj.gameObject.GetComponent<TMUIModulePanel>();

            if (null == lPanel || lPanel.m_allUISprite == null)
                return null;

            for (int i = 0; i < lPanel.m_allUISprite.Length; i++)
            {
                if (null == lPanel.m_allUISprite[i] || lPanel.m_allUISprite[i].name != strSpriteName)
                {
                    continue;
                }
                return lPanel.m_allUISprite[i];
            }

            return null;
        }

        /// <summary>
        /// Returns an entry of the panel's m_allGameObject array, not a child found through the
        /// transform hierarchy.
        /// </summary>
        public static GameObject GetGameObject(this GameObject eObj, string strObjectName)
        {
            TMUIModulePanel lPanel = eObj.gameObject.GetComponent<TMUIModulePanel>();

            if (null == lPanel || lPanel.m_allGameObject == null)
                return null;

            for (int i = 0; i < lPanel.m_allGameObject.Length; i++)
            {
                if (null == lPanel.m_allGameObject[i] || lPanel.m_allGameObject[i].name != strObjectName)
                {
                    continue;
                }
                return lPanel.m_allGameObject[i];
            }

            return null;

        }

        /// <summary>
        /// Tags each Renderer on goEffect and its children with a TMUIRendererWidget set to queue.
        /// GetComponentsInChildren without arguments skips inactive objects, so those renderers
        /// stay untagged. AddMissingComponent reuses an existing widget, so repeated calls only
        /// update its queue.
        /// </summary>
        public static void AddTMUIRenderWidgets(this GameObject goEffect, TMUIRendererQueue queue)
        {
            if (goEffect == null)
            {
                return;
            }

            Renderer[] renders = goEffect.GetComponentsInChildren<Renderer>();
            if (null != renders)
            {
                for (int i = 0; i < renders.Length; i++)
                {
                    if (renders[i] != null)
                    {
                        TMUIRendererWidget tmRender = NGUITools.AddMissingComponent<TMUIRendererWidget>(renders[i].gameObject);
                        tmRender.queue = queue;
                    }
                }
            }
        }
        #endregion


        #region ///////////////////////////读取腾讯公告配置表数据
        /// <summary>
        /// 读取腾讯公告配置表数据
        /// </summary>
        /// <returns></returns>
        public static string GetTencentGongGao(int type)
        {
            // Type 0 returns the Title parameter and type 1 the Body parameter. Any other type, or
            // a missing table, gives an empty string, and only the missing table is logged.
            XmlNodeData nodeData = XmlDataManager.GetXmlData("Config/TencentStipulation.Xml");
            string str = string.Empty;
            if (nodeData != null)
            {
                if (type == 0)
                {
                    str = nodeData.GetSystemParamStr("Title");
                }

                if (type == 1)
                {
                    str = nodeData.GetSystemParamStr("Body");
                }
            }
            else
            {
                MUDebug.LogError("请检查是否有这张表 Config/TencentStipulation.Xml ，以及表的内容是否正确填写！");
            }

            return str;
        }
        #endregion

        #region ///////////////////////////读取转职公告配置表数据
        public static string GetOccupationChangeGongGao(int type)
        {
            // Same type rules as GetTencentGongGao, read from the occupation-change instruction
            // table.
            XmlNodeData nodeData = XmlDataManager.GetXmlData("Config/Common/OccupationChangeInstruction.Xml");
            string str = string.Empty;
            if (nodeData != null)
            {
                if (type == 0)
                {
                    str = nodeData.GetSystemParamStr("Title");
                }

                if (type == 1)
                {
                    str = nodeData.GetSystemParamStr("Body");
                }
            }
            else
            {
                MUDebug.LogError("请检查是否有这张表 Config/OccupationChangeInstruction.Xml ，以及表的内容是否正确填写！");
            }

            return str;
        }
        #endregion

        /// <summary>
        /// Scales the four given insets by screenWidth / 1334 and returns them as top, left,
        /// bottom, right. For a screen 2668 pixels wide the factor is 2, so basic_leftX 30 becomes
        /// 60, while at 1334 pixels the values pass through unchanged.
        /// </summary>
        public static UniWebViewEdgeInsets InsetsForScreenOreitation(int basic_topY, int basic_leftX, int basic_bottomY, int basic_rightX)
        {
            //横屏
            bool isLandscape = true;

            int width = 900;
            int height = 373;

			int screenWidth = 0;
			int screenHeight = 0;
			int realHeight = 0;
			int realWidth = 0;
            screenWidth = QMQJJava.GetMobileScreenWidth();
            screenHeight = QMQJJava.GetScreenHeight();
			realWidth = 0;
			realHeight = 0;

			realHeight = (int)( height * ( screenWidth/1334f ) );
			int top = (int)(basic_topY * (screenWidth/1334f));
			int left = (int)(basic_leftX * (screenWidth/1334f));
			int bottom = (int)(basic_bottomY * (screenWidth/1334f));
			int right = (int)(basic_rightX * (screenWidth/1334f));

			string adafileName = "debug";
			// If a file named debug in persistentDataPath holds exactly two comma-separated
			// numbers, they are truncated to ints, subtracted from the already scaled left and
			// right insets, and logged. For example, content "12.7,5" turns a scaled left of 60
			// into 48, and any other content leaves the insets as scaled.
			string fileData = string.Format( "{0}/{1}", Application.persistentDataPath, adafileName );
			bool isHaveFile = File.Exists( fileData );
			if( isHaveFile )
			{
				string insetInfo = File.ReadAllText( fileData );
				if( !string.IsNullOrEmpty( insetInfo ) )
				{
					string[] lInfo = insetInfo.Split( new char[]{','} );
					if( null != lInfo && lInfo.Length == 2 )
					{
						float padLeft = SafeConvertToFloat( lInfo[0] );
						float padRight = SafeConvertToFloat( lInfo[1] );

						left -= (int)padLeft; 
						right -= (int)padRight;
						Debug.LogError( string.Format( "ScreenInfor:[{0},{1}]  currentScrrenScale:{2}   MobileWidth/1334={3}  leftOff={4}  rightOff={5}" ,
						                              screenWidth,screenHeight,(float)screenWidth/(float)screenHeight,screenWidth/1334f,padLeft,padRight ) );
					}
				}
			}

            realWidth = (int)(width * (screenWidth/1334f));

            if (isLandscape)
                return new UniWebViewEdgeInsets(top, left, bottom, right);
            else
                return new UniWebViewEdgeInsets((screenHeight - realHeight) / 2, (screenWidth - realWidth) / 2, (screenHeight - realHeight) / 2, (screenWidth - realWidth) / 2);
        }

		
		
        // 判断 字符串 是否带有 Emoji
        public static bool ContainsEmoji(string source, bool checkInVO)
        {  
            // Scans source one UTF-16 code unit at a time and returns true at the first match;
            // source must not be null, and an empty string returns false. With checkInVO set,
            // characters accepted by PlayerNameVO.HasFuHao are skipped before any range check.
            int len = source.Length;  
            bool isEmoji = false;  
            for (int i = 0; i < len; i++) 
			{  
                char hs = AS3Ext.charAt(source, i);  
                if (checkInVO && PlayerNameVO.HasFuHao(hs.ToString()))
				{
                    continue;  
                }
				
                // A high surrogate is combined with the next code unit into a full code point. For
                // example, 0xD83D then 0xDE00 gives (0x3D * 0x400) + 0x200 + 0x10000 = 0x1F600,
                // which lies in 0x1D000 to 0x1F77F and returns true.
                if ( 0xd800 <= hs  && hs <= 0xdbff ) 
				{
                    if (source.Length > 1) 
					{  
                        char ls = AS3Ext.charAt(source, i + 1);  
                        int uc = ((hs - 0xd800) * 0x400) + (ls - 0xdc00) + 0x10000;  
                        if (0x1d000 <= uc && uc <= 0x1f77f) 
						{  
                            return true;  
                        }  
                    }  
                } 
				else 
				{  
                    // Single code units are checked against fixed ranges and values, and 0x263B is
                    // the one value excluded from the 0x2100 to 0x27FF range.
                    if (0x2100 <= hs  && hs <= 0x27ff && hs != 0x263b) 
					{  
                        return true;  
                    } 
					else if (0x2B05 <= hs && hs <= 0x2b07)
					{
						return true;  
					}
					else if (0x2934 <= hs && hs <= 0x2935)
					{
						return true;
					}
					else if (0x3297 <= hs && hs <= 0x3299)
					{
						return true;
					}
					else if (hs == 0xa9 || hs == 0xae || hs == 0x303d || hs == 0x3030 
                         || hs == 0x2b55 || hs == 0x2b1c || hs == 0x2b1b|| hs == 0x2b50
                        || hs == 0x231a)
					{  
                        return true;  
                    }  
                    // A code unit matching none of the ranges still counts when the next code unit
                    // is 0x20E3.
                    if (!isEmoji && source.Length > 1 && i < source.Length - 1) 
					{  
                        char ls = AS3Ext.charAt(source, i + 1);  
                        if (ls == 0x20e3) 
						{  
                            return true;  
                        }  
                    }  

                }  

            }
			
            // Reached only when no code unit matched, so this returns false.
            return isEmoji;  
        } 

        /// <summary>
        /// Checks every character, with no PlayerNameVO exemption.
        /// </summary>
        public static bool ContainsEmoji(string source)
        {
            return ContainsEmoji(source, false);
        }  

        /// <summary>
        /// Holds one handler per event name, and dispatchEvent routes each event by its type
        /// string. The map is static, so registrations last until ClearEventListener is called.
        /// </summary>
        public class GlobalEventDispatcher
        {

            public delegate void PlayGameContolEventHandler(PlayGameContolEvent ent);
            static AldaRix.Common.DictionaryView<string, PlayGameContolEventHandler> eventDic = new AldaRix.Common.DictionaryView<string, PlayGameContolEventHandler>();

            public static void addEventListener(string eventName, PlayGameContolEventHandler eventHandler)
            {
                eventDic.Add(eventName, eventHandler);
            }

            public static void dispatchEvent(PlayGameContolEvent ent)
            {
                PlayGameContolEventHandler eventHandler = null;

                // An event whose type has no registered handler is dropped without error.
                eventDic.TryGetValue(ent.type, out eventHandler);
                if (eventHandler != null)
                {
                    eventHandler(ent);
                }
            }

            public static void ClearEventListener()
            {
                eventDic.Clear();
            }
        }
    }
}
