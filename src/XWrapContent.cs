/*
 * Recycled scrolling list for an NGUI scroll view: a fixed pool of cells cloned from itemTemp,
 * enough to cover the panel's clip area plus one line, is reused for any number of data items.
 * InitItemData must run first; it builds the pool, splits the data into lines of maxLineCount in
 * ItemData, lays the cells out and binds them. After that, each clip move of the panel calls
 * WrapContent, which jumps cells that drift past half the pool's span to the other end. It rebinds
 * them through UpdateItem, which derives the data index from the cell's position. Selection flows
 * from a cell's callback through OnSelectItem into SelectItemIndex.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/**
 * @brief  自适应显示ITEM
 * 
 * 1.支持滚动列表方向： 垂直<向上,向下>， 水平<向前，向后>
 * 
 * 2.动态提取ITEM数据，只需要提供ItemData数据提供方法.
 *   void RefreshData(GameObject go, object o)
 *   
 * 3.没有滚动列表上下限定，只要ItemData数据源不空，可以无限滚动
 */

public class XWrapContent : MonoBehaviour
{
    public XBaseCell itemTemp;//添加到scrollview上的cell
    public int cellWidth = 100;//cell宽
    public int cellHeight = 100;//cell高
    public int maxLineCount = 1; //需要横排显示的个数  默认1个
    public Movement movement; //根据配置文件列表类型
    public bool startWithAnimation; //动画开关全局设置
    [HideInInspector]
    public float tweenDistance = 0.75f;
    [HideInInspector]
    public float tweenDuration = 0.2f;
    [HideInInspector]
    public float tweenOffsetDelay = 0.05f;
    [HideInInspector]
    public float tweenAllDelay = 0.1f;
    [HideInInspector]
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 0), new Keyframe(1, 1, 0, 0));

    /// <summary>
    /// Bounds on the line index a cell position may map to; CacheItemData sets one of them from the
    /// data and leaves the other as it was.
    /// </summary>
    int minIndex = 0;
    int maxIndex = 0;

    //只有在创建时初始化
    private Transform mTrans;//scrollview的画布
    private UIPanel mPanel;//scrollview的裁剪器
    private UIScrollView mScroll;//scrollview
    private bool mHorizontal = false;
    /// <summary>
    /// While true, WrapContent also rebinds cells that stay in place; InitItemData clears it once
    /// the first layout is done.
    /// </summary>
    private bool mFirstTime = true;
    /// <summary>
    /// Cleared during the entry animation, so clip moves do not wrap cells until OnTweenComplete
    /// has counted mChildren.Count finished tweens.
    /// </summary>
    private bool canMove = true;
    /// <summary>
    /// Total data items, used to hide cells whose index runs past the data.
    /// </summary>
    private int mDataCount = 0;
    /// <summary>
    /// Count of finished entry tweens.
    /// </summary>
    private int mNum = 0;

    //cell对象列表
    protected List<XBaseCell> mChildren = new List<XBaseCell>();
    //itemid-》itemData
    protected Dictionary<int, IEnumerable> ItemData = new Dictionary<int, IEnumerable>();

    private XBaseCell mLastSelectItem;
    private XBaseCell mSelectItem; //当前选择的item
    private int mSelectItemID = -1;
    public Action<object> OnSelectItemHandler;

    /// <summary>
    /// 选择第几个cell
    /// </summary>
    public int SelectItemIndex
    {
        set
        {
            // Setting the same index again does nothing, so the handler fires once per change.
            if (mSelectItemID == value)
                return;

            if (null != OnSelectItemHandler)
                OnSelectItemHandler(GetItemData(value));//选择了某个item时回调某个方法

            {
                if (null != mLastSelectItem)
                {
                    mLastSelectItem.OnSelectedItem(false);
                }

                // When the index is set from code with nothing selected yet, the cell is taken
                // from the pool by that index, or the first cell for zero or below. A click has
                // already set mSelectItem through OnSelectItem.
                if (null == mSelectItem && mSelectItemID < 0)
                {
                    if (value > 0)
                    {
                        mSelectItem = mChildren[value];
                    }
                    else
                    {
                        mSelectItem = mChildren[0];
                    }
                }
                mSelectItem.OnSelectedItem(true);
                mLastSelectItem = mSelectItem;
                mSelectItemID = value;
            }

    }
}

/// <summary>
/// 列表滚动方向
/// </summary>
public enum Movement
{
    HorizontalLeft,
    HorizontalRight,
    VerticalUp,
    VerticalDown,
}

/// <summary>
/// 刷新数据，设置item
/// </summary>
/// <param name="go"></param>
/// <param name="o"></param>
public delegate void RefreshDataDelegate(GameObject go, object o);
/// <summary>
/// Called by OnRefreshData with each cell's GameObject and its data item whenever a cell is bound.
/// </summary>
public RefreshDataDelegate RefreshDataDel;

/// <summary>
/// 初始化scroll
/// </summary>
/// <returns></returns>
private bool CacheScrollView()
{
    mTrans = transform;//scroll view的父物体的transform

    // Assigning onClipMove replaces any earlier handler on the panel, so this list drives wrapping
    // whenever the panel's clip moves.
    mPanel = NGUITools.FindInParents<UIPanel>(gameObject);//scroll view的父物体

    if (mPanel != null)
    {
        mPanel.onClipMove = OnMove;
        mScroll = mPanel.GetComponent<UIScrollView>();
    }

    if (mScroll == null)
    {
        return false;
    }

    // The layout axis comes from the scroll view's movement, while the movement field only picks
    // the sign and the pool size; scroll views that are neither purely horizontal nor vertical
    // make this return false.
    if (mScroll.movement == UIScrollView.Movement.Horizontal)//横向
    {
        mHorizontal = true;
    }
    else if (mScroll.movement == UIScrollView.Movement.Vertical)//纵向
    {
        mHorizontal = false;
    }
    else
    {
        return false;
    }
    return true;
}

/// <summary>
/// 初始化itemdata
/// </summary>
/// <param name="rable"></param>
private void CacheItemData(IEnumerable rable)
{
    ItemData.Clear();

    int presentLine = -1;
    mDataCount = 0;
    IEnumerator enumerator = rable.GetEnumerator();
    List<object> datalist = null;
    while (enumerator.MoveNext())
    {
        // maxLineCount is used as a modulus here, so it has to be above zero.
        if (mDataCount % maxLineCount == 0)
        {
            datalist = new List<object>();
            presentLine++;
        }

        datalist.Add(enumerator.Current);
        ItemData[presentLine] = datalist;

        mDataCount++;
    }

    // These two directions lay lines at negative coordinates, so the lowest allowed line is -2 in
    // the example above; the other directions allow lines up to 2.
    if (movement == Movement.HorizontalRight || movement == Movement.VerticalUp)
    {
        minIndex = -presentLine;
    }
    else
    {
        maxIndex = presentLine;
    }
}

/// <summary>
/// 动态创建item
/// </summary>
private void LoadItems()
{
    if (itemTemp == null) return;

    ClearChild();

    int initCount = GetInitChildrenCount();
    mFirstTime = true;
    for (int i = 0; i < initCount; i++)
    {
        XBaseCell child = GameObject.Instantiate(itemTemp) as XBaseCell;
        child.name = i.ToString();
        child.OnSelectItemHandler = OnSelectItem;
        child.OnSelectedItem(false);
        AddChild(child);
        if (CanStartWithAnimation())
        {
            // A 0-to-0 fade keeps new cells invisible until SetTweenAnimation gives them a real
            // fade.
            TweenAlpha t = child.gameObject.AddComponent<TweenAlpha>();
            t.from = 0f;
            t.to = 0f;
            t.animationCurve = animationCurve;
            t.ResetToBeginning();
            t.PlayForward();
        }

    }
}

void OnMove(UIPanel panel)
{
    if (canMove)
    {
        WrapContent();
    }
}

/// <summary>
/// 获得最大能创建的item数量
/// </summary>
/// <returns></returns>
int GetInitChildrenCount()
{
    // Also refreshes the cached panel, which the clip size below is read from.
    CacheScrollView();
    int count = 0;
    if (movement == Movement.HorizontalLeft || movement == Movement.HorizontalRight)
    {
        Vector4 baseClip = mPanel.baseClipRegion;
        count = Mathf.CeilToInt((float)baseClip.z / cellWidth) + 1;//第一行的item数量
    }
    else
    {
        // Example: a clip height of 450 with cellHeight 100 gives ceil(4.5)+1 = 6 lines, and
        // maxLineCount 3 makes that 18 cells; the +1 adds one spare line.
        count = Mathf.CeilToInt((float)mPanel.baseClipRegion.w / cellHeight) + 1;//第一列的item数量
    }
    if (maxLineCount > 0)
    {
        count *= maxLineCount;//最大数量为某一列某一行创建的数量
    }

    return count;
}

/// <summary>
/// 添加item。同时设置item的父物体位置等
/// </summary>
/// <param name="child"></param>
void AddChild(XBaseCell child)
{
    mChildren.Add(child);
    Transform t = child.transform;
    if (child.gameObject != null)
    {
        // Cells are parented under this object with a neutral local transform and this object's
        // layer, so positions set later are in this object's space.
        t.parent = transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        t.gameObject.layer = gameObject.layer;
    }
}

/// <summary>
/// 重设item的位置
/// </summary>
public void ResetChildPositions()
{
    int i = 0;
    for (int count = mChildren.Count; i < count; i++)
    {
        Transform t = mChildren[i].transform;
        int y = i % maxLineCount;
        int x = i / maxLineCount;

        if (mHorizontal)
        {
            t.localPosition = new Vector3(cellWidth * (movement == Movement.HorizontalRight ? -x : x), -y * cellHeight);
        }
        else
        {
            t.localPosition = new Vector3(cellWidth * y, (movement == Movement.VerticalUp ? -x : x) * cellHeight);
        }

        UpdateItem(mChildren[i], i);
    }
    // Returns the scroll view to its start once all cells are laid out and bound.
    mScroll.ResetPosition();//重设位置
}

/// <summary>
/// 拖动
/// </summary>
void WrapContent()
{
    // Half the pool's span along the scroll axis, with integer division before the 0.5 factor:
    // cellHeight 100, 18 cells and maxLineCount 3 give 1800/3*0.5 = 300, so ext is 600.
    float halfSize = mHorizontal ? cellWidth * mChildren.Count / maxLineCount * 0.5f : cellHeight * mChildren.Count / maxLineCount * 0.5f;

    //裁剪区域的角点转换到本地坐标
    Vector3[] corners = mPanel.worldCorners;
    for (int i = 0; i < 4; i++)
    {
        Vector3 v = corners[i];
        // Corners are taken into this object's local space so they compare directly with cell
        // local positions.
        v = mTrans.InverseTransformPoint(v);
        corners[i] = v;
    }

    Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);
    bool allWithinRange = true;
    float ext = halfSize * 2f;
    if (mHorizontal)
    {
        float xMax = corners[0].x - cellWidth;
        float xMin = corners[2].x + cellWidth;

        for (int i = 0, imax = mChildren.Count; i < imax; ++i)
        {
            Transform t = mChildren[i].transform;
            Vector3 pos = t.localPosition;
            float foffsetposX = pos.x - center.x;

            // A cell more than halfSize behind the clip center jumps one full pool span ahead. It
            // is moved and rebound only if its new line lies within minIndex..maxIndex, or the two
            // bounds are equal; otherwise it stays put and the data edge is flagged.
            if (foffsetposX < -halfSize)
            {
                pos.x += ext;
                foffsetposX = pos.x - center.x;
                int realIndex = Mathf.RoundToInt(pos.x / cellWidth);

                if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
                {
                    t.localPosition = pos;
                    UpdateItem(mChildren[i], i);
                }
                else
                {
                    allWithinRange = false;
                }
            }
            else if (foffsetposX > halfSize)
            {
                pos.x -= ext;
                foffsetposX = pos.x - center.x;
                int realIndex = Mathf.RoundToInt(pos.x / cellWidth);


                if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
                {
                    t.localPosition = pos;
                    UpdateItem(mChildren[i], i);
                }
                else
                {
                    allWithinRange = false;
                }
            }
            else if (mFirstTime)
            {
                //数据定义注册等都在这里调用
                UpdateItem(mChildren[i], i);
            }
        }
    }
    else
    {
        float yMax = corners[0].y - cellHeight;
        float yMin = corners[2].y + cellHeight;


        for (int i = 0, imax = mChildren.Count; i < imax; ++i)
        {
            Transform t = mChildren[i].transform;
            Vector3 pos = t.localPosition;
            float foffsetposY = pos.y - center.y;

            // Same jump as the horizontal branch, along y, with only the minIndex..maxIndex check.
            if (foffsetposY < -halfSize)
            {
                pos.y += ext;
                foffsetposY = pos.y - center.y;
                int realIndex = Mathf.RoundToInt(pos.y / cellHeight);

                if (minIndex <= realIndex && realIndex <= maxIndex)
                {
                    t.localPosition = pos;
                    UpdateItem(mChildren[i], i);
                }
                else
                {
                    allWithinRange = false;
                }
            }
            else if (foffsetposY > halfSize)
            {
                pos.y -= ext;
                foffsetposY = pos.y - center.y;
                int realIndex = Mathf.RoundToInt(pos.y / cellHeight);

                if (minIndex <= realIndex && realIndex <= maxIndex)
                {
                    t.localPosition = pos;
                    UpdateItem(mChildren[i], i);
                }
                else
                {
                    allWithinRange = false;
                }
            }
            else if (mFirstTime)
            {
                // On the first pass, cells that did not jump are still bound once.
                UpdateItem(mChildren[i], i);
            }
        }
    }

    // The scroll view is held within the panel only when some cell could not jump because the data
    // ran out, which stops scrolling at the ends.
    mScroll.restrictWithinPanel = !allWithinRange;
}

/// <summary>
/// 更新cell数据
/// </summary>
/// <param name="item">要更新的cell</param>
/// <param name="index">cell的索引</param>
void UpdateItem(XBaseCell item, int index)
{
    int realIndex = GetRealIndex(item.transform.localPosition);
    int wrapIndex = index % maxLineCount;

    // Reactivated first, so a cell hidden past the data end comes back when it jumps onto valid
    // data.
    if (!item.gameObject.activeInHierarchy)
        item.gameObject.SetActive(true);

    //把itemID保存进cell
    item.CellIndex = GetItemRealIndex(realIndex, wrapIndex);

    int itemIndex = item.CellIndex + 1;
    // CellIndex is zero-based, so with seven items, index 7 and above are hidden.
    if (itemIndex > mDataCount)
    {
        item.gameObject.SetActive(false);
        return;
    }

    object o = GetItemData(item.CellIndex);
    // The delegate or override gets the data first, then the cell itself, and then the cell's
    // selected state is matched to mSelectItemID.
    OnRefreshData(item.gameObject, o);
    item.OnRefreshItemData(o);
    item.OnSelectedItem(mSelectItemID == item.CellIndex);
}
int GetRealIndex(Vector3 pos)
{
    if (mScroll.movement == UIScrollView.Movement.Vertical)
    {
        return Mathf.Abs(Mathf.RoundToInt(pos.y / cellHeight));
    }
    else
    {
        return Mathf.Abs(Mathf.RoundToInt(pos.x / cellWidth));
    }
}

/// <summary>
/// 获取itemdata
/// </summary>
/// <param name="id">item的索引</param>
/// <returns></returns>
object GetItemData(int id)
{
    int presentLine = id / maxLineCount;
    int itemInLine = id % maxLineCount;
    IEnumerable datalist = null;
    object foundItem = null;
    if (ItemData.TryGetValue(presentLine, out datalist))
    {
        IEnumerator e = datalist.GetEnumerator();
        int index = 0;
        while (e.MoveNext())
        {
            if (index == itemInLine)
            {
                foundItem = e.Current;
                break;
            }
            index++;
        }
    }
    return foundItem;
}

/// <summary>
/// 选择某个item时被cell调用
/// </summary>
/// <param name="item"></param>
void OnSelectItem(XBaseCell item)
{
    // Set before the index, so the setter highlights the clicked cell.
    mSelectItem = item;
    SelectItemIndex = item.CellIndex;//记录此次选择的item的index
}

/// <summary>
/// itemid获取实际的cell
/// </summary>
/// <param name="id"></param>
/// <returns></returns>
XBaseCell GetRealItemByID(int id)
{
    int realIndex = GetItemRealIndex(id / 10, id % 10);
    int len = mChildren.Count;
    if (realIndex >= len)
    {
        return null;
    }
    return mChildren[realIndex];
}

/// <summary>
/// 获取item真实的索引
/// </summary>
/// <param name="realId"></param>
/// <param name="wrapIndex"></param>
/// <returns></returns>
int GetItemRealIndex(int realId, int wrapIndex)
{
    return realId * maxLineCount + wrapIndex;
}

public void ClearChild(bool bClear = true)
{
    for (int i = 0; i < mChildren.Count; i++)
    {
        // Cells for which U3DUtils.AS yields a GoodsIcon go back through
        // GoodIconManager.ReleaseGoodsIcon instead of being destroyed.
        GoodsIcon goodsIcon = AldaRix.GameEngine.Logic.U3DUtils.AS<GoodsIcon>(mChildren[i].gameObject);
        if (goodsIcon == null)
            GameObject.Destroy(mChildren[i].gameObject);
        else
            GoodIconManager.ReleaseGoodsIcon(goodsIcon);
    }
    mChildren.Clear();
}
#region api
public void ResetFirstTime()
{
    // Makes the next WrapContent bind cells that do not jump as well.
    mFirstTime = true;
}

/// <summary>
/// 整个流程需要调用这个函数，至少调用一次来初始化item
/// </summary>
/// <param name="rable"></param>
public void InitItemData(IEnumerable rable)
{
    ClearChild();
    // LoadItems also clears the pool and caches the scroll view through GetInitChildrenCount.
    LoadItems();

    // Data has to be cached before ResetChildPositions, because UpdateItem reads mDataCount and
    // ItemData.
    CacheItemData(rable);
    CacheScrollView();
    ResetChildPositions();

    if (CanStartWithAnimation())
    {
        // Wrapping stays off until OnTweenComplete has counted mChildren.Count finished tweens.
        canMove = false;
        mNum = 0;
        SetTweenAnimation();
    }

    for (int i = 0; i < mChildren.Count; i++)
    {
        mChildren[i].OnSelectedItem(false);
    }
    // Any selection is dropped, so the next SelectItemIndex set runs even for the old index.
    mSelectItem = null;
    mLastSelectItem = null;
    mSelectItemID = -1;
    mFirstTime = false;
}

public void RefreshItemData(IEnumerable rable)
{
    // With no pool yet, a refresh is a full initialisation.
    if (mChildren.Count <= 0)
    {
        InitItemData(rable);
        return;
    }

    //动态刷新所有ITEM
    CacheItemData(rable);
    WrapContent();

    int i = 0;
    for (int imax = mChildren.Count; i < imax; ++i)
    {
        Transform t = mChildren[i].transform;
        // Cells are hidden by pool index here, not by the data index their position maps to.
        if (i >= mDataCount)
        {
            NGUITools.SetActive(t.gameObject, false);
        }
        else
        {
            UpdateItem(mChildren[i], i);
        }
    }
}

#endregion
protected virtual void OnRefreshData(GameObject go, object o)
{
    // Subclasses may override this; the default forwards to RefreshDataDel when one is set.
    if (RefreshDataDel != null)
    {
        RefreshDataDel(go.gameObject, o);
    }
}

bool CanStartWithAnimation()
{
    // Only VerticalUp lists animate on start.
    if (movement == Movement.VerticalUp && startWithAnimation)
        return true;

    return false;
}

/// <summary>
/// 设置tween动画
/// </summary>
void SetTweenAnimation()
{
    XBaseCell child = null;
    for (int i = 0; i < mChildren.Count; i++)
    {
        child = mChildren[i];
        IEnumerable datalist = null;
        // Each cell is bound by its pool index (line, slot) rather than by its position, matching
        // the layout of ResetChildPositions.
        int lineIndex = i % maxLineCount;
        int presentLine = i / maxLineCount;

        if (!child.gameObject.activeInHierarchy)
            child.gameObject.SetActive(true);

        //设置item的数据
        if (ItemData.TryGetValue(presentLine, out datalist))
        {
            IEnumerator enumerator = datalist.GetEnumerator();
            int index = 0;
            while (enumerator.MoveNext())
            {
                if (index == lineIndex)
                {
                    OnRefreshData(child.gameObject, enumerator.Current);
                    child.OnRefreshItemData(enumerator.Current);
                    child.OnSelectedItem(mSelectItemID == child.CellIndex);
                    break;
                }
                index++;
            }
        }

        if (i >= mDataCount)
        {
            child.gameObject.SetActive(false);
        }
        else
        {
            TweenAlpha t = child.gameObject.GetComponent<TweenAlpha>();
            if (t == null)
            {
                t = child.gameObject.AddComponent<TweenAlpha>();
            }

            t.from = 0.0f;
            t.to = 1.0f;
            t.delay = presentLine * tweenOffsetDelay + tweenAllDelay;
            t.duration = tweenDuration;
            t.animationCurve = animationCurve;
            t.ResetToBeginning();
            t.PlayForward();

            Vector4 clip = mPanel.finalClipRegion;

            TweenPosition tween = child.gameObject.GetComponent<TweenPosition>();
            if (tween == null)
            {
                tween = child.gameObject.AddComponent<TweenPosition>();
            }

            if (mHorizontal)
            {
                tween.to = new Vector3(cellWidth * (movement == Movement.HorizontalRight ? -presentLine : presentLine), -lineIndex * cellHeight);
                float move = clip.z * tweenDistance;
                tween.from = tween.to - new Vector3(move, 0.0f);
            }
            else
            {
                tween.to = new Vector3(cellWidth * lineIndex, (movement == Movement.VerticalUp ? -presentLine : presentLine) * cellHeight);
                // The slide starts below its target by tweenDistance of the clip height, for
                // example 400 * 0.75 = 300 units.
                float move = clip.w * tweenDistance;
                tween.from = tween.to - new Vector3(0.0f, move);
            }

            tween.duration = tweenDuration;
            tween.style = UITweener.Style.Once;
            tween.delay = presentLine * tweenOffsetDelay + tweenAllDelay;
            tween.duration = tweenDuration;
            tween.animationCurve = animationCurve;

            XBaseCell item = child;
            // Each finished slide reports to OnTweenComplete, which counts it toward turning
            // wrapping back on.
            EventDelegate.Add(tween.onFinished, delegate()
            {
                GameObject g = item.gameObject;
                OnTweenComplete(g);
            });
            tween.ResetToBeginning();
            tween.PlayForward();
        }
    }

    // Set so the scroll view is held within the panel while cells animate in.
    mScroll.restrictWithinPanel = true;
}

void OnTweenComplete(UnityEngine.Object obj)
{
    GameObject go = (GameObject)obj;
    TweenPosition tw = go.GetComponent<TweenPosition>();

    if (tw != null)
    {
        // Tweens are snapped to their end values before removal, so each cell keeps its full alpha
        // and target position.
        tw.ResetToEnd();
        GameObject.Destroy(tw);
    }

    TweenAlpha t = go.GetComponent<TweenAlpha>();
    if (t != null)
    {
        t.ResetToEnd();
        GameObject.Destroy(t);
    }
    mNum++;
    // Once mNum reaches the pool size, the scroll view is reset and wrapping resumes.
    if (mNum >= mChildren.Count)
    {
        mScroll.ResetPosition();
        canMove = true;
    }
}
}
