/*
 * Lays out a one-column vertical NGUI table of menu items and, while the list is dragged or
 * springing back, moves each item's x to the x of the nearest point in a path built from reference
 * transforms, so the items follow that path as they scroll vertically. OnTabInitOver sets up the
 * table, then InitShow hooks drag handlers onto the items and the background, resets the scroll
 * view, schedules the pop-in tween and an end-of-init stop, and builds the point list. The flag
 * isSartMove gates Reposition, which Update calls every frame. Drag start, drag and an enabled
 * spring panel set the flag; drag end, spring finish and initEnd clear it. The tab selection calls
 * are passed on to the module panel when one is assigned.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

///<summary>
///纵向滚动列表，可设置控件在Y轴上的位置对应在X轴上的位置
///</summary>
public class MyGameScrollView : MonoBehaviour {
    /// <summary>
    /// 控制菜单出现
    /// </summary>
    public TweenPosition m_TweenPosition;
    /// <summary>
    /// 控制机制
    /// </summary>
    public TMUIModulePanel m_TMUIModulePanel;
    /// <summary>
    /// 关闭界面动画
    /// </summary>
    public AutomaticResetTweenToBeginning m_ARTTB;

    /// <summary>
    /// 菜单项排列组建
    /// </summary>
    public UITable m_UITable;

    /// <summary>
    /// 背景
    /// </summary>
    public UIWidget m_Background;
    /// <summary>
    /// 滚动组建
    /// </summary>
    public TMScrollView m_TMScrolWiew;
    /// <summary>
    /// 需要设置拖动管控的菜单
    /// </summary>
    public List<Transform> tabTransform = new List<Transform>();
    /// <summary>
    /// 设置坐标的参考值列表
    /// </summary>
    public Transform[] piontTransform;
    /// <summary>
    /// 程序运行的坐标点
    /// </summary>
    private List<Vector3> piont = new List<Vector3>();
    /// <summary>
    /// 是否监控输入刷新位置
    /// </summary>
    public bool isSartMove = true;
    /// <summary>
    /// Set only once InitShow has reference points. Reposition and the spring-panel checks do
    /// nothing while it is false, and OnDestroy clears it.
    /// </summary>
    private bool isinit = false;
    /// <summary>
    /// Scratch value for Reposition that holds the nearest point found for the current item. It is
    /// reset to zero for each item.
    /// </summary>
    private Vector3 end = Vector3.zero;
    /// <summary>
    /// The list replaces tabTransform only when m_UITable is assigned. Otherwise tabTransform stays
    /// empty after Clear, and InitShow hooks only the background.
    /// </summary>
    public void OnTabInitOver(List<Transform> list,bool isUseTween=true)
    {
        tabTransform.Clear();
        if (m_UITable != null)
        {
            m_UITable.columns = 1;
            m_UITable.direction = UITable.Direction.Down;
            m_UITable.sorting = UITable.Sorting.None;
            m_UITable.pivot = UIWidget.Pivot.Top;
            m_UITable.cellAlignment = UIWidget.Pivot.Top;
            m_UITable.hideInactive = true;
            m_UITable.keepWithinPanel = false;
            m_UITable.padding = new Vector2(0, -20);
            tabTransform = list;
            m_UITable.Reposition();
        }
        //打开时用动画
        if (isUseTween)
        {
            // InitShow builds the points at once. They are built again when the TweenPosition
            // finishes, from the reference transforms' world positions at that moment.
            InitShow();
            //设置坐标点,在弹出完成之后再设置
            if (m_TweenPosition != null) { m_TweenPosition.onFinished.Clear(); m_TweenPosition.SetOnFinished(() => {
                InitPointData();
            }); }

        }
        else //打开时直接显示界面
        {
            //没有打开动画就直接关闭
            if (m_ARTTB != null) { m_ARTTB.SetAllTweenResetToEnd(); m_ARTTB.enabled = false; }
            InitShow();
        }
    }
    /// <summary>
    /// 利用动画关闭界面,调用方要关闭物体
    /// </summary>
    public void PlayCloseTween()
    {
        if (m_ARTTB != null) { m_ARTTB.SetAllTweenPlayReverse(); }
    }
    /// <summary>
    /// 开启菜单控制机制
    /// </summary>
    /// <param name="_SelectedTabDelegate">菜单开启后要回调的函数</param>
    /// <param name="_tab">第几个菜单的索引</param>
    public bool InItTabStateControlForOpenUI(Func<int, bool> _SelectedTabDelegate,int _tab)
    {
        if (m_TMUIModulePanel != null)
        {
           m_TMUIModulePanel.InItTabStateControlForOpenUI(_SelectedTabDelegate,_tab);
            
        }
        // Returns true whether or not a module panel is assigned.
        return true;
    }
    /// <summary>
    /// 关闭菜单控制机制
    /// </summary>
    /// <param name="_tab">菜单的索引</param>
    public void ClearForTabStateControlCloseUI(int _tab)
    {
        if (m_TMUIModulePanel != null)
        {
            m_TMUIModulePanel.ClearForTabStateControlCloseUI(_tab);
        }
    }
    /// <summary>
    /// 获取当前选中的菜单
    /// </summary>
    public int GetSelectedTab() {
        if (m_TMUIModulePanel != null)
        {
            return m_TMUIModulePanel.GetSelectedTab();
        }
        // Reports tab 0 when no module panel is assigned.
        return 0;
    }
    /// <summary>
    /// 根据位置选中菜单
    /// </summary>
    /// <param name="_tab">菜单的索引</param>
    public void SelectTab(int _tab)
    {
        if (m_TMUIModulePanel != null)
        {
            m_TMUIModulePanel.SelectTab(_tab);
        }
    }
    /// <summary>
    /// 设置选中菜单后的回调
    /// </summary>
    /// <param name="_SelectedTabDelegat">回调函数</param>
    public void SetTabDelegate(Func<int,bool> _SelectedTabDelegat)
    {
        if (m_TMUIModulePanel != null)
        {
            m_TMUIModulePanel.SetTabDelegate(_SelectedTabDelegat);
        }
    }
  
    /// <summary>
    /// 初始化显示
    /// </summary>
    void InitShow() {
        // With no reference points there is nothing to snap to, so setup stops before any hooks
        // are added and isinit stays false. Reposition then never acts.
        if (piontTransform == null) { return; }
        if (piontTransform.Length == 0) { return; }
        isinit = true; 
        //统一添加需要排序的item
        for (int i = 0; i < tabTransform.Count; i++){
            if (tabTransform[i] == null) { continue; }
            // The handlers are assigned, not added, so calling InitShow again replaces them
            // instead of stacking them.
            UIEventListener.Get(tabTransform[i].gameObject).onDrag = DragBackground;
            UIEventListener.Get(tabTransform[i].gameObject).onDragEnd = OnDragEnd;
            UIEventListener.Get(tabTransform[i].gameObject).onDragStart = OnDragStart;
        }
        //背景添加排序item
        if(m_Background!=null){ 
            UIEventListener.Get(m_Background.gameObject).onDrag = DragBackground;
            UIEventListener.Get(m_Background.gameObject).onDragEnd = OnDragEnd;
            UIEventListener.Get(m_Background.gameObject).onDragStart = OnDragStart;
        }
        if(m_TMScrolWiew!=null){
            m_TMScrolWiew.ResetPosition();
        }
        //控制滚动结束后的回调
        if (m_TMScrolWiew != null) { m_TMScrolWiew.m_SpringPanel.onFinished = onFinished; }
        // After 1 s, initEnd clears isSartMove, so items stop following the path once opening
        // settles, until a drag or spring sets it again. The string must match the method name.
        Invoke("initEnd",1f);
        //延时播放弹出动画
        Invoke("StartTweenAnim",0.3f);
        //设置坐标点
        InitPointData();
        Reposition();

    }
    /// <summary>
    /// 计算菜单项位置
    /// </summary>
    void InitPointData() {
        // The list is rebuilt from the current world positions of piontTransform.
        // TMTools.GetPonitList turns those positions, with 90, into the points used for snapping.
        piont.Clear();
        Vector3[] vecterList = new Vector3[piontTransform.Length];
        for (int i = 0; i < piontTransform.Length; i++) { vecterList[i] = piontTransform[i].position; }
        piont.AddRange(TMTools.GetPonitList(vecterList, 90));
       
    }
    /// <summary>
    /// 播放动画
    /// </summary>
    void StartTweenAnim() {
        if (m_ARTTB != null)
        {
            m_ARTTB.SetAllTweenRest();
            m_ARTTB.enabled = true;
        }

    }
    /// <summary>
    /// 初始化结束，停止刷新位置
    /// </summary>
    void initEnd()
    {
        isSartMove = false;
        // Also cancels any other pending initEnd, for example when InitShow ran twice within one
        // second.
        CancelInvoke("initEnd");
    }
    /// <summary>
    /// 滚动结束
    /// </summary>
    void onFinished()
    {
        isSartMove = false;
    }
    /// <summary>
    /// 位置排序
    /// </summary>
    void Reposition()
    {
        // The non-short-circuit & gives the same result as && here.
        if (isSartMove& isinit)
        {
     
            // Each item gets the point nearest to it in x/y, and only that point's x is taken, so
            // y stays as scrolled. Example: item (3,5), points (0,4) and (2,9): the distances are
            // 3.16 and 4.12, so the item moves to x 0. With no points, end stays zero and x
            // becomes 0.
            for (int i = 0; i < tabTransform.Count; i++){
                if (tabTransform[i] == null) { continue; }
                end = Vector3.zero;
                float distance = float.MaxValue;
                for (int j = 0; j < piont.Count; j++)
                {
                    float x = Vector2.Distance(new Vector2(tabTransform[i].position.x, tabTransform[i].position.y), new Vector2(piont[j].x, piont[j].y));
                    if (distance > x)
                    {
                        distance = x;
                        end = piont[j];
                    }
                }
                // The position is written only when x differs, which avoids transform changes that
                // would not move anything.
                if (tabTransform[i].position.x != end.x)
                {
                    tabTransform[i].position = new Vector3(end.x, tabTransform[i].position.y, tabTransform[i].position.z);
                }
            }
            // InitShow can call this without a scroll view assigned, so it is checked here.
            if (m_TMScrolWiew != null) { m_TMScrolWiew.panel.Refresh(); }
        }
    }
    /// <summary>
    /// 拖拽背景响应
    /// </summary>
    void DragBackground(GameObject go, Vector2 delta)
    {
        // Snaps the items the same way Reposition does, but skips the isinit and isSartMove
        // checks. Setting the flag keeps Update snapping after this drag event.
        isSartMove = true;
        for (int i = 0; i < tabTransform.Count; i++){
            if (tabTransform[i] == null) { continue; }
            Vector3 v = Vector3.zero;
            float distance = float.MaxValue;
            for (int j = 0; j < piont.Count; j++)
            {
                float x = Vector2.Distance(new Vector2(tabTransform[i].position.x, tabTransform[i].position.y), new Vector2(piont[j].x, piont[j].y));
                if (distance > x)
                {
                    distance = x;
                    v = piont[j];
                }
            }
            tabTransform[i].position = new Vector3(v.x, tabTransform[i].position.y, tabTransform[i].position.z);
        }

    }
    /// <summary>
    /// 拖拽结束
    /// </summary>
    void OnDragEnd(GameObject go)
    {
        // If the spring panel then runs, Update and LateUpdate set the flag again for as long as
        // it is enabled.
        isSartMove = false;

    }
    /// <summary>
    /// 拖拽开始
    /// </summary>
    void OnDragStart(GameObject go)
    {
        isSartMove = true;
    }
    /// <summary>
    /// 检测惯性
    /// </summary>
    public void LateUpdate()
    {
        if (m_TMScrolWiew == null) { return; }
        // Same check as in Update, so a spring panel enabled after Update in the same frame is
        // caught before the next Reposition.
        if (m_TMScrolWiew.m_SpringPanel != null && m_TMScrolWiew.m_SpringPanel.enabled == true&&isinit)
        {
            isSartMove = true;
        }
    }
    public void Update()
    {
        if (m_TMScrolWiew == null) { return; }
        if (m_TMScrolWiew.m_SpringPanel != null && m_TMScrolWiew.m_SpringPanel.enabled == true&&isinit)
        {
            isSartMove = true;
        }
        // Runs every frame but does nothing unless both isSartMove and isinit are true.
        Reposition();
    }
    /// <summary>
    /// 销毁解除引用
    /// </summary>
    public void OnDestroy()
    {
        isinit = false;
        isSartMove = false;
        // tabTransform may be the same list object the caller passed to OnTabInitOver, so Clear
        // empties the caller's list too.
        if (tabTransform != null) { tabTransform.Clear(); }
        if (piont != null) { piont.Clear(); }
    }
}
