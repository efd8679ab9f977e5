/*
 * Shows one arena role model in a UI scene. Init records the role ID and whether the win effect
 * applies, and requests the role's data, from the local server or another server depending on the
 * server ID. LoadModal rebuilds the model from the role data it is given: it stops any previous
 * load, clears the preview, and loads the role. Its callback then moves the model to the UI role
 * layer, fixes its orientation, sets the standing and attack action names, and adds a highlight
 * effect for the local player's own role. Destroy stops the current loader and removes the
 * preview's children.
 */
using UnityEngine;
using Server.Data;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;

public class KuaFuJingJiChangRoleModalItem : ShowModalInUISceneItemBase
{
    private RoleResLoader _resLoader;

    //竞技场是否需要赢取特效
    private bool _showWinEffect;

    private int _roleID = -1;
    public int RoleID
    {
        get { return _roleID; }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="showWinEffect">竞技场是否需要赢取特效</param>
    public void Init(int roleID, int serverID, bool showWinEffect)
    {
        this._roleID = roleID;      
        this._showWinEffect = showWinEffect;

        // A matching server ID asks for the role's equipped goods; any other ID uses the request
        // that also carries the server ID.
        if (serverID == Global.Data.GameServerID)
            GameInstance.Game.SpriteGetUsingGoodsDataList(roleID, AskRoleSelect.Arena);  //请求formRoleID属性   
        else
            GameInstance.Game.SpriteOtherInfo(roleID, serverID, AskRoleSelect.Arena);
      
    }
    

    public void LoadModal(Server.Data.RoleData4Selector info)
    {       
        // Clearing first stops an earlier load from finishing into the preview and removes the
        // previous model.
        Destroy();
        int luolanFashionWingID = Global.GetLuolanFashionWingID(info.FashionWingsID);
        _resLoader = UIHelper.LoadRoleRes(this.ModalShow, info.Occupation, info.RoleSex, info.RoleName, info.GoodsDataList, null, info.MyWingData,
            info.RoleID, info.MyShieldData, info.RoleEquipDataDic, 1.7f, luolanFashionWingID, null, info.HunQiSuit,(RoleLoaderData data, GameObject obj) => {
                if (obj != null)
                {
                    U3DUtils.ReplaceLayerInChildren(obj, LayerMask.NameToLayer("UIRole"));
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localRotation = Quaternion.identity;
                    // This rotation replaces the identity rotation set just before it, so the
                    // model always ends up at Euler(0, 90, 90).
                    obj.transform.localRotation = Quaternion.Euler(0, 90, 90);

                    // Only the local player's own role gets the special-skill action names, and
                    // only when the win effect was requested and the model already carries a
                    // PlayRoleActions component. All other cases use the plain stand action.
                    if (obj.GetComponent<PlayRoleActions>() != null && _showWinEffect && data.RoleId == Global.Data.roleData.RoleID)
                    {
                        PlayRoleActions pra = NGUITools.AddMissingComponent<PlayRoleActions>(obj);
                        pra.Occupation = data.occupation;
                        pra.roleSex = data.roleSex;
                        pra.DontPlayAttack = false;
                        WeaponLoadData wld = new WeaponLoadData();
                        wld.occupation = data.occupation;
                        wld.roleSex = data.roleSex;
                        wld.roleEquipData = data.RoleEquipDir;
                        wld.scale = data.scale;
                        wld.InitWeaponDataAndHangPoints(data.goodsDataList);
                        // The weapon state, computed from the role's occupation, sex, equipment
                        // and goods, selects the special-skill attack name and, through the out
                        // parameter, the stand name.
                        pra.AttackName = PlayRoleActions.GetSpecialSkillActionName(wld.CalcWeaponState(null), out pra.StandName);
                        //获取当前武器状态 影响胜利的动作
                        
                    }
                    else
                    {
                        PlayRoleActions pra = NGUITools.AddMissingComponent<PlayRoleActions>(obj);
                        WeaponLoadData wld = new WeaponLoadData();
                        wld.occupation = data.occupation;
                        wld.roleSex = data.roleSex;
                        wld.roleEquipData = data.RoleEquipDir;
                        wld.scale = data.scale;
                        wld.InitWeaponDataAndHangPoints(data.goodsDataList);
                        // The attack name here is the weapon state's name followed by
                        // "XuanJueStand", so other roles play a standing pose.
                        pra.AttackName = wld.CalcWeaponState(null).ToString() + "XuanJueStand";
                    }


                    // The highlight effect is added for the local player's own role whether or not
                    // the win effect was requested.
                    if (data.RoleId == Global.Data.roleData.RoleID)
                    {
                        //显示名称光效
                        GameObject effect = GameObject.Instantiate(Resources.Load("UITeXiao/Prefabs_new/JingJiChang/JingJiChang_ZiJi")) as GameObject;
                        if (effect != null)
                        {
                            U3DUtils.ReplaceLayerInChildren(effect, LayerMask.NameToLayer("UIScene"));

                            // The effect is parented beside the model, under the model's parent,
                            // with a fixed offset, rotation and scale of 0.6.
                            effect.transform.parent = obj.transform.parent;
                            effect.transform.localPosition = new Vector3(-0.034f, 0.039f, 0.127f);
                            effect.transform.localRotation = Quaternion.Euler(0, 90, 90);
                            effect.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                        }
                    } 
                }
            }, info.surfaceList);
    }

    /// <summary>
    /// Safe to call when no load has started, because the loader is checked for null before it is
    /// stopped.
    /// </summary>
    public void Destroy()
    {
        if (_resLoader != null)
            _resLoader.Stop();
       
        NGUITools.DestroyGameObjectChild(this.ModalShow.gameObject);
    }
}
