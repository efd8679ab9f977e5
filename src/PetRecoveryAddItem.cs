using System;
using AldaRix.GameFramework.Logic;
using Server.Data;
using UnityEngine;

/// <summary>
/// Slot widget that holds at most one pet item, identified by its ID, and reports add and cancel
/// clicks to its owner through DPSelectedItem.
/// </summary>
public class PetRecoveryAddItem : MonoBehaviour
{
    [SerializeField]
    private TMButton CancelButton;
    [SerializeField]
    private TMButton AddButton;
    [SerializeField]
    public Transform IconParentTrans;
    [SerializeField]
    private UILabel LvLabel;
    [SerializeField]
    private UISprite LvFullSprite;
    [SerializeField]
    public Transform EffectTrh;
    [SerializeField]
    public Transform ScuessEffectTrh;
    private int mIndex;
    /// <summary>
    /// -1 means the slot is empty; SetClipData and the cancel button both restore it.
    /// </summary>
    private long mGuardID = -1;
    private GoodsIcon icon;

    public long GuardID
    {
        get { return mGuardID; }
        // A positive ID shows only the cancel button and a negative one shows only the add button;
        // zero shows neither.
        set
        {
            mGuardID = value;
            NGUITools.SetActive(CancelButton.gameObject, mGuardID > 0);
            NGUITools.SetActive(AddButton.gameObject, mGuardID < 0);
        }
    }

    public int Index
    {
        get
        {
            return mIndex;
        }
        // Sets the effect scale: 0 gives 1.2, 1 or 2 give 1, and any other value, negatives
        // included, gives 0.8.
        set
        {
            mIndex = value;
            if (value == 0)
            {
                EffectTrh.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            }
            else if (value == 1 || value == 2)
            {
                EffectTrh.localScale = Vector3.one;
            }
            else
            {
                EffectTrh.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            }
        }
    }

    public DPSelectedItemEventHandler DPSelectedItem;

    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        // Raises Type 0 with the current ID before resetting it to -1, so the handler still
        // receives the removed ID.
        CancelButton.MouseLeftButtonUp = delegate (GameObject s)
        {
            DPSelectedItem(this, new DPSelectedItemEventArgs()
            {
                MyID = mGuardID,
                Type = 0,
                Index = mIndex
            });

            NGUITools.SetActive(IconParentTrans.gameObject, false);
            GuardID = -1;
        };
        // Type 1 leaves MyID unset, since an empty slot has no item to report.
        AddButton.MouseLeftButtonUp = delegate (GameObject s)
        {
            DPSelectedItem(this, new DPSelectedItemEventArgs()
            {
                Type = 1,
                Index = mIndex
            });
        };
        NGUITools.SetActive(EffectTrh.gameObject, true);
    }

    public void SetClipData(long _clipID)
    {
        GuardID = _clipID;


        // Only exactly -1 clears the slot; any other ID, negatives included, is looked up and
        // displayed.
        if (_clipID == -1)
        {
            NGUITools.SetActive(IconParentTrans.gameObject, false);
            return;
        }

        // The icon is fetched once and reused on later calls.
        if (icon == null)
        {
            icon = GoodIconManager.GetGoodsIcon();
        }
        NGUITools.SetActive(IconParentTrans.gameObject, true);
        GoodsData data = PetDataController.GetNotEquipPetDataByID(_clipID);
        icon.SetGoodsIcon(data);
        icon.SetPartent(IconParentTrans);
        // The tip reads icon.goodsData when clicked, so it shows the most recently set item.
        icon.OnMouseButtonUp = delegate (GameObject go)
        {
            TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData);
        };
    }




}
