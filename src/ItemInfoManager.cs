/*
 * Shows a floating name label above each dropped goods pack in the 3D scene, keyed by the pack's
 * AutoID. Labels are created in advance in Awake under a UIPanel that this object adds to itself,
 * kept in an unused list, and moved into the active dictionary by AddItemInfo. Each LateUpdate
 * projects every active label's anchor through the main camera and the UI camera into panel space.
 * It also recycles entries whose anchor is gone or whose pack ObjectsManager can no longer find.
 * Hidden labels are parked at a far-off local position rather than deactivated.
 */
using System.Collections.Generic;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.Drawing;
using AldaRix.Common;
using Server.Tools;
using AldaRix.GameEngine;
using AldaRix.GameEngine.GoodsPack;
using Server.Data;

public class ItemInfoManager : MonoBehaviour
{

    /// <summary>
    /// Created on first access as a child of HUDTextRoot.go, so HUDTextRoot must already have run
    /// Awake; HUDTextRoot.Awake triggers this getter through Init.
    /// </summary>
    public static ItemInfoManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("ItemInfoManager");
                go.transform.parent = HUDTextRoot.go.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                ItemInfoManager QuestUpComponent = go.AddComponent<ItemInfoManager>();
                instance = QuestUpComponent;
            }
            return instance;
        }
    }
    static ItemInfoManager instance;
    class ItemInfoDisplay
    {
        public UILabel label;
        public int itemId;
        public Vector3 offset;
        public Transform anchor;

        /// <summary>
        /// Converts anchor plus offset to main-camera screen space, then to UI-camera world space,
        /// then to panel-local space using the matrix captured in Awake.
        /// </summary>
        public void UpdatePosition()
        {
            Vector3 vec = (anchor.position + offset);
            Vector3 delta = (vec) - AldaRix.GameEngine.Logic.Global.MainCamera.transform.position;

            // A negative dot product with the camera's forward vector means the point is behind
            // the camera. The label is parked once, and isUpdateValid stops repeated moves until
            // the point is back in front.
            if (Vector3.Dot(delta, AldaRix.GameEngine.Logic.Global.MainCamera.transform.forward) < 0)
            {
                if (label.isUpdateValid)
                {
                    label.isUpdateValid = false;
                    label.cachedTransform.localPosition = new Vector3(2000, -2000, 0);
                }
                return;
            }

            if (!label.isUpdateValid)
                label.isUpdateValid = true;

            vec = AldaRix.GameEngine.Logic.Global.MainCamera.WorldToScreenPoint(vec);
            vec = AldaRix.GameEngine.Logic.Global.UICamera.ScreenToWorldPoint(vec);
            Vector3 localPoint = WorldToPanel.MultiplyPoint(vec);
            label.cachedTransform.localPosition = localPoint;
        }
    }

    /// <summary>
    /// Active labels keyed by goods-pack AutoID; adding a pack that is already present only updates
    /// its anchor.
    /// </summary>
    private DictionaryView<int, ItemInfoDisplay> mActiveItemInfos = new DictionaryView<int, ItemInfoDisplay>(32);
    private ListView<ItemInfoDisplay> mUnusedItemInfos = new ListView<ItemInfoDisplay>(32);
    /// <summary>
    /// Entries to recycle are gathered here during the LateUpdate scan and removed after it ends,
    /// so the active dictionary is not changed while it is being enumerated.
    /// </summary>
    private ListView<ItemInfoDisplay> mTempRemoveList = new ListView<ItemInfoDisplay>(32);

    /// <summary>
    /// UI prefab object{Label}
    /// </summary>
    private GameObject labelPrefab;
    private UIPanel panel;

    Vector3 offset = Vector3.zero;
    const int DefaultListSize = 32;
    
    /// <summary>
    /// Empty; calling it only forces the Instance getter to run.
    /// </summary>
    public void Init()
    {

    }

    void Awake()
    {
        labelPrefab = Resources.Load("Prefabs/FollowInfo/ItemInfoLabel") as GameObject;
        gameObject.layer = LayerMask.NameToLayer("MUUI");
        if (panel == null)
        {
            panel = gameObject.AddComponent<UIPanel>();
            panel.depth = -10;
        }

        // Pre-creates 32 parked, invalid labels so the first drops do not instantiate prefabs.
        for (int i = 0; i < DefaultListSize; ++i)
        {

            GameObject labelObj = NGUITools.AddChild(panel.gameObject, labelPrefab);
            UILabel label = labelObj.GetComponent<UILabel>();
            label.cachedTransform.localPosition = new Vector3(2000, -2000, 0);
            label.isUpdateValid = false;
            ItemInfoDisplay item = new ItemInfoDisplay();
            item.label = label;
            mUnusedItemInfos.Add(item);
        }

        // Captured once, so positioning assumes the panel's transform does not change after Awake.
        WorldToPanel = panel.cachedTransform.worldToLocalMatrix;
    }
    /// <summary>
    /// Static so the nested ItemInfoDisplay can read it without a reference back to the manager.
    /// </summary>
    static Matrix4x4 WorldToPanel;
    void LateUpdate()
    {
        if (mActiveItemInfos.Count > 0)
        {
            ItemInfoDisplay itemInfo;
            var itr = mActiveItemInfos.GetEnumerator();

            while (itr.MoveNext())
            {
                itemInfo = itr.Current.Value;
                // The entry is recycled if either the anchor object has been destroyed or the pack
                // is no longer registered under this AutoID.
                if (!itemInfo.anchor || 
                    ObjectsManager.FindGoodsPack(itemInfo.itemId) == null)
                {
                    mTempRemoveList.Add(itemInfo);
                    continue;
                }

                itemInfo.UpdatePosition();
            }
        }


        if (mTempRemoveList.Count > 0)
        {
            for (int i = 0; i < mTempRemoveList.Count; i++)
            {
                RemoveItemInfo(mTempRemoveList[i]);
            }
            mTempRemoveList.Clear();
        }
    }


    public void AddItemInfo(GGoodsPack npcSprite)
    {
        if (npcSprite == null || !npcSprite.The3DGameObject)
            return;
        ItemInfoDisplay itemInfo = null;
        if (mActiveItemInfos.TryGetValue(npcSprite.AutoID, out itemInfo))
        {
            itemInfo.anchor = npcSprite.The3DGameObject.transform;
            return;
        }

        if (mUnusedItemInfos.Count > 0)
        {
            // Taken from the end of the list so removing it does not shift the other elements.
            itemInfo = mUnusedItemInfos[mUnusedItemInfos.Count - 1];
            mUnusedItemInfos.RemoveAt(mUnusedItemInfos.Count - 1);
        }
        else
        {
            // When every pooled entry is in use, a new label is created, so the pool grows past 32
            // and never shrinks.
            itemInfo = new ItemInfoDisplay();
            GameObject labelObj = NGUITools.AddChild(panel.gameObject, labelPrefab);
            UILabel label = labelObj.GetComponent<UILabel>();
            label.cachedTransform.localPosition = new Vector3(2000, -2000, 0);
            itemInfo.label = label;

        }
        itemInfo.label.isUpdateValid = true;
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(npcSprite.GoodsID);
        // The name is built as NGUI markup: a color prefix from quality, an optional suit group
        // name, an excellence tag, the suit name and title, then a closing [-]. For example, forge
        // level 7 appends " +7[-]".
        string name = GoodsManager.GetColorByQuality(npcSprite.GoodsQualityType);
        if (goodVO != null && goodVO.SuitGroup != -1)
        {
            name += EquipSuitVO.GetSuitName(goodVO.SuitGroup);
        }
        //卓越属性
        List<string> zhuoyues = GoodsManager.GetZhuoYueAttribute(npcSprite.ExcellenceDic);
        if (zhuoyues != null && zhuoyues.Count > 0)
            name += Localization.Get("STR_ZHUOYUEDE1775");
        if (goodVO != null)
        {
            //传奇物品前面的金额
            if (npcSprite.DropRandJinBi > 0)
            {
                // A random gold drop replaces everything built so far, including the color prefix,
                // with the amount followed by the title.
                name = npcSprite.DropRandJinBi.ToString() + goodVO.Title;
            }
            else
            {
                if (!string.IsNullOrEmpty(goodVO.SuitName))
                {
                    name += goodVO.SuitName;
                }

                name += goodVO.Title;
            }
        }

        if (npcSprite.ForgeLevel > 0)
        {
            name += " +" + npcSprite.ForgeLevel + "[-]";
        }
        else
        {
            name += "[-]";
        }

        itemInfo.label.text = name;
        itemInfo.anchor = npcSprite.The3DGameObject.transform;
        itemInfo.itemId = npcSprite.AutoID;
        // Labels float 1.5 world units above the anchor's origin.
        itemInfo.offset = new Vector3(0.0f, 1.5f, 0.0f);
        // Positioned now instead of waiting for the next LateUpdate.
        itemInfo.UpdatePosition();
        // The add comes last; the early return above guarantees this AutoID is not yet present.
        mActiveItemInfos.Add(itemInfo.itemId, itemInfo);
    }

    private void RemoveItemInfo(ItemInfoDisplay itemInfo)
    {
        // Text is kept when an entry is recycled here; only ReleaseAllInfo clears it.
        mActiveItemInfos.Remove(itemInfo.itemId);
        if (itemInfo.label)
        {
            itemInfo.label.isUpdateValid = false;
            itemInfo.label.cachedTransform.localPosition = new Vector3(2000, -2000, 0);
        }
        itemInfo.itemId = 0;
        itemInfo.anchor = null;
        mUnusedItemInfos.Add(itemInfo);
    }

    public void ReleaseAllInfo()
    {
        // Recycles every active entry in one pass, also clearing label text, and empties the
        // dictionary only after enumeration ends.
        var itr = mActiveItemInfos.GetEnumerator();
        while (itr.MoveNext())
        {
            ItemInfoDisplay evt = itr.Current.Value;
            evt.anchor = null;
            evt.itemId = 0;
            if (evt.label)
            {
                evt.label.isUpdateValid = false;
                evt.label.text = null;
                evt.label.cachedTransform.localPosition = new Vector3(2000, -2000, 0);
            }
            mUnusedItemInfos.Add(evt);

        }

        mActiveItemInfos.Clear();
    }
}
