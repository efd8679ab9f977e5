/*
 * Shows the pet group list in two tabs, with currentState 0 for the normal tab and 1 for the
 * JueXing tab. Open fills usingPetList from the equipped pets before loading the UI. GetComponent
 * wires the tabs and ends in SelectDefault, and each SelectTab rebuilds zuHePetList from the group
 * config and sorts it with SortPetCompare. It then starts DelayShowZuHeList, which spawns or
 * reuses one PetShowItem row per group. Whether a group counts as active depends on the equipped
 * pets and the current tab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AldaRix.UIEngine;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using Server.Data;

public class PetZuHeUI : SelroRel
{
    private const string Grid = "Grid";
    private const string Panel = "Panel";
    private const string PetShowItemTmp = "PetShowItemTmp";
    private const string n_NormalTab = "NormalTab";
    private const string n_JueXingTab = "JueXingTab";
    /// <summary>
    /// 0 selects the normal tab and 1 the JueXing tab; isActivePetZuHe and each row's effect read
    /// it.
    /// </summary>
    private int currentState = 0;
    private GameObject m_Grid;
    private UIScrollView m_panel;
    private GameObject m_PetShowItemTmp;
    private GameObject m_NormalTab;
    private GameObject m_JueXingTab;

    private List<int> zuHePetList;
    

    /// <summary>
    /// Runs parallel to zuhes: 1 marks a row in use, and SpawnPetShowItem reuses the row at the
    /// first 0, else instantiates one and appends.
    /// </summary>
    private List<int> zuHeTags = new List<int>();
    private ListView<Transform> zuhes = new ListView<Transform>();
    /// <summary>
    /// Equipped pets keyed by GoodsID, rebuilt by LoadStaticInfo on each Open.
    /// </summary>
    private Dictionary<int, GoodsData> usingPetList;

    System.Collections.IEnumerator routine;

    /// <summary>
    /// Set by SelectTab and cleared after the next list build, so the scroll view's position resets
    /// once per tab change.
    /// </summary>
    private bool isChangeTab;

    public override E_UIWindows_Type UIWinowsType() { return E_UIWindows_Type.E_UIWindow_JingLin_ZuHe; }
    public override E_UIWindow_Level UIWindowLevel() { return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen; }

    public override void Open()
    {
        m_bIsFullScreenUI = true;
        // Closing an already open window first runs Reset, which stops any running coroutine
        // before the list is rebuilt.
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadStaticInfo();
        LoadUIByPath(UIConst.UI_JINGLING_PETZUHE_PATH);//精灵的
        OpenForm();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        GetComponent();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        RefreshStaticUI();
    }

    public override void Close()
    {
        Reset();
        base.Close();
    }
    /// <summary>
    /// Empties the tags and the rows with them, as DelayShowZuHeList clears the grid's rows, so
    /// SpawnPetShowItem makes the list anew.
    /// </summary>
    private void RefreshZuHe()
    {
        if(zuHeTags !=null)
        {
            zuHeTags.Clear();
        }
        if(zuHeTags==null)
        {
            zuHeTags = new List<int>();
        }
        zuhes.Clear();


        // The coroutine starts only when aTmUIPanel exists; routine is kept so Reset can stop it.
        if (aTmUIPanel != null)
        {
            routine = DelayShowZuHeList();
            StartCoroutine(routine, "PetZuHeUI.DelayShowZuHeList");
        }
    }    

    System.Collections.IEnumerator DelayShowZuHeList()
    {
        // Yields before each even index, so rows appear two per frame: rows 0 and 1 in the first
        // frame after start, rows 2 and 3 in the next.
        int index = 0;
        m_Grid.GetComponent<UIGrid>().ClearListBox();
        if (zuHePetList != null)
        {
            for (int i = 0; i < zuHePetList.Count; i++)
            {
                int petId = zuHePetList[i];
                // The ids come from the config's own keys in RefreshDataList, so this lookup finds
                // an entry; SpawnPetShowItem reads its fields without a null check.
                PetGroupPropertyVO petPropertyVo = ConfigVO<PetGroupPropertyVO>.Instance.GetData(petId);                      
                
                if (index % 2 == 0)
                {
                    yield return null;
                }
                SpawnPetShowItem(petPropertyVo, currentState);
                index++;
            }
        }

        m_Grid.GetComponent<UIGrid>().Reposition();
        // Scrolling is enabled only when more than three rows exist.
        m_panel.enabled = zuhes.Count > 3;

        if(isChangeTab)
        {
            m_panel.ResetPosition();
            isChangeTab = false;
        }
    }

    private void SpawnPetShowItem(PetGroupPropertyVO petPropertyVo, int currentState)
    {
        Transform item = null;

        int index = zuHeTags.IndexOf(0);
        if (index < 0)
        {
            item = GameObject.Instantiate(m_PetShowItemTmp).transform;
            item.transform.parent = m_Grid.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            zuhes.Add(item);
            zuHeTags.Add(1);
        }
        else
        {
            item = zuhes[index];
            zuHeTags[index] = 1;
        }

        item.gameObject.SetActive(true);
        item.GetComponent<PetShowItem>().groupProperty = petPropertyVo;
        // IsTogether above 0 lets the normal tab accept awakened members; the result drives the
        // row's isActive flag and its effect.
        bool isActive = isActivePetZuHe(petPropertyVo.NeedPetID, petPropertyVo.IsTogether>0);
        item.GetComponent<PetShowItem>().isActive = isActive;
        item.GetComponent<PetShowItem>().RefreshZhuZhanEffect(currentState, petPropertyVo.IsTogether>0);

        m_Grid.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Counts the ids in the comma-separated list that are equipped, e.g. "101,102,103" with 101
    /// and 103 equipped gives 2; int.Parse throws on a non-numeric entry.
    /// </summary>
    int GetActiveCount(string goods)
    {
        string[] ids = goods.Split(',');
        int count = 0;

        for (int i = 0; i < ids.Length; i++)
        {
            if (usingPetList.ContainsKey(int.Parse(ids[i])))
            {
                count++;
            }
        }

        return count;
    }
    /// <summary>
    /// Counts the comma-separated entries, e.g. "101,102" gives 2.
    /// </summary>
    int GetNeedCount(string goods)
    {
        string[] needs = goods.Split(',');
        if (needs == null || needs.Length <= 0)
        {
            return 0;
        }
        return needs.Length;
    }

    /// <summary>
    /// Fails early when fewer pets are equipped than ids are listed, then requires every id to be
    /// equipped. On tab 0 a group without IsTogether fails if any member has EquipAwakeLevel above
    /// 0; on tab 1 every member needs EquipAwakeLevel above 0. An id that does not parse becomes 0.
    /// </summary>
    bool isActivePetZuHe(string goods, bool isTogether)
    {
        string[] ids = goods.Split(',');
        if (usingPetList == null || ids == null || usingPetList.Count < ids.Length)
        {
            return false;
        }

        int petId = 0;
        for (int i = 0; i < ids.Length; i++)
        {
            int.TryParse(ids[i], out petId);
            if (!usingPetList.ContainsKey(petId) )
            {
                return false;
            }
            
            GoodsData goodsData = usingPetList[petId];
            if (currentState == 0)
            {
                if (!isTogether && goodsData.EquipAwakeLevel > 0)
                {
                    return false;
                }
                continue;
            }
            else if (currentState == 1)
            {
                if (goodsData.EquipAwakeLevel <= 0)
                {
                    return false;
                }
                continue;
            }
        }
        return true;
    }

    /// <summary>
    /// Active groups come before inactive ones, and two active groups order by more required pets
    /// first. For two inactive groups activecount is the full list length, so a group needing 3
    /// precedes one needing 2, and equal counts fall back to lower ID first. Two active groups with
    /// equal need, or a missing config entry, compare equal.
    /// </summary>
    int SortPetCompare(int key1, int key2)
    {
        PetGroupPropertyVO peizhi1 = ConfigVO<PetGroupPropertyVO>.Instance.GetData(key1);
        PetGroupPropertyVO peizhi2 = ConfigVO<PetGroupPropertyVO>.Instance.GetData(key2);
        if (peizhi1 == null || peizhi2 == null)
        {
            return 0;
        }
        bool active1 = isActivePetZuHe(peizhi1.NeedPetID, peizhi1.IsTogether > 0);
        int activecount1 = active1 ? GetActiveCount(peizhi1.NeedPetID) : peizhi1.NeedPetID.Split(',').Length;
        int needcount1 = GetNeedCount(peizhi1.NeedPetID);

        bool active2 = isActivePetZuHe(peizhi2.NeedPetID, peizhi2.IsTogether>0);
        int activecount2 = active2 ? GetActiveCount(peizhi2.NeedPetID) : peizhi2.NeedPetID.Split(',').Length;
        int needcount2 = GetNeedCount(peizhi2.NeedPetID);

        if (active1 && active2)
        {
           return needcount2.CompareTo(needcount1);
        }

        if(active1 && !active2)
        {
            return -1;
        }
        if(!active1 && active2 )
        {
            return 1;
        }

        if (activecount1 != activecount2)
        {
            return activecount2.CompareTo(activecount1);
        }
        return peizhi1.ID.CompareTo(peizhi2.ID);
    }
    /// <summary>
    /// Dictionary.Add throws if equipPet holds the same GoodsID twice.
    /// </summary>
    void LoadStaticInfo()
    {
        if (usingPetList != null)
        {
            usingPetList.Clear();
            usingPetList = null;
        }

        usingPetList = new Dictionary<int, GoodsData>();
        if (Global.Data.equipPet != null && Global.Data.equipPet.Count > 0)
        {
            foreach (GoodsData data in Global.Data.equipPet)
            {
                usingPetList.Add(data.GoodsID, data);
            }
        }
    }

    /// <summary>
    /// SelectDefault at the end already builds and sorts the list, which reads usingPetList;
    /// SelectTab dereferences both tabs, so both must be found in the loaded UI.
    /// </summary>
    void GetComponent()
    {
        m_Grid = GetGameObject(Grid);
        m_panel = GetUIScrollView(Panel);
        m_PetShowItemTmp = GetGameObject(PetShowItemTmp);
        m_JueXingTab = GetGameObject(n_JueXingTab);
        m_NormalTab = GetGameObject(n_NormalTab);
        if(m_NormalTab != null)
        {
            TMButton tmButton = m_NormalTab.GetComponent<TMButton>();
            if(tmButton != null)
            {
                tmButton.MouseLeftButtonUp = OnNormalClick;
            }
        }
        if (m_JueXingTab != null)
        {
            TMButton tmButton = m_JueXingTab.GetComponent<TMButton>();
            if (tmButton != null)
            {
                tmButton.MouseLeftButtonUp = OnAwakenClick;
            }
        }

        SelectDefault();
    }
    void RefreshStaticUI()
    {
        RefreshZuHe();
    }

    /// <summary>
    /// Leaves zuhes and zuHePetList intact; only the tags, the equipped pets and a running
    /// coroutine are reset.
    /// </summary>
    void Reset()
    {
        if(zuHeTags !=null)
        {
            zuHeTags.Clear();
        }
        if(usingPetList!=null)
        {
            usingPetList.Clear();
        }

        if (aTmUIPanel != null && routine !=null)
        {
            StopCoroutine();
            routine = null;
        }
    }

    /// <summary>
    /// Type 0 keeps groups with a GroupName, type 1 those with an AwarkGroupName, and any other
    /// type leaves the list empty; the order follows the dictionary, hence the sort in SelectTab.
    /// </summary>
    void RefreshDataList(int type)
    {
        if(zuHePetList==null)
        {
            zuHePetList = new List<int>();
        }
        else
        {
            zuHePetList.Clear();
        }
        DictionaryView<int, PetGroupPropertyVO> groupDic = ConfigVO<PetGroupPropertyVO>.Instance.GetData();
        if (groupDic != null)
        {
            using (DictionaryView<int, PetGroupPropertyVO>.Enumerator it = groupDic.GetEnumerator())
            {
                while (it.MoveNext())
                {
                    int key = it.Current.Key;
                    var value = it.Current.Value;
                    if (type == 0)
                    {
                        if (!string.IsNullOrEmpty(value.GroupName))
                        {
                            zuHePetList.Add(key);
                        }
                    }
                    else if (type == 1)
                    {
                        if (!string.IsNullOrEmpty(value.AwarkGroupName))
                        {
                            zuHePetList.Add(key);
                        }
                    }

                }
            }
        }
    }

    void SelectDefault()
    {
        if(currentState == 0)
        {
            if (m_NormalTab != null)
            {
                SelectTab(m_NormalTab.gameObject, true);
            }
        }
        else if(currentState == 1)
        {
            if (m_JueXingTab != null)
            {
                SelectTab(m_JueXingTab.gameObject, true);
            }
        }
    }

    void OnNormalClick(GameObject go)
    {
        SelectTab(go );
    }

    void OnAwakenClick(GameObject go)
    {
        SelectTab(go);
    }

    /// <summary>
    /// isInit skips the early return, so the first selection builds the list even though
    /// currentState already matches; clicking the current tab returns before rebuilding, with
    /// isChangeTab still set.
    /// </summary>
    void SelectTab(GameObject go, bool isInit = false)
    {
        isChangeTab = true;

        if (go == m_NormalTab.gameObject)
        {
            if (!isInit && currentState == 0)
            {
                return;
            }
            currentState = 0;
            SetSelectState(m_NormalTab, true);
            SetSelectState(m_JueXingTab, false);
        }
        else if (go == m_JueXingTab.gameObject)
        {
            if (!isInit && currentState == 1)
            {
                return;
            }
            currentState = 1;
            SetSelectState(m_NormalTab, false);
            SetSelectState(m_JueXingTab, true);
        }

        RefreshDataList(currentState);
        // The rows take their order from this sort, and the comparer calls isActivePetZuHe with
        // the currentState just set.
        zuHePetList.Sort(SortPetCompare);
        RefreshZuHe();
    }

    /// <summary>
    /// Expects children btn, select and labName; the selected tab shows select with a white label
    /// and no effect, the other shows btn with a shadowed label in the given hex colour.
    /// </summary>
    void SetSelectState(GameObject obj, bool isSelect)
    {
        UISprite unSelect = GetSprite("btn", obj);
        UISprite select = GetSprite("select", obj);
        UILabel label = GetLabel("labName", obj);

        unSelect.gameObject.SetActive(!isSelect);
        select.gameObject.SetActive(isSelect);
        label.color = !isSelect ? TMUITool.HexToColorEx(9284808u) : TMUITool.HexToColorEx(UIConst.NewUI_UInt_White);
        label.effectStyle = !isSelect ? UILabel.Effect.Shadow : UILabel.Effect.None;
    }
}
