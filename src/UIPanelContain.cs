/*
 * Assigns NGUI panel depths through a tree of containers. The root container, Top, positions a
 * newly added panel one above the last live one and then asks the whole tree to renumber.
 * Renumbering walks the tree depth first: each container gives its panels consecutive depths after
 * the value handed in, then passes the last depth on to its child containers. Removing a panel or
 * a child container does not renumber anything.
 */
using UnityEngine;
using System.Collections.Generic;

//******************************************************
//功能：
//      这个类用于UIPanel的层级控制
//      即最终理论上UI中只有这一个类可以获取或设置Panel，或优先轻先UIPanel
//      本类会左右当前指定UIPanelContain及子类的下所有所指定的UIPanel
//
// 为什么设计用UIPanelContain去控制UIPanel
//      UIPanelContain提供了UI的整体控制
//          可以通过少量指定UIPanelContain，来控制下面所有的UIPanel
//      对于唯一性
//          这里会控制是否全局技能保持同一层次，而产生唯一性
//      对于解决预设及排序问题
//          这个方案解决了预设制作时深度十分麻烦
//          同时这个方案对于父类及兄节点的排序使用 index即可以自行控制
//          就如这个样的dather
//            <UIPanelContain>
//              <Panel />
//              <Layer01>
//                  <Panel />
//                  <PanelContain />
//              </Layer01>
//              <Panel />
//             </UIPanelContain>
//
// 为什么添加了UIPanelContain要向上查找顶层并刷新
//      添加UIPanelContain时的刷新是为了重新排列新增的UIPanel的深度
//      如果不重新参数父层的深度，
//      就可能会导致移接时出现新增的UIPanel出现层级不对的问题
//
//******************************************************
public class UIPanelContain : MonoBehaviour
{
    /// <summary>
    /// Order in this list is drawing order; RefreshAll gives later entries higher depths.
    /// </summary>
    public List<UIPanel> containPanel;
    public List<UIPanelContain> ChildPanelContainList = new List<UIPanelContain>();
       
    /// <summary>
    /// Shared root of the tree; the first container to add a panel or child with no Top set becomes
    /// its own Top.
    /// </summary>
    public UIPanelContain Top = null;

    public void AddUIPanel(UIPanel panel)
    {
        //如果未定义顶层于第一个调用，将其指定为当前层
        if (null == Top)
            Top = this;

        if (this == Top)
        {
            if (null == containPanel)
                containPanel = new List<UIPanel>();

            // At the root, trailing dead entries are removed until a live panel is found, and the
            // new panel goes one depth above it.
            if (containPanel.Count != 0)
            {
                //如果存在顶层，将移接的UIPanel层级定位在最底一个
                int newDepth = 0;
                for (int i = containPanel.Count - 1; i >= 0; i--)
                {
                    //删去失效的UIPanel
                    if (null != containPanel[i])
                    {
                        newDepth = containPanel[i].depth + 1;
                        break;
                    }
                    else
                        containPanel.RemoveAt(i);
                }

                // A result of 0 means no live panel was found or the last one had depth -1, and
                // the new panel keeps its current depth.
                if (newDepth != 0)
                    panel.depth = newDepth;
            }
            else
            {
                //如果当前层次未拥有UIPanel的情况下
                //此时取得本身的Depth的并加一
                UIPanel thisPanel = GetComponent<UIPanel>();
                // With no panels yet, the container's own UIPanel, if any, sets the base depth.
                if (null != thisPanel)
                    panel.depth = thisPanel.depth + 1;
            }
        }

        if (null != containPanel)
        {
            containPanel.Add(panel);
        }
        else
        {
            containPanel = new List<UIPanel>();
            containPanel.Add(panel);
        }
        
        //如果找到了顶级
        //则由Top触发全画面的UIPanel刷新
        if (Top)
        {
            // Renumbering after every add keeps child containers above the new panel.
            Top.RefreshAllChild();
        }
    }
    /// <summary>
    /// Only drops the entry; depths stay as they are until the next refresh.
    /// </summary>
    public void RemoveUIPanel(UIPanel panel)
    {
        containPanel.Remove(panel);
    }

    public void AddUIPanelContain(UIPanelContain panelCtin)
    {
        ChildPanelContainList.Add(panelCtin);
        if (null == Top)
            Top = this;

        // Only the direct child gets the root; its own children keep their Top.
        panelCtin.Top = this.Top;

        Top.RefreshAllChild();
    }
    public void AddUIPanelContain(GameObject Obj)
    {
        UIPanelContain panelCtin = Obj.GetComponent<UIPanelContain>();

        ChildPanelContainList.Add(panelCtin);
        if (null == Top)
            Top = this;
        
        panelCtin.Top = this.Top;

        Top.RefreshAllChild();
    }
    public void RemoveUIPanelContain(UIPanelContain panelCtin)
    {
        ChildPanelContainList.Remove(panelCtin);
    }

    //valut 用于返回总数
    public int RefreshAllChild()
    {
        int valut = 0;
        // Panels of this container are not renumbered here; their last depth, or the container's
        // own UIPanel depth, or 0, is the starting point for the children.
        if (containPanel.Count != 0)
        {
            valut = containPanel[containPanel.Count - 1].depth;
        }
        else
        {
            UIPanel selfPanel = GetComponent<UIPanel>();
            if (null != selfPanel)
            {
                valut = selfPanel.depth;
            }
        }

        // Destroyed child containers compare equal to null under Unity and are dropped before the
        // walk.
        ChildPanelContainList = ChildPanelContainList.FindAll(s => s != null);
        for (int i = 0; i < ChildPanelContainList.Count; ++i)
        {
            // Each child returns the highest depth it used. Example: starting at 10, a child with
            // two panels takes 11 and 12 and returns 12, and the next child with one panel takes
            // 13.
            valut = ChildPanelContainList[i].RefreshAll(valut);
        }

        return valut;
    }

    public void RemoveNullChildObject()
    {
        for (int i = containPanel.Count - 1; i >= 0;i-- )
        {
            if (containPanel[i] == null)
            {
                containPanel.RemoveAt(i);
            }
        }
    }

    public int RefreshAll(int panelDepth)
    {
        int count = 0;
        for (; count < containPanel.Count; ++count)
        {
            // After RemoveAt the next entry moves into this index, so count steps back to check
            // it.
            if (null == containPanel[count])
            {
                containPanel.RemoveAt(count);
                //不难理解，ui删除时也会使UIPanel重新排列，需要索引向前进一以适配
                --count;
                continue;
            }

            // Live panels take panelDepth+1, panelDepth+2 and so on; count ends equal to the
            // number of live panels, so nextDepth is the last depth given.
            containPanel[count].depth = panelDepth + count + 1;
        }
        //将当前新的Depth给子级继续刷新
        int nextDepth = panelDepth + count;
        for (int i = 0; i < ChildPanelContainList.Count; ++i)
        {
            if (null == ChildPanelContainList[i])
            {
                ChildPanelContainList.RemoveAt(i);
                //不难理解，ui删除时也会使UIPanel重新排列，需要索引向前进一以适配
                --i;
                continue;
            }

            nextDepth = ChildPanelContainList[i].RefreshAll(nextDepth);
        }

        return nextDepth;
    }


    /// <summary>
    /// Like AddUIPanel, but at the root it places the panel one above the last entry without
    /// skipping dead entries, and it never sets Top or triggers a refresh.
    /// </summary>
    public void AddUIPanelEx(UIPanel panel)
    {
        if (this == Top)
        {
            if (containPanel.Count != 0)
            {
                panel.depth = containPanel[containPanel.Count - 1].depth + 1;
            }
            else
            {
                UIPanel selfPanel = GetComponent<UIPanel>();
                if (null != selfPanel)
                {
                    panel.depth = selfPanel.depth + 1;
                }
            }
        }

        if (null != containPanel)
        {
            containPanel.Add(panel);
        }
        else
        {
            containPanel = new List<UIPanel>();
            containPanel.Add(panel);
        }
    }

    
    
}
