/*
 * Shows another player's mount in a full-screen rank window. SetParam copies combat power, mount
 * ID, level, skin ID and equipped goods from a RankMountOtherData. InitializeComponent needs those
 * values already set: it maps the six equipment slots by item category, then fills the slots, the
 * left-hand labels and 3D model, and the right-hand attribute grid. NewMountManager loads the
 * model, and Update drives its idle actions on a timer. Close clears the goods dictionary and
 * disposes the manager.
 */
using System.Collections.Generic;
using UnityEngine;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

public class RankOtherMountUILogic : AldaRix.UIEngine.SelroRel
{
	protected const string n_ModalPart = "ModalPart";
	protected const string n_Propertys = "Propertys";
	protected const string n_Attribute = "Attribute";
	protected const string n_jiantou = "jiantou";
	protected const string n_txtbak = "txtbak";
	protected const string n_AttributeName = "AttributeName";
	protected const string n_AttributeLabel = "AttributeLabel";
	protected const string n_AttributeAddLabel = "AttributeAddLabel";
	protected const string n_Name = "Name";
	protected const string n_Level = "Level";
	protected const string n_MountTrainlvLabel = "MountTrainlvLabel";
	protected const string n_ZanDouLi_Label = "ZanDouLi_Label";

	protected UnityEngine.GameObject m_ModalPart;
	protected UIGrid m_Propertys;
	protected UnityEngine.GameObject m_Attribute;
	protected UILabel m_Name; 
	protected UILabel m_Level;
	protected UILabel m_MountTrainlvLabel;
	protected UILabel m_ZanDouLi_Label;
	protected Modal3DShow mountModalShow;

	string combat;
	int level;
    int MountID;
    int m_UsingSkinID;
    Dictionary<long, Server.Data.GoodsData> mountUsingGoodsDataList;
   
    private NewMountManager newMountManager = new NewMountManager();
    private float deltaAnimTimer = 0.0f;
    private string EquipSpr = "EquipSpr_{0}";
    /// <summary>
    /// Maps an ItemCategories value to its slot object; filled in InitializeComponent from
    /// EquipSpr_1 to EquipSpr_6 through the EquipSpr format.
    /// </summary>
    private Dictionary<int, GameObject> category2Equip = new Dictionary<int, GameObject>();

    #region bool方法

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
	{
		return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_Rank_OtherMount;
	}

	public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
	{
		return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
	}

	/// <summary>
	/// Each slot names its category by the name of its first child; a later slot with the same
	/// category replaces an earlier entry. The mount record is fetched with the MountID from
	/// SetParam, and its Rank and Star drive both the left panel and the attribute grid.
	/// </summary>
	protected override void InitializeComponent(bool bSuccess)
	{	
		m_ModalPart = GetGameObject(n_ModalPart);            //坐骑3d显示
		m_Propertys = GetGrid(n_Propertys);                  //坐骑属性列表
		m_Attribute = GetGameObject(n_Attribute);            //属性项
		m_Name = GetLabel(n_Name);                           //坐骑名称
		m_Level = GetLabel(n_Level);                         //等级	
		m_MountTrainlvLabel = GetLabel(n_MountTrainlvLabel); //坐骑进阶等级
		m_ZanDouLi_Label = GetLabel(n_ZanDouLi_Label);       //战斗力

		mountModalShow = m_ModalPart.GetComponent<Modal3DShow>();
        //初始化装备
        for (int i = 1; i < 7; i++)//装备的装备匹配
        {
            GameObject gameObj = GetGameObject(string.Format(EquipSpr, i));
            int id = Global.SafeConvertToInt32(gameObj.transform.GetChild(0).name);
            ItemCategories type = (ItemCategories)id;
            category2Equip[(int)type] = gameObj;
        }

        MountLevelUpVO mountVo = ConfigVO<MountLevelUpVO>.Instance.GetData(MountID);

        ShowMountEquipList();
        RefreshMount(mountVo.Rank, mountVo.Star);
        RefreshMountProp(mountVo.Rank, mountVo.Star); //右侧坐骑属性	
	}

    /// <summary>
    /// 初始化装备信息
    /// </summary>
    void ShowMountEquipList()
    {
        // With no goods dictionary the slots stay as laid out.
        if (mountUsingGoodsDataList != null)
        {
            var equipListEnum = mountUsingGoodsDataList.GetEnumerator();
            while (equipListEnum.MoveNext())
            {
                ProcessMountEquip(equipListEnum.Current.Value);
            }
        }
    }

    /// <summary>
    /// Places or removes the icon for one item in the slot of its category; items whose category
    /// has no slot are ignored. An unequipped item (Using 0) releases the slot's icon only when
    /// that icon holds the same goods Id, so a different item stays. An equipped item reuses the
    /// slot's icon or takes one from GetGoodsIcon.
    /// </summary>
    public void ProcessMountEquip(Server.Data.GoodsData gd)
    {
        if (gd == null) { MUDebug.Log("goodsdata error"); return; }
        GoodVO cfg = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
        if (cfg == null) { MUDebug.Log("goodVO error"); return; }
        ItemCategories category = (ItemCategories)cfg.Categoriy;
        if (category2Equip.ContainsKey((int)category))
        {
            GameObject equipSpr = category2Equip[(int)category];

            GoodsIcon icon = equipSpr.GetComponentInChildren<GoodsIcon>();
            if (gd.Using == 0)
            {
                if (icon != null && icon.goodsData != null && icon.goodsData.Id == gd.Id)
                {
                    this.ReleaseGoodIcons(icon);
                }
            }
            else
            {
                if (icon == null)
                {
                    icon = GetGoodsIcon(null);
                }

                icon.SetPartent(equipSpr.transform);
                icon.goodsData = gd;

                // The handler captures icon and gd, so a click shows the tip for the item assigned
                // in this call, as another role's goods.
                icon.OnMouseButtonUp = delegate(GameObject obj)
                {
                    TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.OtherRole2, gd, false, null, true, true);
                };
            }
        }
    }

	protected override void OnUILoadFinish(bool bSuccess)
	{}

	public override void Open()
	{
		m_bIsFullScreenUI = true;
		if (isOpen())
		{
			Close();
		}
		base.Open();
		LoadUIByPath(UIConst.UI_RANK_OTHER_MOUNT);

		OpenForm();
        RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Mainmenu_OpenRank");
	}

	/// <summary>
	/// The param must be a RankMountOtherData; the goods dictionary is kept by reference.
	/// </summary>
	public override void SetParam(object param)
	{
        RankMountOtherData databean = param as RankMountOtherData;
        combat = databean.combat;
        MountID = databean.MountID;
        level = databean.level;
        m_UsingSkinID = databean.UsingSkinID;
        mountUsingGoodsDataList = databean.mountUsingGoodsDataList;
	}

	#endregion

	 
	#region 右边属性
	
	/// <summary>
	/// Builds the attribute list for the rank and star and adds skin and awakening bonuses in place
	/// through the ref calls. Rows are then added until the grid has at least one child per entry;
	/// for example, 7 entries and 4 children add 3 rows. Each row is hidden first and shown again
	/// only when its entry is non-null.
	/// </summary>
	private void RefreshMountProp(int rank, int star)
	{
        DictionaryView<int, MountAttributeData> mountAttr = MountLevelUpVO.GetMountPropsList(rank, star);        

        //坐骑皮肤属性加成
        MountLevelUpVO.SkinAttrAdd(ref mountAttr);

        int cnt = m_Propertys.transform.childCount;

        NewMountAwakenUILogic.SetAddUsingMountAwakenAtrib(ref mountAttr);

        if (mountAttr != null)
        {
            if (mountAttr.Count > cnt)
            {
                for (int i = 0; i < mountAttr.Count - cnt; i++)
                {
                    GameObject gobj = NGUITools.AddChild(m_Propertys.gameObject, m_Attribute);
                }
                cnt = m_Propertys.transform.childCount;
            }

            int index = 0;
            foreach (KeyValuePair<int, MountAttributeData> kvp in mountAttr)
            {
                GameObject targetGameObj = null;
                if (index < cnt)
                {
                    targetGameObj = m_Propertys.transform.GetChild(index).gameObject;
                }
                else
                {
                    targetGameObj = NGUITools.AddChild(m_Propertys.gameObject, m_Attribute);
                }
                targetGameObj.SetActive(false);

                MountAttributeData data = kvp.Value;
                if (data != null)
                {
                    // Clearing nextAttr makes RefreshAttribute hide the arrow and added-value
                    // label, so only current values show.
                    data.nextAttr = null;
                    data.newAttr = null;
                    RefreshAttribute(targetGameObj, data, index % 2 == 0);
                    //设置显示
                    targetGameObj.SetActive(true);
                }

                index++;
            }
        }
    }

	/// <summary>
	/// A null or empty nextAttr hides the arrow and added label; otherwise both show nextAttr.
	/// isShow, true on even row indices, toggles the txtbak background.
	/// </summary>
	private void RefreshAttribute(GameObject obj,MountAttributeData data,bool isShow)
	{
		UISprite jiantou = GetSprite(n_jiantou, obj);
		UISprite txtbak = GetSprite(n_txtbak, obj);
		UILabel name = GetLabel(n_AttributeName, obj);
		UILabel oldAttr	= GetLabel(n_AttributeLabel, obj);
		UILabel newAttr = GetLabel(n_AttributeAddLabel, obj);
		name.text = data.name;
		oldAttr.text = data.oldAttr;
		if (data.nextAttr == null || data.nextAttr.Equals(string.Empty))
		{
			newAttr.text = string.Empty;
			jiantou.gameObject.SetActive(false);
			newAttr.gameObject.SetActive(false);
		}
		else
		{
			newAttr.text = data.nextAttr;
			jiantou.gameObject.SetActive(true);
			newAttr.gameObject.SetActive(true);
		}
		txtbak.gameObject.SetActive(isShow);
	}

	#endregion

	#region 左边(属性 坐骑3Dmodel) 

	/// <summary>
	/// rank doubles as the mount type ShowModel uses when no skin is active.
	/// </summary>
	private void RefreshMount(int rank, int star)
	{		
		RefreshLeft();
		ShowModel(rank);
	}

	/// <summary>
	/// Fills the level-and-combat line, the rank-and-star line and the combat label from the
	/// MountID record. The name comes from the skin record when a skin is in use, otherwise from
	/// the record for the mount's Rank.
	/// </summary>
	private void RefreshLeft()
	{
		MountLevelUpVO vo = ConfigVO<MountLevelUpVO>.Instance.GetData(MountID);

		if (vo != null)
		{
			m_Level.text = Global.GetLang(string.Format(Localization.Get("STR_DENGJIZHANDOULI434"),
			                                            Global.SetLevel(level, true, true),
			                                            combat));
		}

		m_MountTrainlvLabel.text = string.Format(Localization.Get("STR_JIEXING5634"), vo.Rank, vo.Star);

		//坐骑名称
		if (m_UsingSkinID > 0)
		{
			DuiHuanMountsVO skinVo = DuiHuanMountsVO.GetData(m_UsingSkinID,1);
			m_Name.text = skinVo.Name;
		}
		else
		{
			m_Name.text = DuiHuanMountsVO.GetDataByMountType(vo.Rank).Name;
		}

        m_ZanDouLi_Label.text = combat;
    }

	/// <summary>
	/// 显示模型
	/// </summary>
    private void ShowModel(int type = 0)
    {
        // Model choice order: a positive skin ID loads that skin, else a positive type loads by
        // type, else MountID is used as the type. With skin 0 and type 3, the type-3 model loads.
        int modalId = m_UsingSkinID;
        
        if (modalId > 0)
        {
            //皮肤坐骑模型
            newMountManager.LoadModel(m_ModalPart, modalId, 0);
        }
        else if (type > 0)
        {
            newMountManager.LoadModelByType(m_ModalPart, type);
        }
        else
        {
            //如果没获得默认模型 
            newMountManager.LoadModelByType(m_ModalPart, MountID);
        }

    }
    /// <summary>
    /// 坐骑开始播放待机动作
    /// </summary>
    public override void Update(float deltaTime)
    {
        // While the manager reports an animation running, elapsed time accumulates; each time it
        // reaches BackTime, UpdateMountAction runs and the timer resets. With BackTime 5 and
        // 0.02-second frames, that is about every 250 frames.
        if (newMountManager.IsStartAnim)
        {
            deltaAnimTimer += deltaTime;
            if (deltaAnimTimer >= newMountManager.BackTime)
            {
                newMountManager.UpdateMountAction();
                deltaAnimTimer = 0.0f;
            }
        }
    }
    #endregion

    /// <summary>
    /// 关闭窗口
    /// </summary>
    public override void Close()
    {
        // Clearing empties the dictionary object that was passed in through SetParam, not a copy.
        if (mountUsingGoodsDataList != null)
        {
            mountUsingGoodsDataList.Clear();
            mountUsingGoodsDataList = null;
        }
         //资源释放
        if (newMountManager != null)
        {         
            newMountManager.Dispose();
            newMountManager = null;
        }
        base.Close();

    }
}
