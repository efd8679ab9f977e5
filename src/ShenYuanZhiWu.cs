public enum ShenYuanZhiWu
{
    /// <summary>
    /// Position codes from 0 to 3.
    /// </summary>
    SHEN_YUAN_ZHI_WU_BA_ZHU = 0,//八柱
    SHEN_YUAN_ZHI_WU_GUI_ZU = 1,//贵族//一般成员加钱
    SHEN_YUAN_ZHI_WU_NORAML_MENG_ZHU=2,//一般盟主
    SHEN_YUAN_ZHI_WU_NORAML_CHENG_YUAN=3//一般成员
}
