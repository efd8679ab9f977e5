/*
 * Turns touches on a draggable on-screen stick into a direction for the rest of the game. OnPress
 * anchors the stick, and OnDrag moves the knob toward the touch, clamps it to radius, turns a
 * pointer sprite to face it and stores the offset in position. GetInputDirection and
 * GetInput36Direction turn that offset into 8 or 36 sector indices, and return -1 while it is
 * zero. When the stick is released, hidden or switched off, position goes back to zero and the
 * background fades to fadeOutAlpha after fadeOutDelay. SetJoyStickState is the static entry point
 * that other code uses to show or hide the open instance.
 */
using UnityEngine;
using System;
using AldaRix.GameEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Utilities;
using AldaRix.UIEngine;

public class JoystickLogic : SelroRel
{
    private const string joystickSpritebg = "joystickSpritebg";

    private const string joystickSprite = "joystickSprite";

    private const string joystickRing = "joystickRing";

    private const string Joystick = "Joystick";

    private const string ChooseSpr = "ChooseSpr";

    UISprite m_joystickSpritebg;

    GameObject m_joystickSprite;

    GameObject m_joystickRing;

    GameObject m_Joystick;

    UISprite m_ChooseSpr;

    /// <summary>
    /// True from a press until its release. OnDrag ignores input while it is false, and
    /// fadeOutJoystick does nothing while it is true.
    /// </summary>
    bool mPressed = false;

    public bool centerOnPress = false;

    /// <summary>
    /// Number of presses that each came within doubleTapTimeWindow of the one before. ResetJoystick
    /// zeroes it on every release.
    /// </summary>
    private int _tapCount = 0;

    public bool normalize = false;

    public Vector3 scale  = Vector3.one;

    /// <summary>
    /// Largest distance, in the knob's local units, that OnDrag lets the knob move from the centre
    /// of the stick.
    /// </summary>
    public float radius = 40f;

    private Vector3 _defaultJoystickPos;

    /// <summary>
    /// World-space anchor that drag offsets are measured from: either the touch point or the knob's
    /// position when the press began.
    /// </summary>
    public Vector3 userInitTouchPos  = Vector2.zero;

    /// <summary>
    /// Knob offset from centre after clamping. It stays (0,0) while idle, which makes both
    /// direction getters return -1.
    /// </summary>
    public Vector2 position  = Vector2.zero;

    public float deadZone = 2f;

    public float fadeOutAlpha = 0.2f;

    public float fadeOutDelay = 1f;

    public float doubleTapTimeWindow = 0.5f;

    private float lastTapTime = 0.0f;

    public GameObject doubleTapMessageTarget;

    public string doubleTabMethodeName;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_Joystick;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUI;
    }

    /// <summary>
    /// Reopening first closes any open instance, then loads the prefab and opens the form.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }

        base.Open();

        LoadUIByPath(UIConst.UI_MAINUI_JOYSTICK_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Render depth for the joystick window.
        WindowDepth = 2800;
    }

    /// <summary>
    /// Only unhooks the visibility callback that InitializeComponent added.
    /// </summary>
    public override void Close()
    {
        aTmUIPanel.Callback -= VisibleCallBack;
    }

    /// <summary>
    /// Caches the widgets, adds the panel to the stage and records where the stick sits at rest,
    /// which ResetJoystick restores. Then it hooks the drag and press handlers and the visibility
    /// callback.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        m_joystickSpritebg = GetSprite(joystickSpritebg);
        m_joystickSprite = GetGameObject(joystickSprite);
        m_joystickRing = GetGameObject(joystickRing);
        m_Joystick = GetGameObject(Joystick);
        m_ChooseSpr = GetSprite(ChooseSpr);

        AldaRix.GameEngine.GameAppRoot.m_MainGame.Stage.Add(aTmUIPanel);

        _defaultJoystickPos = m_Joystick.transform.localPosition;

        UIEventListener.Get(m_Joystick).onDrag = OnDrag;
        UIEventListener.Get(m_Joystick).onPress = OnPress;

        aTmUIPanel.Callback += VisibleCallBack;
    }

    /// <summary>
    /// On hide with the stick pushed, this stops the leader's movement by removing the role's
    /// StoryBoard and setting the leader to IdleStand. It then releases the press and centres the
    /// knob, so the character does not keep moving after the stick disappears.
    /// </summary>
    void VisibleCallBack(bool show)
    {
        if(show == false)
        {
            if (position != Vector2.zero)
            {
                StoryBoard.RemoveStoryBoard(Global.Data.RoleID);
                if (PlayZone.GetInstance().scene != null)
                {
                    LeaderSprite mLeader = PlayZone.GetInstance().scene.Leader;
                    if (mLeader != null)
                    {
                        mLeader.Action = GActions.IdleStand;

                    }
                }
                else
                {
                    MUDebug.LogError("摇杆---->场景为空");
                }
            }

            OnPress(null, false);

            if (null != m_joystickSprite)
                m_joystickSprite.transform.localPosition = Vector3.zero;
        }

    }

    public int tapCount
    {
        get
        {
            return _tapCount;
        }
        set
        {
            _tapCount = value;
        }
    }

    public bool CurrPressed
    {
        get { return mPressed; }
    }

    /// <summary>
    /// Does nothing unless the window is open. Deactivating zeroes position so no direction is
    /// reported. Activating schedules the usual fade.
    /// </summary>
    void SetJoystickActive(bool isActive)
    {
        if (!isOpen())
        {
            return;
        }

        m_Joystick.SetActive(isActive);

        if (isActive)
        {
            UIHelper.DelayInvoke(fadeOutDelay, (s, e) => { fadeOutJoystick(); });
        }
        else
        {
            position = Vector2.zero;
        }
    }

    protected override void SetVisible(bool bVisible)
    {
        base.SetVisible(bVisible);
        // Turns the stick back on whenever visibility changes, because SetJoystickActive(false)
        // may have left it off.
        if (!m_Joystick.activeSelf)
            m_Joystick.SetActive(true);
    }



    /// <summary>
    /// Tweens only the background's alpha down to fadeOutAlpha over 0.5 seconds, easing out. The
    /// next press tweens it back to white.
    /// </summary>
    void fadeOutJoystick()
    {
        if (mPressed)
            return;

        UIWidget widget = m_joystickSpritebg;
        if (widget == null)
            return;
        Color currColor = widget.color;
        Color targetColor = currColor;
        targetColor.a = fadeOutAlpha;
        TweenColor tweenColor = TweenColor.Begin(widget.gameObject, .5f, targetColor);
        tweenColor.method = UITweener.Method.EaseOut;


    }

    //UI事件回调
    public void OnPress(GameObject go, bool pressed)
    {
        if (m_joystickSprite != null)
        {
            mPressed = pressed;
            // Tap counting example with a 0.5 window: presses at t=1.0 and t=1.3 give tapCount 2,
            // and a third press at t=2.0 resets it to 1.
            if (pressed)
            {
                aTmUIPanel.StopAllCoroutines();

                //检测ui双击
                if ((Time.time < (lastTapTime + doubleTapTimeWindow)))
                    tapCount += 1;
                else
                    tapCount = 1;
                lastTapTime = Time.time;

                // With distance 0 the point is the ray's origin, which gives the touch's world
                // x,y. z is zeroed so the point lies on the UI plane.
                Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
                float distance = 0;

                Vector3 pos = ray.GetPoint(distance);
                pos.z = 0;

                // With centerOnPress the whole stick jumps to the finger. Otherwise the knob's
                // current spot becomes the anchor and the knob is placed once at once.
                if (centerOnPress)
                {
                    userInitTouchPos = pos;
                    TweenColor.Begin(m_joystickSpritebg.gameObject, 0.1f, Color.white).method = UITweener.Method.EaseIn;
                    m_Joystick.transform.position = userInitTouchPos;
                }
                else
                {
                    userInitTouchPos = m_joystickSprite.transform.position;
                    TweenColor.Begin(m_joystickSpritebg.gameObject, 0.1f, Color.white).method = UITweener.Method.EaseIn;
                    // Passing a null object skips the stop of auto follow-fight in OnDrag, so a
                    // plain press does not cancel it.
                    OnDrag(null,Vector2.zero);
                }

                // Grows the direction pointer to full size. ResetJoystick shrinks it back to 0.7.
                TweenScale.Begin(m_ChooseSpr.gameObject, 0.2f, Vector3.one);
            }
            else
            {
                ResetJoystick();
            }

        }
    }

    /// <summary>
    /// Runs only during a press. Every call re-reads the last touch position, so the delta argument
    /// goes unused, and the knob is rebuilt from userInitTouchPos.
    /// </summary>
    void OnDrag(GameObject go, Vector2 delta)
    {
        if (!mPressed)
            return;

        // Only a real drag event, with a non-null object, stops auto follow-fight.
        if (go && Global.Data.AutoFightData.FollowFighting)
            Global.Data.GameScene.StopAutoFollowFight();

        Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
        float distance = 0;

        Vector3 pos = ray.GetPoint(distance);
        pos.z = 0;

        Vector3 dif = pos - userInitTouchPos;

        if (dif.x != 0 || dif.y != 0)
        {
            dif = m_joystickSprite.transform.InverseTransformDirection(dif);
            dif = m_joystickSprite.transform.TransformDirection(dif);
            // z is flattened so the knob stays on the UI plane.
            dif.z = 0f;
        }
        m_joystickSprite.transform.position = userInitTouchPos + dif;

        Vector3 ctt = m_joystickSprite.transform.position;
        ctt.z = 0;
        m_joystickSprite.transform.position = ctt;

        // The knob's local offset is clamped to radius. For example, (30,40) has magnitude 50, and
        // with radius 40 it becomes (24,32).
        float mag = m_joystickSprite.transform.localPosition.magnitude;
        Vector3 nor = Vector3.ClampMagnitude(m_joystickSprite.transform.localPosition, float.MaxValue);
        //限制摇杆活动范围
        m_joystickSprite.transform.localPosition = Vector3.ClampMagnitude(m_joystickSprite.transform.localPosition, radius);

        //设置摇杆移动方向
        position = m_joystickSprite.transform.localPosition;

        //设置选择指针
        Vector2 chooseVector = new Vector2(0, 1);
        Vector2 tempPos = new Vector2(m_joystickSprite.transform.localPosition.x, m_joystickSprite.transform.localPosition.y);
        // Vector2.Angle gives an unsigned 0–180 from straight up. It is negated for a knob on the
        // right, so (10,10) gives -45 and the pointer's z rotation turns clockwise toward it.
        float angle = Vector2.Angle(chooseVector, tempPos.normalized);
        if (m_joystickSprite.transform.localPosition.x > 0 )
        {
            angle = angle * -1;
        }


        m_ChooseSpr.transform.localEulerAngles = new Vector3(0, 0, angle);

        if (normalize)
        {
            // InverseLerp(a,b,v) is (v-a)/(b-a) clamped to 0–1. With radius 40 and deadZone 2 that
            // is (1-40)/(2-40), which clamps to 1, so position becomes offset/40: a full push of
            // (24,32) gives (0.6,0.8).
            position = position / radius * Mathf.InverseLerp(radius, deadZone, 1);
        }
    }

    /// <summary>
    /// 关闭后复位摇杆位置
    /// </summary>
    void ResetJoystick()
    {
        // Runs on every release. It restores the resting layout and schedules the background fade.
        tapCount = 0;
        position = Vector2.zero;

        if (null != m_Joystick)
            m_Joystick.transform.localPosition = _defaultJoystickPos;

        if (m_joystickSprite)
            m_joystickSprite.transform.localPosition = Vector3.zero;

        if (m_ChooseSpr)
        {
            TweenScale.Begin(m_ChooseSpr.gameObject, 0.2f, new Vector3(0.7f, 0.7f, 1f));
        }

        UIHelper.DelayInvoke(fadeOutDelay, (s, e) => { fadeOutJoystick(); });
    }

    /// <summary>
    /// Returns -1 and a zero joyPosition while the stick is idle. Otherwise it returns an index
    /// from 0 to 7 and copies position out. Position is scaled by 1000 and truncated before the
    /// angle is taken.
    /// </summary>
    public int GetInputDirection(out Vector2 joyPosition)
    {
        joyPosition = Vector2.zero;
        int direction = -1;
        if (position.x != 0 || position.y != 0)
        {
            //计算角度
            //默认处理为8方向
            double angle = MovingUtils.GetAngle((int)(position.x * 1000), (int)(position.y * 1000));

            double B = Math.Abs(angle);

            // Sectors are 45 wide and centred on 0, ±45, ±90, ±135 and 180. Positive angles map to
            // 1–3 and negative ones to 7–5.
            if (B < 22.5)
            {
                direction = 0;
            }
            else if (B >= 22.5 && B < 67.5)
            {

                direction = angle > 0 ? 1 : 7;
            }
            else if (B >= 67.5 && B < 112.5)
            {
                direction = angle > 0 ? 2 : 6;
            }
            else if (B >= 112.5 && B < 157.5)
            {
                direction = angle > 0 ? 3 : 5;
            }
            else if (B >= 157.5)
            {
                direction = 4;
            }
            //换位
            if (direction >= 0)
            {
                // Shifts every index up by one and wraps 7 to 0. For example, -50 gives 7 and then
                // 0, while 30 gives 1 and then 2.
                direction = (direction + 1) % 8;
            }

            joyPosition = position;
        }

        return direction;
    }

    /// <summary>
    /// A finer version of GetInputDirection that returns an index from 0 to 35, or -1 while idle.
    /// </summary>
    public int GetInput36Direction(out Vector2 joyPosition)
    {
        joyPosition = Vector2.zero;
        int direction = -1;
        if (position.x != 0 || position.y != 0)
        {
            //计算角度
            double angle = MovingUtils.GetAngle((int)(position.x * 1000), (int)(position.y * 1000));

            double B = Math.Abs(angle);

            // Each index covers 10°. For example, an angle of -25 gives 2, then 35-2 = 33,
            // then 34 after the shift.
            direction = (int)(B / 10);

            // Negative angles count down from 35, so the sectors on either side of 0 get
            // different indices.
            direction = angle >= 0 ? direction : 35 - direction;

            //换位
            if (direction >= 0)
            {
                // Near zero the two sides split. An angle of 5 gives 0 and then 1, while -5 gives
                // 35 and then 0.
                direction = (direction + 1) % 36;
            }

            joyPosition = position;
        }
        return direction;
    }

    public override void OnApplicationPause(bool pauseStatus)
    {
        // On resume from pause, this asks to show the stick again through the same checks as any
        // other caller.
        if (pauseStatus == false)
        {
            SetJoyStickState(true);
        }

    }

    /// <summary>
    /// Showing is refused while the global or role data is null. Either state applies only when the
    /// frame's joystick instance exists and is open. It sets the visibility flag and then the
    /// stick's active state.
    /// </summary>
    public static void SetJoyStickState(bool state)
    {
        if (state == true)
        {
            //如果数据为空，就不显示摇杆了
            if (Global.Data == null || Global.Data.roleData == null)
            {
                MUDebug.Log("角色数据为空，不能控制摇杆界面");
                return;
            }
        }

        if (GameUIFrameLogic.GetInstance().m_JoystickLogic != null && GameUIFrameLogic.GetInstance().m_JoystickLogic.isOpen())
        {
            GameUIFrameLogic.GetInstance().m_JoystickLogic.bSetVisible = state;
            GameUIFrameLogic.GetInstance().m_JoystickLogic.SetJoystickActive(state);
        }
    }
}
