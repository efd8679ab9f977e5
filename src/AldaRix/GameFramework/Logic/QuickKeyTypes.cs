/*
 * Two quick-key bar kinds: MainQuickKey is 0 and OtherQuickKey is implicitly 1.
 */
namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// 快捷键类别
    /// </summary>
    public enum QuickKeyTypes
    {
        MainQuickKey = 0,           ///<这个快捷栏始终是装配在ActionPanel界面上
        OtherQuickKey,              ///<这个快捷栏是临时的，可以被装置在下层界面上，比如ItemsPanel,QuickStartHint
    }
}
