/*
 * A top-level window that plays gift displays one at a time. The static ShowEffect entry points
 * build a FlowerAnimation and open the window if needed. Each new animation either starts at once
 * or joins a waiting list. When an animation ends, its callback starts the next waiting one. When
 * the list is empty, the callback arms a timer that closes the window after a configured idle
 * time. The window also owns per-name effect objects, a pool of barrage objects cloned from a
 * hidden template, and the banner. BarrageSystem borrows and returns the pooled objects through
 * static methods. Those static methods fall back to a default while _instance is null.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;

public class FlowerEffectUILogic : SelroRel
{
    /** 特效节点 */
    private const String Effect = "EffectRoot";
    
    /** 特效资源路径 */
    private const String EFFECT_RES_PATH = "UITeXiao/Prefabs_new/XianHuaXiTong/{0}";
    
    /** 弹幕节点 */
    private const String Barrage = "BarrageRoot";
    
    /** 弹幕模版节点 */
    private const String BarrageTemplete = "barrageTemplete";
    
    /** 喇叭节点 */
    private const String Laba = "LabaRoot";
    
    /** 弹幕缓存池子 */
    private const int BARRAGE_CACHE_SIZE = 200;
    
    /// <summary>
    /// Set at the end of Open and cleared at the start of Close. The static entry points reach the
    /// open window only through this field.
    /// </summary>
    private static FlowerEffectUILogic _instance;
    
    /** 特效节点 */
    private GameObject goEffectRoot;
    
    /** 弹幕节点 */
    private GameObject goBarrgeRoot;
    
    /** 弹幕模版节点 */
    private GameObject goBarrageTemplete;
    
    /** 喇叭节点 */
    private GameObject goLaBaRoot;
    
    /** 当前正在播放的动画 */
    private FlowerAnimation currentPlayAnimation;
    
    /** 未播放的动画，当正在播放的动画结束后，去播放这里面的动画 */
    private List<FlowerAnimation> listWaitPlayAnimation;
    
    /** 等待播放的最大数量, 当f等待播放数量大于该值的时候，不再处理 */
    private int flowerAnimationMaxSize;
    
    /** 已加载的特效 */
    private DictionaryView<String, GameObject> dictAllEffectRes;
    
    /** 动画结束，延迟关闭界面  起始化为0 */
    private float DelayCloseTotalTime;

    /// <summary>
    /// Seconds since the delayed close was armed. It is reset to 0 each time the last waiting
    /// animation finishes.
    /// </summary>
    private float _dealyColseUseTime;
    
    /** 激活延迟关闭控制 */
    private bool isActiveDelayClose;
    
    /** 是否是试配设备 */
    private bool isShiPeiUI;
    
    /** 弹幕剩弹幕图标Go缓存池子  */
    private List<GameObject> listCachePool;
    
    #region 界面初始化

    /// <summary>
    /// 界面类型
    /// </summary>
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FlowerEffect;
    }

    /// <summary>
    /// 界面层级
    /// </summary>
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MaxLevel;
    }

    /// <summary>
    /// 界面打开
    /// </summary>
    public override void Open()
    {
        // Reopening closes the current instance first, so its queue, pool and depth changes are
        // cleared before the layout loads again.
        if (this.isOpen())
        {
            this.Close();
        }

        base.Open();
        this.LoadUIByPath(UIConst.UI_FLOWEREffect_PATH);
        this.OpenForm();

        // ShowEffect reads this right after asking for the window to open, so it must be set
        // within Open.
        _instance = this;
    }
    
    /// <summary>
    /// 界面关闭
    /// </summary>
    public override void Close()
    {
        // Does nothing if the window is not open. _instance is cleared first, so static helpers
        // called during teardown, such as tween finish callbacks, do nothing.
        if (!bIsOpen)
        {
            return;
        }

        _instance = null;
        
        // Must run before the fields below are nulled. It stops the current animation and sends
        // every unparked barrage object through the pool.
        this._hideAllEffect();
        
        this.goEffectRoot = null;
        this.goBarrgeRoot = null;
        this.goBarrageTemplete = null;
        this.dictAllEffectRes = null;
        this.listWaitPlayAnimation = null;
        this.currentPlayAnimation = null;
        // Writes the original depths back to the other windows' panels.
        this._refreshShiPeiUIDepth(false);
        
        // Drops the shared BarrageSystem, so the next display begins with a new one.
        BarrageSystem.Instanace.Destroy();
        
        if (this.listCachePool != null)
        {
            // Clearing only drops the list's references. The objects themselves are not destroyed
            // here.
            this.listCachePool.Clear();
            this.listCachePool = null;
        }

        base.Close();
    }
    
    /// <summary>
    /// 组件初始化
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            this.Close();
            return;
        }

        this.goEffectRoot = this.GetGameObject(Effect);
        this.goEffectRoot.SetActive(true);
        
        this.goBarrgeRoot = this.GetGameObject(Barrage);
        this.goBarrgeRoot.SetActive(true);
        
        this.goBarrageTemplete = this.GetGameObject(BarrageTemplete);
        this.goBarrageTemplete.SetActive(false);
        
        this.goLaBaRoot = this.GetGameObject(Laba);
        goLaBaRoot.SetActive(false);

        
        this.flowerAnimationMaxSize = ConfigSystemParam.GetSystemParamIntNumByName("FlowerAnimationMaxSize");
        if (this.flowerAnimationMaxSize < 0)
        {
            this.flowerAnimationMaxSize = 100;
        }

        this.DelayCloseTotalTime = ConfigSystemParam.GetSystemParamIntNumByName("FlowerUIDelayCloseTime");
        if (this.DelayCloseTotalTime < 0)
        {
            this.DelayCloseTotalTime = 60;
        }

        this._refreshDepth();
        
        GameObject specialGo = AldaRix.GameEngine.GameAppRoot.m_MainGame.SpecialStage.gameObject;
        if (specialGo != null)
        {
            GameObject uiGo = this.aTmUIPanel.gameObject;
            Vector3 vector3 = uiGo.transform.localPosition;
            uiGo.transform.parent = specialGo.transform;
            uiGo.gameObject.transform.localScale = Vector3.one;
            uiGo.transform.localPosition = vector3;
        }
    }

    /// <summary>
    /// 加载界面完毕
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        // The queue, the effect cache and the pool are created here. _showEffect,
        // _getEffectGoByResName and the pool methods dereference them without a null check.
        this.dictAllEffectRes = new DictionaryView<string, GameObject>();
        this.listWaitPlayAnimation = new List<FlowerAnimation>();
        this.listCachePool = new List<GameObject>();
    }

    private void _refreshDepth()
    {
        // A zero from GuaJiShengDianLogic puts this window 10 above its level value. Any other
        // value puts it 100 below that depth. For example, 5000 gives 4900.
        int depth = GuaJiShengDianLogic.GetDepth();
        if (depth == 0)
        {
            depth = (int) this.UIWindowLevel() + 10;
        }
        else
        {
            depth -= 100;
        }

        WindowDepth = depth;
    }

    /// <summary>
    /// Runs only when isShiPeiUI is set. Opening raises a panel only while it still has its stored
    /// original depth, so repeated calls do not stack. Closing writes the stored depth back
    /// unconditionally.
    /// </summary>
    private void _refreshShiPeiUIDepth(bool isOpen)
    {
        if(!this.isShiPeiUI)
            return ;
        
        //底部栏
        PublicTopUILogic publicTopUILogic = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
        if (publicTopUILogic != null && publicTopUILogic.isOpen())
        {
            TMUIModulePanel tmPanel = publicTopUILogic.aTmUIPanel;
            if (tmPanel != null && tmPanel.gameObject != null)
            {
                Transform tf = tmPanel.transform.Find("BottomBg");
                if(tf != null)
                {
                    UIPanel uiPanel = tf.GetComponent<UIPanel>();
                    if (uiPanel != null)
                    {
                        int originDepth = 12999;
                        if (isOpen)
                        {
                            if (uiPanel.depth == originDepth)
                            {
                                // For example, with WindowDepth 4900 the bottom panel gets 4910.
                                uiPanel.depth = this.WindowDepth + 10;
                            }
                        }
                        else
                        {
                            uiPanel.depth = originDepth;
                        }
                    }
                }
            }
        }
        
        MainUILogic mainUILogic = GameUIFrameLogic.GetInstance().m_MainUILogic;
        if (mainUILogic != null && mainUILogic.isOpen())
        {
            TMUIModulePanel tmPanel = mainUILogic.aTmUIPanel;
            if (tmPanel != null && tmPanel.gameObject != null)
            {
                Transform trfLb = tmPanel.transform.Find("LeftAnchor/RoleInformation/Panel");   //左边
                if (trfLb != null)
                {
                    UIPanel uiPanelLb = trfLb.GetComponent<UIPanel>();
                    if (uiPanelLb != null)
                    {
                        int originDepth = 50004;
                        if (isOpen)
                        {
                            if (uiPanelLb.depth == originDepth)
                            {
                                uiPanelLb.depth = this.WindowDepth + 10;
                            }
                        }
                        else
                        {
                            uiPanelLb.depth = originDepth;
                        }
                    }
                }

                Transform trfRt = tmPanel.transform.Find("RightTopAnchor/Panel");   //右边
                if (trfRt != null)
                {
                    UIPanel uiPanelRt = trfRt.GetComponent<UIPanel>();
                    if (uiPanelRt != null)
                    {
                        int originDepth = 50005;
                        if (isOpen)
                        {
                            if (uiPanelRt.depth == originDepth)
                            {
                                // The right panel gets one more than the left, 4911 when
                                // WindowDepth is 4900, so they keep a fixed order between
                                // themselves.
                                uiPanelRt.depth = this.WindowDepth + 11;
                            }
                        }else
                        {
                            uiPanelRt.depth = originDepth;
                        }
                    }
                }
            }
        }
    }
    #endregion
    
    /// <summary>
    /// 界面逻辑Update
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        // Only the current animation is updated, and it in turn advances the shared BarrageSystem.
        if (this.currentPlayAnimation != null)
        {
            this.currentPlayAnimation.Update(deltaTime);
        }

        // Counts idle time while the delayed close is armed. A new display disarms it in
        // _showEffect. For example, with the default of 60, the window closes 60 seconds after the
        // last animation ends.
        if (isActiveDelayClose)
        {
            _dealyColseUseTime += deltaTime;
            if (_dealyColseUseTime >= this.DelayCloseTotalTime)
            {
                isActiveDelayClose = false;
                this.Close();
            }
        }
    }

    /// <summary>
    /// 加载特效
    /// </summary>
    private GameObject _getEffectGoByResName(String effectResName)
    {
        // An empty name yields null, and FlowerAnimation then skips the effect.
        if (string.IsNullOrEmpty(effectResName))
        {
            return null;
        }

        GameObject effectGo;
        // Each name is loaded and instantiated once. A cached entry whose object has been
        // destroyed compares equal to null in Unity, so it is rebuilt.
        if (!this.dictAllEffectRes.TryGetValue(effectResName, out effectGo) || effectGo == null)
        {
            GameObject resGo = Resources.Load<GameObject>(string.Format(EFFECT_RES_PATH, effectResName));
            effectGo = NGUITools.AddChild(this.goEffectRoot, resGo);
            // The object is kept inactive until FlowerAnimation switches it on.
            effectGo.SetActive(false);
            Renderer[] renderers = effectGo.GetComponentsInChildren<Renderer>();
            if (renderers != null)
            {
                for (int i = 0; i < renderers.Length; i++)
                {
                    if (renderers[i] != null)
                    {
                        // Every renderer in the effect gets a TMUIRendererWidget set to the
                        // Background queue. AddMissingComponent reuses one that already exists.
                        TMUIRendererWidget tmUIRendererWidget = NGUITools.AddMissingComponent<TMUIRendererWidget>(renderers[i].gameObject);
                        tmUIRendererWidget.queue=TMUIRendererQueue.Background;
                    }
                }
            }
            
            this.dictAllEffectRes[effectResName] = effectGo;
        }

        return effectGo;
    }

    #region 弹幕

    /// <summary>
    /// 给外部获取弹幕go
    /// </summary>
    /// <returns></returns>
    private GameObject _getBarrageGo()
    {
        GameObject go = null;
        if(listCachePool.Count > 0)
        {
            // Takes from the end of the pool so the removal does not shift the list. When the pool
            // is empty, it clones the hidden template under the barrage root and activates it.
            int index = listCachePool.Count - 1;
            go = listCachePool[index];
            listCachePool.RemoveAt(index);
        }
        else
        {
            go = NGUITools.AddChild(this.goBarrgeRoot.gameObject, this.goBarrageTemplete);
            go.SetActive(true);
        }

        // Resets the position to zero. BarrageSystem then sets the real start position before the
        // tween plays.
        go.transform.localPosition = Vector3.zero;

        return go;
    }
    
    /// <summary>
    /// 外部释放弹幕go
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    private void _releasedBarrageGo(GameObject go)
    {
        if (go == null)
        {
            return;
        }

        // Scans from the end, removing destroyed entries and noting whether go is already pooled.
        // An object already in the pool is only parked again, never added a second time, so the
        // pool holds no duplicates.
        if (listCachePool.Count > 0)
        {
            bool isInList = false;
            for (int index=listCachePool.Count - 1; index>=0; index--)
            {
                if (listCachePool[index] == null)
                {
                    listCachePool.RemoveAt(index);
                }
                else
                {
                    if (!isInList)
                    {
                        if (go == listCachePool[index])
                        {
                            isInList = true;
                        }
                    }
                }
            }

            if (isInList)
            {
                TweenPosition tweenPosition = go.GetComponent<TweenPosition>();
                if (tweenPosition != null)
                {
                    tweenPosition.enabled = false;
                }

                // The position (0, −2000, −2000) marks an object as idle. _hideAllEffect skips
                // children at that position.
                go.transform.localPosition = new Vector3(0f, -2000f, -2000f);
                return;
            }
        }
        
        // The pool holds at most 200 objects. Any object released beyond that is destroyed.
        if (listCachePool.Count < BARRAGE_CACHE_SIZE)
        {
            TweenPosition tweenPosition = go.GetComponent<TweenPosition>();
            if (tweenPosition != null)
            {
                // The tween is disabled so it cannot move the object out of the parking position.
                tweenPosition.enabled = false;
            }

            go.transform.localPosition = new Vector3(0f, -2000f, -2000f);
            listCachePool.Add(go);
        }
        else
        {
            GameObject.Destroy(go);
        }
    }

    /// <summary>
    /// 获取弹幕高度
    /// </summary>
    private float _getBarrageHeight(string barrageSpriteName)
    {
        // Reads the sprite's height from the template's atlas entry. It returns 100 when the
        // template has no UISprite or the atlas has no such sprite.
        UISprite uiSprite = this.goBarrageTemplete.GetComponent<UISprite>();
        if (uiSprite != null)
        {
            UISpriteData data = uiSprite.atlas.GetSprite(barrageSpriteName);
            if(data != null)
                return data.height;
        }

        return 100;
    }
    #endregion

    #region 运营喇叭信息

    /// <summary>
    /// 设置喇叭信息
    /// </summary>
    /// <returns></returns>
    private GameObject _getLaBaGo(FlowerAnimation animation)
    {
        // Fills the banner under goLaBaRoot with the head, gift icon, quality frame, names and
        // count, then returns the root. It returns null when the animation has no banner time or
        // no notice data.
        if (animation == null)
        {
            return null;
        }

        FlowerSendNoticeInfo rsp = animation.Rsp;
        bool isNeedShowLaBa = animation.IsNeedShowLaBa;
        if (!isNeedShowLaBa || goLaBaRoot == null || rsp == null)
        {
            return null;
        }

        GameObject headIconGo = GetGameObject("HeadIcon", goLaBaRoot);
        GameObject goodsContentRootGo = GetGameObject("goodIconRoot", goLaBaRoot);
        UILabel roleLabel = GetLabel("roleName", goLaBaRoot);
        UILabel toRoleLabel = GetLabel("toRoleName", goLaBaRoot);
        UILabel numLabel = GetLabel("num", goLaBaRoot);
        UITable uiTable = goodsContentRootGo.transform.parent.GetComponent<UITable>();
        // When the name is hidden, the head sprite is swapped for a UITexture with the same depth
        // and size, and ShowNetImage loads a fixed image into it. Otherwise SetHeadIconTex draws
        // the sender's head from the notice.
        if (rsp.IsHideName)
        {
            //头像隐藏啦
            String PrehideHeadIconURL = "NetImages/GameRes/MU2Images/Goods/-1.png";
            UISprite uiSprite = headIconGo.GetComponent<UISprite>();
            int dep = -1;
            int height = -1;
            int width = -1;
            //隐藏之前读取原UISprite宽，层次等信息，然后这里删除原来的相关信息
            if (uiSprite)
            {
                dep = uiSprite.depth;
                height = uiSprite.height;
                width = uiSprite.width;
            }

            GameObject.Destroy(uiSprite);
            
            UITexture uiTexture = NGUITools.AddMissingComponent<UITexture>(headIconGo);
            // dep stays −1 when there was no sprite, and the texture then keeps its own size and
            // depth.
            if (dep > -1)
            {
                uiTexture.depth = dep;
                uiTexture.height = height;
                uiTexture.width = width;
            }
            ShowNetImage showNetImage = NGUITools.AddMissingComponent<ShowNetImage>(uiTexture.gameObject);
            if (showNetImage)
            {
                showNetImage.enabled = true;
                showNetImage.OverrideTexture = true;
                showNetImage.AutoResize = true;
                showNetImage.URL = PrehideHeadIconURL;
            }
        }
        else
        {
            SetHeadIconTex(headIconGo, AldaRix.GameEngine.Logic.Global.CalcOriginalOccupationID(rsp.Occupation), rsp.Openid,
                rsp.HeadUrl, 80, 80, 5, true, true, true);
        }

        int giftid = rsp.flowerId;
        GoodsIcon goodsIcon = goodsContentRootGo.GetComponentInChildren<GoodsIcon>();
        // Reuses the icon already under the root on later displays. An icon is created only when
        // none exists yet.
        if (goodsIcon == null)
        {
            goodsIcon = GetGoodsIcon(GoodsManager.GetDummyGoodsData(giftid));
            goodsIcon.SetIconParent(goodsContentRootGo.transform);
        }
        else
        {
            goodsIcon.SetGoodsIcon(GoodsManager.GetDummyGoodsData(giftid));
        }
        
        //品质颜色
        UISprite colorUiSprite = GetSprite("PingZhiColorPic", goodsContentRootGo);
        if (colorUiSprite != null)
        {
            GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(giftid);
            if (goodVo != null)
            {
                colorUiSprite.spriteName = AldaRix.GameEngine.GameStoreBaseUILogic.GetPingZhiKuangObjName(goodVo.GoodsQuality);
            }
            else
            {
                // A gift with no config entry gets an empty sprite name, which clears any frame
                // left over from an earlier display.
                colorUiSprite.spriteName = string.Empty;
            }
        }
        
        roleLabel.text = rsp.GetShowSendFlowerRolename();
        toRoleLabel.text = rsp.toRoleName;
        numLabel.text = String.Format("x{0}", rsp.flowerNum);

        if (uiTable != null)
        {
            // Asks the table to lay out its children again after their contents change.
            uiTable.repositionNow = true;
        }

        return goLaBaRoot;
    }
    #endregion

    #region 逻辑处理

    /// <summary>
    /// 播放鲜花赠送动画
    /// </summary>
    /// <returns></returns>
    private void _showEffect(FlowerAnimation playAnimation)
    {
        if (playAnimation == null)
        {
            return;
        }
        // Other windows' panel depths are raised before the queue check, so this runs even for a
        // display that is then dropped.
        this._refreshShiPeiUIDepth(true);
        
        // A new item is dropped when the waiting count already exceeds the limit. The check comes
        // before adding, so with a limit of 100 the list can hold 101 items. The check applies
        // even when nothing is playing.
        if (this.listWaitPlayAnimation.Count > this.flowerAnimationMaxSize)
        {
            if (MUDebug.IsOpenDebug)
            {
                MUDebug.LogError($"警告----当前缓鲜花存动画个数:{this.listWaitPlayAnimation.Count},最大个数:{this.flowerAnimationMaxSize}");
            }
            return;
        }
        // A new arrival cancels any pending delayed close.
        isActiveDelayClose = false;
        
        if (this.currentPlayAnimation == null)
        {
            this.currentPlayAnimation = playAnimation;
            GameObject effectGo = this._getEffectGoByResName(playAnimation.EffectResName);
            GameObject labaGo = this._getLaBaGo(playAnimation);
            // The end callback clears the current slot before taking the next item, so the
            // recursive _showEffect plays it instead of queueing it again. If the refuse setting
            // is on, _hideAllEffect empties the queue and the close timer is armed instead.
            playAnimation.PlayAnimation(effectGo, labaGo, (FlowerAnimation obj) =>
            {
                this.currentPlayAnimation = null;
                if (AldaRix.GameEngine.Logic.Global.Data.SysSetting.RefuseShowFlowerEffect)
                {
                    _hideAllEffect();
                }
                
                if (this.listWaitPlayAnimation.Count > 0)
                {
                    FlowerAnimation animation = this.listWaitPlayAnimation[0];
                    this.listWaitPlayAnimation.RemoveAt(0);
                    this._showEffect(animation);
                }
                else
                {
                    _dealyColseUseTime = 0;
                    isActiveDelayClose = true;
                }
            });
        }
        else
        {
            // While an animation plays, arrivals wait in first-in, first-out order.
            this.listWaitPlayAnimation.Add(playAnimation);
        }
    }

    /// <summary>
    /// 隐藏所有特效
    /// </summary>
    private void _hideAllEffect()
    {
        if (this.listWaitPlayAnimation != null)
        {
            this.listWaitPlayAnimation.Clear();
        }

        if (this.currentPlayAnimation != null)
        {
            this.currentPlayAnimation.StopAnimation();
            this.currentPlayAnimation = null;
        }

        if (this.goBarrgeRoot != null)
        {
            // Releases every child not already parked. A child counts as parked only when both its
            // y and z are −2000. Releasing parks an object without taking it out of the hierarchy,
            // and Destroy takes effect only at the end of the frame, so child indices stay stable
            // during the loop.
            for (int i = 0; i < this.goBarrgeRoot.transform.childCount; i++)
            {
                Transform childTran = this.goBarrgeRoot.transform.GetChild(i);
                if (childTran != null)
                {
                    Vector3 localPosition = childTran.localPosition;
                    if (localPosition.y != -2000 && childTran.localPosition.z != -2000)
                    {
                        _releasedBarrageGo(childTran.gameObject);
                    }
                }
            }
        }
    }
    #endregion

    #region unility

    private static void ShowEffect(FlowerAnimation playEffectData)
    {
        // Opens the window through TMUITool when no instance exists. If _instance is still null
        // afterwards, the animation is dropped.
        if (_instance == null)
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_FlowerEffect, true, false, true);
        }
        
        FlowerEffectUILogic tempThis = _instance;
        if (tempThis != null)
        {
            tempThis._showEffect(playEffectData);
        }
    }

    /// <summary>
    /// 显示鲜花赠送特效
    /// </summary>
    /// <param name="XianHuaGiftId"></param>
    /// <param name="magicsStr"></param>
    /// <param name="barrageStr"></param>
    /// <param name="labaShowTime"></param>
    public static void ShowEffect(int XianHuaGiftId, string magicsStr, string barrageStr, float labaShowTime, FlowerSendNoticeInfo rsp)
    {
        //播放特效
        if (AldaRix.GameEngine.Logic.Global.Data.SysSetting.RefuseShowFlowerEffect)
        {
            // When the refuse setting is on, nothing is created or queued.
            return;
        }
        
        FlowerAnimation flowerAnimation =
            new FlowerAnimation(XianHuaGiftId, magicsStr, barrageStr, labaShowTime, rsp);
        ShowEffect(flowerAnimation);
    }

    /// <summary>
    /// 测试特效
    /// </summary>
    /// <param name="giftVo"></param>
    public static void ShowTestEffect(XianHuaGiftVO giftVo)
    {
        if (giftVo == null)
        {
            return;
        }

        // Prefers the gift's personal strings and falls back to the world ones. Nothing is shown
        // when the effect, the barrage and the banner are all empty.
        int XianHuaGiftId = giftVo.ID;
        String magicsStr = giftVo.ReceivePersonalMagics;
        if (string.IsNullOrEmpty(magicsStr))
        {
            magicsStr = giftVo.WorldMagics;
        }

        String barrageStr = giftVo.ReceivePersonalBarrage;
        if (string.IsNullOrEmpty(barrageStr))
        {
            barrageStr = giftVo.WorldBarrage;
        }

        float labaShowTime = giftVo.Broadcast;

        if (string.IsNullOrEmpty(magicsStr) && string.IsNullOrEmpty(barrageStr) && labaShowTime <= 0)
        {
            return;
        }

        // Builds a notice from localized name strings and the gift's quantity and goods id.
        // hideName is set to 0 or 1 at random.
        FlowerSendNoticeInfo rsp = new FlowerSendNoticeInfo();
        rsp.roleName = Localization.Get("STR_XIAOAGE368");
        rsp.toRoleName = Localization.Get("STR_XIAOGONGZHU369");
        rsp.flowerNum = giftVo.Quantity;
        rsp.Openid = "96668";
        rsp.HeadUrl = string.Empty;
        rsp.flowerId = giftVo.GoodsID;
        rsp.Occupation = 1;
        rsp.hideName = UnityEngine.Random.Range(0, 2);
        
        FlowerAnimation flowerAnimation =
            new FlowerAnimation(XianHuaGiftId, magicsStr, barrageStr, labaShowTime, rsp);
        ShowEffect(flowerAnimation);
    }

    public static void RefreshDepth()
    {
        if (_instance == null)
        {
            return;
        }

        _instance._refreshDepth();
    }

    /// <summary>
    /// 隐藏所有特效
    /// </summary>
    public static void HideAllEffect()
    {
        if (_instance == null)
        {
            return;
        }

        _instance._hideAllEffect();
    }

    /// <summary>
    /// 关闭UI
    /// </summary>
    public static void CloseUI()
    {
        if (_instance == null)
        {
            return;
        }

        _instance.Close();
    }
    #endregion

    #region 静态接口
    
    /// <summary>
    /// 给外部获取弹幕go
    /// </summary>
    /// <returns></returns>
    public static GameObject GetBarrageGo()
    {
        // Returns null while the window is closed. BarrageSystem then skips that sprite.
        if (_instance == null)
        {
            return null;
        }

        return _instance._getBarrageGo();
    }
    
    /// <summary>
    /// 外部释放弹幕go
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static void ReleasedBarrageGo(GameObject go)
    {
        // While the window is closed, the object is neither pooled nor destroyed.
        if (_instance == null)
        {
            return;
        }

        _instance._releasedBarrageGo(go);
    }

    /// <summary>
    /// 获取弹幕高度
    /// </summary>
    /// <param name="barrageSpriteName"></param>
    /// <returns></returns>
    public static float GetBarrageHeight(string barrageSpriteName)
    {
        if (_instance == null)
        {
            // Falls back to the same default of 100 that _getBarrageHeight uses.
            return 100;
        }

        return _instance._getBarrageHeight(barrageSpriteName);
    }

    #endregion
}
