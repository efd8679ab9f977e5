/*
 * Drives one item slot in a grid. RefreshUI resets the slot, then either fills it from a GoodsData
 * item or shows it as empty, locked or addable by comparing the required level with the player's
 * level, and wires its click handlers. The GoodsIcon child is fetched once and reused on later
 * refreshes. IsLock and RefreshRedPoint read state that the last RefreshUI left behind. Clear
 * hides the icon, detaches its handler and destroys the slot.
 */
using UnityEngine;
using System.Collections.Generic;
using Server.Data;
using Server.Tools;

public class FairyIconBg : MonoBehaviour
{
    const string Zhan_Name = "JingLing_ChuZhan";
    const string Fu_Name = "JingLing_FuZhu";
    const string zhan = "JingLing_IconZhan";
    const string fu = "JingLing_IconZhu";
    public Transform IconParent;
    public int bagIndex = -1;
    public long dbId = -1;
    public int goodsId = -1;
    public UISprite status;
    public GameObject selectGo;
    public GameObject lockObj;
    public UILabel OpenLv;
    public GameObject newObj;
    public UISprite flagSprite;
    public GameObject redPoint;
    public GameObject bg1;
    public GameObject AddBtn;
    public TMButton RemoveBtn;
    public UILabel AddBtnLb;
    public UISprite AddBtnSp;
    /// <summary>
    /// Holds the index passed to RefreshUI, and is handed to addEquipBack when the add area is
    /// clicked.
    /// </summary>
    private int curTag = -1;

    public GoodsData petData;
    GoodsIcon icon;

    /// <summary>
    /// An index of 0 picks the first add label and sprite, and any other index, including -1, picks
    /// the second. The label is hidden when the index is negative. A level of -1 means the slot has
    /// no level gate.
    /// </summary>
    public void RefreshUI(GoodsData data, System.Action<FairyIconBg> callBack = null, int level = -1, int bagIndex = -1, bool isShowNewIcon = false, bool showRedPoint = false, int equipTag = -1, System.Action<int> addEquipBack = null,int index = -1)
    {
        Reset();
        this.petData = data;
        this.bagIndex = bagIndex;
        curTag = index;
        RemoveBtn.gameObject.SetActive(data != null);
        AddBtnLb.gameObject.SetActive(index >= 0);
        if (index == 0)
        {
            AddBtnLb.text = Localization.Get("STR_CHUZHANWEI386");
            if (AddBtnSp)
            {
                AddBtnSp.spriteName = "JingLing_ChuZhanJiaHao";
            }
        }
        else
        {
            AddBtnLb.text = Localization.Get("STR_FUZHUWEI387");
            if (AddBtnSp)
            {
                AddBtnSp.spriteName = "JingLing_FuZhuJiaHao";
            }
        }
        if (petData != null)
        {
            dbId = petData.Id;

            // The icon is taken from GoodIconManager only on the first fill and kept for later
            // refreshes.
            if (icon == null)
                icon = GoodIconManager.GetGoodsIcon();

            icon.gameObject.SetActive(true);

            icon.goodsData = data;

            // Adding the drag component only when it is missing avoids stacking duplicates on a
            // reused icon.
            if (!icon.gameObject.GetComponent<UIDragScrollView>())
                icon.gameObject.AddComponent<UIDragScrollView>();


            icon.SetPartent(IconParent);
            icon.transform.localPosition = Vector3.zero;


            enabled = false;
            enabled = true;
            if (isShowNewIcon)
            {
                // newObj changes here only when the list is non-empty; otherwise it keeps its
                // earlier state until the check further down.
                List<long> list = PetDataController.GetNewGetPetList();
                if (list != null && list.Count > 0)
                {
                    newObj.SetActive(list.Contains(petData.Id));
                }
            }
            else
            {
                newObj.SetActive(false);
            }

            bg1.SetActive(false);
            AddBtn.SetActive(true);

            // The handler checks in order that an item is selected and that the bag has room, then
            // asks for confirmation. The request sends 2 for BagIndex 0 and 3 otherwise. petData
            // is read again at confirm time because a later RefreshUI may have cleared it.
            RemoveBtn.MouseLeftButtonUp = delegate(GameObject s)
            {
                if (this.petData == null)
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WEIXUANZHONGJINGLINGWU6230"), 0, MainHintLogic.HintIconType.Goods);
                    return;
                }


                string title = string.Empty;
                GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(petData.GoodsID);
                if (vo != null)
                    title = vo.Title;


                if (GoodsManager.IsBagFull())
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_BEIBAOYIMANWUFA6231"), 0, MainHintLogic.HintIconType.Goods);
                    return;
                }

                TMUITool.MessageBox(string.Format(Localization.Get("STR_SHIFOUQUERENFENGYIN6232"), title), delegate(GameObject e)
                    {
                        if (this.petData != null)
                        {
                            AldaRix.GameEngine.Network.GameInstance.Game.SpriteModGoods(
                                                                this.petData.BagIndex == 0 ? 2 : 3,
                                                                this.petData.Id, this.petData.GoodsID, 0, 0, this.petData.GCount, this.petData.BagIndex, string.Empty);
                        }
                    }, null, string.Empty, string.Empty, true, -1, null, null, true);
            };

        }
        else
        {
            if (icon != null)
                icon.gameObject.SetActive(false);

            // When the player's level is too low, bg1 and AddBtn are left as they were, since
            // Reset does not touch them. For example, level 30 against a player at 25 leaves them
            // unchanged and shows the lock below.
            if (level < 0 || level <= AldaRix.GameEngine.Logic.Global.Data.roleData.Level)
            {
                bg1.SetActive(false);
                AddBtn.SetActive(true);
            }

        }

        // For bag slots, a click goes to addEquipBack while AddBtn is active, is refused on a
        // locked slot, and otherwise reaches callBack.
        if (bagIndex >= 0)
        {
            UIEventListener.Get(gameObject).onClick = delegate(GameObject s)
            {
                if (AddBtn.activeSelf)
                {
                    if (addEquipBack != null)
                        addEquipBack(curTag);
                    return;
                }

                if (IsLock())
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_DANGQIANCAOWEIWEIJIE6260"), 0, MainHintLogic.HintIconType.Goods);
                    return;
                }

                if (callBack != null)
                    callBack(this);
            };
        }
        else if (AddBtn.activeSelf)
        {
            // This handler is registered only if AddBtn is already active, and it fires only while
            // the slot holds no item.
            UIEventListener.Get(gameObject).onClick = delegate(GameObject s)
            {
                if (this.petData == null)
                {
                    if (addEquipBack != null)
                        addEquipBack(curTag);
                }
            };
        }



        if (icon != null)
        {
            // Clicking the icon clears the item's new mark before notifying callBack.
            icon.OnMouseButtonUp = delegate(GameObject s)
            {
                if (petData != null)
                {
                    PetDataController.RemoveNewPet(petData.Id);
                    newObj.gameObject.SetActive(false);
                }

                if (callBack != null)
                    callBack(this);
            };
        }



        redPoint.SetActive(showRedPoint);
        selectGo.SetActive(false);
        // The status sprite appears only when IsEquipPet returns non-null for the item's id.
        status.gameObject.SetActive(data != null && PetDataController.IsEquipPet(data.Id) != null);

        if (isShowNewIcon)
        {
            // newObj stays visible only if the earlier step in this call showed it and an item is
            // present.
            newObj.SetActive(petData != null && newObj.activeSelf);
        }
        else
        {
            newObj.SetActive(false);
        }

        if (data != null)
            status.spriteName = PetDataController.IsZhuZhanPet(data.Id) ? Zhan_Name : Fu_Name;

        // The slot locks when level is non-negative and above the player's level. For example, 30
        // against 25 locks, while 25 against 25 does not.
        lockObj.SetActive(level >= 0 && level > AldaRix.GameEngine.Logic.Global.Data.roleData.Level);
        OpenLv.text = string.Format(Localization.Get("STR_KAIQI388"), AldaRix.GameEngine.Logic.Global.SetLevel(level, true, true));

        // The flag marks empty, unlocked bag slots only.
        flagSprite.gameObject.SetActive(data == null && bagIndex >= 0 && (level >= 0 && level <= AldaRix.GameEngine.Logic.Global.Data.roleData.Level || level < 0));

        flagSprite.spriteName = bagIndex == 0 ? zhan : fu;

        UISprite newSp = newObj.GetComponent<UISprite>();
        if (newSp != null)
        {
            newSp.MakePixelPerfect();
        }
    }

    public void RefreshRedPoint()
    {


        // With no item, the red point keeps whatever state it had before.
        if (petData == null)
            return;

        redPoint.SetActive(PetDataController.CanLevelUp(petData) || PetDataController.CanStarUp(petData) || PetDataController.CanAwaken(petData));
    }
       
    /// <summary>
    /// Only the lock, status and petData are cleared here; every other object keeps its state until
    /// RefreshUI sets it.
    /// </summary>
    public void Reset()
    {
        lockObj.SetActive(false);
        status.gameObject.SetActive(false);
        petData = null;
    }

    public void Clear()
    {
        Reset();

        if (icon != null)
        {
            icon.gameObject.SetActive(false);
            // The handler is detached so the reused icon cannot call back into this destroyed
            // slot.
            icon.OnMouseButtonUp = null;
        }
        Destroy(this.gameObject);
    }

    public void SetSelect(bool show)
    {
        selectGo.SetActive(show);
    }

    public bool IsLock()
    {
        return lockObj.activeSelf;
    }
}
