/*
 * Shows a mount model in a UI preview, cycles its idle animations and computes the mount's combat
 * power. A load starts from a mount data record or a mount type. It is resolved to an exchange ID,
 * and a HorseResLoader is created whose callback, MountLoadComplete, places the model under the UI
 * scene root, registers it with the anchor's Modal3DShow and starts the animation cycle through
 * UpdateMountAction. The anchor object, current mount ID, animator and action index are shared
 * between these calls, and Dispose clears them so a later load starts fresh. The combat-power
 * methods read only config tables and global role and goods data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Server.Data;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using static AldaRix.GameFramework.Logic.Super;

public sealed class NewMountManager : IDisposable
{
    /// <summary>
    /// Set in MountLoadComplete from the loaded model's root object; stays null until a model that
    /// has an Animator component finishes loading, and StartAnimator does nothing while it is null.
    /// </summary>
    private Animator mountAnimator;
    public bool IsStartAnim { get { return isStartAnim; } }
    /// <summary>
    /// Set to true whenever an animation is started; nothing in this class sets it back to false,
    /// Dispose included.
    /// </summary>
    private bool isStartAnim = false;

    //当前动画所需时间
    private float backTime = -1;
    /// <summary>
    /// Holds -1 until a started state reports a positive length. The state info is read right after
    /// SetBool, before the animator updates, so it describes the state playing at call time. Relax
    /// adds 0.6 seconds to that length.
    /// </summary>
    public float BackTime { get { return backTime; } }

    //坐骑模型加载器
    private HorseResLoader horseResLoader;
    //坐骑循环播放的动作
    private string[] actionList = new string[4] { "Relax", "Stand", "Stand", "Stand" };
    //当前动作索引
    private int index = -1;

    //坐骑模型挂点对象
    private GameObject m_ModalPart = null;

    /// <summary>
    /// Exchange ID of the model last requested; 0 means none, which makes the next LoadModel always
    /// create a loader.
    /// </summary>
    public int CurMountID { get { return curMountID; } }
    //当前坐骑的类型ID
    private int curMountID = 0;

    /// <summary>
    /// dispose
    /// </summary>
    public void Dispose()
    {
        if (m_ModalPart != null)
        {
            // Removes the displayed children of the anchor before the reference is dropped; with
            // m_ModalPart null, a load that finishes later is discarded by MountLoadComplete.
            NGUITools.DestroyGameObjectChild(m_ModalPart);
            m_ModalPart = null;
        }
        // The MountTaiZi object is destroyed here; the next LoadModel recreates it through
        // ShowMountUIScene because it checks for a null MountTaiZiGameObj.
        UISceneManager.Instance.DistroyMountTaiZi();
        horseResLoader = null;
        // Resetting to 0 forces a new loader on the next LoadModel, even for the same exchange ID.
        curMountID = 0;
   }

   /// <summary>
   /// 隐藏模型
   /// </summary>
   /// <param name="isHide"></param>
   public void HideModel(Boolean isHide)
   {
	   if (m_ModalPart != null) {
	   }
	   // Hiding only goes through the scene manager's MountTaiZi object.
	   UISceneManager.Instance.HideMountTaiZi(isHide);
   }

   /// <summary>
   /// Each call starts the next entry of actionList, so the model plays Relax once and then Stand
   /// three times before repeating.
   /// </summary>
   public void UpdateMountAction()
   {
       string nextAction = GetNextAction();
       if (!string.IsNullOrEmpty(nextAction))
           StartAnimator(mountAnimator, nextAction);
   }

   /// <summary>
   /// Sets the bool of the chosen action to true and the other three of Stand, Run, Walk and Relax
   /// to false. For example, "Relax" leaves Stand, Run and Walk false, Relax true and backTime at
   /// the clip length plus 0.6. An action outside these four clears all four bools.
   /// </summary>
   private void StartAnimator(Animator animator, string action)
   {
       if (animator == null)
           return;

       isStartAnim = true;

       if (action.Equals("Stand"))
       {
           animator.SetBool(action, true);
           AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
           if (info.length > 0)
               backTime = info.length;
       }
       else
           animator.SetBool("Stand", false);

       if (action.Equals("Run"))
       {
           animator.SetBool(action, true);
           AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
           if (info.length > 0)
               backTime = info.length;
       }
       else
           animator.SetBool("Run", false);

       if (action.Equals("Walk"))
       {
           animator.SetBool(action, true);
           AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
           if (info.length > 0)
               backTime = info.length;
       }
       else
           animator.SetBool("Walk", false);

       if (action.Equals("Relax"))
       {
           animator.SetBool(action, true);
           AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
		   if (info.length > 0) {
			   backTime = info.length + 0.6f;
		   }
       }
       else
           animator.SetBool("Relax", false);
   }

   private string GetNextAction()
   {
       if(actionList != null)
       {
           // index starts at -1, so the first call gives (−1+1+4)%4 = 0 ("Relax"), and after 3 it
           // wraps to (3+1+4)%4 = 0. Adding Length keeps the left operand non-negative.
           index = (index + 1 + actionList.Length) % actionList.Length;
           return actionList[index];
       }
       // An empty result makes UpdateMountAction skip starting an animation.
       return string.Empty;
   }

   /// <summary>
   /// 加载模型
   /// </summary>
   public void LoadModel(GameObject obj)
   {
       // The anchor is stored even when the role has no mount data, in which case nothing is
       // loaded.
       m_ModalPart = obj;
       if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.mountsDataV2 != null)
           LoadModel(obj, Global.Data.roleData.mountsDataV2);
   }

   /// <summary>
   /// Picks the exchange ID in this order: the skin in use, otherwise the exchange entry for the
   /// rank of the mount's level-up config. A missing config entry ends the call early with only the
   /// anchor stored.
   /// </summary>
   public void LoadModel(GameObject obj, MountsDataV2 mountsDataV2)
   {
       m_ModalPart = obj;
       int duiHuanID = 0;
       if (mountsDataV2 != null)
       {
           // A skin counts only when IsUse is true and its ID is positive; otherwise the level-up
           // path is taken.
           if (mountsDataV2.IsUse && mountsDataV2.UsingSkinID > 0)
           {
               duiHuanID = mountsDataV2.UsingSkinID;
           }
           else
           {
               MountLevelUpVO mountLevelUpVO = ConfigVO<MountLevelUpVO>.Instance.GetData(mountsDataV2.MountID);
               if (mountLevelUpVO == null)
                   return;

               DuiHuanMountsVO duiHuanVO = DuiHuanMountsVO.GetDataByMountType(mountLevelUpVO.Rank);
               if (duiHuanVO == null)
                   return;

               duiHuanID = duiHuanVO.ID;
           }
           LoadModel(obj, duiHuanID, mountsDataV2.EquipDeco);
       }
   }


   /// <summary>
   /// 兑换ID(根据坐骑类型)
   /// </summary>
   /// <param name="obj"></param>
   /// <param name="type"></param>
   public void LoadModelByType(GameObject obj, int type)
   {
       m_ModalPart = obj;
       int duiHuanID = 0;
       // A type of 0 or below leaves duiHuanID at 0, which the target overload ignores, so nothing
       // loads.
       if (type > 0)
       {
           DuiHuanMountsVO duiHuanVO = DuiHuanMountsVO.GetDataByMountType(type);
           if (duiHuanVO == null)
               return;

           duiHuanID = duiHuanVO.ID;
       }
       LoadModel(obj, duiHuanID);
   }

   /// <summary>
   /// 兑换ID
   /// </summary>
   /// <param name="obj"></param>
   /// <param name="duiHuanID"></param>
   public void LoadModel(GameObject obj, int duiHuanID, int equipDecoID = 0)
   {
       m_ModalPart = obj;
       // A non-positive ID only stores the anchor; no loader is created and the MountTaiZi object
       // is left as is.
       if (duiHuanID > 0)
       {
           HorseLoadData horseLoadData = new HorseLoadData();
           horseLoadData.SetDataByID(duiHuanID);
           horseLoadData.EquipDecoID = equipDecoID;
           // With duiHuanID positive, this reduces to CurMountID != duiHuanID. Requesting the
           // model already shown creates no new loader but still runs the MountTaiZi check below.
           if (CurMountID <= 0 || (CurMountID > 0 && CurMountID != duiHuanID))
           {
               // curMountID takes the ID that SetDataByID stored in the load data, before loading
               // completes.
               curMountID = horseLoadData.duiHuanMountID;
               horseResLoader = new HorseResLoader(horseLoadData, this.MountLoadComplete);
           }

            // The MountTaiZi scene is created only when missing, then attached to the anchor's
            // Modal3DShow so it displays with the model.
            if (UISceneManager.Instance != null && UISceneManager.Instance.MountTaiZiGameObj == null)
            {
				UISceneManager.Instance.ShowMountUIScene();
                if(UISceneManager.Instance.MountTaiZiGameObj!=null)
                   m_ModalPart.GetComponent<Modal3DShow>().AddChild(UISceneManager.Instance.MountTaiZiGameObj);
            }
       }
   }

   private void MountLoadComplete(HorseLoadData data, GameObject go)
   {
       // Drops the result when loading failed or the manager was disposed while loading.
       if (null == go || m_ModalPart == null)
           return;

       int duiHuanID = 0;
       // A load data with no positive exchange ID leaves the anchor and its children untouched.
       if (data.duiHuanMountID > 0)
       {
           duiHuanID = data.duiHuanMountID;

           DuiHuanMountsVO duiHuanMountVO = ConfigVO<DuiHuanMountsVO>.Instance.GetData(duiHuanID);
           if(duiHuanMountVO == null)
               return;
           

           // Old models under the anchor are removed first, so only one mount is shown per anchor.
           NGUITools.DestroyGameObjectChild(m_ModalPart);

           Modal3DShow m3Show = m_ModalPart.GetComponent<Modal3DShow>();
           if (m3Show == null)
               m3Show = m_ModalPart.AddComponent<Modal3DShow>();

           // The model is parented under the scene root rather than the anchor. It takes the
           // root's layer, and U3DUtils then moves its children to the UIRole layer.
           U3DUtils.AddChild(UISceneManager.Instance.SceneRoot, go, false, false);
           go.layer = UISceneManager.Instance.SceneRoot.layer;
           // Position, uniform scale and rotation all come from the exchange config entry, so each
           // mount can be framed differently.
           go.transform.localPosition = duiHuanMountVO.ModelPos;
           go.transform.localScale = new Vector3(duiHuanMountVO.ModelScale, duiHuanMountVO.ModelScale, duiHuanMountVO.ModelScale);
           go.transform.localEulerAngles = duiHuanMountVO.ModelRotate;
           
           U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer("UIRole"), null);
           go.SetActive(true);
           SkinnedMeshRenderer skinnedMeshRenderer = go.GetComponentInChildren<SkinnedMeshRenderer>();

           // Registration, animation start and decoration happen only when the list exists and
           // does not already hold this object. Otherwise the model is shown but neither animated
           // nor decorated.
           if (m3Show.ChildGameObjectList != null && !m3Show.ChildGameObjectList.Contains(go))
           {
               m3Show.ChildGameObjectList.Add(go);
               m3Show._Target = go;
               mountAnimator = go.GetComponent<Animator>();
               if (mountAnimator != null)
               {
                   // index is not reset for a new model, so the action cycle continues from where
                   // the previous model left it.
                   isStartAnim = true;
                   UpdateMountAction();
               }
               // The decoration is keyed by the mount's Type. Each material of the first
               // SkinnedMeshRenderer found under the model is modified with that value.
               if (data.EquipDecoID > 0)
               {
                   MountsEquipDecoVO mountsEquipDecoVO = ConfigVO<MountsEquipDecoVO>.Instance.GetData(data.EquipDecoID);
                   DuiHuanMountsVO duiHuanMountsVO = ConfigVO<DuiHuanMountsVO>.Instance.GetData(data.duiHuanMountID);
                   if (mountsEquipDecoVO != null && duiHuanMountsVO != null && mountsEquipDecoVO.Decoration.ContainsKey(duiHuanMountsVO.Type))
                   {
                       for (int i = 0; i < skinnedMeshRenderer.materials.Length; i++)
                       {
                           MaterialManager.ModifyMaterial(skinnedMeshRenderer.materials[i], mountsEquipDecoVO.Decoration[duiHuanMountsVO.Type]);
                           if (MUDebug.IsOpenDebug)
                               MUDebug.Log("the shader ID is " + mountsEquipDecoVO.Decoration[duiHuanMountsVO.Type]);
                       }
                   }
               }
           }
       }
   }
   /// <summary>
   /// 计算坐骑战力
   /// </summary>
   /// <returns></returns>
   public int GetMountZhanLi()
   {
       // Returns 0 when the role or its mount data is absent.
       if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.mountsDataV2 == null)
           return 0;

       return GetMountZhanLi(Global.Data.roleData.mountsDataV2);
   }

   /// <summary>
   /// Sums the level-up base, the skin, and the equip-level entry looked up by Level. Only for the
   /// role's own active mount does it add the equipment total, the extra property tiers, the
   /// strengthen master buff and the soul beast total. A null record gives 0.
   /// </summary>
   public int GetMountZhanLi(MountsDataV2 mountsData)
   {
       int zhanli = 0;
       if (mountsData != null)
       {
           MountLevelUpVO mountLevelUpVO = ConfigVO<MountLevelUpVO>.Instance.GetData(mountsData.MountID);
           if (mountLevelUpVO != null)
           {
               zhanli = mountLevelUpVO.Zhanli;
           }

           //皮肤战力
           if (mountsData.UsingSkinID > 0)
           {
               DuiHuanMountsVO skinVO = ConfigVO<DuiHuanMountsVO>.Instance.GetData(mountsData.UsingSkinID);
               if (skinVO != null)
               {
                   zhanli += skinVO.Zhanli;
               }
           }

           MountEquipLevelVO mountEquipLevelVO = ConfigVO<MountEquipLevelVO>.Instance.GetData(mountsData.Level);
           if (mountEquipLevelVO != null)
           {
               zhanli += mountEquipLevelVO.ZhanLi;
           }

           //坐骑附灵战力
           if (Global.Data != null && Global.Data.roleData != null && mountsData.DbID == Global.Data.roleData.mountsDataV2.DbID)
           {
               float fuLingZhanLi = 0;
               // Per item the sum is the forge power minus the base power, plus base × (1 + forge
               // rate) × (1 + awakening rate), plus the append, gem and refining parts. Example:
               // forge 500, base 200, rates 0.1 and 0.2 gives 500 − 200 + 264 = 564.
               foreach (var item in GData.MountUsingGoodsDataList)
               {
                   float itemZhanLi = 0;
                   var goods = item.Value;
                   if (goods == null) continue;

                   float jueXingRate = 0;
                   //角色装备的觉醒等级加成
                   if (goods.EquipAwakeLevel > 0)
                   {
                       EquipJueXingVO equipJueXingVO = EquipJueXingVO.GetDataByID(goods.EquipAwakeLevel);
                       if (equipJueXingVO != null)
                       {
                           // An item whose awakening needs a higher GodHeadLevel than the role has
                           // is skipped entirely and adds nothing.
                           if (Global.Data.roleData.GodHeadLevel < equipJueXingVO.ShenGeLimit)
                               continue;
                           jueXingRate = (float)equipJueXingVO.JueXingRate;
                       }
                   }

                   int forgeZhanLi = (int)GoodsManager.GetEquipZhanLi(goods, true);
                   itemZhanLi += forgeZhanLi;

                   int goodZhanli = 0;
                   var goodVO = ConfigVO<GoodVO>.Instance.GetData(goods.GoodsID);
                   if (goodVO != null)
                   {
                       goodZhanli = goodVO.ZhanLi;
                   }
                   itemZhanLi -= goodZhanli;

                   //角色当前强化对装备战力加成
                   float rate = 0;
                   CQQiangHuaVO forgeVO = ConfigVO<CQQiangHuaVO>.Instance.GetData(goods.Forge_level);
                   if (forgeVO != null)
                       rate = forgeVO.ZhanLiParameter;

                   itemZhanLi += goodZhanli * (1 + rate) * (1 + jueXingRate);
                   //追加属性每件装备显示战力数值在外面，其他属性战力数据都只显示在“追加属性”圆盘上
                   int ZhuiJiaZhanli = 0;
                   EquipZhuiJiaVO ZhuiJiaVO = ConfigVO<EquipZhuiJiaVO>.Instance.GetData(goods.AppendPropLev);
                   if (ZhuiJiaVO != null)
                   {
                       //品质系数、套装系数，之前发现有重复的字段，只使用Goods表里的
                       int qualification = 0;
                       if (goodVO != null)
                           qualification = ZhuiJiaVO.GetMountZhuiJiaZhanLi(Global.Data.roleData.Occupation, goodVO.Categoriy);

                       // Quality is used as a 0-based index and the suit ID as 1-based, hence
                       // SuitID-1. SuitID 2 reads setMultiple[1], while 0 or an ID past the array
                       // length keeps the factor at 1.
                       double[] qualityMultiple = ConfigSystemParam.GetSystemParamDoubleArrayByName("ZhuiJiaQuality_Property");
                       double[] setMultiple = ConfigSystemParam.GetSystemParamDoubleArrayByName("ZhuiJiaSuit_Property");
                       double qualityScale = 1;//品质系数
                       if (goodVO != null && qualityMultiple != null && goodVO.GoodsQuality < qualityMultiple.Length)
                           qualityScale = qualityMultiple[goodVO.GoodsQuality];
                       double setScale = 1;//套装系数
                       if (goodVO != null && setMultiple != null && goodVO.SuitID > 0 && goodVO.SuitID <= setMultiple.Length)
                           setScale = setMultiple[goodVO.SuitID-1];
                       // Truncated after all factors are applied: qualification 100 with quality
                       // 1.5 and set 1.2 adds 180.
                       int ZhuiJia = (int)(qualification * qualityScale * setScale);
                       itemZhanLi += ZhuiJia;
                   }

                   //镶嵌宝石战力
                   int baoShiZhanLi = 0;
                   Dictionary<int, long> baoShiDic = GoodsManager.GetBaoShiInfo(goods);
                   if (baoShiDic != null && baoShiDic.Count > 0)
                   {
                       var dicEnum = baoShiDic.GetEnumerator();
                       while (dicEnum.MoveNext())
                       {
                           // Entries whose value is below 10 add nothing; the others are looked up
                           // as gem goods, and each gem adds its base power.
                           if (dicEnum.Current.Value >= 10)
                           {
                               GoodsData baoShiData = GoodsManager.GetBaoShiDataByID(dicEnum.Current.Value);
                               if (baoShiData != null)
                               {
                                   GoodVO baoShiVO = ConfigVO<GoodVO>.Instance.GetData(baoShiData.GoodsID);
                                   if (baoShiVO != null)
                                   {
                                       baoShiZhanLi += baoShiVO.ZhanLi;
                                   }
                               }
                           }
                       }
                   }

                   //洗练战力
                   itemZhanLi += baoShiZhanLi;
                   if (goodVO != null)
                   {
                       double refiningZhanli = 0;
                       // Each refining value is weighted by the rate for its key, and keys missing
                       // from the rate table weigh 0. The total is added only from 1 upward,
                       // truncated: 0.5×3 + 0.2×4 = 2.3 adds 2.
                       Dictionary<long, double> rateDic = JingLianShuXingVO.GetZhanLiRate();
                       Dictionary<long, double> jingLianDic = goods.Refining_Props;
                       if (jingLianDic != null && rateDic != null)
                       {
                           var jingLianEnum = jingLianDic.GetEnumerator();
                           while (jingLianEnum.MoveNext())
                           {

                               long key = jingLianEnum.Current.Key;
                               double value = jingLianEnum.Current.Value;
                               double refinRate = 0;
                               if (rateDic.ContainsKey(key))
                               {
                                   refinRate = rateDic[key];
                               }
                               refiningZhanli += refinRate * value;
                           }
                           jingLianEnum.Dispose();
                       }
                       if (refiningZhanli >= 1)
                           itemZhanLi += (int)refiningZhanli;
                   }
                   // Item totals are summed as floats and truncated once, after all items.
                   fuLingZhanLi += itemZhanLi;
               }
               if (fuLingZhanLi > 0)
               {
                   int temp = (int)(fuLingZhanLi);
                   zhanli += temp;
               }

               // A negative index adds nothing for the quality or class level tier.
               int currentQ = MountExtraPropertyVO.GetCurrentIndex(MountExtraPropertyVO.QualityList);
               if (currentQ >= 0)
               {
                   var data = MountExtraPropertyVO.QualityList[currentQ];
                   zhanli += data.ZhanLi;
               }

               int currentLev = MountExtraPropertyVO.GetCurrentIndex(MountExtraPropertyVO.ClassLvList);
               if (currentLev >= 0)
               {
                   var data = MountExtraPropertyVO.ClassLvList[currentLev];
                   zhanli += data.ZhanLi;
               }
               
               //强化大师BUFF 和战力(坐骑大师BuffHB)
               int qhMasterBuffCombatPower = GetQiangHuaBuffCombatForce(QiangHuaType.MountEquip);
               // Only the power of the highest strengthen master tier reached is added.
               zhanli += qhMasterBuffCombatPower;

               zhanli += SoulManager.GetSoulBeastTotalZhanLi();
           }
       }
       return zhanli;
   }

   /// <summary>
   /// 获取强化大师Buff的对应的战力
   /// </summary>
   /// <param name="qiangHuaType"></param>
   /// <returns></returns>
   private int GetQiangHuaBuffCombatForce(QiangHuaType qiangHuaType)
   {
       // Assumes the buff IDs of a type are consecutive from the first entry's ID. It walks them
       // in order and keeps the power of the last tier met, stopping at the first one missed.
       // Example: tiers needing 2 items at level 5 and then 4 at level 5, with levels [10, 8, 5,
       // 3], meet the first tier only. A null or empty list returns 0.
       int combatPower = 0;
       int QiangHuaType = (int)qiangHuaType;
       ListView<CQQiangHuaBuffVO> list = CQQiangHuaBuffVO.GetCountByType(QiangHuaType);
       // Passing the type's integer value selects role goods for 1 and mount goods for any other
       // value.
       List<int> lv = EveryPosForgeLv(QiangHuaType);
       int minID = 1; int maxID = 0;
       if (list != null)
       {
           if (list.Count > 0)
               minID = list[0].ID;
           else
               minID = 1;

           maxID = list.Count + minID - 1;
       }
       else
           maxID = 0;

       for (int i = minID; i <= maxID; i++)
       {
           CQQiangHuaBuffVO qiangHuaBuffVO = ConfigVO<CQQiangHuaBuffVO>.Instance.GetData(i);
           if (qiangHuaBuffVO != null)
           {
               // Entries of another type inside the ID range are skipped without stopping the
               // walk.
               if (qiangHuaBuffVO.Type != QiangHuaType)
                   continue;

               int count = 0;
               if (isFitCondition(lv, qiangHuaBuffVO.Value_1, qiangHuaBuffVO.Value_2, out count))
               {
                   combatPower = qiangHuaBuffVO.ZhanLi;
               }
               else
                   break;
           }
       }
       return combatPower;
   }

   /// <summary>
   /// 是否满足强化buff需求，是则返回所有满足条件 的装备个数
   /// </summary>
   /// <param name="ForgeLv">已装备物品强化等级列表</param>
   /// <param name="count">装备个数</param>
   /// <param name="level">强化等级</param>
   /// <param name="c">满足条件 的装备个数</param>
   /// <returns></returns>
   private bool isFitCondition(List<int> ForgeLv, int count, int level, out int c)
   {
       // Counts items at or above the level and compares with the needed count. An empty list
       // passes only when the count needed is 0 or less.
       c = 0;
       for (int i = 0; i < ForgeLv.Count; i++)
       {
           if (ForgeLv[i] >= level)
           {
               c++;
           }
       }
       if (c >= count)
           return true;

       return false;
   }

   /// <summary>
   /// Resolves the name the same way LoadModel resolves the model, returning an empty string when
   /// any lookup fails.
   /// </summary>
   public string GetMountName(MountsDataV2 mountsData)
   {
       string mountName = string.Empty;
       if (mountsData != null)
       {
           if (mountsData.IsUse && mountsData.UsingSkinID > 0)
           {
               DuiHuanMountsVO skinVO = ConfigVO<DuiHuanMountsVO>.Instance.GetData(mountsData.UsingSkinID);
               if (skinVO != null)
                   mountName = skinVO.Name;
           }
           else
           {
               MountLevelUpVO mountLevelUpVO = ConfigVO<MountLevelUpVO>.Instance.GetData(mountsData.MountID);
               if (mountLevelUpVO != null)
               {
                   DuiHuanMountsVO duiHuanVO = DuiHuanMountsVO.GetDataByMountType(mountLevelUpVO.Rank);
                   if (duiHuanVO != null)
                       mountName = duiHuanVO.Name;
               }
           }
       }
       return mountName;
   }

   /// <summary>
   /// Returns the forge levels of the equipped goods, skipping items whose awakening needs more
   /// GodHeadLevel, as the combat-power loop does. Order follows the dictionary and does not matter
   /// because isFitCondition only counts.
   /// </summary>
   private List<int> EveryPosForgeLv(int qiangType = 1)
   {
       List<int> list = new List<int>();
       Dictionary<long, GoodsData> dicgoodsList = null;
       if (qiangType == 1)
           dicgoodsList = GData.RoleUsingGoodsDataList;
       else
           dicgoodsList = GData.MountUsingGoodsDataList;
       if (dicgoodsList == null || dicgoodsList.Count <= 0)
           return list;
       Dictionary<long, GoodsData>.Enumerator iter = dicgoodsList.GetEnumerator();
       while (iter.MoveNext())
       {
           GoodsData goods = iter.Current.Value;
           if (goods == null)
               continue;

           //角色装备的觉醒等级加成
           if (goods.EquipAwakeLevel > 0)
           {
               EquipJueXingVO equipJueXingVO = EquipJueXingVO.GetDataByID(goods.EquipAwakeLevel);
               if (equipJueXingVO != null)
               {
                   if (Global.Data.roleData.GodHeadLevel < equipJueXingVO.ShenGeLimit)
                       continue;
               }
           }
           list.Add(goods.Forge_level);
       }
       return list;
   }
}
