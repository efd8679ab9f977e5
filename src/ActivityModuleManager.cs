/*
 * Keeps client-side state for the JieRiDuoBei feature in one lazily created shared instance: the
 * server data record, its version, a per-type dictionary of remaining counts and a dictionary of
 * JieRiDuoBeiVO configs. ReciveJieRiDuoBeiData merges server packets into the record, and
 * UpdateNum and ReduceShengYuCiShu change single counts. Each of these changes calls the refreshUi
 * delegate so a UI can redraw. Clear drops all of it, including the delegate. The static
 * IsActivityOpen overloads are separate: they test role requirements from Global.Data against an
 * ActivityAllVO.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.Common;


public class ActivityModuleManager
{
    private static ActivityModuleManager Instance;

    /// <summary>
    /// Creates the instance on the first call; after that every caller shares it and its state
    /// until Clear runs.
    /// </summary>
    public static ActivityModuleManager GetInstance()
    {
        if (Instance == null) {
            Instance = new ActivityModuleManager();
        }
        return Instance;
    }


    private int JieRiDoBeiDataVersion;
    public int _JieRiDoBeiDataVersion
    {
        set { JieRiDoBeiDataVersion = value; }
        get { return JieRiDoBeiDataVersion; }
    }

    private Server.Data.JieRiDuoBeiData JieRiDuoBeiData;
    public Server.Data.JieRiDuoBeiData _JieRiDuoBeiData
    {
        // Assigning through the property reloads configs when the record is non-null, then
        // notifies the UI. ReciveJieRiDuoBeiData writes the field directly, so it does not go
        // through this setter.
        set 
        {
            JieRiDuoBeiData = value;
            if (JieRiDuoBeiData != null)
            {
                ParseConfig(JieRiDuoBeiData.XmlStrt);
            }
           
            if (this.refreshUi != null)
                this.refreshUi();
        }
        get { return JieRiDuoBeiData; }
    }

    private DictionaryView<int, JieRiDuoBeiVO> m_Configs = new DictionaryView<int, JieRiDuoBeiVO>();
    /// <summary>
    /// 解析节日多倍配置表的配置数据
    /// </summary>
    private void ParseConfig(string xmlStrt)
    {
        // The XML text only acts as a gate: when it is present, the whole table comes from
        // ConfigVO, not from the string.
        if (string.IsNullOrEmpty(xmlStrt))
        {
            return;
        }

        m_Configs = ConfigVO<JieRiDuoBeiVO>.Instance.GetData();
    }

    /// <summary>
    /// 清空数据 节日多倍界面退出调用
    /// </summary>
    public void Clear()
    {
        JieRiDoBeiDataVersion = 0;
        JieRiDuoBeiData = null;
        refreshUi = null;
        // GetConfig checks for null, and m_Configs is only filled again once ParseConfig runs with
        // a non-empty string.
        m_Configs = null;
    }


    /// <summary>
    /// 获取系统是否开放
    /// </summary>
    public bool IsOpen()
    {
        // The feature counts as open as soon as any server record has arrived, whatever its
        // contents.
        if (JieRiDuoBeiData == null)
            return false;

        return true;
    }


    /// <summary>
    /// 获取配置信息
    /// </summary>
    public JieRiDuoBeiVO GetConfig(int id)
    {
        if (m_Configs != null && m_Configs.ContainsKey(id))
        {
            return m_Configs[id];
        }

        return null;
    }


    /// <summary>
    /// JieRiDuoBeiData must be set first, because XmlStrt is read from it without a null check.
    /// </summary>
    protected ConfigVO<WingVO> GetPeiZhi()
    {
        string path = JieRiDuoBeiData.XmlStrt;
        return ConfigVO<WingVO>.GetInstance(path);
    }

    /// <summary>
    /// 剩余次数
    /// </summary>
    public int GetShengYuCiShu(int type)
    {
        int count = -1;

        // Returns -1 when no record exists. If ShengYuNumDic is null, the -1 start value of count
        // is returned.
        if (JieRiDuoBeiData == null)
        {
            return -1;
        }

        if (JieRiDuoBeiData.ShengYuNumDic != null &&
            JieRiDuoBeiData.ShengYuNumDic.TryGetValue(type, out count))
        {
            return count;
        }

        return count;
    }

    /// <summary>
    /// 个位数
    /// </summary>
    public string GetNumSpriteName(int i)
    {
        // Maps one digit to a sprite name: 7 gives "JieRiDuoBei_7". Anything outside 0 to 9, such
        // as 12 or -1, falls back to "JieRiDuoBei_0".
        if (i >= 0 && i <= 9)
        {
            return string.Format("JieRiDuoBei_{0}", i);
        }

        return "JieRiDuoBei_0";
    }

    /// <summary>
    /// 刷新界面次数
    /// </summary>
    public delegate void RefreshUi();
    public RefreshUi refreshUi;

    public void UpdateNum(int type, int num)
    {
        if (JieRiDuoBeiData == null)
            return;

        // Only overwrites types already in the dictionary. An unknown type is ignored and the UI
        // is not refreshed.
        if (JieRiDuoBeiData.ShengYuNumDic == null || !JieRiDuoBeiData.ShengYuNumDic.ContainsKey(type))
            return;

        JieRiDuoBeiData.ShengYuNumDic[type] = num;

        if (this.refreshUi != null)
        {
            this.refreshUi();
        }
    }


    public void ReciveJieRiDuoBeiData(Server.Data.JieRiDuoBeiData data)
    {
        // A null packet resets the version and record without calling refreshUi.
        if (data == null)
        {
            _JieRiDoBeiDataVersion = 0;
            this.JieRiDuoBeiData = null;
            return;
        }

        if (this.JieRiDuoBeiData == null)
        {
            this.JieRiDuoBeiData = new Server.Data.JieRiDuoBeiData();
        }

        //更新版本
        if (data != null )
        {
            // A version of 0 or less leaves the stored version unchanged.
            if ( data.Version > 0)
            {
                _JieRiDoBeiDataVersion = data.Version;
                this.JieRiDuoBeiData.Version = data.Version;
            }
        }

        //刷新剩余攻防、剩余采集
        if (data.ShengYuNumDic != null)
        {
            this.JieRiDuoBeiData.ShengYuNumDic = data.ShengYuNumDic;
        }

        //刷新配置
        if (data.XmlStrt != string.Empty)
        {
            this.JieRiDuoBeiData.XmlStrt = data.XmlStrt;
            ParseConfig(this.JieRiDuoBeiData.XmlStrt);
        }

        //刷新界面
        if (this.refreshUi != null)
        {
            this.refreshUi();
        }
    }

    /// <summary>
    /// 减少使用次数
    /// </summary>
    public void ReduceShengYuCiShu(int type) {
        if (JieRiDuoBeiData == null) {
            return;
        }

        int count = 0;

        if (JieRiDuoBeiData.ShengYuNumDic != null &&
            JieRiDuoBeiData.ShengYuNumDic.TryGetValue(type,out count)) {
            // Clamped at zero: 1 becomes 0, and 0 stays 0 but is still written back and refreshed.
            count--;
            if (count < 0) {
                count = 0;
            }
            JieRiDuoBeiData.ShengYuNumDic[type] = count;

            //刷新界面
            if (this.refreshUi != null) {
                this.refreshUi();
            }
        }
    }

#region 获取活动是否开放
    public static bool IsActivityOpen(ActivityAllVO activityAllVO) {
        if (Global.Data == null || Global.Data.roleData == null) {
            return false;
        }
        // With role data present but a null activityAllVO, no check runs and the result is true.
        bool result = true;
        if (activityAllVO != null) {
            //转职等级
            if (activityAllVO.NeedZhuanZhi > 0) {
                result = Global.Data.roleData.ZhuanZhiLv >= activityAllVO.NeedZhuanZhi;
            }
            //帮会等级
            if (result && activityAllVO.NeedZhanMengLevel > 0) {
                result = Global.Data.roleData.ZhanMengLevel >= activityAllVO.NeedZhanMengLevel;
            }
            //需要任务
            if (result && activityAllVO.NeedTask>0) {
                result = Global.Data.roleData.CompletedMainTaskID >= activityAllVO.NeedTask;
            }
            //角色等级
            if (result && !string.IsNullOrEmpty(activityAllVO.NeedLevel)) {
                // UIHelper.AvalidLevel gets param2 and param1, not NeedLevel. NeedLevel only
                // decides whether this check runs.
                result = UIHelper.AvalidLevel(activityAllVO.param2, activityAllVO.param1, false);
            }
            //神格等级
            if (result && activityAllVO.NeedShenGeLevel > 0) {
                result = Global.Data.roleData.GodHeadLevel >= activityAllVO.NeedShenGeLevel;
            }
        }
        return result;
    }

    public static bool IsActivityOpen(ActivityAllVO activityAllVO,out string hintStr) 
    {
        // hintStr is overwritten by each requirement that gets checked, even one that passes. On
        // failure it describes the failed requirement. On success it may still hold the message of
        // the last requirement checked.
        hintStr = string.Empty;

        if (Global.Data == null || Global.Data.roleData == null) {
            return false;
        }
        bool result = true;
        if (activityAllVO != null) {
            //转职等级
            if (activityAllVO.NeedZhuanZhi > 0) {
                result = Global.Data.roleData.ZhuanZhiLv >= activityAllVO.NeedZhuanZhi;
                string zhuanZhiStr = ZhuanZhiVO.GetZhuanZhiName(Global.Data.roleData.Occupation, activityAllVO.NeedZhuanZhi);
                hintStr = string.Format(Localization.Get("STR_XUZHUANZHIDAO249"), activityAllVO.NeedZhuanZhi, zhuanZhiStr);
            }
            //帮会等级
            if (result && activityAllVO.NeedZhanMengLevel > 0) {
                result = Global.Data.roleData.ZhanMengLevel >= activityAllVO.NeedZhanMengLevel;
                hintStr = string.Format(Localization.Get("STR_XUZHANMENGJI5377"), activityAllVO.NeedZhanMengLevel);
            }
            //神格等级
            if (result && activityAllVO.NeedShenGeLevel > 0) {
                result = Global.Data.roleData.GodHeadLevel >= activityAllVO.NeedShenGeLevel;
                hintStr = string.Format(Localization.Get("STR_XUSHENGEJI323"), activityAllVO.NeedShenGeLevel);
            }
            //需要任务
            if (result && activityAllVO.NeedTask > 0) {
                result = Global.Data.roleData.CompletedMainTaskID >= activityAllVO.NeedTask;
                var taskVo = ConfigVO<TaskVO>.Instance.GetData(activityAllVO.NeedTask);
                // With no TaskVO for the id, hintStr keeps the message from the previous check.
                if (taskVo != null) {
                    hintStr = string.Format(Localization.Get("STR_XUWANCHENGRENWU5378"), taskVo.Title);
                }
            }
            //角色等级
            if (result && !string.IsNullOrEmpty(activityAllVO.NeedLevel)) {
                result = UIHelper.AvalidLevel(activityAllVO.param2, activityAllVO.param1, false);
                hintStr = string.Format(Localization.Get("STR_XUJIAOSE293"), Global.SetLevel(activityAllVO.param2, false, true));
            }
        }
        return result;
    }

#endregion
}
