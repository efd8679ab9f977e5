/*
 * Manages a pet that follows a master sprite: it owns the root object, the shadow and an
 * asynchronously loaded body, and drives them through the stand, walk and attack states. ShowPet
 * starts the body load, and LoadBodyComplete attaches the body, places the pet near the master and
 * enters Stand. OnFrameRender has to be called every frame; it updates the current state and pulls
 * the pet back when it strays too far. AttackSprite feeds server attack data into the attack
 * state, which in turn calls the decoration loaders here to spawn effects. HidePet releases the
 * body, and Destroy releases the whole pet.
 */
using AldaRix.Common;
using AldaRix.Drawing;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using Server.Data;

using RalroTia;

namespace AldaRix.GameEngine.GameCore
{
    /// <summary>
    /// 守护宠
    /// </summary>
    public class PetSprite
    {
        private static readonly string DefaultLayerName = "Sprites";
        /// <summary>
        /// These are follow thresholds. FollowMinSqrDist and FollowMaxSqrDist are compared both
        /// with squared distances (Stand state) and with plain XZ distances (Walk state,
        /// AttackSprite). PullBackSqrDist is 64, which is 8 units as a squared distance; beyond it
        /// OnFrameRender teleports the pet back.
        /// </summary>
        public static readonly float FollowMinSqrDist = 1.5f;
        public static readonly float FollowMaxSqrDist = 4.0f;
        public static readonly float PullBackSqrDist = 8 * 8;
        /// <summary>
        /// Wraps the body's Animator. It starts empty, receives the Animator in LoadBodyComplete
        /// and is reset to null in HidePet.
        /// </summary>
        public TMAnimatorCtrl animatorCtl = new TMAnimatorCtrl(null);

        private ulong mID;
        private int mModelID;
        private int mMasterRoleID;
        private bool mVisible;
        private GSprite mMasterSprite;
        private UnityEngine.GameObject mRootObject;
        private string mName = null;
        private UnityEngine.Transform mRootTrans;
        private UnityEngine.GameObject mShadowObject;
        private UnityEngine.GameObject mBodyObject;
        private ShouHuChongResLoader mBodyLoader;
        private UnityEngine.Animator mAnimatorComponent;
        private int mTargetRoleID = 0;
        /// <summary>
        /// State instances are keyed by the integer value of NvShenState. mCurAnimState is the
        /// running instance and mCurrAnimState is its enum value.
        /// </summary>
        private DictionaryView<int, NvShenBaseState> mAnimationStates;
        private NvShenBaseState mCurAnimState;
        private NvShenState mTargetAnimState = NvShenState.None;
        private NvShenState mCurrAnimState = NvShenState.None;
        private int mCurrentMagicID = -1;
        /// <summary>
        /// When true, the attack state plays attackName and schedules no decorations; AttackSprite
        /// sets it back to false.
        /// </summary>
        public bool isPlayMasterEffect = false;
        public string attackName = string.Empty;

        /// <summary>
        /// petID is the model id, and the pet takes the master role id as its own id. The master is
        /// looked up once here and again when the body finishes loading.
        /// </summary>
        public PetSprite(int petID, int masterRoleID)
        {
            mMasterRoleID = masterRoleID;
            mModelID = petID;
            mID = (uint)mMasterRoleID;

            mMasterSprite = ObjectsManager.FindSprite(mMasterRoleID);

            mAnimationStates = new DictionaryView<int, NvShenBaseState>();
            // ChangeState looks these up by (int)state and falls back to key 0 for any value that
            // has no entry.
            mAnimationStates.Add(0, new NvShenStandState(this));
            mAnimationStates.Add(1, new NvShenWalkState(this));
            mAnimationStates.Add(2, new NvShenAttackState(this));

            mRootObject = new UnityEngine.GameObject("NvShen" + mMasterRoleID);
            mRootTrans = mRootObject.transform;

            // The layer is applied to the empty root now and again to the body after it loads.
            U3DUtils.ReplaceLayerInChildren(mRootObject, UnityEngine.LayerMask.NameToLayer(DefaultLayerName));

            float scale = PetVO.GetHeightByID(mModelID);

            // The shadow child sits at local y 0.05 - height. The root is kept at ground + height,
            // so the shadow lands 0.05 above the ground; for example, a height of 1.2 puts it at
            // local -1.15.
            U3DUtils.LoadChildRes(
                "yingzi",
                MuAssetManager.GetBundleID("Decoration", "yingzi"),
                mRootObject,
                new UnityEngine.Vector3(0, 0.05f - scale, 0),
                1f,
                -1,
                LoadShadowComplete
                );

            // The pet is registered with ObjectsManager here, and Destroy removes it.
            ObjectsManager.AddPet(this);
        }

        public ulong ID
        {
            get
            {
                return mID;
            }
        }

        public int ModelID
        {
            get
            {
                return mModelID;
            }
        }

        public GSprite MasterSprite
        {
            get
            {
                return mMasterSprite;
            }
            private set
            {
                mMasterSprite = value;
            }
        }

        public UnityEngine.GameObject RootObject
        {
            get
            {
                return mRootObject;
            }
            private set
            {
                mRootObject = value;
            }
        }

        public string Name
        {
            get
            {
                return mName;
            }
            set
            {
                mName = value;
            }
        }

        public GSpriteTypes SpriteType
        {
            get
            {
                return GSpriteTypes.Pet;
            }
        }

        public UnityEngine.Transform RootTrans
        {
            get
            {
                return mRootTrans;
            }
        }
        public UnityEngine.Animator AnimatorComponent
        {
            get
            {
                return mAnimatorComponent;
            }
        }

        public int CurrentMagicID
        {
            get { return mCurrentMagicID; }
            set { mCurrentMagicID = value; }
        }


        //攻击目标玩家id
        public int TargetRoleID
        {
            get { return mTargetRoleID; }
            set { mTargetRoleID = value; }
        }
        /// <summary>
        /// Does nothing when the same model is already shown. Otherwise the old body is dropped
        /// first, and the new one is loaded only while the master is visible. If the master is
        /// hidden, mVisible stays false, so a later call with the same id still loads the body.
        /// </summary>
        public void ShowPet(int modelID)
        {
            if (mVisible && modelID == mModelID)
                return;

            HidePet();

            mModelID = modelID;

            GoodVO pet = ConfigVO<GoodVO>.Instance.GetData(mModelID);
            if (pet != null)
            {
                this.Name = pet.Title;
            }

            if (null != MonsterInfoManager.Instance)
            {
                MonsterInfoManager.Instance.ShowPetInfo(this);
            }

            if (null != mMasterSprite && mMasterSprite.Visible)
            {
                mVisible = true;
                LoadBody();
            }
           
        }

        public void HidePet()
        {
            mVisible = false;
            // A body load that is still in flight is stopped and forgotten.
            if (null != mBodyLoader)
            {
                mBodyLoader.Stop();
                mBodyLoader = null;
            }

            if (null != mBodyObject)
            {
                // Cached child objects are released before the body itself is removed. The
                // animator wrapper is then cleared, so states stop driving a removed Animator.
                ManualReleaseAllCache(mBodyObject.gameObject);

                ManagedObject.RemoveObject(mBodyObject);
                mBodyObject = null;
                mAnimatorComponent = null;
                animatorCtl.ResetAnimator(null);
            }
        }

        /// <summary>
        /// Tears the pet down: body, shadow, root object, its registration with ObjectsManager and
        /// the info display. It then clears the state table and references and sets the model and
        /// magic ids to -1.
        /// </summary>
        public void Destroy()
        {
            HidePet();

            if (mShadowObject)
            {
                ManagedObject.RemoveObject(mShadowObject);
                mShadowObject = null;
            }

            UnityEngine.Object.Destroy(mRootObject);

            ObjectsManager.RemovePet(this);

            MonsterInfoManager.Instance.RemovePetInfo(this);

            if (null != mAnimationStates)
            {
                mAnimationStates.Clear();
                mAnimationStates = null;
            }

            mRootObject = null;
            mRootTrans = null;
            mMasterSprite = null;
            mModelID = -1;
            mCurrentMagicID = -1;
        }

        /// <summary>
        /// Records the requested state and switches at once, so OnEnter runs synchronously inside
        /// this call.
        /// </summary>
        public void SetState(NvShenState state)
        {
            mTargetAnimState = state;
            ChangeState(mTargetAnimState);
        }

        /// <summary>
        /// Starts an attack from server data and is ignored until the body has loaded. The magic id
        /// set here drives both the attack state and the decoration loaders.
        /// </summary>
        public void AttackSprite(NvShenAttackData attackData)
        {
            if (!mBodyObject)
                return;

            this.isPlayMasterEffect = false;

            mCurrentMagicID = attackData.magicCode;

            GSprite sprite = ObjectsManager.FindSprite(attackData.InjuredRolID);
            if (null != sprite && null != sprite.The3DGameObject)
            {
                // 面朝目标
                UnityEngine.Vector3 dir = sprite.The3DGameObject.transform.position - mRootTrans.position;
                dir.y = 0;
                RootTrans.rotation = UnityEngine.Quaternion.LookRotation(dir);
            }

            // The target id changes only if the injured sprite exists; otherwise the previous
            // target is kept.
            if (null != sprite)
            {
                mTargetRoleID = attackData.InjuredRolID;
            }

            // In the ZhanMengZhanChang scene class, a pet 4 or more units (XZ) from its master is
            // first snapped to 4 units from it, as the walk state does, before the attack starts.
            if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.ZhanMengZhanChang
                && null != MasterSprite && null != MasterSprite.The3DGameObject)
            {
                UnityEngine.Vector3 masterPos = MasterSprite.The3DGameObject.transform.position;
                float sqrDis = UnityEngine.Vector2.Distance(new UnityEngine.Vector2(masterPos.x, masterPos.z), new UnityEngine.Vector2(RootTrans.position.x, RootTrans.position.z));
                if (sqrDis >= PetSprite.FollowMaxSqrDist)
                {
                    UnityEngine.Vector3 dir = masterPos - RootTrans.position;
                    dir.y = 0;
                    RootTrans.rotation = UnityEngine.Quaternion.LookRotation(dir);
                    UnityEngine.Vector3 normalized = dir.normalized;

                    UnityEngine.Vector3 newPos = RootTrans.position;
                    newPos = masterPos - normalized * PetSprite.FollowMaxSqrDist;

                    float scale = PetVO.GetHeightByID(this.ModelID);
                    RootTrans.position = new UnityEngine.Vector3(newPos.x, Global.GetGroundPos(newPos.x, newPos.z).y + scale, newPos.z);
                }
            }
            // This always enters Attack, re-entering it if one is running, which restarts its
            // timers.
            SetState(NvShenState.Attack);
        }

        /// <summary>
        /// Places the pet on a walkable cell around the master's truncated position plus 2 on x and
        /// z; for example, a master at (10.7, 0, 5.2) gives the center (12, 7). Height is the
        /// ground plus the model height, floored at 0. Any exception, such as one from missing map
        /// data, is logged instead of thrown.
        /// </summary>
        public void ResetPosition()
        {
            if (null == mMasterSprite ||
                null == mMasterSprite.The3DGameObject)
                return;
            try
            {
                GMapData vo = Global.Data.GameScene.CurrentMapData;

                Point center = new Point((int)mMasterSprite.The3DGameObject.transform.position.x + 2,
                    (int)mMasterSprite.The3DGameObject.transform.position.z + 2);
                Point coord = vo.GetWalkableGridAround(center);

                float scale = PetVO.GetHeightByID(this.mModelID);
                mRootTrans.position = Global.GetGroundPos(coord.X, coord.Y) + new UnityEngine.Vector3(0, scale > 0 ? scale : 0, 0);
                // The transfer effect plays on every reset.
                DoRelodMagic();
            }
            catch (System.Exception e)
            {
                MUDebug.LogError<string>(e.Message);
            }
        }

        /// <summary>
        /// Loads the cast decoration for mCurrentMagicID; the attack state calls this once its
        /// start time is reached.
        /// </summary>
        public void LoadMagicDecoration()
        {
            if (mCurrentMagicID < 0)
                return;

            MagicInfoVO magicData = ConfigVO<MagicInfoVO>.Instance.GetData(mCurrentMagicID);
            if (null == magicData)
                return;

            string weaponMusic = magicData.MusicWeapon;
            if (string.IsNullOrEmpty(weaponMusic) == false)
            {
                //播放武器技能声音
                RalroTiaManager.Instance.PlaySound(weaponMusic);
            }

            int magicCode = Global.GetMagicCode(magicData.MagicCode);
            if (magicCode < 0)
                return;

            DecorationVO deco;
            // Missing decoration data or an empty resource name ends here, but the weapon sound
            // above has already played.
            if (!ConfigVO<DecorationVO>.Instance.GetData().TryGetValue(magicCode, out deco))
                return;
            if (string.IsNullOrEmpty(deco.ResName))
                return;
            FxResLoaderData data = new FxResLoaderData();
            data.assetName = deco.ResName;
            data.isLimited = deco.Limit;
            data.soundName = deco.Sound;
            data.magicID = mCurrentMagicID;

            // Feet attaches the effect to the root, and Weapon attaches it to the body child named
            // guang, or to the root if that child is absent. Any other hang point gets only a
            // position and rotation, with no parent.
            if (deco.HangPos == (int)HangPointType.Feet)
            {
                // 地面
                data.parent = mRootTrans;
            }
            else if (deco.HangPos == (int)HangPointType.Weapon)
            {
                //武器
                UnityEngine.GameObject hangObj = U3DUtils.FindGameObjectByName(mBodyObject, "guang");
                if (null != hangObj)
                {
                    data.parent = hangObj.transform;
                }
                else
                {
                    data.parent = mRootTrans.transform;
                }
            }
            else 
            {
                if (deco.HangPos == (int)HangPointType.Head)
                {
                    UnityEngine.GameObject mouthObj = U3DUtils.FindGameObjectByName(mBodyObject, "zui");
                    if (mouthObj != null)
                    {
                        // Head uses the world position of the body child zui as the effect
                        // position.
                        data.localPosition = mouthObj.transform.position;
                    }
                    else
                    {
                        data.localPosition = mRootTrans.localPosition;
                    }
                }
                else
                {
                    data.localPosition = mRootTrans.localPosition;
                }
                //无追踪
                GSprite sprite = ObjectsManager.FindSprite(TargetRoleID);
                if (null != sprite && null != sprite.The3DGameObject)
                {
                    // 面朝目标
                    UnityEngine.Vector3 dir = sprite.The3DGameObject.transform.position - mRootTrans.position;
                    // The effect gets the full 3D direction to the target, while the pet itself
                    // turns only around y.
                    data.localRotation = UnityEngine.Quaternion.LookRotation(dir);
                    dir.y = 0;
                    RootTrans.rotation = UnityEngine.Quaternion.LookRotation(dir);
                }
                else
                {
                    data.localRotation = mRootTrans.localRotation;
                }
            }
            new FxResLoader(data);
        }

        /// <summary>
        /// Loads the flying decoration. It needs a fly code and a target decoration code other than
        /// 0 and -1. When the target decoration hangs on Body and a target is set, nothing is shown
        /// here.
        /// </summary>
        public void LoadMagicFlyingDecoration()
        {
            if (mCurrentMagicID < 0)
                return;

            MagicInfoVO magicData = ConfigVO<MagicInfoVO>.Instance.GetData(mCurrentMagicID);
            if (null == magicData)
                return;

            int flyMagicCode = Global.GetMagicCode(magicData.FlyDecoration);
            if (flyMagicCode < 0)
                return;
            int goalMagicCode = Global.GetMagicCode(magicData.TargetDecoration);
            if (goalMagicCode == 0 || goalMagicCode == -1)
                return;

            // 跟踪的不显示，Logic发包
            DecorationVO deco;
            if (ConfigVO<DecorationVO>.Instance.GetData().TryGetValue(goalMagicCode, out deco))
            {
                if (deco.HangPos == (int)HangPointType.Body
                    && TargetRoleID != 0)
                {
                    return;
                }
            }
            if (!ConfigVO<DecorationVO>.Instance.GetData().TryGetValue(flyMagicCode, out deco))
                return;
            if (string.IsNullOrEmpty(deco.ResName))
                return;
            FxResLoaderData data = new FxResLoaderData();
            data.assetName = deco.ResName;
            data.isLimited = deco.Limit;
            data.soundName = deco.Sound;
            data.magicID = mCurrentMagicID;
            // Placement works as in LoadMagicDecoration but without a Weapon case, and the load
            // completes into FxLoadComplete, which aims the projectile.
            if (deco.HangPos == (int)HangPointType.Feet)
            {
                // 地面
                data.parent = mRootTrans.transform;
            }
            else
            {
                if (deco.HangPos == (int)HangPointType.Head)
                {
                    UnityEngine.GameObject zui = U3DUtils.FindGameObjectByName(mBodyObject, "zui");
                    if (zui != null)
                    {
                        data.localPosition = zui.transform.position;
                    }
                    else
                    {
                        data.localPosition = mRootTrans.localPosition;
                    }
                }
                else
                {
                    data.localPosition = mRootTrans.localPosition;
                }
                //无追踪
                GSprite sprite = ObjectsManager.FindSprite(TargetRoleID);
                if (null != sprite && null != sprite.The3DGameObject)
                {
                    // 面朝目标
                    UnityEngine.Vector3 dir = sprite.The3DGameObject.transform.position - mRootTrans.position;
                    data.localRotation = UnityEngine.Quaternion.LookRotation(dir);
                    dir.y = 0;
                    RootTrans.rotation = UnityEngine.Quaternion.LookRotation(dir);
                }
                else
                {
                    data.localRotation = mRootTrans.localRotation;
                }
            }
            new FxResLoader(data, FxLoadComplete);
        }

        /// <summary>
        /// Per-frame tick: runs the current state's Update. Outside Attack, it then teleports the
        /// pet next to the master and stands it once the squared distance reaches 64.
        /// </summary>
        public void OnFrameRender()
        {
            if (null != mCurAnimState)
            {
                mCurAnimState.Update();

                if (mCurAnimState.State != NvShenState.Attack)
                {
                    float sqrDist = ToMasterSqrDist();
                    if (sqrDist >= PullBackSqrDist)
                    {
                        ResetPosition();
                        SetState(NvShenState.Stand);
                    }
                }
            }

            if (mTargetAnimState == NvShenState.None)
            {
                 if (null == mCurAnimState || mTargetAnimState != mCurAnimState.State)
                 {
                     if (animatorCtl.animator)
                         if (animatorCtl.GetCurrentClip().normalizedTime < 0.95f
                             && animatorCtl.GetCurrentClip().normalizedTime > 0.05f)
                         {
                             return;
                         }
                 }
            }
        }

        /// <summary>
        /// Requesting the state that is already running calls its OnEnter again without OnExit.
        /// Otherwise the old state exits, the enum value is stored, and the matching instance is
        /// entered, or Stand when none is found.
        /// </summary>
        private void ChangeState(NvShenState targetState)
        {
            if (null != mCurAnimState
                && mCurrAnimState == targetState)
            {
                mCurAnimState.OnEnter();
                return;
            }

            if (null != mCurAnimState)
            {
                mCurAnimState.OnExit();
            }

            mCurrAnimState = targetState;

            int stateInt = (int)targetState;

            NvShenBaseState targetAnimState;
            if(!mAnimationStates.TryGetValue(stateInt, out targetAnimState))
            {
                targetAnimState = mAnimationStates[0];
            }

            mCurAnimState = targetAnimState;
            mCurAnimState.OnEnter();
        }

        /// <summary>
        /// Starts the asynchronous body load; models with an id of 0 or below are never loaded.
        /// </summary>
        private void LoadBody()
        {
            if (mModelID <= 0)
                return;

           
            ShouHuChongLoadData loadData = new ShouHuChongLoadData();
            loadData.HideGameEffect = false;
            loadData.parent = mRootObject;
            loadData.data = new GoodsData() { GoodsID = mModelID };

            bool isMaster = (mMasterRoleID == Global.Data.RoleID);
            // Pets whose master is not the local player's role load at low resolution; only the
            // local player's own pet gets full resolution.
            loadData.useLowRes = !isMaster;            

            // A scale from PetVO is applied only when it is positive; otherwise the loader's
            // default is kept.
            float petScale = PetVO.GetScaleByType(loadData.data.GoodsID, 0);
            if (petScale > 0)
            {
                loadData.petScale = petScale;
            }

            loadData.cacheType = AldaRix.GameEngine.AssetManagement.CacheType.CacheAutoRelease;
            mBodyLoader = new ShouHuChongResLoader(loadData, LoadBodyComplete);
        }

        private void LoadShadowComplete(ChildResLoaderData data, UnityEngine.GameObject go)
        {
            mShadowObject = go;
        }        

        /// <summary>
        /// Runs when LoadBody finishes. The body is discarded if the root was already destroyed or
        /// the master is gone or hidden. Otherwise it is parented at the root's origin, its
        /// Animator is wired into animatorCtl, and the pet is placed near the master and started in
        /// Stand.
        /// </summary>
        private void LoadBodyComplete(ShouHuChongLoadData data, UnityEngine.GameObject go)
        {
            mBodyLoader = null;
            if (null == go)
                return;

            if (!data.parent)
            {
                ManagedObject.RemoveObject(go);
                return;
            }

            mMasterSprite = ObjectsManager.FindSprite(mMasterRoleID);
            if (null == mMasterSprite || !mMasterSprite.Visible)
            {
                // 找不到守护的对象，资源异常，清除魔灵！
                ManagedObject.RemoveObject(go);
                mVisible = false;
                return;
            }

            mBodyObject = go;
            go.transform.localEulerAngles = UnityEngine.Vector3.zero;

            if (mMasterSprite.SpriteType != GSpriteTypes.Player)
            {
                // Effects are hidden on pets whose master is not a player.
                mBodyObject.GetComponent<ManagedObject>().HidePetEffect();
            }

            mAnimatorComponent = mBodyObject.GetComponent<UnityEngine.Animator>();
            animatorCtl.ResetAnimator(mAnimatorComponent);
            U3DUtils.ReplaceLayerInChildren(go, UnityEngine.LayerMask.NameToLayer(DefaultLayerName));
            go.transform.parent = mRootTrans;
            go.transform.localPosition = UnityEngine.Vector3.zero;

            ResetPosition();
            MonsterInfoManager.Instance.UpdatePetYOffset(this);

            SetState(NvShenState.Stand);
        }

        /// <summary>
        /// Gives the flying effect a PetSkillEffect aimed at the current target. With no target
        /// sprite it aims at a point 5 units along the effect's forward direction instead.
        /// </summary>
        private void FxLoadComplete(FxResLoaderData data, UnityEngine.GameObject obj)
        {
            PetSkillEffect effect = obj.GetComponentInChildren<PetSkillEffect>(true);
            if (effect == null)
            {
                effect = obj.AddComponent<PetSkillEffect>();
            }
            effect.target = ObjectsManager.FindSprite(TargetRoleID);
            if (effect.target == null)
            {
                effect.targetPos = obj.transform.position + obj.transform.forward * 5f;
            }
            effect.Init(data.magicID);
        }

        /// <summary>
        /// 到玩家角色的距离
        /// </summary>
        /// <returns></returns>
        public float ToMasterSqrDist()
        {
            // Computes the squared XZ distance from the pet to the master's Coordinate scaled by
            // 0.01. Example: Coordinate (1200, 800) and a pet at (10, 0, 7) give 2*2 + 1*1 = 5.
            // With no master it returns 0, so neither walking nor the pull-back triggers.
            float sqrDist = 0f;
            UnityEngine.Vector3 myPos = mRootTrans.position;

            if (null != mMasterSprite)
            {
                float gridPixelX;
                float gridPixelZ;
                Point grid = mMasterSprite.Coordinate;
                gridPixelX = grid.X * 0.01f - myPos.x;
                gridPixelZ = mMasterSprite.Coordinate.Y * 0.01f - myPos.z;
                sqrDist = gridPixelX * gridPixelX + gridPixelZ * gridPixelZ;
            }
            return sqrDist;
        }

        /// <summary>
        /// Plays the effect configured by Param_NvShenTransfer on the body child mingzhong. Nothing
        /// happens without that child or with an id of 0 or below.
        /// </summary>
        private void DoRelodMagic()
        {
            // 神兽出传送门特效
            UnityEngine.GameObject hitPointObj = U3DUtils.FindGameObjectByName(mBodyObject, "mingzhong");
            if (null != hitPointObj)
            {
                int magicID = (int)ConfigSystemParam.GetSystemParamIntByName(ConfigSystemParam.Param_NvShenTransfer);
                if (magicID > 0)
                {
                    DecorationVO vo = ConfigVO<DecorationVO>.Instance.GetData()[magicID];
                    if (!string.IsNullOrEmpty(vo.ResName))
                    {
                        FxResLoaderData data = new FxResLoaderData();
                        data.assetName = vo.ResName;
                        data.isLimited = vo.Limit;
                        data.soundName = vo.Sound;
                        data.magicID = magicID;
                        data.parent = hitPointObj.transform;
                        data.localPosition = UnityEngine.Vector3.zero;
                        new FxResLoader(data);
                    }
                }
            }
        }

        /// <summary>
        /// 手动释放所有池
        /// </summary>
        /// <param name="mModelObj"></param>
        private void ManualReleaseAllCache(UnityEngine.GameObject mModelObj)
        {
            // Passing true includes inactive children, so cached objects under hidden nodes are
            // released too.
            ManagedObject[] manage = mModelObj.GetComponentsInChildren<ManagedObject>(true);
            for (int i = 0; i < manage.Length; i++)
            {
                if (manage[i].isCacheObject)
                {
                    manage[i].ManualRelease();
                }
            }
        }
    }
}
