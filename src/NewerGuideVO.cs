/*
 * Holds one row of the beginner-guide table and fills it in CopyFrom from one XML element. Plain
 * attributes are parsed straight into fields. Several comma-separated attributes are split into
 * vectors, a Bounds and paired values, each with its own rule for how many parts it needs.
 * IsBtnName checks a button name against this row's ButtonName, which may list several names
 * separated by '|'. IsStrongGuide reports whether GuideType is 2.
 */
using AldaRix.GameEngine.Logic;
using System;
using System.Linq;
using UnityEngine;
/// <summary>
/// 
/// 数据表新手引导_NewerGuide.xml_VO类
/// 
/// </summary>

public class NewerGuideVO : TableVO
{
	//功能ID
	public int FunctionID = 0;
	//功能名称
	public string FunctionName = string.Empty;
	//职业限制，-1返回空
	public int Occupation = -1;
	//梅菊值
	public int MeiJuZhi = -1;
	//引导类型 1弱引导  2强引导
	public int GuideType = 0;
	//触发条件 1本人首次进入说话　2指定时间　3进入地图　4采集　5打开界面　6杀怪 7npc特征
	public int TriggerCondition = 0;
	//如果是进入地图类型就是地图名称。如果是指定时间，则格式为时间（2点30分30秒为0203030）
	public string TimeParameters = string.Empty;
	//引导时需要播放的动画Id（1|2|3）引导时播放动画
	public string NeedDongHua = string.Empty;
	//动画名称ID 常驻动画播放中需要播放的动画
	public int DongHuaName = 0;
	//引导子步骤ID
	public int GuideStep = -1;
	//按钮名称
	public string ButtonName = string.Empty;
	//特效名称
	public string TeXiaoName = string.Empty;

	//特效Size
	public float TeXiaoSize = 0;

	//手指特效名称
	public string FingerTeXiaoName = string.Empty;
	//引导框箭头方向
	public int FingerTowards = 0;
	//引导文本
	public string GuideText = string.Empty;
	//当前任务ID
	public int PrevID = 0;
	//下一个任务ID
	public int NextID = 0;
	//模型ID
	public int ModelID = 0;
	/// <summary>
	/// CopyFrom converts both ModelPos parts with SafeConvertToInt32, so any fraction in the table
	/// is not kept.
	/// </summary>
	public Vector2 ModelPos = Vector2.zero;   // X 模型在窗口相对位置  Y 翻页按键在窗口中的相对位置
	public Vector2 PicPoint = Vector2.zero;   // 图片(方向箭头)在窗口中的相对位置

	public string TouXiang = string.Empty;

    // 跳转界面的(x, y, z)
	public Vector3 SkipPos = Vector3.zero;
	//模型旋转Y值
	public int RotationY = 0;
	//模型缩放值
	public float ScalSize = 0;


	//手指动画位置
	public Vector3 FingerPos = Vector3.zero;
	//手指动画缩放值
	public float FingerScal = -1f;
	//新手引导框的偏移和蒙版范围
	public Vector2 Offset = Vector2.zero;
	//蒙版遮罩
	public Bounds MaskBound = new Bounds();
    public string ExtData = string.Empty;

	/// <summary>
	/// Read as a float attribute, unlike most of the neighbouring integer settings.
	/// </summary>
	public float TimeDelay = 0;
    //新手音效
	public string VoiceEffect = string.Empty;
    //限制类型 1.请离该区域
	public int LimitType;
    /// <summary>
    /// Reads ID itself instead of calling base.CopyFrom, so every base field this row needs has to
    /// be parsed here.
    /// </summary>
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref this.ID);
		xml.ParseInt("FunctionID", ref this.FunctionID);
		xml.ParseStr("FunctionName", ref this.FunctionName);
		xml.ParseInt("Occupation", ref this.Occupation);
		xml.ParseInt("MeiJuZhi", ref this.MeiJuZhi);
		xml.ParseInt("GuideType", ref this.GuideType);
		xml.ParseInt("TriggerCondition", ref this.TriggerCondition);
		xml.ParseStr("TimeParameters", ref this.TimeParameters);
		xml.ParseStr("NeedDongHua", ref this.NeedDongHua);
		xml.ParseInt("DongHuaName", ref this.DongHuaName);
		xml.ParseInt("GuideStep", ref this.GuideStep);
		xml.ParseStr("ButtonName", ref this.ButtonName);
		xml.ParseStr("TeXiaoName", ref this.TeXiaoName);
		xml.ParseFloat("TeXiaoSize", ref this.TeXiaoSize);
		xml.ParseStr("FingerTeXiaoName", ref this.FingerTeXiaoName);
        xml.ParseFloat("TimeDelay", ref this.TimeDelay);
		xml.ParseStr("VoiceEffect", ref this.VoiceEffect);
		xml.ParseInt("LimitType",ref this.LimitType);
        // FingerTowards holds "direction" or "direction,scale". For example, "3,1.5" sets
        // FingerTowards 3 and FingerScal 1.5. A single "3" sets only FingerTowards, and FingerScal
        // keeps its value.
        string _fTowards = string.Empty;
		xml.ParseStr("FingerTowards", ref _fTowards);
        if (_fTowards.Split(',').Length > 1)
        {
            this.FingerTowards = Global.SafeConvertToInt32(_fTowards.Split(',')[0]);
            this.FingerScal = Global.SafeConvertToFloat(_fTowards.Split(',')[1]);
        }
        else
        {
            this.FingerTowards = Global.SafeConvertToInt32(_fTowards.Split(',')[0]);
        }
		xml.ParseStr("GuideText", ref this.GuideText);
		xml.ParseInt("PrevID", ref this.PrevID);
		xml.ParseInt("NextID", ref this.NextID);
		xml.ParseInt("ModelID", ref this.ModelID);
        string _mPos = string.Empty;
		xml.ParseStr("ModelPos", ref _mPos);
        // ModelPos needs at least two comma parts and ignores any after the second. With fewer
        // parts it stays at its current value.
        if (_mPos.Split(',').Length > 1)
        {
            ModelPos = new Vector2(Global.SafeConvertToInt32(_mPos.Split(',')[0]), Global.SafeConvertToInt32(_mPos.Split(',')[1]));
        }

        string _fPos = string.Empty;
		xml.ParseStr("FingerPos", ref _fPos);
        // Only x and y come from the table; z is always -600. For example, "10,20" becomes (10,
        // 20, -600).
        if (_fPos.Split(',').Length > 1)
        {
            FingerPos = new Vector3(Global.SafeConvertToFloat(_fPos.Split(',')[0]), Global.SafeConvertToFloat(_fPos.Split(',')[1]), -600);
        }

        string _mCanshu = string.Empty;
		xml.ParseStr("ModelCanShu", ref _mCanshu);
        // The order is scale first, then rotation. For example, "1.2,90" gives ScalSize 1.2 and
        // RotationY 90.
        if (_mCanshu.Split(',').Length > 1)
        {
            RotationY = Global.SafeConvertToInt32(_mCanshu.Split(',')[1]);
            ScalSize = Global.SafeConvertToFloat(_mCanshu.Split(',')[0]);
        }
		xml.ParseStr("TouXiang", ref this.TouXiang);
		xml.ParseStr("ExtData", ref this.ExtData);

        string _pPoint = string.Empty;
		xml.ParseStr("PicPoint", ref _pPoint);
        if (_pPoint.Split(',').Length > 1)
        {
            PicPoint = new Vector2(Global.SafeConvertToFloat(_pPoint.Split(',')[0]), Global.SafeConvertToFloat(_pPoint.Split(',')[1]));
        }

        // 内城，跳转位置
        string _skipPos = string.Empty;
		xml.ParseStr("SkipPos", ref _skipPos);
        // There are three cases. "x,y" gives (x, y, -1). The exact text "-1" gives (-1, -1, -1).
        // Anything else, including a single other number or an empty value, gives zero.
        if (_skipPos.Split(',').Length > 1)
        {
            SkipPos = new Vector3(Global.SafeConvertToFloat(_skipPos.Split(',')[0]), Global.SafeConvertToFloat(_skipPos.Split(',')[1]), -1);
        }
        else if (_skipPos == "-1")
        {
            SkipPos = new Vector3(-1, -1, -1);//一个紫色的数字，即外面调用的ui坐标点 小地图坐标点
        }
		else
		{
			SkipPos = new Vector3(0, 0, 0);
		}

        string _offset = string.Empty;
		xml.ParseStr("Offset", ref _offset);
        // Offset packs up to six numbers. Parts 1-2 become Offset, parts 3-4 become the MaskBound
        // centre and parts 5-6 its size, each with z 0. For example, "1,2,3,4,5,6" gives Offset
        // (1,2), centre (3,4,0) and size (5,6,0). With 3 or 5 parts, the lone trailing part is
        // ignored.
        if (_offset.Split(',').Length > 1)
        {
            Offset = new Vector2(Global.SafeConvertToFloat(_offset.Split(',')[0]), Global.SafeConvertToFloat(_offset.Split(',')[1]));
			if (_offset.Split(',').Length > 3)
			{
				this.MaskBound.center = new Vector3(Global.SafeConvertToFloat(_offset.Split(',')[2]), Global.SafeConvertToFloat(_offset.Split(',')[3]));
				if (_offset.Split(',').Length > 5)
				{
					this.MaskBound.size = new Vector3(Global.SafeConvertToFloat(_offset.Split(',')[4]), Global.SafeConvertToFloat(_offset.Split(',')[5]));;
				}
			}
        }
    }
    /// <summary>
    /// 按钮名称是否匹配
    /// </summary>
    /// <param name="_btnName"></param>
    /// <returns></returns>
    public bool IsBtnName(string _btnName)
    {
        // Delegates to the static overload, using this row's ButtonName as the configured value.
        return IsBtnName(this.ButtonName, _btnName);
    }

    /// <summary>
    /// Tries an exact match first, then each '|'-separated segment. For example, "BtnA|BtnB"
    /// matches "BtnB". Segments are not trimmed, so "BtnA| BtnB" does not match "BtnB".
    /// </summary>
    public static bool IsBtnName(string confBtnName, string _btnName)
    {
        if (confBtnName == _btnName)
        {
            return true;
        }
        else if (confBtnName.Contains("|") == true)
        {
            string[] arr = confBtnName.Split('|');
            if (arr != null && arr.Length > 0)
            {
                for (int i = 0; i < arr.Length; i++)
                {
                    if (arr[i] == _btnName)
                    {
                        return true;
                    }
                }
            }

        }
        return false;
    }

    /// <summary>
    /// True only for GuideType 2; every other value, including 0, counts as not strong.
    /// </summary>
    public bool IsStrongGuide()
    {
        if (GuideType == 2)
            return true;
        return false;
    }
}
