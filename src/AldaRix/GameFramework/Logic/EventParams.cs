/*
 * Defines data passed between game UI and logic. It has a helper that picks the configured
 * automatic system chat lines for the current role, and a chat emoticon that renders itself as an
 * HTML img tag. The rest are plain holders for guild and team entries, floating and error text,
 * quick keys, task targets, attribute values, voice HTTP request arguments and several EventArgs
 * payloads. AutoSystemChatMgr reads AutoSystemChatVO config, filters it against the role's
 * ChangeLifeCount and Level in Global.Data.roleData, and publishes the matching contents to
 * Super.AutoSystemChatItemsArray. Most other types hold no logic beyond field defaults or a
 * constructor that fills fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using AldaRix.GameEngine.Logic;
namespace AldaRix.GameFramework.Logic
{
    //---------------------------------------------------------------自动聊天系统
    public class AutoSystemChatMgr
    {
        /// <summary>
        /// Rebuilds the chat list from the role's ChangeLifeCount and Level as they are at the
        /// moment of the call, so the result does not follow later changes to the role until this
        /// runs again.
        /// </summary>
        public static void LoadAutoSystemChatItems() {
            var list = ConfigVO<AutoSystemChatVO>.Instance.GetData();
            List<string> strList = new List<string>();
            foreach (var item in list) {
                AutoSystemChatVO autoChat = item.Value;
                // Config entries whose value is null are skipped rather than failing the filter.
                if (autoChat == null) { continue; }
                // All four bounds are inclusive and must all hold. For example, with
                // ChangeLifeCount 2 and Level 80, an entry with MinZhuanSheng 1, MaxZhuanSheng 3,
                // MinLevel 50 and MaxLevel 100 is kept. At Level 101 the same entry is dropped.
                if (AldaRix.GameEngine.Logic.Global.Data.roleData.ChangeLifeCount >=
                    autoChat.MinZhuanSheng &&
                    AldaRix.GameEngine.Logic.Global.Data.roleData.ChangeLifeCount <=
                    autoChat.MaxZhuanSheng &&
                    AldaRix.GameEngine.Logic.Global.Data.roleData.Level >= autoChat.MinLevel &&
                    AldaRix.GameEngine.Logic.Global.Data.roleData.Level <= autoChat.MaxLevel) {
                    // Only the Content text is kept, in the order the config dictionary
                    // enumerates.
                    strList.Add(autoChat.Content);
                }
            }

            // Replaces the whole previous array. If no entry matches, this is a zero-length array,
            // not null.
            Super.AutoSystemChatItemsArray = strList.ToArray();
        }
    }
    //聊天内容中的表情
    public class ChatSymbol
    {
        public int Id; //表情编号
        public string ShowName; //菜单中显示的名称
        public string ImageName; //图片或动画的文件名，不带扩展名
        public bool IsAnimation = true; //true:返回的是动画   false:返回的是图片
        public int AnimationFPS; //动画的播放速度，值越大速度越快，0为停止
        public float staytime = 0.5f;//表情停留时间


        //返回Html格式的字符串.根据IsAnimation是动画还是单一图片
        public string GetHtmlStr() {
            string temStr = string.Empty;
            if (IsAnimation) {
                temStr = string.Format("<img src='{0}' fps={1} id='anim' staytime={2}>", ImageName, AnimationFPS, staytime);
            }
            else {
                // Static pictures carry only the source, so AnimationFPS and staytime are ignored
                // when IsAnimation is false.
                temStr = string.Format("<img src='{0}'>", ImageName);
            }
            return temStr;
        }
    }

    //---------------------------------------------------------------的帮会
    public class BangHuiUIItem
    {
        public int BangHuiCmd { get; set; } // BangHuiCmd

        public int OtherRoleID { get; set; } // 对方RoleID

        public string OtherRoleName { get; set; } // 对方RoleName

        public int BHID { get; set; } // 帮会ID

        public string BHName { get; set; } // 帮会名

        public long AddedTicks { get; set; } // 添加列表时的时间

        public int Occupation { get; set; } // 职业

        public int Level { get; set; } // 级别

        public int CLevel { get; set; } // 转生级别

        public int Force { get; set; } // 战力

        public long Time { get; set; }

        public int Sex { get; set; } // 性别

        public int VipLv { get; set; } // vip等级

        public bool IsOnline { get; set; } // 是否在线

        public int ZhuanZhiLv { get; set; } //转职阶等级

        public string openid { get; set; } // openid
        public string headIconURL { get; set; } //头像URL
    }


    public class ErrTextItem
    {
        public string Text {
            get;
            set;
        }

        public uint TextColor {
            get;
            set;
        }

        public int X {
            get;
            set;
        }

        public int Y {
            get;
            set;
        }

        public int Sort {
            get;
            set;
        }

        /// <summary>
        /// Starts as ShowGameInfoTypes.None until a caller assigns another type.
        /// </summary>
        public ShowGameInfoTypes type = ShowGameInfoTypes.None;
    }

    public class QuickKeyItem
    {
        // 类型
        public int ItemType { get; set; } // ItemType

        // 其它数据
        public int ID { get; set; }
    }


    public class ShowTextItem
    {
        public int PicTextColor // 浮空字 (原显示块中数据)
        {
            get;
            set;
        }

        public string Text // 显示文本
        {
            get;
            set;
        }

        public int NumType // 数值类型：用作显示代码处理用途
        {
            get;
            set;
        }

        public double NumVal
        {
            get;
            set;
        }

        public int NumVal2
        {
            get;
            set;
        }

        public int NumFormat
        {
            get;
            set;
        }
    }

    public class TeamUIItem
    {
        public int TeamCmd { get; set; } // TeamCmd

        public int OtherRoleID { get; set; } // 对方RoleID

        public string OtherRoleName { get; set; } // 对方RoleName

        public long AddedTicks { get; set; } // 添加列表时的时间

        public int Occupation { get; set; } // 职业

        public int Level { get; set; } // 级别

        public int ChangeLifeLevel { get; set; } // 与转生相关的级界

        public int roleSex { get; set; } // 性别

        public int combatForce { get; set; } // 战力值

        public int mapCode { get; set; } // 地图

        public int vipLv { get; set; } // vip等级

        public string FightTeamName { get; set; } //帮会名
    }

    public class NextStepEventArgs : EventArgs
    {
        public int StepType { get; set; } // 类型

        public int ID;

        public object Tag; // 附加参数
    }

    public class PetEventArgs : EventArgs
    {
        public int StepType { get; set; } // 类型

        public int ID; // 地图ID
    }

    public class HintParcelGoods
    {
        public int goodsID { get; set; }

        public int level { get; set; }

        public int quality { get; set; }
    }

    public class TalkTextNode
    {
        public int NpcID { get; set; }

        public string TalkText { get; set; }
    }

    public class HintTextdata
    {
        public long Ticks;
        public string Msg;

        /// <summary>
        /// Ticks is stamped once, here, from Global.GetCorrectLocalTime, so it records when the
        /// hint object was created.
        /// </summary>
        public HintTextdata(string msg) {
            this.Msg = msg;
            this.Ticks = Global.GetCorrectLocalTime();
        }
    }


    public class NotifyTipEventArgs
    {
        public bool MouseState { get; set; }

        public TipTypes TipType { get; set; }

        public string Tip { get; set; }

        public GameEngine.MouseEvent MouseEvent { get; set; }
    }


    public class ObjectClickEvent : EventArgs
    {
        public static string ObjectClickDown = "ObjectClickDown";

        /// <summary>
        /// The type, bubbles and cancelable arguments are not stored by this constructor.
        /// </summary>
        public ObjectClickEvent(string type, bool bubbles = false, bool cancelable = false) {

        }

        public ClickGetThingTypes ClickGetThingType { get; set; }

        public long ClickGetThingDbID { get; set; }

        /// <summary>
        /// Backing field for Tag. It starts null and can hold any object.
        /// </summary>
        private object _Tag = null;
        public object Tag {
            get {
                return _Tag;
            }
            set {
                _Tag = value;
            }
        }

        public bool NextClick { get; set; }


    }


    public class ExecWordsFilterEventArgs : EventArgs
    {
        public int ret { get; set; }

        public int is_lost { get; set; }

        public int is_dirty { get; set; }

        public string msg { get; set; }
    }


    public class LeadInfo
    {
		public int MapCode;
        public Vector3 TaskTargetPos;
	}


    /// <summary>
    /// Being a struct, each assignment or pass copies the goods id and zhanLiUp pair.
    /// </summary>
    public struct NewEquipGoodsInfo
    {
        public long goodsDbID;
        public int zhanLiUp;

        public NewEquipGoodsInfo(long dbID, int up) {
            this.goodsDbID = dbID;
            this.zhanLiUp = up;
        }
    }


    /// <summary>
    /// 任务目标信息
    /// </summary>
    public class TaskTargetInfo
    {
        /// <summary>
        /// 任务ID
        /// </summary>
        public int TaskID = -1;

        /// <summary>
        /// 目标类型
        /// </summary>
        public int TargetType = -1;

        /// <summary>
        /// NPC类型
        /// </summary>
        public int NPCType = -1;

        /// <summary>
        /// NpcID
        /// </summary>
        public int NpcID = -1;

        /// <summary>
        /// 地图号
        /// </summary>
        public int MapCode = -1;
        /// <summary>
        /// Like the fields above, the target coordinates start at -1 until assigned.
        /// </summary>
        public int ToPosX = -1;
        public int ToPosY = -1;
        /// <summary>
        /// Unlike the other fields, IsFuBen starts at 0.
        /// </summary>
        public int IsFuBen = 0;
    }


    public class AttributeValueEx
    {
        /// <summary>
        /// Starts at -1 until an attribute index is assigned. The two values and formatType are
        /// left at their zero defaults.
        /// </summary>
        public int AttributeIndex = -1;

        public int formatType;

        public double AttributeValue0;

        public double AttributeValue1;
    }

    public class VoiceRequestParam
    {
        public string url;
        /// <summary>
        /// The callback uses the HttpRequestManager.HttpCallback delegate type. It is held here
        /// together with the URL, post body, timeout and an opaque param object.
        /// </summary>
        public HttpRequestManager.HttpCallback callback;
        public byte[] postData;
        public object param;
        public int timeout;
        public float Length;
    }
}
