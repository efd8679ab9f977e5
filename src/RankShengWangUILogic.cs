/*
 * Ranking board for the ShengWang list, which shows a shield model in place of the role and wing
 * models. When a role is selected, the first two fields of its pipe-separated ShieldData become
 * level and star, and a ShieldResLoader is started. The completion callback attaches the loaded
 * object under the scene root, registers it as the view's target and as RoleModel, and places it
 * at a fixed pose. Closing runs the base close, fires OnClosed once and clears the shield view.
 */
using System;
using Server.Data;
using UnityEngine;

public class RankShengWangUILogic : RankUILogic
{
    public Action OnClosed;

    private string _DefaultLayerName = "UIRole";
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_RankShengWang;
    }

    protected override void RefreshShowModel(RoleData4Selector _data)
    {
        renWuModalShow.gameObject.SetActive(false);
        chiBangModalShow.gameObject.SetActive(false);
        shengHuiModalShow.gameObject.SetActive(true);

        if(null != shengHuiModalShow)
        {
            // Both the view's tracked children and any transform children are removed;
            // Object.Destroy takes effect at end of frame, so the old objects still exist during
            // this call.
            shengHuiModalShow.ClearAllChildren();
            int childCount = shengHuiModalShow.transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                UnityEngine.Object.Destroy(shengHuiModalShow.transform.GetChild(i).gameObject);
            }

            ShieldLoaderData data = new ShieldLoaderData();
            ShieldData shieldData = new ShieldData();
            // Missing or one-field data leaves Level and Star unset; TryParse writes 0 for a
            // non-numeric field.
            if (_data.ShieldData != null && _data.ShieldData != string.Empty)
            {
                string[] shieldStr = _data.ShieldData.Split('|');
                if (shieldStr != null && shieldStr.Length > 1)
                {
                    int.TryParse(shieldStr[0], out shieldData.Level);
                    int.TryParse(shieldStr[1], out shieldData.Star);
                }
            }
            shieldData.IsEquip = true;
            shieldData.IsOpen = true;

            // Loading starts only when InitLoaderData accepts the shield data.
            if (data.InitLoaderData(shieldData))
            {
                data.parent = shengHuiModalShow.gameObject;
                new ShieldResLoader(data, OnShiekdLoadCompleteCurrent);
            }
        }
    }

    private void OnShiekdLoadCompleteCurrent(ShieldLoaderData data, GameObject go)
    {
        if (!go)
            return;
        if (null != data && shengHuiModalShow)
        {
            // The loaded object becomes UISceneManager's RoleModel as well as the view's target.
            AldaRix.GameEngine.Logic.U3DUtils.AddChild(UISceneManager.Instance.SceneRoot, go, false);
            UISceneManager.Instance.RoleModel = go;

            shengHuiModalShow.ChildGameObjectList.Add(go);
            shengHuiModalShow._Target = go;
        }
        else
        {
            NGUITools.Destroy(go);
            return;
        }
        // Every child is moved to the UIRole layer, then the object is placed at a fixed position
        // with scale 5 and turned 180 degrees about Y.
        AldaRix.GameEngine.Logic.U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer(_DefaultLayerName), null);

        go.transform.localPosition = new Vector3(-2.5f, 6f, -14.4f);
        go.transform.localScale = new Vector3(5f, 5f, 5f);
        go.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
    }

    protected override string GetRefreshRuleStr()
    {
        return Localization.Get("STR_SHENGHUIPAIXINGBANGSHI6617");
    }

    protected override string GetItemContentTitle(PaiHangItemData data)
    {
        return Localization.Get("STR_SHENGHUI6618"); //圣辉
    }

    protected override string GetItemContent(PaiHangItemData data)
    {
        // Entries with at least two ShieldData fields show them through the format string, so 7|3
        // fills {0} with 7 and {1} with 3; otherwise Val1 is shown.
        if (data.ShieldData != null && data.ShieldData != string.Empty)
        {
            string[] shieldStr = data.ShieldData.Split('|');
            if (shieldStr != null && shieldStr.Length > 1)
            {
                return string.Format(Localization.Get("STR_JIEXING5634"), shieldStr[0], shieldStr[1]);
            }
        }
        return data.Val1.ToString();
    }

    protected override void RequestRankData()
    {
        ITopListUI.instance.GetRankListByType(ITopListUI.RankType.ShengWang);
    }

    protected override void SortListItem(PaiHangData data)
    {
    }

    public override void Close()
    {
        // Base close runs first, then OnClosed fires and is cleared, so each assigned callback
        // runs at most once.
        base.Close();

        if (null != OnClosed)
            OnClosed();

        shengHuiModalShow.ClearAllChildren();
        OnClosed = null;
    }
}
