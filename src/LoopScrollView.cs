/*
 * Scrolls a long data list through an NGUI UIScrollView while keeping only the items near the
 * visible area alive. Each Update, Validate checks the first and last live items. A visible end
 * item gets one neighbour for the adjacent data index, and an end whose two outermost items are
 * off screen drops its outermost one. Each live item keeps its data index in its name after a '|',
 * and that is how neighbours find their index. Dropped items wait in a small queue and are reused
 * before CreateItemback makes new ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoopScrollView : MonoBehaviour
{
    //方位
    public enum ArrangeDirection
    {
        Left_to_Right = 0,
        Right_to_Left = 1,
        Up_to_Down = 2,
        Down_to_Up = 3,
    }

    //初始化ITEM实体
    public delegate GameObject CreateItemDelegate();
    /// <summary>
    /// Called by GetItemFromLoop only when the reuse queue is empty; the returned object must carry
    /// a UIWidget.
    /// </summary>
    public CreateItemDelegate CreateItemback;

    //初始化ITEM数据
    public delegate void InitItemDelegate(GameObject item, object data);
    public InitItemDelegate InitItemback;


    UIScrollView scrollView;

    public ArrangeDirection arrangeDirection = ArrangeDirection.Up_to_Down;
    List<GameObject> itemsList = new List<GameObject>();
    //要回收的ITEMS
    Queue<GameObject> itemLoop = new Queue<GameObject>();
    List<object> DataList = new List<object>();

    GameObject firstItem;
    GameObject lastItem;

    //ITEM坐标的差值
    public float gapDis;

    /// <summary>
    /// InitUIData clears this while it recycles items and Init sets it again; Validate runs only
    /// while it is set.
    /// </summary>
    bool canUpdate = true;

    // Use this for initialization
    void Awake()
    {
        scrollView = GetComponent<UIScrollView>();
        // The axis is fixed here, so changing arrangeDirection after Awake does not switch the
        // axis the scroll view moves on.
        if (arrangeDirection == ArrangeDirection.Up_to_Down || arrangeDirection == ArrangeDirection.Down_to_Up)
        {
            scrollView.movement = UIScrollView.Movement.Vertical;
        }
        else
        {
            scrollView.movement = UIScrollView.Movement.Horizontal;
        }
    }

    void Start()
    {
    }

    public void Init(CreateItemDelegate createBack, InitItemDelegate initItemBack, List<object> dataList)
    {
        // InitUIData runs between setting the data and the callbacks without calling them; items
        // reappear on the next Update through Validate.
        DataList = dataList;
        InitUIData();
        CreateItemback = createBack;
        InitItemback = initItemBack;

        canUpdate = true;
    }

    public void InitUIData()
    {
        if (itemsList.Count > 0)
        {
            canUpdate = false;
            // Walking backwards lets each item be removed from the list without skipping the one
            // after it.
            for (int i = itemsList.Count - 1; i >= 0; i--)
            {
                PutItemToLoop(itemsList[i]);
                itemsList.Remove(itemsList[i]);
            }
        }

        firstItem = null;
        lastItem = null;

        scrollView.ResetPosition();
        scrollView.transform.localPosition = Vector3.zero;
        scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
    }

    // Update is called once per frame
    void Update()
    {
        if (!canUpdate) return;
        Validate();
    }

    //在前面添加item
    private void AddToFront(GameObject priorItem, GameObject newItem, int newIndex, object newData)
    {
        // InitItem runs first because it zeroes the item's position; a position set before the
        // call would be undone.
        InitItem(newItem, newIndex, newData);
        if (scrollView.movement == UIScrollView.Movement.Vertical)
        {
            // Centre-to-centre distance is half of each size plus the gap: heights 100 and 80 with
            // gap 10 give 100. For Up_to_Down the new front item goes that far up; Down_to_Up
            // flips it down.
            float dis = (priorItem.GetComponent<UIWidget>().height * 0.5f + gapDis + newItem.GetComponent<UIWidget>().height * 0.5f);
            if (arrangeDirection == ArrangeDirection.Down_to_Up)
            {
                dis *= -1;
            }
            newItem.GetComponent<UIWidget>().transform.localPosition = priorItem.GetComponent<UIWidget>().cachedTransform.localPosition + new Vector3(0, dis, 0);
        }
        else
        {
            float dis = (priorItem.GetComponent<UIWidget>().width * 0.5f + gapDis + newItem.GetComponent<UIWidget>().width * 0.5f);
            if (arrangeDirection == ArrangeDirection.Right_to_Left)
            {
                dis *= -1;
            }
            // Horizontally the front item goes left for Left_to_Right and right for Right_to_Left.
            newItem.GetComponent<UIWidget>().transform.localPosition = priorItem.GetComponent<UIWidget>().cachedTransform.localPosition - new Vector3(dis, 0, 0);
        }
    }

    //在后面添加item
    private void AddToBack(GameObject backItem, GameObject newItem, int newIndex, object newData)
    {
        InitItem(newItem, newIndex, newData);
        if (scrollView.movement == UIScrollView.Movement.Vertical)
        {
            float dis = (backItem.GetComponent<UIWidget>().height * 0.5f + gapDis + newItem.GetComponent<UIWidget>().height * 0.5f);
            if (arrangeDirection == ArrangeDirection.Down_to_Up)
            {
                dis *= -1;
            }
            // The back item goes the opposite way from AddToFront: down for Up_to_Down, up for
            // Down_to_Up, right for Left_to_Right and left for Right_to_Left.
            newItem.GetComponent<UIWidget>().transform.localPosition = backItem.GetComponent<UIWidget>().cachedTransform.localPosition - new Vector3(0, dis, 0);
        }
        else
        {
            float dis = (backItem.GetComponent<UIWidget>().width * 0.5f + gapDis + newItem.GetComponent<UIWidget>().width * 0.5f);
            if (arrangeDirection == ArrangeDirection.Right_to_Left)
            {
                dis *= -1;
            }
            newItem.GetComponent<UIWidget>().transform.localPosition = backItem.GetComponent<UIWidget>().cachedTransform.localPosition + new Vector3(dis, 0, 0);
        }
    }

    //初始化ITEM的实体和数据
    private void InitItem(GameObject item, int dataIndex, object data)
    {
        // Replaces an earlier suffix, so "Cell|3" given index 5 becomes "Cell|5"; a name without
        // '|' gets the suffix appended.
        if (item.name.IndexOf('|') != -1)
        {
            item.name = item.name.Split(new char[] { '|' })[0] + "|" + dataIndex;
        }
        else
        {
            item.name = item.name + "|" + dataIndex;
        }
        InitItemback(item, data);

        item.transform.localPosition = Vector3.zero;
    }

    //判断是否需要增减item数量
    void Validate()
    {
        //没有数据
        if (DataList == null || DataList.Count == 0)
        {
            return;
        }

        //初始化第一个ITEM
        if (itemsList == null || itemsList.Count == 0)
        {
            // The first live item always takes data index 0 and stays at the origin where InitItem
            // put it.
            itemsList = new List<GameObject>();
            GameObject newItem = GetItemFromLoop();
            InitItem(newItem, 0, DataList[0]);
            firstItem = lastItem = newItem;
            itemsList.Add(newItem);
        }

        // If no live item is visible, Validate stops here and neither adds nor removes items this
        // frame.
        bool needReposition = true;
        for (int i = 0; i < itemsList.Count; i++)
        {
            GameObject go = itemsList[i];
            if (go.GetComponent<UIWidget>().isVisible)
            {
                needReposition = false;
            }
        }
        if (needReposition)
        {
            return;
        }

        //向上滚动
        if (firstItem.GetComponent<UIWidget>().isVisible)
        {
            // At most one item is added at each end per frame, so filling a tall viewport takes
            // several Updates.
            if (int.Parse(firstItem.name.Split(new char[] { '|' })[1]) > 0)
            {
                GameObject newItem = GetItemFromLoop();
                int dataIndex = int.Parse(firstItem.name.Split(new char[] { '|' })[1]) - 1;
                AddToFront(firstItem, newItem, dataIndex, DataList[dataIndex]);
                firstItem = newItem;
                itemsList.Insert(0, newItem);
            }
        }
        else
        {
            // The outermost item is dropped only when the item inside it is also hidden, which
            // keeps one off-screen item as a buffer.
            if (itemsList.Count >= 2 && !itemsList[0].GetComponent<UIWidget>().isVisible && !itemsList[1].GetComponent<UIWidget>().isVisible)
            {
                itemsList.Remove(firstItem);
                PutItemToLoop(firstItem);
                firstItem = itemsList[0];
            }
        }

        //向下滚动
        if (lastItem.GetComponent<UIWidget>().isVisible)
        {
            // Stops at the last data index: with 10 elements, no item is added past index 9.
            if (int.Parse(lastItem.name.Split(new char[] { '|' })[1]) < DataList.Count - 1)
            {
                GameObject newItem = GetItemFromLoop();
                int dataIndex = int.Parse(lastItem.name.Split(new char[] { '|' })[1]) + 1;
                AddToBack(lastItem, newItem, dataIndex, DataList[dataIndex]);
                lastItem = newItem;
                itemsList.Add(newItem);
            }
        }
        else
        {
            if (itemsList.Count >= 2 && !itemsList[itemsList.Count - 1].GetComponent<UIWidget>().isVisible && !itemsList[itemsList.Count - 2].GetComponent<UIWidget>().isVisible)
            {
                itemsList.Remove(lastItem);
                PutItemToLoop(lastItem);
                lastItem = itemsList[itemsList.Count - 1];
            }
        }
    }

    //从要回收的ITEMS里面获取ITME
    private GameObject GetItemFromLoop()
    {
        GameObject itemGameObject = null;
        if (itemLoop.Count <= 0)
        {
            itemGameObject = CreateItemback();
        }
        else
        {
            itemGameObject = itemLoop.Dequeue();
        }
        itemGameObject.GetComponent<UIWidget>().gameObject.SetActive(true);
        return itemGameObject;
    }

    //将ITEM添加到要回收的ITEMS里面
    private void PutItemToLoop(GameObject item)
    {
        // The queue holds at most three items; any further returned item is destroyed.
        if (itemLoop.Count >= 3)
        {
            Destroy(item.GetComponent<UIWidget>().gameObject);
        }
        else
        {
            if (item.name.IndexOf('|') == -1)
            {
                // The "|-1" suffix marks a queued item as holding no data index until InitItem
                // renames it.
                item.name = item.name + "|-1";
            }
            else
            {
                item.name = item.name.Split(new char[] { '|' })[0] + "|-1";
            }

            item.GetComponent<UIWidget>().gameObject.SetActive(false);
            itemLoop.Enqueue(item);
        }
    }
}
