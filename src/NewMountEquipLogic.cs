/*
 * Runs the full-screen mount equipment window: it loads the layout, shows the mount model, name
 * and level line, and puts the item-category slots beside the shared equipment backpack.
 * OnUILoadFinish wires widgets and buttons, builds the category-to-slot map from six named slot
 * objects, then fills the slots from the equipped mount goods. ProcessMountEquip keeps one slot in
 * step with a single item being put on or taken off. The add panel shows current and next bonus
 * tiers for the Quality and ClassLv lists. Update advances the mount action on a timer taken from
 * the model manager.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.UIEngine;
using Server.Data;
using AldaRix.GameFramework.Logic;
using AldaRix.GameFramework;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;


public class NewMountEquipLogic : SelroRel
{
    protected const string n_CenteItemTitle = "CenteItemTitle";
    protected const string n_CenteItemAttribute = "CenteItemAttribute";
    protected const string n_CenteItemNow = "CenteItemNow";
    protected const string n_CenteItemNext = "CenteItemNext";
    protected const string n_Name = "Name";
    protected const string n_Level = "Level";
    protected const string n_WeiHuoDeLabel = "WeiHuoDeLabel";
    protected const string n_ModalPart = "ModalPart";
    protected const string n_TxAttrPanel = "TxAttrPanel";
    protected const string n_BtnAdd = "BtnAdd";
    protected const string n_CenterPanel = "CenterPanel";
    private const string n_Quality = "Quality";
    private const string n_ClassLv = "ClassLv";

    /// <summary>
    /// Set once the layout has loaded and cleared in Close, so it is non-null only while the window
    /// is live.
    /// </summary>
    public static NewMountEquipLogic Instance;

    protected UILabel m_Name;
    protected UILabel m_Level;
    protected UILabel m_WeiHuoDeLabel;
    protected GameObject m_ModalPart;
    protected GameObject m_TxAttrPanel;
    protected GameObject m_BtnAdd;
    protected GameObject m_CenterPanel;
    private GameObject m_ClassLv;
    private GameObject m_Quality;

    /// <summary>
    /// Loads the mount model, supplies the name and battle-power text, and exposes the animation
    /// flag and interval that Update reads.
    /// </summary>
    private NewMountManager newMountManager = new NewMountManager();
    /// <summary>
    /// Seconds gathered since the last mount action change; only Update resets it.
    /// </summary>
    private float deltaAnimTimer = 0;

    /// <summary>
    /// Formatted with k from 1 to 6 to give the slot object names EquipSpr_1 to EquipSpr_6.
    /// </summary>
    private string EquipSpr = "EquipSpr_{0}";
    /// <summary>
    /// Keyed by the item category number read from each slot's first child name; the value is the
    /// slot that holds that category's icon.
    /// </summary>
    private Dictionary<int, GameObject> category2Equip = new Dictionary<int, GameObject>();
    private CommonBackPackUILogic mountEquipPack;

    /// <summary>
    /// Destroys the model children under m_ModalPart before the manager is disposed, and closes the
    /// shared backpack this window opened.
    /// </summary>
    public override void Close()
    {
        Instance = null;

        NGUITools.DestroyGameObjectChild(m_ModalPart);
        UISceneManager.Instance.DistroyMountTaiZi();

        if (mountEquipPack != null)
        {
            mountEquipPack.Close();
            mountEquipPack = null;
        }

        newMountManager.Dispose();
        newMountManager = null;

        base.Close();
    }
    /// <summary>
    /// A window that is already open is closed first so its model, backpack and Instance are torn
    /// down before the layout loads again.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
            Close();

        m_bIsFullScreenUI = true;
        base.Open();
        LoadUIByPath(UIConst.UI_NewMountEquip_Path);
		OpenForm();
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_NewMountEquip;
    }
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// Order matters here: widgets must be fetched and the slot map built before ShowMountEquipList
    /// places any icons.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        Instance = this;

        m_Name = GetLabel(n_Name);
        m_Level = GetLabel(n_Level);
        m_WeiHuoDeLabel = GetLabel(n_WeiHuoDeLabel);
        m_ModalPart = GetGameObject(n_ModalPart);
        m_TxAttrPanel = GetGameObject(n_TxAttrPanel);
        m_BtnAdd = GetGameObject(n_BtnAdd);
        m_CenterPanel = GetGameObject(n_CenterPanel);
        m_Quality = GetGameObject(n_Quality);
        m_ClassLv = GetGameObject(n_ClassLv);
        UIEventListener.Get(m_BtnAdd).onClick = OnClickBtnAdd;
        UIEventListener.Get(m_CenterPanel).onClick = OnClickBtnClose;

        // 添加装备背包
        TMUITool.AddCommonBackPack(aTmUIPanel.gameObject.GetComponent<UIPanel>(), Vector3.zero, BaoGuoMode.BackPack);

        // The backpack just added is read back through its static instance and switched to mount
        // equipment mode, so it lists this window's items.
        mountEquipPack = CommonBackPackUILogic.CommonBackInstance;
        if (mountEquipPack != null)
        {
            mountEquipPack.iBaoGuoMode = BaoGuoMode.MountEquip;
        }

        //设置模型
        newMountManager.LoadModel(m_ModalPart);

        // When any link in the role data chain is null, the name label's parent is hidden rather
        // than showing stale text.
        if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.mountsDataV2 != null)
        {
            m_Name.text = newMountManager.GetMountName(Global.Data.roleData.mountsDataV2);
            // The localized format receives two values, the mount level and then the battle power
            // worked out by the manager.
            m_Level.text = Global.GetLang(string.Format(Localization.Get("STR_DENGJIJIZHANDOULI6556"), Global.Data.roleData.mountsDataV2.Level, newMountManager.GetMountZhanLi(Global.Data.roleData.mountsDataV2)));
        }
        else
        { 
            m_Name.transform.parent.gameObject.SetActive(false);
        }
        

        // The backpack's spare button is reused to open the strengthening window, which is then
        // set to the MountEquip type.
        if (mountEquipPack != null && mountEquipPack.m_Btn_BackUP != null)
        {
            mountEquipPack.m_Btn_BackUP.gameObject.SetActive(true);
            mountEquipPack.m_Btn_BackUP.Label.text = Localization.Get("STR_LianLu_QiangHua");
            mountEquipPack.m_Btn_BackUP.MouseLeftButtonUp = delegate (UnityEngine.GameObject obj)
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_LianLuQiangHua, true, true, true, true, null);
                NewQiangHuaLogic.UpdateQiangHuaType(QiangHuaType.MountEquip);
            };
        }

        // Each slot's first child name must parse as a category number; for example, if EquipSpr_3
        // has a first child named "23", category 23 maps to EquipSpr_3. Two slots with the same
        // number leave only the later one in the map.
        for (int k = 1; k < 7; k++)
        {
            GameObject go = GetGameObject(string.Format(EquipSpr, k));
            int subType = Global.SafeConvertToInt32(go.transform.GetChild(0).name);
            ItemCategories cat = (ItemCategories)subType;
            category2Equip[(int)cat] = go;
        }

        ShowMountEquipList();
    }

    /// <summary>
    /// Disposes the current model and loads it again into the same parent.
    /// </summary>
    public void ReLoadModel()
    {
        newMountManager.Dispose();
        newMountManager.LoadModel(m_ModalPart);
    }

    /// <summary>
    /// Sets the same name and level text as OnUILoadFinish, but leaves the labels as they are when
    /// the role data is missing.
    /// </summary>
    public void RefreshZhanli()
    {
        if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.mountsDataV2 != null)
        {
            m_Name.text = newMountManager.GetMountName(Global.Data.roleData.mountsDataV2);
            m_Level.text = Global.GetLang(string.Format(Localization.Get("STR_DENGJIJIZHANDOULI6556"), Global.Data.roleData.mountsDataV2.Level, newMountManager.GetMountZhanLi(Global.Data.roleData.mountsDataV2)));
        }
    }

    /// <summary>
    /// With BackTime at 2 and frames of 0.5 seconds, the fourth frame reaches 2, calls
    /// UpdateMountAction and resets the timer to 0, so any overshoot is dropped.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (newMountManager.IsStartAnim)
        {
            deltaAnimTimer += deltaTime;
            if(deltaAnimTimer >= newMountManager.BackTime)
            {
                newMountManager.UpdateMountAction();
                deltaAnimTimer = 0;
            }
        }
    }

    /// <summary>
    /// Clicking the center panel itself hides it; OnClickBtnAdd shows it again and rebuilds its
    /// contents.
    /// </summary>
    private void OnClickBtnClose(GameObject obj)
    {
        m_CenterPanel.gameObject.SetActive(false);
    }

    private void OnClickBtnAdd(GameObject obj)
    {
        m_CenterPanel.gameObject.SetActive(true);
        InitAddPanel();
    }

    //打开时时显示 系鞍位
    private void ShowMountEquipList()
    {
        if (Super.GData.MountUsingGoodsDataList != null)
        {
            var it = Super.GData.MountUsingGoodsDataList.GetEnumerator();
            while (it.MoveNext())
            {
                ProcessMountEquip(it.Current.Value);
            }
        }
    }

    /// <summary>
    /// Public so single equip changes can be applied while the window is open. A null item or an
    /// unknown item id is logged and ignored, and categories without a slot are skipped.
    /// </summary>
    public void ProcessMountEquip(GoodsData gd)
    {
        if (gd == null)
        {
            MUDebug.Log("goodsdata error");
            return;
        }
        GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
        if (vo == null)
        {
            MUDebug.Log("goodVO error");
            return;
        }

        ItemCategories itemType = (ItemCategories)vo.Categoriy;

        GameObject goEquip;
        if (category2Equip.ContainsKey((int)itemType))
        {
            goEquip = category2Equip[(int)itemType];

            GoodsIcon icon = goEquip.GetComponentInChildren<GoodsIcon>();

            //脱下装备
            if (gd.Using == 0)
            {
                if (icon != null && icon.goodsData != null && icon.goodsData.Id == gd.Id)
                {
                    ReleaseGoodIcons(icon);
                }
            }
            else
            {
                // An icon already in the slot is reused and given the new item; only an empty slot
                // fetches a fresh icon.
                if (icon == null)
                {
                    icon = GetGoodsIcon(null);
                }

                icon.SetPartent(goEquip.transform);
                icon.goodsData = gd;
                icon.OnMouseButtonUp = delegate(GameObject obj)
                {
                    TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SelfBag, gd, true, null, true, true);
                };

                // An event of ID type 2 first checks that the bag can take the item back. It then
                // passes the item to EquipManager only if it is still worn and is mount equipment.
                // When the bag check fails, a hint is shown.
                icon.DPSelectedItem = delegate (object s, DPSelectedItemEventArgs ev)
                {
                    if (2 == ev.IDType)
                    {
                        if (GoodsManager.CanAddGoods(icon.goodsData.GoodsID, icon.goodsData.GCount,
                                    icon.goodsData.Binding, icon.goodsData.Endtime, false))
                        {
                            if (icon.goodsData.Using == 1 && EquipManager.IsMountEquip(icon.goodsData))
                            {
                                EquipManager.ProcessMountEquip(icon.goodsData);
                            }
                        }
                        else
                        {
                            Super.HintMainText(Localization.Get("STR_BEIBAOYIMANQINGJI3931"), 0, MainHintLogic.HintIconType.Goods);
                        }
                    }
                };
            }
        }
    }

    // ====================================== 显示附加物

    private void InitAddPanel()
    {
        ShowAddPanel(MountsExtraType.Quality);
        ShowAddPanel(MountsExtraType.ClassLv);

        if (m_Quality.activeSelf && m_ClassLv.activeSelf)
        {
            m_Quality.transform.localPosition = new Vector3(32, -28, 0);       
            m_ClassLv.transform.localPosition = new Vector3(420, -28, 0);       
        }
        else
        {
            GameObject go = !m_Quality.activeSelf ? m_ClassLv : m_Quality;
            go.transform.localPosition = new Vector3(225, -28, 0);       
        }
    }

    /// <summary>
    /// An empty tier list hides the panel. A current index of -1 shows nothing earned and previews
    /// entry 0. Otherwise the active entry is shown, and the next one unless it is the last; with 3
    /// entries, index 2 gives 3 &gt;= 3, so none.
    /// </summary>
    private void ShowAddPanel(MountsExtraType extraType)
    {
        GameObject root = extraType == MountsExtraType.Quality ? m_Quality : m_ClassLv;
        ListView<MountExtraPropertyVO> voList =  extraType == MountsExtraType.Quality ? MountExtraPropertyVO.QualityList : MountExtraPropertyVO.ClassLvList;
        if (voList.Count == 0)
        {
            root.SetActive(false);
            return ;
        }
        root.SetActive(true);


        GameObject goNow = GetGameObject(n_CenteItemNow, root);
        GameObject goNext = GetGameObject(n_CenteItemNext, root);

        UILabel titleNow = GetLabel(n_CenteItemTitle, goNow);
        UILabel txtNow = GetLabel(n_CenteItemAttribute, goNow);

        UILabel titleNext = GetLabel(n_CenteItemTitle, goNext);
        UILabel txtNext = GetLabel(n_CenteItemAttribute, goNext);

        int currentIndex = MountExtraPropertyVO.GetCurrentIndex(voList);
        if (currentIndex == -1)//没有激活
        {
            titleNow.text = Localization.Get("STR_DANGQIANJIANGLI6557");
            titleNext.text = Localization.Get("STR_XIAJIEJIANGLIWEIJI421");
            txtNow.text = Localization.Get("STR_Common_None");
            txtNext.text = GetAttributeText(voList[0], false);
        }
        else
        {
            titleNow.text = Localization.Get("STR_DANGQIANJIANGLIYIJI422");
            txtNow.text = GetAttributeText(voList[currentIndex], true);

            if (currentIndex + 1 >= voList.Count)
            {
                titleNext.text = Localization.Get("STR_XIAJIEJIANGLI6560");
                txtNext.text = Localization.Get("STR_Common_None");
            }
            else 
            {
                // Makes the next-tier labels visible before they are filled.
                titleNext.gameObject.SetActive(true);
                txtNext.gameObject.SetActive(true);

                titleNext.text = Localization.Get("STR_XIAJIEJIANGLIWEIJI421");
                txtNext.text = GetAttributeText(voList[currentIndex + 1], false);
            }
        }

    }

    /// <summary>
    /// Builds NGUI color-tagged text: grey [8E8E8F] for a tier not yet reached and [8dacc8] for the
    /// active one, with each tag closed by [-]. Each line ends with a newline: the condition comes
    /// first, then one line per property value. A null property map leaves only the condition line.
    /// </summary>
    private string GetAttributeText(MountExtraPropertyVO vo, bool isActive)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        string colorFormat = !isActive ? "[8E8E8F]" : "[8dacc8]";
                      
        sb.Append(colorFormat);
        sb.Append(vo.GetCondtionText());
        sb.Append("[-]");
        sb.Append("\n");

        Dictionary<int, string> propertys = vo.GetProperty();
        if (propertys != null)
        {
            foreach (var it in propertys)
            {
                sb.Append(colorFormat);
                sb.Append(it.Value);
                sb.Append("[-]");
                sb.Append("\n");

            }
        }

        string ret = sb.ToString();
        sb = null;
        return ret;
    }
}
