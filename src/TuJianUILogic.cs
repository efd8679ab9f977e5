/*
 * Drives a full-screen window and formats property strings for display. Open closes the window if
 * it is already open, runs the base open, loads the prefab at UIConst.UI_TUJIAN_PATH and calls
 * OpenForm. When loading reports back, InitializeComponent caches the TuJianPart component of the
 * child named by n_TuJianPart, and NotifySubmitResult forwards result dictionaries to it. The
 * static helpers read '|'-separated 'name,value' entries, and the first two drop the attack entry
 * that the player's occupation rules out.
 */
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using UnityEngine;

/// <summary>
/// 界面逻辑脚本
/// </summary>

public class TuJianUILogic : SelroRel
{
	// 界面控件名列表
	private const string n_TuJianPart = "TuJianPart";

    //界面控件实例对象实例对象
	private GameObject m_TuJianPart;

    /// <summary>
    /// Stays null until InitializeComponent succeeds, so NotifySubmitResult drops any result that
    /// arrives before then.
    /// </summary>
    private TuJianPart tuJianPart;
    
  
#region 抽象方法实现
    
    /// <summary>
    /// 界面类型
    /// 
    /// </summary>
    /// <returns></returns>
    override public E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_TuJian;
    }

    /// <summary>
    /// UI层级，决定界面显示优先级
    /// 
    /// </summary>
    /// <returns></returns>
    override public E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }
    
    /// <summary>
    /// 打开UI
    /// 
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;

        // Reopening an open window closes it first, so base.Open and the load below run on a
        // closed window.
        if (isOpen())
        {
            Close();
        }

        base.Open();

        // The UI manager loads the prefab and reports back through InitializeComponent and
        // OnUILoadFinish.
        LoadUIByPath(UIConst.UI_TUJIAN_PATH);

        OpenForm();
    }
        
    /// <summary>
    /// 强制关闭UI（不经过UI管理器强制关闭者记得调DeleteUI()方法以便管理器删除引用）
    /// 
    /// </summary>
    public override void Close()
    {
        base.Close();
    }
    
    /// <summary>
    /// 界面层代码加载成功结果
    /// 注：加载由UI管理器统一负责
    /// </summary>
    /// <param name="bSuccess"></param>
    override protected void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        // 获取各界面控件引用
        m_TuJianPart = GetGameObject(n_TuJianPart);

        tuJianPart = m_TuJianPart.GetComponent<TuJianPart>();
    }

    /// <summary>
    /// 预制文件加载成功结果
    /// 注：加载由UI管理器统一负责
    /// </summary>
    /// <param name="bSuccess"></param>
    override protected void OnUILoadFinish(bool bSuccess)
    {
        // 其他界面属性设置
        InitCtrl();

        // 界面文本/语言初始
        InitTextInPrefabs();
    }
    
#endregion
    
#region 界面逻辑方法
    
    /// <summary>
    /// 释放内存（内存优化接口）
    /// </summary>
    override public void Release()
    {
        base.Release();
    }

#endregion

#region 界面控件方法

    /// <summary>
    /// 初始化界面控件
    /// </summary>
    void InitCtrl()
    {
      
    }


    /// <summary>
    /// 初始化预设里的文本
    /// </summary>
    void InitTextInPrefabs()
    {
    }

    /// <summary>
    /// Only relays the dictionary; TuJianPart decides what its keys and values mean.
    /// </summary>
    public void NotifySubmitResult(Dictionary<int,int> dict)
    {
        if (tuJianPart != null)
        {
            tuJianPart.NotifySubmitResult(dict);
        }
    }

    /// <summary>
    /// 输出格式化的属性字符串
    /// </summary>
    /// <param name="propsStr"></param>
    /// <param name="maxPerLine"></param>
    /// <returns></returns>
    public static string GetFormatPropsStr(string propsStr,int maxPerLine = 1)
    {
        // Null or empty input returns this empty string before the role data is read.
        string process = string.Empty;

        if (string.IsNullOrEmpty(propsStr))
        {
            return process;
        }

        // The occupation is read once per call and decides which entry is hidden: magic attack for
        // Magician and Wizzard, physical attack for Warrior and Archer; other occupations keep
        // both.
        Occupation occupation = (Occupation) Global.Data.roleData.Occupation;

        // For "attack,10-20|hp,300" there are two entries, each split on ',' into a name and a
        // value, and the name is compared after ToLower.
        string[] pros = propsStr.Split('|');

        if(pros!=null)
        {
            for (int i = 0; i < pros.Length; i++)
            {
                string[] pro = pros[i].Split(',');

                if (pro != null)
                {
                    if (string.Equals(pro[0].ToLower(), "mattack"))
                    {
                        if (occupation == Occupation.Magician || occupation == Occupation.Wizzard)
                        {
                            continue;
                        }
                    }
                    else if (string.Equals(pro[0].ToLower(), "attack"))
                    {
                        if (occupation == Occupation.Warrior || occupation == Occupation.Archer)
                        {
                            continue;
                        }
                    }

                    // The label is the name RoleTipsManager returns for the raw entry name,
                    // followed by ": " and the value text unchanged.
                    var roletip = RoleTipsManager.GetRoleTipByZiDuan(pro[0], true);
                    process += Global.GetColorStringForNGUIText("6E7A8B", string.Format("{0}: ", roletip.name), "6E7A8B", string.Format("{0}", pro[1]));

                    // The line breaks after every maxPerLine-th entry, counted over all entries
                    // including skipped ones. With maxPerLine 2 and entries 0..3, breaks follow
                    // entries 1 and 3. With maxPerLine 0 or less, slotInLine is never 0, so everything
                    // stays on one line with wide spacing.
                    float slotInLine = maxPerLine <= 0 ?(i+1) :(i+1)%maxPerLine;
                    if (slotInLine == 0)
                    {
                        process += "\n";
                    }
                    else
                    {
                        // Every printed entry, including the last, is followed by a newline or six
                        // spaces, so the result ends with a separator.
                        process += "      ";
                    }

                }
               
            }
        }

        return process;
    }

    /// <summary>
    /// 输出格式化的属性字符串（数值替换为指定值）
    /// </summary>
    /// <param name="propsStr"></param>
    /// <param name="maxPerLine"></param>
    /// <returns></returns>
    public static string GetFormatPropsStrWithVal(string propsStr,int replaceVal ,int maxPerLine = 1)
    {
        string process = string.Empty;

        if (string.IsNullOrEmpty(propsStr))
        {
            return process;
        }

        // Filters by occupation the same way as GetFormatPropsStr.
        Occupation occupation = (Occupation)Global.Data.roleData.Occupation;

        string[] pros = propsStr.Split('|');

        if (pros != null)
        {
            for (int i = 0; i < pros.Length; i++)
            {
                string[] pro = pros[i].Split(',');

                if (pro != null)
                {
                    if (string.Equals(pro[0].ToLower(), "mattack"))
                    {
                        if (occupation == Occupation.Magician || occupation == Occupation.Wizzard)
                        {
                            continue;
                        }
                    }
                    else if (string.Equals(pro[0].ToLower(), "attack"))
                    {
                        if (occupation == Occupation.Warrior || occupation == Occupation.Archer)
                        {
                            continue;
                        }
                    }

                    var roletip = RoleTipsManager.GetRoleTipByZiDuan(pro[0], true);
                    // Only the shape of the original value is kept: with replaceVal 5, "10-20"
                    // prints "5-5" and "300" prints "5".
                    if (pro[1].Contains("-"))
                    {
                        process += Global.GetColorStringForNGUIText("6E7A8B", string.Format("{0}: ", roletip.name), "6E7A8B",
                            string.Format("{0}-{1}", replaceVal, replaceVal));
                    }
                    else
                    {
                        process += Global.GetColorStringForNGUIText("6E7A8B", string.Format("{0}: ", roletip.name), "6E7A8B",
                            string.Format("{0}", replaceVal));
                    }

                    float slotInLine = maxPerLine <= 0 ? (i+1) : (i+1)% maxPerLine;
                    if (slotInLine == 0)
                    {
                        process += "\n";
                    }
                    else
                    {
                        process += "      ";
                    }

                }
                
            }
        }

        return process;
    }

    /// <summary>
    /// 格式化属性列表
    /// </summary>
    /// <returns></returns>
    public static List<string> GetFormatProps(string propsStr)
    {
        // Unlike the other helpers, empty input returns null, and no occupation filtering is done,
        // so both attack entries appear.
        if (string.IsNullOrEmpty(propsStr))
        {
            return null;
        }

        List<string> props = new List<string>();

        string[] pros = propsStr.Split('|');
        if (pros != null)
        {
            for (int i = 0; i < pros.Length; i++)
            {
                string str = string.Empty;
                string[] pro = pros[i].Split(',');

                if (pro != null)
                {
                    // The same index picks the label key in ExtPropIndexChineseNames, which
                    // Global.GetLang turns into display text, so the two lists must stay aligned.
                    int idx = ExtPropIndexes.ExtPropIndexNames.IndexOf(pro[0].ToLower());
                    str += Global.GetColorStringForNGUIText("6E7A8B",
                        string.Format("{0}: ", Global.GetLang(ExtPropIndexes.ExtPropIndexChineseNames[idx])), "6E7A8B",
                        string.Format("{0}", pro[1]));

                    // One formatted string per entry, with no separators, so the caller decides
                    // the layout.
                    props.Add(str);
                }
            }
        }

        return props;
    }


#endregion
}
