/*
 * Shows the holy-shield ranking and a 3D model of the selected entry's shield. Selecting an entry
 * splits its pipe-separated ShieldData into combat, star, level and shield ID. The shield ID
 * drives the labels and an asynchronously loaded model. A HolyShieldData instance is created in
 * Open, serves InitModel for config lookups and text building, holds the resource loader in
 * RefreshModel, and is used by the load callback to place the model. Close disposes it and sets it
 * to null. The parsed array is also what RequestLookOther passes to the other-player shield
 * window.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using Server.Data;
using System;
using UnityEngine;

public class RankHolyShieldUILogic : RankUILogic
{
    protected const string n_HolyShieldModel = "HolyShieldModel";
    protected const string n_HolyShieldTop = "HolyShieldTop";
    protected const string n_HolyShieldName = "HolyShieldName";
    protected const string n_HolyShieldLevelValue = "HolyShieldLevelValue";
    protected const string n_HolyShieldZhanLilValue = "HolyShieldZhanLilValue";

    protected GameObject m_HolyShieldModel;
    protected GameObject m_HolyShieldTop;

    protected UILabel m_HolyShieldName;
    protected UILabel m_HolyShieldLevelValue;
    protected UILabel m_HolyShieldZhanLilValue;
    /// <summary>
    /// Created lazily in Open and disposed in Close, so it is null whenever the window is closed;
    /// InitModel and the load callback both check for that.
    /// </summary>
    HolyShieldData holyData;

    string[] shieldsData;
    string combat;
    int level;
    int HolyShieldID;
    int Star;

    /// <summary>
    /// Empty override, so no sorting step from the base version runs for this list.
    /// </summary>
    protected override void SortListItem(Server.Data.PaiHangData data)
    {
    }

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_Rank_HolyShield;
    }
    public override void Open()
    {
        // Close sets this field to null, so reopening after a close gets a fresh instance.
        if (holyData == null)
        {
            holyData = new HolyShieldData();
        }
        base.Open();
    }
    protected override void InitializeComponent(bool bSuccess)
    {
        m_HolyShieldModel = GetGameObject(n_HolyShieldModel);
        m_HolyShieldModel.SetActive(true);
        m_HolyShieldTop = GetGameObject(n_HolyShieldTop);
        m_HolyShieldName = GetLabel(n_HolyShieldName);
        m_HolyShieldLevelValue = GetLabel(n_HolyShieldLevelValue);
        m_HolyShieldZhanLilValue = GetLabel(n_HolyShieldZhanLilValue);
        base.InitializeComponent(bSuccess);
    }
    protected override string GetRefreshRuleStr()
    {
        return Localization.Get("STR_SHENSHENGHUDUNPAIXING419");
    }
    protected override string GetItemContentTitle(Server.Data.PaiHangItemData data)
    {
        return Localization.Get("STR_HUDUNZHANDOULI420");
    }
    protected override string GetItemContent(Server.Data.PaiHangItemData data)
    {
        // Concatenating with an empty string turns Val1 into its text form.
        return (data.Val1) + "";
    }



    public override void RequestLookOther(GameObject obj)
    {
        // Selecting your own entry only shows a hint and opens no window.
        if (Global.Data.roleData.RoleID == this._currentSelecetedRoleID)
        {
            Super.HintMainText(Localization.Get("STR_BUNENGCHAKANZIJI2218"));
        }
        else
        {

            // Stays null until a selected entry had non-empty ShieldData, so nothing opens for
            // entries without it.
            if (shieldsData == null) return;
            TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_Rank_OtherHolyShield, true, true, true, true, shieldsData);

            AldaRix.GameEngine.PublicTopUILogic tempTopUILogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
            if (tempTopUILogic != null && tempTopUILogic.isOpen())
            {
                // Assignment replaces any earlier handler; when the top UI finishes closing, this
                // rank window is reopened and the left panel is scrolled to its end.
                tempTopUILogic.OnTopCloseOver = () =>
                {
                    TMUITool.UI(UIWinowsType(), true, true, true, true, null);
                    AldaRix.GameEngine.PublicNewLeftUILogic.ScrollViewMoveToEnd();
                };
            }
        }
    }

    protected override void RequestRankData()
    {
        ITopListUI.instance.GetRankListByType(ITopListUI.RankType.HolyShield);
    }

    protected override void RefreshShowModel(Server.Data.PaiHangItemData _data)
    {
        // Cleared first so a previous entry's array never survives a selection that has no data.
        shieldsData = null;
        if (_data.ShieldData != null && _data.ShieldData != string.Empty)
        {
            shieldsData = _data.ShieldData.Split('|');
        }
        // At least four fields are needed. For example, "1200|3|45|7" gives combat "1200", Star 3,
        // level 45 and HolyShieldID 7. int.Parse throws if fields 1 to 3 are not integers.
        if (shieldsData == null || shieldsData.Length < 4) return;
        m_HolyShieldTop.SetActive(true);
        combat = shieldsData[0];
        Star = int.Parse(shieldsData[1]);
        level = int.Parse(shieldsData[2]);
        HolyShieldID = int.Parse(shieldsData[3]);
        InitModel();
    }
    protected override void RefreshShowModel(Server.Data.RoleData4Selector _data)
    {

    }


    void InitModel()
    {
        if (holyData == null) return;
        // The labels are filled from the config VO for HolyShieldID, not from the parsed Star and
        // level.
        HolyShieldVO holyShieldVO = holyData.GetHolyShieldVO(HolyShieldID);
        if (holyShieldVO == null) return;
        m_HolyShieldName.text = holyShieldVO.Name;
        m_HolyShieldZhanLilValue.text = string.Format(Localization.Get("STR_ZHANDOULI421"), holyData.GetZhanLi(holyShieldVO));
        holyData._Modal3DShow = this.m_HolyShieldModel.GetComponent<Modal3DShow>();
        // sbr is a builder owned by holyData; it is cleared before formatting and again after
        // being read, so the next user starts empty.
        holyData.StringClear();
        holyData.sbr.AppendFormat(TMUITool.GetStringByLocalization("STR_RANK_STAR"), holyShieldVO.Level, holyShieldVO.Star);
        m_HolyShieldLevelValue.text = holyData.sbr.ToString();
        holyData.StringClear();
        RefreshModel();
    }
    void RefreshModel()
    {
        HolyShieldLoaderData dataTemp = new HolyShieldLoaderData();
        // Nothing loads if InitLoaderData rejects the ID; the loaded object is parented under the
        // Modal3DShow object picked up in InitModel.
        if (dataTemp.InitLoaderData(HolyShieldID))
        {
            dataTemp.parent = holyData._Modal3DShow.gameObject;
            holyData.shieldResLoader = new HolyShieldResLoader(dataTemp, OnHolyShieldLoadCompleteCurrent);
        }
    }
    void OnHolyShieldLoadCompleteCurrent(HolyShieldLoaderData data, GameObject go)
    {
        if (holyData == null) return;//先判断holyData
        // A missing or destroyed object is ignored.
        if (!go)
        {
            return;
        }
        if (data != null && holyData._Modal3DShow)
        {
            // The loaded object becomes the only child and the target of Modal3DShow, replacing
            // any earlier model reference.
            holyData._Modal3DShow.ChildGameObjectList.Clear();
            holyData._Modal3DShow.ChildGameObjectList.Add(go);
            holyData._Modal3DShow._Target = go;
            // Setting parent keeps the world position, so the local position, scale and rotation
            // set at the end override it relative to m_HolyShieldModel.
            go.transform.parent = this.m_HolyShieldModel.transform;
           
        }
        else
        {
            // Objects that cannot be attached are destroyed rather than left in the scene.
            NGUITools.Destroy(go);
            return;
        }
        
        // A legacy Animation is looped; otherwise an Animator restarts its current layer-0 state
        // at normalized time 0.
        Animation target = go.GetComponent<Animation>();
        if (target != null)
        {
            target.wrapMode = WrapMode.Loop;
            target.playAutomatically = true;
            target.Play();
        }
        else
        {
            Animator animator = go.GetComponent<Animator>();
            if (animator != null && animator.runtimeAnimatorController != null && animator.runtimeAnimatorController.animationClips != null)
            {
                int hash = animator.GetCurrentAnimatorStateInfo(0).fullPathHash;
                animator.Play(hash, 0, 0f);
            }
        }

        // Moves the object and all its children to the layer named by _DefaultLayerName.
        AldaRix.GameEngine.Logic.U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer(holyData._DefaultLayerName), null);
        go.transform.localPosition = new Vector3(8f, -15f, 0f);
        go.transform.localScale = new Vector3(220f, 220f, 220f);
        go.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
    }
    public override void Close()
    {
        if (holyData != null)
        {
            holyData.Dispose();
            holyData = null;
        }
        base.Close();
    }
}
