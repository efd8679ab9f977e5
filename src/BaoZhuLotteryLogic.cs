/*
 * Runs a prize wheel window. Open asks the server for the draw settings, loads the UI, and lays
 * the prize icons in a circle around a centre icon. A lottery click sends a draw request only when
 * the wheel is idle, the player holds the item, draws are left and the bag has room. The draw
 * reply sets destChouJiangId and starts a state machine: setState arms DelayInvoke timers that
 * advance the stage, and Update turns the pointer each frame. It ends on a highlighted prize and
 * an award request, whose reply shows the award tips and returns the wheel to idle once they are
 * dismissed. rotateState, destChouJiangId, currentZhiZhenAngle, the lerp fields and
 * listRunDispatcherTimer are shared across these calls, so setState is the only place that should
 * change the stage.
 */
using System;
using UnityEngine;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;

/// <summary>
/// Most members hold one window's wheel state, but totalLotterySize and isActiveing are static, so
/// they outlive Close and reach the static send and award helpers.
/// </summary>
public class BaoZhuLotteryLogic : AldaRix.UIEngine.SelroRel {
   public const int    BAO_ZHU_GOOD_ID       = 6612;
   protected const string  Mask                          = "mask";
   protected const string	n_Zhuanpan                    = "zhuanpan";
   protected const string	n_BtnLottery                  = "BtnLottery";		
   protected const string	n_BtnClose                    = "BtnClose";		
   protected const string	n_HaveCount                   = "haveCount";
   protected const string	n_NeedCount                   = "needCount";
   protected const string	n_ZhiZhen                     = "zhizhen";
   protected const string	n_ChouJiangEffect              = "BaoZhu_choujiang_effect";
   protected const string	n_bgEffect              = "BaoZhu_bg_effect";
   protected const string  n_GoodsIconParent             = "GoodsIconParent";
   protected const string  n_DayLotterySize              = "DayLotterySize";
   protected const string  n_zhiZhenEffect               = "Plane_";
   
   /// <summary>
   /// Stage codes stored in rotateState; setState reacts when a stage is entered and Update reacts
   /// on every frame while it lasts.
   /// </summary>
   private const byte ROTATE_STATE_NONE=1;
   private const byte ROTATE_STATE_JIA_SU=2;
   private const byte ROTATE_STATE_CHI_XU=3;
   private const byte ROTATE_STATE_JIAN_SU=4;
   private const byte ROTATE_STATE_SLOW_STOP=6;
   private const byte ROTATE_STATE_STOP = 7;
   private const byte ROTATE_STATE_SHOW_AWARD_DIALOG=8;

   protected UITexture m_Mask;
   protected GameObject goZhuanPan = null;
   protected TMButton btnLottery = null;
   protected TMButton btnClose = null;
   protected UILabel labelHaveCount = null;
   protected UILabel labelNeedCount = null;
   protected UILabel labelDayLotterySize = null;
   protected GameObject spriteZhiZhen = null;
   
   protected GameObject goChouJiangEffect = null;
   protected GameObject goBgEffect = null;
   protected GameObject goZhiZhenEffect = null;
   
   private int needCount;
   private byte rotateState;
   /// <summary>
   /// Measured in degrees per frame, because Update applies it once per frame without scaling by
   /// deltaTime; setState(ROTATE_STATE_NONE) resets it to 0.5.
   /// </summary>
   private float rotateAngleFrameSpeed; // 转盘旋转的速度，每帧旋转的角度

   
   //一开始（部分1），每帧增量
   private float ADD_SPEED=20; // 转盘旋转的速度，每帧旋转的角度
   /// <summary>
   /// Seconds per 360 degrees of the slow stop; a 75 degree turn gives 75/360, about 0.21 s.
   /// </summary>
   private float SLOW_STOP_TIME=1; // 慢速停止耗时
   /// <summary>
   /// Fixed length of the final settle, whatever the distance.
   /// </summary>
   private float STOP_TIME=0.2f; // 停止耗时
   /// <summary>
   /// Floor for rotateAngleFrameSpeed during ROTATE_STATE_JIAN_SU.
   /// </summary>
   private float JIAN_SU_END_SPEED=7;  // 尾端：降速停转。停到目标位置

   
   /// <summary>
   /// Keyed by the prize ID from BaoZhuLotteryVO, which is the same value the server sends as the
   /// draw result, so the highlight and the award are both found through this key.
   /// </summary>
   private DictionaryView<int, GoodsIcon> dictAllAwardGoodData;
   private int destChouJiangId=0;
   /// <summary>
   /// Set by ClickCloseEvent so that ROTATE_STATE_SHOW_AWARD_DIALOG snaps the pointer to the prize
   /// instead of finishing the lerp; it is cleared once used.
   /// </summary>
   private bool isForcedAssignZhiZhenAngle = false; // 是否强制停转，指针移动
   
   /// <summary>
   /// Zero means no server value has arrived yet; InitializeComponent then falls back to the
   /// BaoZhuChouJiangCiShu system parameter.
   /// </summary>
   public static int totalLotterySize=0;
   public static bool isActiveing = false;
   /// <summary>
   /// Remaining draws, which only SetDayLotterySize computes; clickLotteryEvent refuses a draw
   /// while it is zero.
   /// </summary>
   private int canLotterySize=0;
   
   public	BaoZhuLotteryLogic() {
		
	}

	public override E_UIWindow_Level UIWindowLevel() {
		return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
	}

	public override E_UIWindows_Type UIWinowsType() {
		return E_UIWindows_Type.E_UIWindows_BaoZhuLottery;
	}

	/// <summary>
	/// 注册网络通信处理函数: the draws' settings (totalLotterySize, isActiveing), today's draws, a draw's result
	/// (0: the prize to turn to) and its award reach the window.
	/// </summary>
	protected override void RegisterSocketEvent() {
		base.RegisterSocketEvent();
		// Only stores the values; the label is refreshed later by the today-count reply, which
		// calls SetDayLotterySize with the new total.
		RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GET_FIRECRACKER_GET_CONFIG_INFOR, e => {
			totalLotterySize = Global.SafeConvertToInt32(e.fields[0]);
			isActiveing = Global.SafeConvertToInt32(e.fields[1]) > 0;
		});
		RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GET_FIRECRACKER_GET_TODAY_LOTTERY_SIZE, e => SetDayLotterySize(Global.SafeConvertToInt32(e.fields[0])));
		RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GET_FIRECRACKER_AWARD, e => {
			// Only a zero status starts the spin; any other status leaves the wheel idle and sends
			// nothing further.
			if (Global.SafeConvertToInt32(e.fields[0]) == 0) {
				setDestChouJiangId(Global.SafeConvertToInt32(e.fields[1]));
			}
		});
		// fields[0] is the prize ID and fields[1] is today's draw count after this draw.
		RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GET_FIRECRACKER_GET_AWARD, e => showAwardGoodDialog(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1])));
	}
	
	/// <summary>
	/// Created in InitializeComponent, so no spin stage that calls DelayInvoke may be entered
	/// before the UI has loaded.
	/// </summary>
	private ListView<DispatcherTimer> listRunDispatcherTimer;

   public override void	Open() {
      m_bIsFullScreenUI=false;
      // Closing first makes a second Open rebuild the icons and release the old blur texture
      // instead of stacking a second copy.
      if (isOpen()) {
			Close();
		}
		base.Open();
		// Sent before the UI loads; the reply lands in the static totalLotterySize whether or not
		// the window is built yet.
		sendGetFirecrackerLotteryTotalSize();
		LoadUIByPath(UIConst.UI_BaoZhuLottery_PATH); // 加载UI界面
		OpenForm();
   }
	
	/// <summary>
	/// Wires the buttons and the mask, builds the icons, and finally sets the idle stage, which
	/// also resets the pointer and its speed.
	/// </summary>
	protected override void	InitializeComponent(bool bSuccess) {
      base.InitializeComponent(bSuccess);

      goZhuanPan=GetGameObject(n_Zhuanpan);
      
				m_Mask	=GetUITexture(Mask);
				if (	m_Mask!=	null	&& m_Mask.mainTexture ==	null	) {
					m_Mask.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
					UIEventListener.Get(	m_Mask.gameObject	).onClick +=	new UIEventListener.VoidDelegate (this.ClickCloseEvent);
				}
      
      
      btnLottery = GetTMButton(n_BtnLottery);
      btnLottery.MouseLeftButtonUp = new ButtonUpEventHandler(this.clickLotteryEvent);
      
      btnClose = GetTMButton(n_BtnClose);
      btnClose.MouseLeftButtonUp = new ButtonUpEventHandler(this.ClickCloseEvent);
      
      goChouJiangEffect = GetGameObject(n_ChouJiangEffect);
      goZhiZhenEffect=GetGameObject(n_zhiZhenEffect);
      goBgEffect = GetGameObject(n_bgEffect);
      
      // bg_effect.prefab 特效，显示在底层
      Renderer[] objrndBgs = goBgEffect.GetComponentsInChildren<Renderer>();
      for(int i=0;i<objrndBgs.Length;i++){
         TMUIRendererWidget objbRnd = objrndBgs[i].gameObject.GetComponent<TMUIRendererWidget>();
         if(null==objbRnd){
            objbRnd=objrndBgs[i].gameObject.AddComponent<TMUIRendererWidget>();
         }
         objbRnd.queue = TMUIRendererQueue.InFrontOfWidget;  // 显示在遮罩下
      }
      
      needCount = 1;
      labelHaveCount = GetLabel(n_HaveCount);
      updateBaoZhuGoodNum(); // 更新老虎包数量
      labelNeedCount = GetLabel(n_NeedCount);
      labelNeedCount.text = needCount.ToString();
      labelDayLotterySize = GetLabel(n_DayLotterySize); 
      if(totalLotterySize==0) totalLotterySize=(int)ConfigSystemParam.GetSystemParamIntByName("BaoZhuChouJiangCiShu"); 
      SetDayLotterySize(totalLotterySize); // 设置今天老虎包的抽奖次数
      
      UpdateAllGood();      // 更新所有物品
      
      spriteZhiZhen = GetGameObject(n_ZhiZhen);
      
      listRunDispatcherTimer=new ListView<DispatcherTimer>();
      setState(ROTATE_STATE_NONE); // 设置转盘一开始的状态，初始状态
   }
   
   /// <summary>
   /// On a rebuild, first destroys the highlight effects left on the old icons, then drops and
   /// releases them before laying out the new set.
   /// </summary>
   public void UpdateAllGood(){
      if (dictAllAwardGoodData!=null) {
         DictionaryView<int,GoodsIcon>.Enumerator enumerator = dictAllAwardGoodData.GetEnumerator();
	      while(enumerator.MoveNext()){
	         GoodsIcon iconView = enumerator.Current.Value;
   
         if(iconView != null){
         	   string sBgEffect = "BackgroundSprite/LotterEffect";
		         Transform tsfChild = iconView.transform.FindChild(sBgEffect);
		               
		         if(tsfChild != null){
		            UnityEngine.Object.Destroy(tsfChild.gameObject);
		         }
		      }
   
		   }
		   dictAllAwardGoodData.Clear();
		   dictAllAwardGoodData = null;
		   
		   ReleaseGoodIcons();   // 回收所有没用的GoodsIcon实例
      }
      
      dictAllAwardGoodData = new DictionaryView<int, GoodsIcon>();
      ListView<BaoZhuLotteryVO> listBaoZhuLotteryData = BaoZhuLotteryVO.GetAllBaoZhuLotteryData(BaoZhuLotteryLogic.isActiveing); // 因为活动中有些老虎包物品没有，所以需要读取这个开关来确定抽奖的物品
      if (listBaoZhuLotteryData != null && listBaoZhuLotteryData.Count>0) {
	       int offsetAngle=90;
		    // Integer division: 8 entries give 45 degrees per slot, while 7 give 51, so the last
		    // gap is wider.
		    int oneAngle=360/listBaoZhuLotteryData.Count;
		    float radius=160;
		    bool isRight=true; // 根据路径逆时针还是顺时针
		    int deltaAngle=isRight?-1:1;
		    
		    float x0=0;
		    float y0=7;
		    // With 8 entries, degree = 90 - 45*i: i=0 sits at (0, 167), the top, and i=2 at degree
		    // 0 lands at (160, 7), so the icons run clockwise from the top.
		    for(int i=0; i<listBaoZhuLotteryData.Count; i++) {
		       GoodsData goodsData = GoodsManager.Parse(listBaoZhuLotteryData[i].GoodsId,false);
			    
			    
			    GoodsIcon goodsIcon = GetGoodsIcon(null);
			    goodsIcon.goodsData = goodsData; 
			    // Hides the pointer effect while the goods tip is open and shows it again when
			    // that tip's DPCloseTipsPart fires.
			    goodsIcon.OnMouseButtonUp = delegate(GameObject ev) {
		         if(goZhiZhenEffect != null){
		            goZhiZhenEffect.gameObject.SetActive(false);
		         }
               TMTools.ShowTip(null,TipTypes.GoodsText,GoodsOwnerTypes.SysGifts,goodsData,true,null,true,true);
					GoodIconTip iconTip = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GoodIconTip) as GoodIconTip;
					   if (iconTip != null) {
					      iconTip.DPCloseTipsPart   =     (object sender, DPSelectedItemEventArgs args) => {
						   goZhiZhenEffect.gameObject.SetActive(true);
						};
					}
                    return;
			    };
			    
			    goodsIcon.SetIconParent(goZhuanPan.transform);
		      // For a duplicate ID the icon is still placed on the wheel, but only the first one
		      // can be highlighted or awarded.
		      if(!dictAllAwardGoodData.ContainsKey(listBaoZhuLotteryData[i].ID)){
		         dictAllAwardGoodData.Add(listBaoZhuLotteryData[i].ID, goodsIcon);
		      }

			    float degree=offsetAngle+i*oneAngle*deltaAngle;
			    
			    // 怎么将一个圆形均分七等份，x轴正顺向为0度，旋转到90度，
		       float y=y0+Mathf.Sin(degree*Mathf.PI/180) * radius;
             float x=x0+Mathf.Cos(degree*Mathf.PI/180) * radius;  // x=radius * Sin(90-a) 等价于 radius * Cos(a)
            goodsIcon.transform.localPosition = new Vector3(x,y,0);
            goodsIcon.transform.localScale = Vector3.one;
		    }
		}
		
		// 设置中心图标老虎包
		GameObject goGoodsIconParent = GetGameObject(n_GoodsIconParent);
			// Built from a dummy goods string, it shows the item without any click handler.
			GoodsIcon goodsIconBig = GetGoodsIcon(GoodsManager.GetDummyGoodsData(String.Format("{0},0,0,0,0,0,0", BAO_ZHU_GOOD_ID)));  // 这个老虎包图标，只做显示使用，不挂载事件
			goodsIconBig.SetIconParent(goGoodsIconParent.transform);
			float scale = 0.7f;
			goodsIconBig.transform.localScale = new Vector3(scale,scale,scale);
   }
   
   /// <summary>
   /// With totalLotterySize 10 and dayLotterySize 3 the label reads "3/10" and canLotterySize is 7;
   /// with a day count above the total, canLotterySize is clamped to 0.
   /// </summary>
   public void SetDayLotterySize(int dayLotterySize){
      // 处理总抽奖次数
      canLotterySize = totalLotterySize - dayLotterySize;
      if(canLotterySize<0) canLotterySize = 0;
      // 显示剩余抽奖次数
      if (labelDayLotterySize != null) {
         labelDayLotterySize.text = String.Format("{0}/{1}", dayLotterySize, totalLotterySize);
      }
   }
   
   // 设置目标抽奖结果
   // 由 Lua 进行调用，所以置 public 访问修饰符号
   public void setDestChouJiangId(int destChouJiangId){
      // This is the target that the slow stop and stop stages aim the pointer at and that the
      // highlight looks up.
      this.destChouJiangId=destChouJiangId;
      
      string sStringGoodsId = BaoZhuLotteryVO.GetBaoZhuLotteryVO(destChouJiangId).GoodsId;
      int goodId=int.Parse(sStringGoodsId.Split(',')[0]);
      GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodId);
      string goodName=goodVO.Title;
      
      // Starting the spin from here means it begins only when the server has answered with a
      // prize.
      setState(ROTATE_STATE_JIA_SU);   // 设置转盘的状态：开始沿着顺时针方向加速旋转
   }
   
   // 更新老虎包数量
   private void updateBaoZhuGoodNum(){
      
      int iCount=GoodsManager.GetTotalGoodsCountByID(BAO_ZHU_GOOD_ID);
      labelHaveCount.text = iCount.ToString();
      
      // needCount is 1, so the count turns red only at zero.
      if (iCount<needCount) {
		   labelHaveCount.color = Color.red;
		 }
		 else {
		   labelHaveCount.color = Color.white;
		 }
   }
   
   // 延时调用，并记录延时器，以便强制停转时统一停止
   private void DelayInvoke(float delay, System.EventHandler handler){
      // A null timer is not recorded, so the cleanup in ROTATE_STATE_SHOW_AWARD_DIALOG cannot
      // reach it.
      DispatcherTimer timer = UIHelper.DelayInvoke(delay, handler);
      if(timer != null){
         listRunDispatcherTimer.Add(timer);
      }
   }
   
   
   /// <summary>
   /// With no items the window closes after the hint; otherwise nothing happens unless the wheel is
   /// idle.
   /// </summary>
   private void clickLotteryEvent(GameObject go) {
      int totalGoodsCount=GoodsManager.GetTotalGoodsCountByID(BAO_ZHU_GOOD_ID);
      if(totalGoodsCount<=0){
         Super.HintMainText(Localization.Get("STR_BAOZHUSHULIANGBUZU5439"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
         // 关闭界面
         Close();
      }else{
         // Ignoring clicks outside ROTATE_STATE_NONE keeps a second request from being sent while
         // a spin is running.
         if(rotateState==ROTATE_STATE_NONE){
	         if(canLotterySize>0){
	            if (GoodsManager.IsBagFull()) {
					   Super.HintMainText(Localization.Get("STR_BEIBAOYIMANQINGLI2618"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
					   return;
					}
               
               string sSendMsg = TMTools.GetStringWithSplitStr(":", BAO_ZHU_GOOD_ID);
	            // Only the request is sent here; canLotterySize and the item count change when
	            // showAwardGoodDialog gets the award reply.
	            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GET_FIRECRACKER_AWARD,sSendMsg);
	         }else{
	            Super.HintMainText(Localization.Get("STR_CHOUJIANGCISHUBUZU4752"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
	         }
         }
   	}
   }
   
   
   protected override void OnUILoadFinish(bool bSuccess) {
   		// Asks for today's count once the UI exists, so SetDayLotterySize can write to the label.
   		sendGetLotterySize(); // 发送请求当天已经摇骰子总次数
	}

   
   public override void Update(float deltaTime){
		base.Update(deltaTime);
		
		switch(rotateState){
		   case ROTATE_STATE_NONE:
            break;
		   case ROTATE_STATE_JIA_SU:
         // Accelerates by ADD_SPEED per second up to ADD_SPEED degrees per frame: from 0.5 it caps
         // after about 0.98 s, just before the 1 s timer moves to ROTATE_STATE_CHI_XU.
         rotateAngleFrameSpeed+=ADD_SPEED*deltaTime;
         if(rotateAngleFrameSpeed>=ADD_SPEED){
            rotateAngleFrameSpeed=ADD_SPEED;
         }
		      break;
		   case ROTATE_STATE_CHI_XU:
		      //一开始（部分2）
		      // 持续相旋转，直到收到服务器的应转目的地的消息
		      break;
		   case ROTATE_STATE_JIAN_SU:
		      // 减速每一帧减去的角度
		      rotateAngleFrameSpeed-=ADD_SPEED*deltaTime;
            if(rotateAngleFrameSpeed<JIAN_SU_END_SPEED){
               rotateAngleFrameSpeed=JIAN_SU_END_SPEED;
            }
			   break;
			case ROTATE_STATE_SLOW_STOP:
			   // Interpolates linearly from lerpStartAngle to lerpEndAngle over lerpTotalTime,
			   // then hands over to the final settle.
			   lerpCurrentTime+=deltaTime;
			   float kSpS=lerpCurrentTime/lerpTotalTime;
			   if(kSpS>=1){
			      kSpS=1;
			   }
			   float angleSpS=Mathf.Lerp(lerpStartAngle, lerpEndAngle, kSpS);
			   SetcurrentZhiZhenAngle(angleSpS);
			   if(kSpS>=1){
			      setState(ROTATE_STATE_STOP);
			   }
			   break;
			case ROTATE_STATE_STOP:
			   lerpCurrentTime+=deltaTime;
			   float kS=lerpCurrentTime/lerpTotalTime;
			   if(kS>=1){
			      kS=1;
			   }
			   float angleS=Mathf.Lerp(lerpStartAngle, lerpEndAngle, kS);
			   SetcurrentZhiZhenAngle(angleS);
			   if(kS>=1){
			      setState(ROTATE_STATE_SHOW_AWARD_DIALOG);
			   }
			   break;
			case ROTATE_STATE_SHOW_AWARD_DIALOG:
			   break;
		}
		// Free spinning applies only to the three timed stages; the lerp stages set the angle
		// directly.
		if(rotateState==ROTATE_STATE_JIA_SU || rotateState==ROTATE_STATE_CHI_XU || rotateState==ROTATE_STATE_JIAN_SU){
		   
		   bool isRight=true; // 根据路径逆时针还是顺时针
		   int deltaAngle=isRight?-1:1;
      		// deltaAngle is -1, so the pointer angle falls and turns clockwise like the icon
      		// layout.
      		float angle=currentZhiZhenAngle + rotateAngleFrameSpeed*deltaAngle;
		   SetcurrentZhiZhenAngle(angle);
		}
   }
   
   // 设置指针的旋转角度
   private void SetcurrentZhiZhenAngle(float newAngle) {
      // The C# remainder keeps the sign, so the angle stays in (-360, 360): -370 becomes -10, and
      // the crossing checks in setState depend on that sign.
      currentZhiZhenAngle=newAngle%360;
      spriteZhiZhen.transform.localEulerAngles = new Vector3(0, 0, currentZhiZhenAngle);
   }
   
   // 发送请求，抽奖总次数配置相关信息
   public static void sendGetFirecrackerLotteryTotalSize(){
      string sSendMsg = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
   	GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GET_FIRECRACKER_GET_CONFIG_INFOR,sSendMsg);
   }
   
   // 发送请求当天已经摇骰子总次数
   private void sendGetLotterySize(){
      string sSendMsg = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
   	GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GET_FIRECRACKER_GET_TODAY_LOTTERY_SIZE,sSendMsg);
   }
   
   /// <summary>
   /// The ID appears only in the log line; the request itself carries just the role ID.
   /// </summary>
   private void sendShowAwardGoodDialog(int baoZhuChouJiangId) {
      string sSendMsg = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
      GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GET_FIRECRACKER_GET_AWARD,sSendMsg);
      DebugOutLogFile.OutLog(Localization.Get("STR_KEHUDUANFASONGLING5440")+baoZhuChouJiangId);
   }
   
   /// <summary>
   /// Refreshes the item count and today's count before showing the award, so the next click sees
   /// the new limits.
   /// </summary>
   public void showAwardGoodDialog(int baoZhuChouJiangId,int dayLotterySize) {
     updateBaoZhuGoodNum(); // 更新老虎包数量
     SetDayLotterySize(dayLotterySize); // 设置今天老虎包的抽奖次数
     
     DebugOutLogFile.OutLog(Localization.Get("STR_SHIFOUBAOHAN5441")+dictAllAwardGoodData.ContainsKey(baoZhuChouJiangId)+" baoZhuChouJiangId:"+baoZhuChouJiangId);
     
     GoodsIcon goodsIcon;
     // The wheel goes back to idle when the award tips window reports a selection.
     if (dictAllAwardGoodData.TryGetValue(baoZhuChouJiangId, out goodsIcon)) {
         GoodsData awardGoodData = goodsIcon.goodsData;
          NotifyMsgWithGoodsData awardTipsData = new NotifyMsgWithGoodsData();
             awardTipsData.goodsDataList = new System.Collections.Generic.List<GoodsData>();
            awardTipsData.goodsDataList.Add(awardGoodData);
         PlayZone.GetInstance().AwardTipsDatas.Add(awardTipsData);
         PlayZone.GetInstance().OpenAwardTipsWindow(false);
         awardTipsData = null;
             
         // 创建一个插入一个奖励窗口，当处理结束后，重新设置转盘的状态
         AwardGoodsTipsUILogic logic=GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_AwardGoodsTipsUILogic) as AwardGoodsTipsUILogic;
         logic.DPSelectedItem+= delegate(object s, DPSelectedItemEventArgs e)
         {
             setState(ROTATE_STATE_NONE);
         };
      }
      
      // 这个判断是为了防止在点击了"关闭"按钮后，对象已经销毁了，访问"logic"实例时，会出现Bug
         AwardGoodsTipsUILogic logicClick=GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_AwardGoodsTipsUILogic) as AwardGoodsTipsUILogic;
         // If no tips window is open, nothing would ever fire DPSelectedItem, so the wheel is
         // reset here to avoid staying stuck outside ROTATE_STATE_NONE.
         if(logicClick==null || logicClick.isOpen()==false){
            DebugOutLogFile.OutLog(Localization.Get("STR_BUJIUYICIJIANGLI5442"));
            setState(ROTATE_STATE_NONE);
         }
   }
   
   // 升级更新后的服务器协议方法
   // 作用相同，但是进行了重载，参数不一样
   public static void showAwardGoodDialog(int baoZhuChouJiangId) {
          Server.Data.GoodsData awardGoodData=GoodsManager.Parse(BaoZhuLotteryVO.GetBaoZhuLotteryVO(baoZhuChouJiangId).GoodsId,false);
          if (awardGoodData==null) {
             return;
          }
          NotifyMsgWithGoodsData awardTipsData = new NotifyMsgWithGoodsData();
             awardTipsData.goodsDataList = new System.Collections.Generic.List<GoodsData>();
             awardTipsData.goodsDataList.Add(awardGoodData);
          PlayZone.GetInstance().AwardTipsDatas.Add(awardTipsData);
          PlayZone.GetInstance().OpenAwardTipsWindow(false);
          awardTipsData = null;
   }

    /// <summary>
    /// Mask clicks also land here, but only the close button closes the window. During a spin any
    /// click forces the end state, and the close button also schedules the close for after it.
    /// </summary>
    private void ClickCloseEvent(GameObject go){
       if(rotateState==ROTATE_STATE_NONE){
          if(go==btnClose.gameObject){
             Close();    //  显示关闭指定的窗口
          }
       }else if(rotateState!=ROTATE_STATE_SHOW_AWARD_DIALOG){
            if(go==btnClose.gameObject){
                isFocousClose=true;
            }
            
            // 强制停转，指针移动
            this.isForcedAssignZhiZhenAngle=true;
            // Jumping straight to ROTATE_STATE_SHOW_AWARD_DIALOG stops the pending stage timers
            // and snaps the pointer, so the award is still requested for the drawn prize.
            setState(ROTATE_STATE_SHOW_AWARD_DIALOG);
       }else{
          if(go==btnClose.gameObject){
             Close();
          }
       }
   }

	/// <summary>
	/// Shared by the two lerp stages: setState fills them on entry and Update advances
	/// lerpCurrentTime.
	/// </summary>
	private float lerpStartAngle=0;
	private float lerpEndAngle=0;
	private float lerpTotalTime=0;
	private float lerpCurrentTime=0;
	private float currentZhiZhenAngle=0;
   private GoodsIcon destGoodIcon=null;
   private bool isFocousClose=false;
   
   // 设置转盘的状态
   private void setState(byte rotateState){
      this.rotateState=rotateState;
      switch(rotateState){
         case ROTATE_STATE_NONE:
            rotateAngleFrameSpeed=0.5f;
            SetcurrentZhiZhenAngle(0);
            // 移除转动完毕后，创建的发光特效
            if(destGoodIcon!=null){
		         string sBgEffect = "BackgroundSprite/LotterEffect";
		         Transform tsfChild = destGoodIcon.transform.FindChild(sBgEffect);
		         if(tsfChild!=null){
		            tsfChild.gameObject.SetActive(false);
		         }
            }
            break;
		   case ROTATE_STATE_JIA_SU:
		      DelayInvoke(1, (sender, e) => {
	            setState(ROTATE_STATE_CHI_XU);
	         });
            break;
		      //一开始（部分2）
		      // 持续相旋转，直到收到服务器的应转目的地的消息
         case ROTATE_STATE_CHI_XU:
		      DelayInvoke(0.5f, (sender, e) => {
	            setState(ROTATE_STATE_JIAN_SU);
	         });
            break;
         case ROTATE_STATE_JIAN_SU:
		      DelayInvoke(1.0f, (sender, e) => {
	            setState(ROTATE_STATE_SLOW_STOP);
	         });
			   break;
			case ROTATE_STATE_SLOW_STOP:
			   // 设置起始角度
			   lerpStartAngle = currentZhiZhenAngle;
            
            // 设置目的地角度
            lerpEndAngle=45-45*(destChouJiangId-1);
            
            //处理跨区角度，先左后右
		      if(lerpStartAngle>0 && lerpEndAngle<0) {
		         //跨区
		         lerpStartAngle-=360;
		      }else if(lerpStartAngle<0 && lerpEndAngle>=0) {
		         //跨区
		         lerpStartAngle=360+lerpStartAngle;
		      }
		      
		      // 处理从右往左转的情形
		      if(lerpStartAngle<0 && lerpEndAngle<0){
		         // Both angles negative and start below end: adding 360 to the start keeps the
		         // motion decreasing, that is clockwise. With start 30 and end -45, the first
		         // branch gives -330, this one gives 30 again, and the lerp runs 30 to -45.
		         if(lerpStartAngle<lerpEndAngle){
		            lerpStartAngle=360+lerpStartAngle;
		         }
		      }else if(lerpStartAngle>0 && lerpEndAngle>0){
		         // Both angles positive and start below end: the end moves down by 360 so the
		         // pointer still turns clockwise.
		         if(lerpStartAngle<lerpEndAngle){
		            lerpEndAngle-=360;
		         }
		      }
			   
            
            // 算出总共耗时
            lerpTotalTime=SLOW_STOP_TIME/360*(lerpStartAngle-lerpEndAngle);
				// Start 0 with a positive end, such as destChouJiangId 0 with end 45, passes every
				// branch unchanged and gives a negative time, which is replaced by 2 seconds.
				if(lerpTotalTime<0){
				   lerpTotalTime=2;
				}
				
			   lerpCurrentTime=0;
			   break;
			case ROTATE_STATE_STOP:
			   // 设置起始角度
			   lerpStartAngle = currentZhiZhenAngle;
            
            // 设置目的地角度
            lerpEndAngle=45-45*destChouJiangId;
            // The integer overload returns -8 to 7, so the pointer stops a little off the slot
            // centre.
            float kk=UnityEngine.Random.Range(-8,8);
            lerpEndAngle+=kk;
            
            
            //处理跨区角度
		      if(lerpStartAngle>0 && lerpEndAngle<0) {
		         //跨区
		         lerpStartAngle-=360;
		      }else if(lerpStartAngle<0 && lerpEndAngle>=0) {
		         //跨区
		         lerpStartAngle=360+lerpStartAngle;
		      }
		      
		      // 处理从右往左转的情形
		      if(lerpStartAngle<0 && lerpEndAngle<0){
		         if(lerpStartAngle<lerpEndAngle){
		            lerpStartAngle=360+lerpStartAngle;
		         }
		      }else if(lerpStartAngle>0 && lerpEndAngle>0){
		         if(lerpStartAngle<lerpEndAngle){
		            lerpEndAngle-=360;
		         }
		      }
            
            // 算出总共耗时
            lerpTotalTime=STOP_TIME;
			   lerpCurrentTime=0;
			   break;
			case ROTATE_STATE_SHOW_AWARD_DIALOG:
			   // 停止所有未执行的延时器
			   for (int i = 0; i < listRunDispatcherTimer.Count; i++) {
			     listRunDispatcherTimer[i].Stop();
				  listRunDispatcherTimer[i].Dispose();
				  listRunDispatcherTimer[i].Tick=null;
			   }
			   listRunDispatcherTimer.Clear(); // 通知GC进行回收，能避免内存泄漏
			   
			   // 获取物品实例
			   if(dictAllAwardGoodData.TryGetValue(destChouJiangId, out destGoodIcon)){
			      string sBgEffect = "BackgroundSprite/LotterEffect";
			      Transform tsfChild = destGoodIcon.transform.FindChild(sBgEffect);
			      // The effect is created once per icon, named LotterEffect, and later only
			      // toggled, until UpdateAllGood or Close destroy it.
			      if(tsfChild==null){
			         Transform backgroudSprite = destGoodIcon.transform.FindChild("BackgroundSprite");
			         if(backgroudSprite==null){
			            backgroudSprite=destGoodIcon.transform;
			         }
			   
			        GameObject goEffect = NGUITools.AddChild(backgroudSprite.gameObject, goChouJiangEffect);
			        goEffect.name=sBgEffect.Split('/')[1];
			        tsfChild=goEffect.transform;
			     
			         // 特效，显示在底层
		            Renderer[] objrndBgs = tsfChild.GetComponentsInChildren<Renderer>();
		            for(int i=0;i<objrndBgs.Length;i++){
		               TMUIRendererWidget objbRnd = objrndBgs[i].gameObject.GetComponent<TMUIRendererWidget>();
		               if(null==objbRnd){
		                  objbRnd=objrndBgs[i].gameObject.AddComponent<TMUIRendererWidget>();
		               }
		               // Gives the copied effect the same render queue as the background effect
		               // set up in InitializeComponent.
		               objbRnd.queue = TMUIRendererQueue.InFrontOfWidget;
		            }
			      }
               if(tsfChild!=null){
	               tsfChild.gameObject.SetActive(true);
               }
		      }
            
            // 强制停转，指针移动
            if(isForcedAssignZhiZhenAngle){
				            // Puts the pointer on the same base angle that ROTATE_STATE_STOP aims
				            // at, without the random offset.
				            SetcurrentZhiZhenAngle(45-45*destChouJiangId);
				           isForcedAssignZhiZhenAngle=false;
            }
            
            // The award request goes out even when the window is closed first, so the award is
            // still shown after a forced close.
            UIHelper.DelayInvoke(0.5f, (sender, e) => {
               
               if(isFocousClose){
               //强制关闭
               Close();
               }
               
               // 发送显示奖励物品消息
               sendShowAwardGoodDialog(destChouJiangId);
	         });
             break;

      }
   }
    
    
    public override void Close() {
        
       // Returning early makes Close safe to call again, as Open does before reopening.
       if(!m_bIsOpen){return;}
       if(dictAllAwardGoodData!=null){
          DictionaryView<int,GoodsIcon>.Enumerator enumerator = dictAllAwardGoodData.GetEnumerator();
	      while(enumerator.MoveNext()){
	         GoodsIcon iconView = enumerator.Current.Value;
   
         if(iconView != null){
         	   string sBgEffect = "BackgroundSprite/LotterEffect";
		         Transform tsfChild = iconView.transform.FindChild(sBgEffect);
		               
		         if(tsfChild != null){
		            UnityEngine.Object.Destroy(tsfChild.gameObject);
		         }
		      }
   
		   }
		   dictAllAwardGoodData.Clear();
		   dictAllAwardGoodData = null;
		}
		base.Close();
		// Unhooks the mask click and gives the blur texture back to UIManage, so a later Open
		// fetches a fresh one.
		if (	m_Mask	&&	 m_Mask.mainTexture	) {
				//一个暂时的界面，停留没多少时间，无需一直占用内存，而且退出后需要模糊背景，让总的界面可以参与GC回收
				UIEventListener.Get(	m_Mask.gameObject	).onClick -=	new UIEventListener.VoidDelegate (this.ClickCloseEvent);
				UIManage.GetInstance().ReleaseBlurSceneBackground(m_Mask.mainTexture	as	UnityEngine.RenderTexture, false);
				m_Mask.mainTexture = null;
			}

    }

}
