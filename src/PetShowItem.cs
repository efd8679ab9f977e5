/*
 * Renders one pet card from the pet ID in petInfo. Computed properties look up config records on
 * every access. The refresh methods fill the card's name, aptitude, icon, four skill slots, stars
 * and collection tip from those records and from the player's pet lists in Global.Data.
 * RefreshPetShow is the view for a pet the player may own, and RefreshNotGetShow is the unowned
 * view. Both call LoadStaticInfo first, which rebuilds the slot-to-skill map the skill items read.
 * For group cards, assign groupProperty before RefreshZhuZhanEffect or RefreshMainZhuZhanEffect,
 * because that setter fills goodidList; those methods also rely on Awake having filled pets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine.Logic;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using Server.Data;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.Common;

public class PetShowItem : MonoBehaviour
{

    private const string WHITE = "STAR_White";
    private const string GREEN = "STAR_Green";
    private const string BLUE = "STAR_Blue";
    private const string PURPLE = "STAR_Purple";
    private const string ORANGE = "STAR_Orange";
    /// <summary>
    /// Pet goods ID that keys every config lookup below. Set it before calling either refresh
    /// method; each property reads it again on every access, so a new value takes effect at once.
    /// </summary>
    public int petInfo = 0;

    private bool canHecheng = false;
    /*宠物配置信息*/
    private GoodVO petVo
    {
        get
        {
            // Nothing is cached; each access does a new config lookup for petInfo.
            return ConfigVO<GoodVO>.Instance.GetData(petInfo);
        }
    }
    /*灵犀配置数据*/
    private PetTuPoVO petTuPoVo
    {
        get
        {
            // If the player has the pet, its GoodsData supplies the breakthrough level (Lucky) and
            // the quality taken from its goods ID.
            if (Global.Data.allPet != null)
            {
                GoodsData g = GetGoodsDataById(Global.Data.allPet, petInfo);
                if (g != null)
                {
                    return PetTuPoVO.GetVOByTuPoLevelAndPinzhi(g.Lucky, Super.GetGoodsQuality(g.GoodsID));
                }
            }

            // Reached when allPet is null or does not hold the pet: uses breakthrough level 0 with
            // the quality from the pet's goods config.
            return PetTuPoVO.GetVOByTuPoLevelAndPinzhi(0, petVo.GoodsQuality);
        }
    }
    /*当前默认星级表*/
    private PetStarVO curStar
    {
        get
        {
            // The second argument is always 2, so the star row depends only on petInfo and not on
            // the owned pet's data.
            return PetStarVO.GetVOBylevelAndId(petInfo, 2);
        }
    }
    /*当前灵犀配置*/
    private PetVO curPet
    {
        get
        {
            // When this is null, RefreshPetShow stops right after LoadStaticInfo and the rest of
            // the card is not updated.
            return PetVO.GetVOByID(petInfo);
        }
    }
    /// <summary>
    /// Skill slot tags (1 to 4) that the star config does not fill. LoadStaticInfo removes each tag
    /// it gets from ActivateMagics, after first refilling the list with all four tags on each call.
    /// </summary>
    public List<int> needAddTag = new List<int> { 1, 2, 3, 4 };
    /// <summary>
    /// Slot tag (1 to 4) to skill info, rebuilt by LoadStaticInfo. The refresh methods copy each
    /// present tag into the matching skill item.
    /// </summary>
    public DictionaryView<int, MagicInfoVO> petSkillDir = new DictionaryView<int, MagicInfoVO>();

    private PetGroupPropertyVO _groupProperty;
    public PetGroupPropertyVO groupProperty
    {
        get { return _groupProperty; }
        // Each assignment replaces goodidList with the IDs parsed from NeedPetID.
        // Every entry must parse as an int or int.Parse throws.
        set { _groupProperty = value;
        // Clearing first keeps member IDs from an earlier group out of the new list.
        goodidList.Clear();
        string id = _groupProperty.NeedPetID;
        // Example: NeedPetID "2101,2102" gives goodidList [2101, 2102]. NeedPetID must not be
        // null, or Split throws.
        string[] goodsId = id.Split(new char[] { ',' });
       for (int i = 0; i < goodsId.Length; i++)
        {
            goodidList.Add(int.Parse(goodsId[i]));
        }
        }
    }
    /// <summary>
    /// Member pet IDs in config order. Entry i drives pets[i] in both group-bonus methods, so at
    /// most four are shown.
    /// </summary>
    public List<int> goodidList = new List<int>();
    public bool isActive = false;
    public UILabel petNameLab;/*宠物名称*/
    public UILabel petStarLab;/*宠物资质*/
    public GoodIcon petIcon;
    public JingLingSkillItem skillItem1;/*技能1*/
    public JingLingSkillItem skillItem2;/*技能2*/
    public JingLingSkillItem skillItem3;/*技能3*/
    public JingLingSkillItem skillItem4;/*技能4*/
    public PetItem petItem;/*宠物Icon*/
    public GameObject stars;
    public GameObject StarsObj;
    public UILabel petGroupNameLab;
    public UILabel tujianTip;
    public UISlider petBar;/*成长*/
    public GameObject heChengBtn;/*合成按钮*/
    public GameObject heChengShow;
    public TMButton heChengShowBtn;
    public TMButton getBtn;

    public UILabel petBarValue;/*成长值*/
    public GameObject petProgress;/*进度条*/
    public GameObject skills;/*技能*/
    public GameObject effectContainer;
    public ZuHePetItem pet1;
    public ZuHePetItem pet2;
    public ZuHePetItem pet3;
    public ZuHePetItem pet4;
    public GameObject PlayerObj;
    public GameObject PetObj;
    public GameObject bg1;
    public UITexture bg;
    /// <summary>
    /// Indexed slots for the four member views, filled from pet1 to pet4 in Awake so the group
    /// loops can index them.
    /// </summary>
    public ZuHePetItem[] pets = new ZuHePetItem[4];

    void Awake()
    {
        if (heChengBtn != null)
        {
            // The details panel opens only when the collection window instance exists and is open.
            // The first argument tells it whether the player owns the pet.
            UIEventListener.Get(heChengBtn).onClick = (s) =>
            {
                if (s == null)
                {
                    return;
                }

                PetTuJianUI ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWIndow_JingLin_TuJian) as PetTuJianUI;
                if (ui != null)
                {
                    if (ui.isOpen())
                    {
                        if (PetDataController.GetPetDataByListAndID(Global.Data.allPet, petInfo) != null)
                        {
                            ui.ShowPetXiangQingPanel(true,petInfo);
                        }
                        else
                        {
                            ui.ShowPetXiangQingPanel(false, petInfo);
                        }
                    }
                }
            };

        }

        if (getBtn != null)
        {

            // The pet's config ID is cast straight to a guide type, so the guide shown is the one
            // with the same number.
            getBtn.MouseLeftButtonUp = (s1) =>
            {
                if(petVo!=null)
                {
                Super.ShowGuideWindow((BaodianUILogic.GuideType)petVo.ID);
                }
            };
        }
        // Both group-bonus methods index this array, so it must be filled before either runs.
        pets[0] = pet1;
        pets[1] = pet2;
        pets[2] = pet3;
        pets[3] = pet4;
       

    }

    /// <summary>
    /// Builds petSkillDir from the star row, then fills any slot it left empty from the per-tag
    /// lookup. With no star row, petSkillDir and needAddTag keep their contents from the previous
    /// call.
    /// </summary>
    void LoadStaticInfo()
    {
        if (curStar != null)
        {
            petSkillDir.Clear();
            // Refilled on each call so that slots removed in an earlier call are offered again.
            needAddTag.Clear();
            needAddTag.AddRange(new int[] { 1, 2, 3, 4 });
            string ActivateSkill = "";
            ActivateSkill = curStar.ActivateMagics;
            // Empty or "-1" means the star row activates no skill, so every slot falls through to
            // the per-tag lookup below.
            if (string.IsNullOrEmpty(ActivateSkill) == false && !ActivateSkill.Equals("-1"))
            {
                // Format is "tag,skillId|tag,skillId". Example: "1,5001|3,5002" maps slot 1 to
                // 5001 and slot 3 to 5002 and leaves needAddTag [2, 4]. Each part must have two
                // integers, or indexing or int.Parse throws.
                string[] datas = ActivateSkill.Split(new char[] { '|' });
                if (datas.Length > 0)
                {
                    for (int j = 0; j < datas.Length; j++)
                    {
                        int tag = int.Parse(datas[j].Split(new char[] { ',' })[0]);
                        int skillId = int.Parse(datas[j].Split(new char[] { ',' })[1]);
                        MagicInfoVO vo = ConfigVO<MagicInfoVO>.Instance.GetData(skillId);
                        petSkillDir.Add(tag, vo);
                        if (needAddTag.Contains(tag))
                        {
                            needAddTag.Remove(tag);
                        }
                    }
                }
            }
            // A slot whose lookup returns null gets no entry, so the refresh methods leave that
            // skill item's magicInfo unchanged.
            foreach (int tag in needAddTag)
            {

                PetSkillActivate idVo = PetStarVO.GetSkillIdByIdAndTag(petInfo, tag);
                if (idVo != null)
                {
                    int skillid = idVo.skillId;
                    MagicInfoVO vo = ConfigVO<MagicInfoVO>.Instance.GetData(skillid);
                    petSkillDir.Add(tag, vo);
                }
            }
        }
    }

    private bool isActivate(int tag)
    {
        // Returns true for every tag, so RefreshPetShow marks all four skill items active.
        return true;
    }

    /// <summary>
    /// 灵犀技能是否 需要战备
    /// </summary>
    GoodsData InZhanBei(int goodsId)
    {
        // Linear search of the owned pet list; the first entry with a matching GoodsID wins.
        // allPet must not be null here.
        for (int i = 0; i < Global.Data.allPet.Count; i++)
        {
            GoodsData d = Global.Data.allPet[i];
            if (d.GoodsID == goodsId)
            {
                return d;
            }
        }

        return null;
    }

    /// <summary>
    /// Same search over the equipped list; a null or empty list returns null at once.
    /// </summary>
    GoodsData IsEquipPet(int goodsId)
    {
        List<GoodsData> List = Global.Data.equipPet;
        if (List == null || List.Count <= 0)
        {
            return null;
        }

        for (int i = 0; i < List.Count; i++)
        {
            GoodsData d = List[i];
            if (d.GoodsID == goodsId)
            {
                return d;
            }
        }
        return null;
    }

    /// <summary>
    /// 灰色和彩色
    /// </summary>
    /// <param name="state"></param>
    void SetState(bool state)
    {

        // true gives the colored look: bg1 shown, grayscale off, blue-gray group name. false hides
        // bg1, grays the texture and uses the gray label color.
        bg1.SetActive(state);
        bg.GrayScale = !state;
        if (petGroupNameLab != null)
        {
            petGroupNameLab.color = !state ? new Color(142f / 255f, 142f / 255f, 143f / 255f, 255f / 255f) : new Color(141f / 255f, 172f / 255f, 200f / 255f, 255f / 255f);
        }
    }

    public void RefreshPetShow()
    {
        // Runs before the curPet check, so petSkillDir is rebuilt even when the method returns
        // early.
        LoadStaticInfo();
        if (curPet == null)
        {
            return;
        }
        //步 宠物数据获得

        string nameColor = string.Empty;

        if (StarsObj != null)
        {
            StarsObj.SetActive(false);
        }

        // Picks the name color tag by quality. Any other quality leaves nameColor empty, so no tag
        // is prepended but "[-]" is still appended.
        if (petVo.GoodsQuality == (int)E_Quality.E_Quality_White)
        {
            nameColor = "[d2daf1]";
        }
        else if (petVo.GoodsQuality == (int)E_Quality.E_Quality_Green)
        {

            nameColor = "[88f2a6]";
        }
        else if (petVo.GoodsQuality == (int)E_Quality.E_Quality_Blue)
        {
            nameColor = "[89c1f5]";
        }
        else if (petVo.GoodsQuality == (int)E_Quality.E_Quality_Purple)
        {

            nameColor = "[c982f8]";
        }
        else if (petVo.GoodsQuality == (int)E_Quality.E_Quality_Orange)
        {

            nameColor = "[ffc259]";
        }
        else if (petVo.GoodsQuality == (int)E_Quality.E_Quality_Pink)
        {
            nameColor = "[ff77ac]";
        }
        //名称前缀
        string namePrefix = string.Empty;
        // The prefix is joined to the title with a middle dot, for example "Prefix·Title".
        if (petTuPoVo != null && !string.IsNullOrEmpty(petTuPoVo.NamePrefix))
        {
            namePrefix = petTuPoVo.NamePrefix + "·";
        }
        petNameLab.text = nameColor + namePrefix + petVo.Title + "[-]";
        petNameLab.transform.localPosition = new Vector3(-16f,25f,0f);
        // Owned data, if any, drives both the aptitude text and the number of lit stars below.
        GoodsData goodsData = InZhanBei(petInfo);
        
        // Example: an owned pet with AppendPropLev 3 shows "+3"; an unowned pet shows "+" followed
        // by its configured BasicAptitude.
        petStarLab.text =  "+" + ((goodsData != null) ? goodsData.AppendPropLev : curPet.BasicAptitude);

        getBtn.gameObject.SetActive(false);

        GoodsData data = IsEquipPet(petInfo);

        // Lookup order is equipped list, then owned list, then a placeholder holding only GoodsID.
        // Equipped pets get tag BagIndex + 1, so bag slot 0 becomes 1; -1 marks a pet that is not
        // equipped.
        if (data != null)
        {
            petItem.tag = data.BagIndex + 1;
        }
        else
        {
            petItem.tag = -1;
            data = PetDataController.GetPetDataByListAndID(Global.Data.allPet, petInfo);
            if (data == null)
            {
                data = new GoodsData();
                data.GoodsID = petInfo;
            }
        }
        petItem.petData = data;
        petItem.RefreshPetInfo(true);


        // All four slots come out active, because isActivate returns true for every tag.
        skillItem1.isActivate = isActivate(1);
        skillItem2.isActivate = isActivate(2);
        skillItem3.isActivate = isActivate(3);
        skillItem4.isActivate = isActivate(4);

        // A slot with no entry in petSkillDir keeps the magicInfo its item already had.
        if (petSkillDir.ContainsKey(1))
        {
            skillItem1.magicInfo = petSkillDir[1];
        }

        if (petSkillDir.ContainsKey(2))
        {
            skillItem2.magicInfo = petSkillDir[2];
        }

        if (petSkillDir.ContainsKey(3))
        {
            skillItem3.magicInfo = petSkillDir[3];
        }

        if (petSkillDir.ContainsKey(4))
        {
            skillItem4.magicInfo = petSkillDir[4];
        }

        skillItem1.RefreshImage(false);
        skillItem2.RefreshImage(false);
        skillItem3.RefreshImage(false);
        skillItem4.RefreshImage(false);

        if (petProgress != null)
        {
            petProgress.SetActive(false);
        }
        heChengShow.SetActive(false);

        if (skills != null)
        {
            skills.SetActive(true);
        }

        if (stars != null)
        {
            stars.SetActive(true);    
        }
      
        // Unowned pets pass 0, so all five stars are switched off. StarsObj must be assigned here,
        // because RefreshStars uses it without a check.
        RefreshStars(StarsObj, (goodsData != null) ? goodsData.AppendPropLev : 0);

        petItem.ResetIconShow();
        RefreshTuJianTip(true);
    }

    /// <summary>
    /// Switches the first child of each of the first five children of tmpStars. The first starLevel
    /// stars are lit, and any level above 5 lights all of them. Example: 3 lights stars 0 to 2 and
    /// clears 3 and 4; 7 lights all five; 0 or less clears all.
    /// </summary>
    private void RefreshStars(GameObject tmpStars, int starLevel)
    {
        for (int i = 0; i < 5; i++)
        {
            if (starLevel > 5)
            {
                tmpStars.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
                continue;
            }
            else if (i < starLevel)
            {
                tmpStars.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                tmpStars.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Unowned view. It differs from RefreshPetShow in the color source, a prefix with no
    /// separator, no lookup in allPet, a grayed compose sprite, a visible get button and inactive
    /// skills.
    /// </summary>
    public void RefreshNotGetShow()
    {
        LoadStaticInfo();

        if (StarsObj != null)
        {
            StarsObj.SetActive(false);
        }

        if (petProgress != null)
        {
            petProgress.SetActive(true);
        }

        if (skills != null)
        {
            skills.SetActive(true);
        }

        // The color code comes from GoodsManager and is wrapped in brackets to form the label's
        // color tag.
        string nameColor = "[" + GoodsManager.GetGoodsQualityColor(petVo.GoodsQuality).ToString() + "]";

        // The prefix is appended without the "·" separator that RefreshPetShow adds.
        string namePrefix = petTuPoVo != null ? petTuPoVo.NamePrefix : string.Empty;
        petNameLab.text =  nameColor + namePrefix + petVo.Title + "[-]";
        petNameLab.transform.localPosition = new Vector3(-16f, 25f, 0f);
        // Only the equipped list is checked here. Otherwise a placeholder GoodsData carrying just
        // the ID is passed to petItem.
        GoodsData data = IsEquipPet(petInfo);

        if (data != null)
        {
            petItem.tag = data.BagIndex + 1;
        }
        else
        {
            petItem.tag = -1;
            data = new GoodsData();
            data.GoodsID = petInfo;
        }

        if (heChengBtn != null)
        {
            // Grays the compose button's sprite when it has one.
            UISprite sp = heChengBtn.GetComponent<UISprite>();
            if (sp != null)
            {
                sp.GrayScale = true;
            }
        }


        petItem.petData = data;
        petItem.RefreshPetInfo(false);
        petItem.ResetIconShow();

        if (getBtn != null)
        {
            getBtn.gameObject.SetActive(true);
        }

        petBar.gameObject.SetActive(false);
        heChengShow.SetActive(false);
        if (stars != null)
        {
            stars.SetActive(false);
        }
        RefreshTuJianTip(false);

        // Unowned pets show every skill slot as inactive, whatever isActivate returns.
        skillItem1.isActivate = false;
        skillItem2.isActivate = false;
        skillItem3.isActivate = false;
        skillItem4.isActivate = false;

        if (petSkillDir.ContainsKey(1))
        {
            skillItem1.magicInfo = petSkillDir[1];
        }

        if (petSkillDir.ContainsKey(2))
        {
            skillItem2.magicInfo = petSkillDir[2];
        }

        if (petSkillDir.ContainsKey(3))
        {
            skillItem3.magicInfo = petSkillDir[3];
        }

        if (petSkillDir.ContainsKey(4))
        {
            skillItem4.magicInfo = petSkillDir[4];
        }

        skillItem1.RefreshImage(false);
        skillItem2.RefreshImage(false);
        skillItem3.RefreshImage(false);
        skillItem4.RefreshImage(false);
    }

  

    /// <summary>
    /// Builds the group-bonus text into petNameLab. zuHeType 0 uses Property1, Property2 and
    /// GroupName; any other value uses AwarkProperty1 and AwarkGroupName and adds no pet-side
    /// stats.
    /// </summary>
    public void RefreshZhuZhanEffect(int zuHeType, bool isTogether)
    {
        for (int i = 0; i < pets.Length; i++)
        {

            // Shows one member view per ID and hides the rest. Example: two IDs show pets[0] and
            // pets[1] and hide pets[2] and pets[3]; any IDs past the fourth are ignored.
            if (goodidList.Count > i)
            {
                if (i < goodidList.Count)
                {
                    pets[i].RefreshInfo(goodidList[i], zuHeType, isTogether);
                    pets[i].gameObject.SetActive(true);
                }
                else
                {
                    pets[i].gameObject.SetActive(false);  
                }
            }
            else
            {
                pets[i].gameObject.SetActive(false);
            }
        }

        string prop = "";
        if (zuHeType == 0)
        {
            prop = groupProperty.Property1;
        }
        else
        {
            prop = groupProperty.AwarkProperty1;
        }
        // Entries are "field,value" joined by '|'. A value of the form "a-b" uses the part after
        // the dash.
        string[] props = prop.Split(new char[] { '|' });
        string[] datas = prop.Split(new char[] { ',' });
        string playerName = string.Empty;
        double playerVal = 0;
        string pet = "";
        if (zuHeType == 0)
        {
            pet = groupProperty.Property2;
        }
        else
        {
            pet = "";
        }
        string petGroupName = "";
        if (zuHeType == 0)
        {
            petGroupName = groupProperty.GroupName;
        }
        else
        {
            petGroupName = groupProperty.AwarkGroupName;
        }


        string[] petProps = !string.IsNullOrEmpty(pet) ? pet.Split(new char[] { '|' }) : null;
        string[] pdatas = !string.IsNullOrEmpty(pet) ? pet.Split(new char[] { ',' }) : null;
        string petName = string.Empty;
        double petVal = 0;
        string playerVals = "";
        string petVals = "";
        string allVal = "";
        string rColor = "";
       
        // isActive picks the color for stat names, and SetState below applies the matching
        // background and group-name color.
        if (isActive)
        {
            rColor = "[8DACC8FF]";
        }
        else
        {
            rColor = "[8e8e8f]";
        }

        if (petGroupNameLab != null)
        {
            petGroupNameLab.text = petGroupName;
        }
        SetState(isActive);
        if (props != null)
        {
            for (int i = 0; i < props.Length; i++)
            {
                datas = props[i].Split(new char[] { ',' });
                if (datas[0] != null)
                {
                    // && binds tighter than ||, so the MjsOccupat check applies only to
                    // LanLing_MaFa. MeiLan, FeiXue, or LanLing_MaFa with MjsOccupat MeiLan skip
                    // MattackEx entries; the TianYin group below skips AttackEx entries.
                    if (Global.Data.roleData.Occupation == (int)E_VocationType.E_VocationType_MeiLan || 
                        Global.Data.roleData.Occupation == (int)E_VocationType.E_VocationType_FeiXue || 
                        Global.Data.roleData.Occupation == (int)E_VocationType.E_VocationType_LanLing_MaFa && Global.Data.roleData.MjsOccupat == (int)E_VocationType.E_VocationType_MeiLan)
                    {
                        if (datas[0].Equals("MattackEx"))
                        {
                            continue;
                        }
                    }
                    else if ((Global.Data.roleData.Occupation == (int)E_VocationType.E_VocationType_TianYin || 
                              Global.Data.roleData.Occupation == (int)E_VocationType.E_VocationType_DouQi ||
                              Global.Data.roleData.Occupation == (int)E_VocationType.E_VocationType_LanLing_MaFa  && Global.Data.roleData.MjsOccupat == (int)E_VocationType.E_VocationType_TianYin)
                             && datas[0].Equals("AttackEx"))
                   {
                       continue;
                   }
                }
                playerName = RoleTipVO.GetNameByZiDuan(datas[0]);
                if (!string.IsNullOrEmpty(playerName))
                {
                    // Example: "100-200" splits into two parts and gives 200; "0.05" has one part
                    // and gives 0.05. Double.Parse throws on a part that is not numeric.
                    string[] pvs = datas[1].ToString().Split(new char[] { '-' });

                    if (pvs != null)
                    {
                        if (pvs.Length == 2)
                        {
                            playerVal = Double.Parse(pvs[1]);
                        }
                        else if (pvs.Length == 1)
                        {
                            playerVal = Double.Parse(pvs[0]);
                        }
                    }
                }
                if (!string.IsNullOrEmpty(datas[0]))
                {
                    bool isInt = RoleTipVO.IsInt(datas[0]);

                    if (isInt)
                    {
                        playerVals = string.Empty + playerVal;
                    }
                    else
                    {
                        // Fields that RoleTipVO does not treat as integers are shown as
                        // percentages: 0.05 becomes "5%".
                        playerVals = ((float)playerVal * 100F) + "%";
                    }
                    // Only positive values are appended. Each appears as the colored name, then
                    // the value in white, then three spaces.
                    if (playerVal > 0)
                    {
                        allVal = allVal + rColor + string.Empty + playerName
                                + "[ffffff] +" + playerVals + "[-]   ";
                        if (petVal > 0)
                        {
                            allVal = allVal + Localization.Get("STR_CHUZHANJINGLING6198") + petName
                                    + "[ffffff] +" + petVals + "[-][-]   ";
                        }
                    }
                }

            }
        }

        // Pet-side stats come from Property2, so they appear only when zuHeType is 0. The skip
        // rules test "Mattack" and "Attack" here instead of the Ex names.
        if (petProps != null)
        {
            for (int i = 0; i < petProps.Length; i++)
            {
                pdatas = petProps[i].Split(new char[] { ',' });
                if (pdatas[0] == null)
                {
                    // Returning here leaves petNameLab as it was, dropping any text built so far.
                    return;
                }
                if (Global.Data.roleData.Occupation == (int)E_VocationType.E_VocationType_MeiLan || 
                    Global.Data.roleData.Occupation == (int)E_VocationType.E_VocationType_FeiXue || 
                    Global.Data.roleData.Occupation == (int)E_VocationType.E_VocationType_LanLing_MaFa && Global.Data.roleData.MjsOccupat == (int)E_VocationType.E_VocationType_MeiLan)
                {
                    if (pdatas[0].Equals("Mattack"))
                    {
                        continue;
                    }
                }
                else if ((Global.Data.roleData.Occupation == (int)E_VocationType.E_VocationType_TianYin ||
                         Global.Data.roleData.Occupation == (int)E_VocationType.E_VocationType_DouQi ||
                         Global.Data.roleData.Occupation == (int)E_VocationType.E_VocationType_LanLing_MaFa && Global.Data.roleData.MjsOccupat == (int)E_VocationType.E_VocationType_TianYin)
                        && pdatas[0].Equals("Attack"))
                {
                    continue;
                }
                petName = RoleTipVO.GetNameByZiDuan(pdatas[0]);
                if (!string.IsNullOrEmpty(petName))
                {
                    string[] pvs = pdatas[1].ToString().Split(new char[] { '-' });
                    if (pvs != null)
                    {
                        if (pvs.Length == 2)
                        {
                            petVal = Double.Parse(pvs[1]);
                        }
                        else if (pvs.Length == 1)
                        {
                            petVal = Double.Parse(pvs[0]);
                        }
                    }

                }
                if (!string.IsNullOrEmpty(pdatas[0]))
                {
                    bool isInt = RoleTipVO.IsInt(pdatas[0]);
                    if (isInt)
                    {
                        petVals = string.Empty + petVal;
                    }
                    else
                    {
                        petVals = ((float)petVal * 100F) + "%";
                    }
                    if (petVal > 0)
                    {
                        // Each positive pet stat is introduced by the STR_CHUZHANJINGLING6198
                        // localized string and closed with two "[-]" tags.
                        allVal = allVal + rColor + Localization.Get("STR_CHUZHANJINGLING6198") + petName
                        + "[ffffff] +" + petVals + "[-][-]   ";
                    }
                }
            }
        }

        // The built text replaces the pet name label, not the group name label.
        petNameLab.text = allVal;
    }

    /// <summary>
    /// Linear search; returns the first entry whose GoodsID matches, or null. goodsList must not be
    /// null.
    /// </summary>
    GoodsData GetGoodsDataById(List<GoodsData> goodsList,int goodsId)
    {
        for (int i = 0; i < goodsList.Count; i++)
        {
            GoodsData data = goodsList[i];
            if (goodsId == data.GoodsID)
            {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// Main-view variant. It writes the last matching player stat into PlayerObj's two child labels
    /// and the last matching pet stat into PetObj's. It hides each object when a stat value is 0
    /// or less and shows it again when a later stat value is positive.
    /// </summary>
    public void RefreshMainZhuZhanEffect()
    {
        // Member views refresh as in RefreshZhuZhanEffect with zuHeType 0 and isTogether false.
        for (int i = 0; i < pets.Length; i++)
        {

            if (goodidList.Count > i)
            {
                pets[i].RefreshInfo(goodidList[i], 0, false);
                pets[i].gameObject.SetActive(true);
            }
            else
            {
                pets[i].gameObject.SetActive(false);
            }
        }

        // Only the Attack, MaxLifeV and MAttack fields get a name. Each loop pass starts with
        // value 0, so any other field hides PlayerObj.
        string prop = groupProperty.Property1;
        string[] values = null;
        string[] datas = null;
        if (!string.IsNullOrEmpty(prop))
        {
            string[] props = prop.Split(new char[] { '|' });
            for (int i = 0; i < props.Length; i++)
            {
                datas = props[i].Split(new char[] { ',' });
                string name = string.Empty;
                double value = 0;
                // The value part is split before the skip checks, so every entry needs a comma and
                // a value part, or datas[1] throws.
                values = datas[1].ToString().Split(new char[] { '-' });
                if (Global.Data.roleData.Occupation == (int)E_VocationType.E_VocationType_MeiLan || 
                    Global.Data.roleData.Occupation == (int)E_VocationType.E_VocationType_FeiXue || 
                    Global.Data.roleData.Occupation == (int)E_VocationType.E_VocationType_LanLing_MaFa && Global.Data.roleData.MjsOccupat == (int)E_VocationType.E_VocationType_MeiLan)
                {
                    // The skip rules here test "MAttack" and "Attack"; they use the same
                    // occupation grouping as RefreshZhuZhanEffect.
                    if (datas[0].Equals("MAttack"))
                    {
                        continue;
                    }
                }
                else if ((Global.Data.roleData.Occupation == (int)E_VocationType.E_VocationType_TianYin ||
                          Global.Data.roleData.Occupation == (int)E_VocationType.E_VocationType_DouQi ||
                          Global.Data.roleData.Occupation == (int)E_VocationType.E_VocationType_LanLing_MaFa && Global.Data.roleData.MjsOccupat == (int)E_VocationType.E_VocationType_TianYin)
                          && datas[0].Equals("Attack"))
                {
                    continue;
                }
                if (datas[0].Equals("Attack"))
                {
                    name = Localization.Get("STR_MEILAN_ATTACK");
                    value = Double.Parse(values.Length <= 1 ? values[0] : values[1]);

                }
                else if (datas[0].Equals("MaxLifeV"))
                {
                    name = Localization.Get("STR_JIADIAN_SHENGMINGSHANGXIAN");
                    datas = props[i].Split(new char[] { ',' });
                    values = datas[1].ToString().Split(new char[] { '-' });
                    value = Double.Parse(values.Length <= 1 ? values[0] : values[1]);
                }
                else if (datas[0].Equals("MAttack"))
                {
                    name = Localization.Get("STR_MOFAGONGJI2370");
                    value = Double.Parse(values.Length <= 1 ? values[0] : values[1]);
                }
                bool isInt = RoleTipVO.IsInt(datas[0]);
                // The last entry that is not skipped decides what shows. Example:
                // "Attack,50|Hit,10" first writes the Attack label, then Hit leaves value 0 and
                // hides PlayerObj.
                if (value > 0)
                {
                    PlayerObj.SetActive(true);
                    PlayerObj.transform.GetChild(0).GetComponent<UILabel>().text = name;
                    if (isInt)
                    {
                        PlayerObj.transform.GetChild(1).GetComponent<UILabel>().text = string.Empty + value;
                    }
                    else
                    {
                        // Non-integer fields are shown as percentages: 0.1 becomes "10%".
                        PlayerObj.transform.GetChild(1).GetComponent<UILabel>().text = (value * 100F) + "%";
                    }
                }
                else
                {
                    PlayerObj.SetActive(false);
                }
              
            }
        }
        if (!string.IsNullOrEmpty(groupProperty.Property2))
        {
            string zizhi = groupProperty.Property2;
            if (!string.IsNullOrEmpty(zizhi))
            {
                string[] zizhis = zizhi.Split(new char[] { '|' });
                string[] zzvalues = zizhi.Split(new char[] { ',' });
                // name and value are declared outside the loop, so a field not matched below keeps
                // the previous entry's name and value. Example: "Attack,30|Other,5" shows Attack
                // 30 for both passes.
                string name = string.Empty;
                double value = 0;
                for (int i = 0; i < zizhis.Length; i++)
                {
                    zzvalues = zizhis[i].Split(new char[] { ',' });
                    if (Global.Data.roleData.Occupation == (int)E_VocationType.E_VocationType_MeiLan || 
                        Global.Data.roleData.Occupation == (int)E_VocationType.E_VocationType_FeiXue || 
                        Global.Data.roleData.Occupation == (int)E_VocationType.E_VocationType_LanLing_MaFa && Global.Data.roleData.MjsOccupat == (int)E_VocationType.E_VocationType_MeiLan)
                    {
                        if (zzvalues[0].Equals("MAttack"))
                        {
                            continue;
                        }
                    }
                    else if ((Global.Data.roleData.Occupation == (int)E_VocationType.E_VocationType_TianYin ||
                              Global.Data.roleData.Occupation == (int)E_VocationType.E_VocationType_DouQi ||
                              Global.Data.roleData.Occupation == (int)E_VocationType.E_VocationType_LanLing_MaFa && Global.Data.roleData.MjsOccupat == (int)E_VocationType.E_VocationType_TianYin)
                             && zzvalues[0].Equals("Attack"))
                    {
                        continue;
                    }

                    if (zzvalues.Length > 1)
                    {
                        // values is replaced only when the entry has a value part. Otherwise the
                        // split from the previous entry, or from the Property1 loop, is used
                        // again.
                        values = zzvalues[1].ToString().Split(new char[] { '-' });
                    }
                    if(zzvalues[0].Equals("Attack"))
                   {
                        name = Localization.Get("STR_MEILAN_ATTACK");
                        value = Double.Parse(values.Length <= 1 ? values[0] : values[1]);
                    }
                    else if (zzvalues[0].Equals("LifeV"))
                    {
                        name = Localization.Get("STR_JIADIAN_SHENGMINGSHANGXIAN"); 
                        value = Double.Parse(values.Length <= 1 ? values[0] : values[1]);
                    }
                    else if (zzvalues[0].Equals("MAttack"))
                    {
                        name = Localization.Get("STR_MOFAGONGJI2370");
                        value = Double.Parse(values.Length <= 1 ? values[0] : values[1]);
                    }
                    else if (zzvalues[0].Equals("Denfense"))
                    {
                        name = Localization.Get("STR_JIADIAN_WULIFANGYU");
                        value = Double.Parse(values.Length <= 1 ? values[0] : values[1]);
                    }
                    bool isInt = RoleTipVO.IsInt(zzvalues[0]);
                    if (value > 0)
                    {
                        PetObj.SetActive(true);
                        PetObj.transform.GetChild(0).GetComponent<UILabel>().text = name;
                        if (isInt)
                        {
                            PetObj.transform.GetChild(1).GetComponent<UILabel>().text = string.Empty + value;
                        }
                        else
                        {
                            PetObj.transform.GetChild(1).GetComponent<UILabel>().text = (value * 100F) + "%";
                        }
                    }
                    else
                    {
                        PetObj.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds the collection-bonus tip from curPet.TuJian, formatted "field,value|field,value".
    /// isGet picks the header string and white text instead of gray text. Fields of Type 0 show as
    /// percentages: "X,0.1" gives "+10%" and another type with "X,50" gives "+50". Entries without
    /// exactly two parts, or with an unknown field, are skipped. If curPet is null the label is set
    /// to an empty string.
    /// </summary>
    void RefreshTuJianTip(bool isGet)
    {
        string tip = string.Empty;
        if (curPet != null)
        {
            string tujian = curPet.TuJian;
            if (isGet)
            {
                tip = Localization.Get("STR_TUJIANJIACHENG6199");
            }
            else
            {
                tip = Localization.Get("STR_TUJIANJIACHENG6200");
            }
            if (string.IsNullOrEmpty(tujian) == false)
            {
                string[] tujianArr = tujian.Split(new char[] { '|' });
                if (tujianArr != null && tujianArr.Length > 0)
                {
                    for (int i = 0; i < tujianArr.Length; i++)
                    {
                        string tujianStr = tujianArr[i];
                        if (string.IsNullOrEmpty(tujianStr) == false)
                        {
                            string[] strArr = tujianStr.Split(new char[] { ',' });
                            if (strArr != null && strArr.Length == 2)
                            {
                                RoleTipVO roleTipVo = RoleTipVO.GetVoByZiDuan(strArr[0]);
                                if (roleTipVo != null)
                                {

                                    if (isGet)
                                    {
                                        if (roleTipVo.Type == 0)
                                        {
                                            tip = tip + "[ffffff]" + roleTipVo.Name + ":  +" + float.Parse(strArr[1]) * 100 + "%[-]  ";
                                        }
                                        else
                                        {
                                            tip = tip + "[ffffff]" + roleTipVo.Name + ":  +" + float.Parse(strArr[1]) + "[-]  ";
                                        }
                                    }
                                    else
                                    {
                                        if (roleTipVo.Type == 0)
                                        {
                                            tip = tip + "[8e8e8f]" + roleTipVo.Name + ":  +" + float.Parse(strArr[1]) * 100 + "%[-]  ";
                                        }
                                        else
                                        {
                                            tip = tip + "[8e8e8f]" + roleTipVo.Name + ":  +" + float.Parse(strArr[1]) + "[-]  ";
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
        }
        if (tujianTip != null)
        {
            tujianTip.text = tip;
        }
    }
}
