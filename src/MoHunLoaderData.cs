using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.AssetManagement;
using Server.Data;

/// <summary>
/// 魔魂加载数据: the demon soul model of a level (MoHunVO.Mode) and the bone it hangs on.
/// </summary>
public class MoHunLoaderData
{
    public MoHunVO data;
    public UnityEngine.GameObject parent;
    public string hangPointName;
    string _modelResName;

    /// <summary>
    /// False, and nothing to load, for no soul, level 0 or a level without a model.
    /// </summary>
    public bool InitLoaderData(MohunProperty mohun)
    {
        if (null == mohun || 0 >= mohun.mohunlevel)
            return false;
        data = ConfigVO<MoHunVO>.Instance.GetData(mohun.mohunlevel);
        if (null == data || string.IsNullOrEmpty(data.Mode))
            return false;
        _modelResName = data.Mode;
        hangPointName = "mohun";
        return true;
    }

    public string ModelResName
    {
        get
        {
            return _modelResName;
        }
    }
}
