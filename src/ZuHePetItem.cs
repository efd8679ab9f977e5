/*
 * Fills one pet slot. RefreshInfo takes a goods id, looks the pet up in Global.Data.allPet, and
 * shows it in color when the player owns it and grayed out when not. With no petIcon assigned, it
 * borrows a pooled icon from GoodIconManager, filters ownership by awakening level according to
 * zuHeType, badges equipped pets and wires a click that opens the pet detail window. With petIcon
 * assigned, it reuses that icon and sets the type badge from the pet's config row. Either way, any
 * pooled icon gets a UIDragScrollView so dragging over it still scrolls.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Server.Data;
using System.Collections.Generic;
using UnityEngine;

public class ZuHePetItem : MonoBehaviour
{
    private const string MOGONG_IMAGE = "MoGong_small";
    private const string WUGONG_IMAGE = "WuGong_small";
    private const string FANGYU_IMAGE = "FangYu_small";
    private const string SHENGMING_IMAGE = "ShengCun_small";
    private const string FUZHU = "JingLing_FuZhu";
    private const string ZHUZHAN = "JingLing_ChuZhan";
    public GoodIcon petIcon;
    public UISprite petTypeSprite;
    public int goodsId;
    public UISprite zhanEffectSprite;
    public UILabel m_lvLab;
    private GoodsIcon m_godIcon;
    public UISlider petSlider;
    public GameObject starBg;
    public UISlider starSlider;

    /// <summary>
    /// Reads the config row again on every access, so SetPetType looks it up twice.
    /// </summary>
    public PetVO petVo
    {
        get { return ConfigVO<PetVO>.Instance.GetData(goodsId); }
    }

    /// <summary>
    /// zuHeType and isTogether matter only when petIcon is null. goodsId is stored first so that
    /// petVo reads the new pet.
    /// </summary>
    public void RefreshInfo(int goodsId, int zuHeType = 0,bool isTogether = false)
    {
        this.goodsId = goodsId;
        if (starBg != null)
        {
            starBg.SetActive(false);
        }

        petSlider.gameObject.SetActive(false);
        // When petIcon is null, a new icon is fetched from GoodIconManager on every call, and the
        // icon of the previous call is given back to it first.
        if (petIcon == null)
        {
            if (m_godIcon != null)
            {
                GoodIconManager.ReleaseGoodsIcon(m_godIcon);
            }
            m_godIcon = GoodIconManager.GetGoodsIcon();
            var data = PetDataController.GetPetDataByListAndID(Global.Data.allPet, goodsId);
            m_godIcon.BackgroundSprite.gameObject.SetActive(false);
            if (starBg != null)
            {
                starBg.SetActive(false);
            }

            #region Suggestion

            // Ownership is narrowed by awakening. With zuHeType 1, only a pet whose
            // EquipAwakeLevel is above 0 counts. With zuHeType 0 and isTogether false, only a pet
            // at 0 or below counts. Other zuHeType values, or 0 with isTogether true, keep any
            // owned pet. A pet rejected here is drawn like an unowned one.
            if (data != null)
            {
                if (zuHeType == 1)
                {
                    if (data.EquipAwakeLevel <= 0)
                    {
                        data = null;
                    }
                }

                if (!isTogether && zuHeType == 0)
                {
                    if (data.EquipAwakeLevel > 0)
                    {
                        data = null;
                    }
                }
            }

            #endregion

            if (data == null)
            {
                zhanEffectSprite.gameObject.SetActive(false);
                m_godIcon.GoodsId = goodsId;
            }
            else
            {
                // An equipped pet is drawn from its equipped record and badged: BagIndex 0 gives
                // ZHUZHAN, and any other index gives FUZHU.
                var equipData = PetDataController.IsEquipPet(goodsId);
                if (equipData != null)
                {
                    zhanEffectSprite.gameObject.SetActive(true);
                    m_godIcon.SetGoodsIcon(equipData);
                    zhanEffectSprite.spriteName = (equipData.BagIndex != 0) ? FUZHU : ZHUZHAN;
                }
                else
                {
                    zhanEffectSprite.gameObject.SetActive(false);
                    m_godIcon.SetGoodsIcon(data);
                    m_godIcon.BindingSprite.gameObject.SetActive(false);
                    m_godIcon.HidePet();
                }
            }

            m_godIcon.SetPartent(transform);
            // The size is fixed at 82 by 82 and is set after the icon is parented to this slot.
            m_godIcon.GoodImg.Width = 82;
            m_godIcon.GoodImg.Height = 82;
            if (data == null)
            {
                m_godIcon.GoodImg.GetComponent<UITexture>().GrayScale = true;

            }
            else
            {
                m_godIcon.GoodImg.GetComponent<UITexture>().GrayScale = false;
                m_godIcon.BackgroundSprite.gameObject.SetActive(true);
            }
            // Assigning onClick replaces any handler from an earlier call on the same icon. The
            // lambda holds this call's goodsId, and the detail window opens only when it is not
            // already open.
            UIEventListener.Get(m_godIcon.gameObject).onClick = delegate (GameObject s)
            {
                var ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWIndow_JingLin_Detail) as PetDetailUILogic;
                if (ui != null && !ui.isOpen())
                {
                    var fightUi = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_JingLin_Main) as PetFightUILogic;                    
                    if (fightUi != null && fightUi.isOpen())
                    {
                        fightUi.GetCommonPos();
                    }
                    ui.curGoodsId = goodsId;
                    ui.Open();
                }
            };
        }
        else
        {
            petIcon.GoodsId = goodsId;
            // Here ownership is a plain id match with no awakening filter.
            var petData = GetGoodsDataById(Global.Data.allPet, goodsId);

            if (petData == null)
            {
                petIcon.GoodImg.GetComponent<UITexture>().GrayScale = true;
            }
            else
            {
                petIcon.GoodImg.GetComponent<UITexture>().GrayScale = false;
                if (m_godIcon != null)
                {
                    m_godIcon.BackgroundSprite.gameObject.SetActive(true);
                }
            }
            SetPetType();
        }

        // In the petIcon branch this touches a pooled icon only if an earlier call without petIcon
        // left one behind.
        if (m_godIcon != null)
        {
            if (m_godIcon.gameObject.GetComponent<UIDragScrollView>() == null)
            {
                m_godIcon.gameObject.AddComponent<UIDragScrollView>();
            }
        }
    }

    /// <summary>
    /// Scans the list in order and returns the first entry whose GoodsID matches, or null when none
    /// matches.
    /// </summary>
    GoodsData GetGoodsDataById(List<GoodsData> goodsList, int goodsId)
    {
        for (int i = 0; i < goodsList.Count; i++)
        {
            var goods = goodsList[i];
            if (goodsId == goods.GoodsID)
            {
                return goods;
            }
        }
        return null;
    }

    private void SetPetType()
    {
        petTypeSprite.gameObject.SetActive(true);

        if (petVo != null)
        {
            var type = petVo.PartialId;
            // A PartialId outside these four cases keeps the previous sprite name, and the badge
            // is still shown.
            switch (type)
            {
                case (int)EPetType.Moliang:
                    petTypeSprite.spriteName = WUGONG_IMAGE;
                    break;
                case (int)EPetType.Muli:
                    petTypeSprite.spriteName = MOGONG_IMAGE;
                    break;
                case (int)EPetType.Jianshou:
                    petTypeSprite.spriteName = FANGYU_IMAGE;
                    break;
                case (int)EPetType.Zhili:
                    petTypeSprite.spriteName = SHENGMING_IMAGE;
                    break;
            }
        }
        // Resizes the sprite to its source size, since the name may have just changed.
        petTypeSprite.MakePixelPerfect();
    }

}
