/*
 * When the step starts, switches role displays to name-only mode and sets head visibility on every
 * GSprite in ObjectsManager, visible only when CgCodes[1] parses to 1.
 */
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;

public class CGHeadTitleShowCtrl : CGCtrlItem
{
    public CGHeadTitleShowCtrl(int id, string[] codes) : base(id, codes)
    {
    }
    public override void Start()
    {
        base.Start();
        // This flag stays true after the step; Release does not restore it.
        RoleInfoDisplay.IsOnlyShowName = true;
        var eter = ObjectsManager.GetEnumerator();
        while (eter.MoveNext())
        {
            GSprite roleSprite = eter.Current.Value as GSprite;
            if (roleSprite == null)
            {
                continue;
            }
            roleSprite.SetRoleHeadVisble(CgCodes[1].SafeConvertToInt32() == 1);
        }
    }
    public override void OnUpdate()
    {
    }
    public override void Release()
    {
        base.Release();
    }

}
