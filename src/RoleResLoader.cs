/*
 * Loads a character model described by RoleLoaderData and merges its parts into one skinned mesh.
 * The constructor reads the slot table and preloads every filled slot's bundle, and LoadComplete
 * runs when the preload ends, or at once if there are no parts. LoadComplete reuses or
 * instantiates cached part objects and adjusts their awaken shaders. It adds bare body parts for
 * empty slots and builds a 64-bit mesh key. It then merges everything onto the occupation's
 * skeleton and invokes both callbacks with the skeleton object. Stop cancels a preload that is
 * still running.
 */
using UnityEngine;

using System.Collections.Generic;
using Server.Data;


using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.AssetManagement;

public delegate void OnLoadRoleComplete(RoleLoaderData data, GameObject prefab);

public class RoleResLoader : BaseResLoader
{
    private OnLoadRoleComplete mOnComplete;
    private OnLoadRoleComplete mOnCompleteCallBackForUI;

    private RoleLoaderData mData;

    /// <summary>
    /// Handle returned by PreLoadLeader, used only by Stop to cancel that request.
    /// </summary>
    int mRequestID;
    /// <summary>
    /// Stays an empty table if the data yields null; otherwise it is replaced by the data's own
    /// array.
    /// </summary>
    private RoleLoaderData.GoodsLoadData[] mPartDataArray = new RoleLoaderData.GoodsLoadData[(int)EquipType.EquipType_MaxDefine];
    
    public RoleResLoader(RoleLoaderData data, OnLoadRoleComplete completeCallback, OnLoadRoleComplete completeCallbackForUI = null)
    {
        mData = data;
        mOnComplete = completeCallback;
        mOnCompleteCallBackForUI = completeCallbackForUI;
        // Each PartDataArray read rebuilds the table, so the array kept is the one from the second
        // read, and PartCount below matches it.
        if (null != mData.PartDataArray)
        {
            mPartDataArray = mData.PartDataArray;
        }

        if (mData.PartCount > 0)
        {
            // Sized exactly to PartCount and filled in slot order with the resID of each non-null
            // slot.
            var keys = new string[mData.PartCount];
            int index = 0;
            for (int i = 0; i < mPartDataArray.Length; ++i)
            {
                if (null != mPartDataArray[i])
                {
                    keys[index++] = mPartDataArray[i].resID;
                }
            }
            mRequestID = MuAssetManager.Instance.PreLoadLeader(keys, LoadComplete);
        }
        else
        {
            // With no parts, completion runs synchronously, so both callbacks fire before the
            // constructor returns.
            LoadComplete(null);
        }
    }

    /// <summary>
    /// Rows are selected by occupation * 2 + roleSex; for example occupation 3 and sex 1 select row
    /// 7. Columns are read by equipment slot index when an empty slot needs a bare part.
    /// </summary>
    private static readonly string[][] NakePartNames = new string[][]{
        //0，套装-男剑
        new string[]{
            "ZS_head_00",
            "ZS_chest_00",
            "ZS_hand_00",
            "ZS_leg_00",
            "ZS_foot_00",
        },
        //1，套装-女剑
        new string[] {
            "ZS_head_00",
            "ZS_chest_00",
            "ZS_hand_00",
            "ZS_leg_00",
            "ZS_foot_00",
        },
        //2，套装-男弓
        new string[]{
            "FS_head_00",
            "FS_chest_00",
            "FS_hand_00",
            "FS_leg_00",
            "FS_foot_00",
        },
        //3，套装-女弓
        new string[]{
            "FS_head_00",
            "FS_chest_00",
            "FS_hand_00",
            "FS_leg_00",
            "FS_foot_00",
        },
        //4，套装-男法
        new string[]{
            "GS_head_00",
            "GS_chest_00",
            "GS_hand_00",
            "GS_leg_00",
            "GS_foot_00",
        },
        //5，套装-女法
        new string[]{
            "GS_head_00",
            "GS_chest_00",
            "GS_hand_00",
            "GS_leg_00",
            "GS_foot_00",
        },
        //6，套装-男术
        new string[]{
            "SD_head_00",
            "SD_chest_00",
            "SD_hand_00",
            "SD_leg_00",
            "SD_foot_00",
        },
        //7，套装-女术
        new string[]{
            "SD_head_00",
            "SD_chest_00",
            "SD_hand_00",
            "SD_leg_00",
            "SD_foot_00",
        },
				//8，套装-男武
        new string[]{
					"MJ_head_00",
					"MJ_chest_00",
					"MJ_hand_00",
					"MJ_leg_00",
					"MJ_foot_00",
        },
				//9，套装-女武
        new string[]{
					"MJ_head_00",
					"MJ_chest_00",
					"MJ_hand_00",
					"MJ_leg_00",
					"MJ_foot_00",
        },
    };

    /// <summary>
    /// Static parallel lists shared by every loader, holding one part object and one shader id per
    /// merged part; they are cleared before and after each merge.
    /// </summary>
    private static readonly List<GameObject> tempPartInstances = new List<GameObject>();
    private static readonly List<int> tempPartShaderIDs = new List<int>();
    private void LoadComplete(string[] urls)
    {
        tempPartInstances.Clear();
        tempPartShaderIDs.Clear();
        mActive = false;
        string[] nodes = NakePartNames[mData.occupation * 2 + mData.roleSex];

        // Mesh key: occupation is shifted to bit 57, sex to bit 60 (10+50), and the low-res flag
        // sets bit 62. Each part's PartIndex fills 10 bits at i*10, so slot 2 with PartIndex 7
        // adds 7<<20.
        long modelidcode = (long)mData.occupation << 57;
        modelidcode += (long)mData.roleSex << (10 + 50);
        if (LGQualityManager.LowMem || mData.forceUseLowRes)
        {
            modelidcode += (1L << 62);
        }

        // The skeleton is chosen by occupation; its partRefs record which resID fills each slot.
        ManagedSkeleton skeleton = RoleSkeletonManager.LoadSkeleton(mData.occupation);
    	Shader awakenShader = TMUITool.GetAwakenShader(true);
    	Shader unAwakenShader = TMUITool.GetUnAwakenShader(true);

        for (int i = 0; i < (int)(EquipType.EquipType_MaxDefine); ++i)
        {
            RoleLoaderData.GoodsLoadData goodsDataInfo = mPartDataArray[i];
            if (null != goodsDataInfo)
            {
                GameObject clonePart = null;
                // A cached instance per resID is reused. If none exists or it has been destroyed,
                // a new one is instantiated, kept across scene loads, put on the "MUUI" layer with
                // its skinned renderer hidden, and cached for later merges.
                if (!RoleModelMergeHelper.TryGetPartInstance(goodsDataInfo.resID,
                        out clonePart)
                    || !clonePart)
                {
                    clonePart = MuAssetManager.Instance.InstantiateLeaderGameObject(goodsDataInfo.resID);
                    if (clonePart)
                    {
                        GameObject.DontDestroyOnLoad(clonePart);
                        clonePart.layer = LayerMask.NameToLayer("MUUI");
                        clonePart.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;

                        RoleModelMergeHelper.AddPartInstance(goodsDataInfo.resID,
                            clonePart);
                    }
                }

                if (clonePart)
                {
                    skeleton.partRefs[i] = goodsDataInfo.resID;
                    RoleModelMergeHelper.AddRolePartRef(
                        goodsDataInfo.resID,
                        skeleton.gameObject);

            		tempPartInstances.Add(clonePart);
                    //时装需要特殊处理着色号
                    int shaderID = 0;
            		// Fashion items derive their shader id from Forge_Star and other items from
            		// Forge_level; hideEffect then forces -1, the same value used for bare parts.
            		if(GoodsManager.IsFashion(goodsDataInfo.vo))
            		{
					    shaderID = GoodVOLogic.GetGoodsShaderIDsByID(goodsDataInfo.data.GoodsID, goodsDataInfo.data.Forge_Star, goodsDataInfo.data);
            		}
            		else
            		{
					    shaderID = GoodVOLogic.GetGoodsShaderIDsByID(goodsDataInfo.data.GoodsID, goodsDataInfo.data.Forge_level, goodsDataInfo.data);
            		}
                    shaderID = mData.hideEffect ? -1 : shaderID;
            		tempPartShaderIDs.Add(shaderID);
					var renderList = clonePart.GetComponentsInChildren<Renderer>();
                    foreach (var renderer in renderList)
                    {
                        // These are shared materials, so the shader swap applies to every renderer
                        // using them. A positive EquipAwakeLevel turns the unawakened shader into
                        // the awakened one, and otherwise the awakened shader is turned back.
                        var materialList = renderer.sharedMaterials;
                        for (int index = 0; index < materialList.Length; ++index)
                        {
                            if (goodsDataInfo.data.EquipAwakeLevel > 0)
                            {
                                if (materialList[index].shader.name == UIConst.SHADER_UNAWAKEN && null != awakenShader)
                                {
                                    materialList[index].shader = awakenShader;
                                }
                            }
                            else
                            {
                                if (materialList[index].shader.name == UIConst.SHADER_AWAKEN && null != unAwakenShader)
                                {
                                    materialList[index].shader = unAwakenShader;
                                }
                            }
                        }
                    }

                    // PartIndex is masked to 10 bits and shifted by i * 10 with the shift kept
                    // within 0 to 63, then OR-ed into the key. A PartIndex of 0 leaves the key
                    // unchanged.
                    if (goodsDataInfo.vo.PartIndex > 0)
                    {
                        modelidcode |= 
                            ((long)(goodsDataInfo.vo.PartIndex & 0b1111111111)
                             << ((i * 10) & 0b111111));
                    }
                }
            }
            else if (mData.ClothCategory == ItemCategories.KaiJia ||(mData.ClothCategory == ItemCategories.Fashion_Cloth && i == (int)EquipType.EquipType_HeadShiZhuang))//头部开甲
            {
                    // Empty slots get a bare body part when no fashion cloth or suite is worn;
                    // with a fashion cloth, only the head fashion slot does. Bare parts always use
                    // shader id -1.
                    GameObject nude = U3DUtils.LoadNudeModelByName(nodes[i]);
    			    if (null != nude)
    			    {
                        tempPartInstances.Add(nude);
                        tempPartShaderIDs.Add(-1);
                    }
            }
        }

        {
            SkinnedMeshRenderer smr = skeleton.smr;
            // The first argument combines sex and occupation, for example sex 1 and occupation 4
            // give 14. The mesh key is then stored on the skeleton.
            RoleModelMergeHelper.MergeMeshes(
                mData.roleSex * 10 + mData.occupation,
                modelidcode,
                skeleton.smr,
                tempPartInstances,
                tempPartShaderIDs);
            skeleton.meshID = modelidcode;
    		
            // Clearing the static buffers stops them from holding part objects after the merge.
            tempPartInstances.Clear();
            tempPartShaderIDs.Clear();

            if (mOnComplete != null)
            {				
                // The main callback runs before the UI callback, and both receive the same
                // skeleton object.
                mOnComplete(mData, skeleton.gameObject);
            }

	        if ( mOnCompleteCallBackForUI != null)
            {
		        mOnCompleteCallBackForUI(mData, skeleton.gameObject);
	        }
        }    
    }

    public override void Stop()
    {
        // LoadComplete clears mActive at its start, so a Stop after completion does nothing.
        if (mActive)
        {
            mActive = false;
            MuAssetManager.Instance.StopPreLoadLeader(mRequestID);
        }
    }
}
