/*
 * Drives a full-screen Unity panel for a rune-book progression with six books, six runes per book
 * on each level, and ten levels. The role's progress is one number, the highest activated rune ID.
 * The next rune, each book's level, its open state and the stats shown are all recomputed from
 * that number on demand. InitializeComponent binds the widgets, loads the XML tables through
 * LoadMeiLanData, then InitBook paints every book tab and selects the book that holds the next
 * rune. Tab clicks go through ProcessShowBook to redraw the rune slots, the model and the stat
 * comparison, while the "view all" panel sums stats across books in ShowAllBook.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;

/// <summary>
/// Holds the cached tables and widget references shared by all methods; the derived progress values
/// are recomputed from Global.Data.roleData on each call rather than stored.
/// </summary>
public class MeiLanBookUILogic : SelroRel
{ 

	/// <summary>
	/// Book IDs in tab order: the sprite named bookN maps to bookArr[N-1], so this order must match
	/// the book1..book6 widgets. For each ID, (ID-1)%BASE_NUM gives the book's slot 0..5 within a
	/// level.
	/// </summary>
	public int [] bookArr = new int[]
	{
		101, 102, 103,
		104, 105, 106
	};
    /// <summary>
    /// Flat or min-max attribute keys that ShowAllBook sums with CombineAttrValue; the same names
    /// identify the rows under m_info1 that receive the totals.
    /// </summary>
    public string[] AttrNameArr = new string[]
    { 
        "Attack",
        "Defense",
        "MDefense",
        "MaxLifeV"
    };
    /// <summary>
    /// Percentage attribute keys, summed as floats and displayed multiplied by 10 with a % sign;
    /// entries 0 and 1 also name the two rows of the current and next array-effect panels.
    /// </summary>
    public string[] AddAttrNameArr = new string[]
    { 
        "AddAttackInjurePercent",
        "MaxLifePercent"
    };

    /// <summary>
    /// Names of child widgets looked up in InitializeComponent; each must match an object name in
    /// the loaded UI layout.
    /// </summary>
    private const string activtion="activtion";//激活
    private const string fuwen1 = "fuwen1";
    private const string fuwen2 = "fuwen2";
    private const string fuwen3 = "fuwen3";
    private const string fuwen4 = "fuwen4";
    private const string fuwen5 = "fuwen5";
    private const string fuwen6 = "fuwen6";
    private const string LookAllBook = "LookAllBook";
    private const string book1 = "book1";
    private const string book2 = "book2";
    private const string book3 = "book3";
    private const string book4 = "book4";
    private const string book5 = "book5";
    private const string book6 = "book6";
    private const string lookinfoBg = "lookinfoBg";
    private const string nextActiveLabel = "nextActiveLabel";
    private const string magiccrystleV = "magiccrystleV";
    private const string moneyV = "moneyV";
    private const string luckyV = "luckyV";
    private const string successrateV = "successrateV";
    private const string LookAllBookInfo = "LookAllBookInfo";
    private const string levelpt = "levelpt";
    private const string info1 = "info1";
    private const string info2 = "info2";
    private const string conditionInfo = "conditionInfo";
    private const string nextActiveTitle = "nextActiveTitle";
    private const string luckpt = "luckpt";
    private const string curEffect = "curEffect";
    private const string nextEffect = "nextEffect";
    private const string Grid = "Grid";
    private const string model = "model";
    /// <summary>
    /// Rune IDs encode position as level*BASE_NUM + slot*EVERY_BOOK_FUWEN_NUM + n, where slot is
    /// the book's 0..5 index and n is 1..6; the third rune of book 103 on level 2 is 200 + 12 + 3 =
    /// 215. A level holds 36 runes, from level*100+1 to level*100+36.
    /// </summary>
    public const int BEGIN_FuWen_ID = 101;//开始的符文  
    public const int ALL_BOOK_NUM = 6;//总共书的数量
    public const int EVERY_BOOK_FUWEN_NUM = 6;//每本书拥有的符文
    public const int BASE_NUM = 100;//基数，需要大于EVERY_BOOK_FUWEN_NUM
	/// <summary>
	/// Highest level; GetWillActiveFuWenID stops advancing once a completed page reaches it.
	/// </summary>
	public const int MAX_LEVEL = 10;
    /// <summary>
    /// Cover sprite name patterns; {0} is filled with the book's ListPic value from the book-type
    /// table.
    /// </summary>
    public const string book_normal_state = "{0}_color";
    public const string book_gray_state = "{0}_gray";
    public const string book_choose_state = "{0}_light";
    /// <summary>
    /// Tab sprite names paired with the three cover states above: open, locked and selected.
    /// </summary>
    public const string tab_normal_state = "ShuJi_JiHuo";
    public const string tab_gray_state = "ShuJi_WeiJiHuo";
    public const string tab_choose_state = "ShuJi_XuanZhong";
    /// <summary>
    /// Roman numerals indexed by book level 0..MAX_LEVEL; entry 0 is empty, so a book with no
    /// completed level shows only its name.
    /// </summary>
    public static string[] GreeceNum = new string[]{ string.Empty,"Ⅰ","Ⅱ","Ⅲ","Ⅳ","Ⅴ","Ⅵ","Ⅶ","Ⅷ","Ⅸ","Ⅹ"};

    private TMButton m_activtion;
    private UISprite m_fuwen1;
    private UISprite m_fuwen2;
    private UISprite m_fuwen3;
    private UISprite m_fuwen4;
    private UISprite m_fuwen5;
    private UISprite m_fuwen6;
    private UISprite m_LookAllBook;
    private UISprite m_book1;
    private UISprite m_book2;
    private UISprite m_book3;
    private UISprite m_book4;
    private UISprite m_book5;
    private UISprite m_book6;
    private UISprite m_lookinfoBg; 

    private UILabel m_nextActiveLabel;
    private UILabel m_magiccrystleV;
    private UILabel m_moneyV;
    private UILabel m_luckyV;
    private UILabel m_successrateV;
    private GameObject m_LookAllBookInfo;
    private GameObject m_levelpt;
    private GameObject m_info1;
    private GameObject m_info2;
    private GameObject m_conditionInfo;
    private GameObject m_nextActiveTitle;
    private GameObject m_luckpt;
    private GameObject m_curEffect;
    private GameObject m_nextEffect;
    private GameObject m_model;

    private UIGrid m_Grid;
    protected List<XmlNodeData> meiLanMagicList = null;//当前人物职业对应的列表
    protected Dictionary<int, XmlNodeData> meiLanDict = null;//符文id对应的数据字典
    protected XmlNodeData meiLanType = null;//符文书类型
    protected Dictionary<int, Dictionary<int, XmlNodeData>> meiLanBookDict;//一本书等级对应列表
    protected XmlNodeData meiLanFaZhen = null;//法阵数据
    /// <summary>
    /// Book last passed to ProcessShowBook, recorded even when that book is locked and nothing is
    /// redrawn.
    /// </summary>
    private int CurBook = -1;
    /// <summary>
    /// Runes grouped by MagicBookLevel, rebuilt together with meiLanDict whenever the rune list is
    /// reloaded.
    /// </summary>
    protected Dictionary<int, List<XmlNodeData>> level2DataList;//符文等级和列表映射

    /// <summary>
    /// Looks up the live window of this type from the UI frame manager; the as cast yields null if
    /// the registered window is not a MeiLanBookUILogic.
    /// </summary>
    public static MeiLanBookUILogic Instance
    {
        get
        {
            return GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_MeiLanZhiShu) as MeiLanBookUILogic;
        }
    }

    public static int START_FUWEN_ID = 101;

    /// <summary>
    /// Binds every widget by name, then loads the tables before InitBook, because book state,
    /// levels and labels are all read from meiLanDict and meiLanType. The activation button only
    /// sends the upgrade command with the role ID, the background click hides the summary panel,
    /// and the "view all" click fills the panel before showing it.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        
        m_activtion = GetTMButton(activtion);
        m_fuwen1=GetSprite(fuwen1);
        m_fuwen2=GetSprite(fuwen2);
        m_fuwen3=GetSprite(fuwen3);
        m_fuwen4=GetSprite(fuwen4);
        m_fuwen5=GetSprite(fuwen5);
        m_fuwen6=GetSprite(fuwen6);
        m_LookAllBook=GetSprite(LookAllBook);
        m_book1=GetSprite(book1);
        m_book2=GetSprite(book2);
        m_book3=GetSprite(book3);
        m_book4=GetSprite(book4);
        m_book5=GetSprite(book5);
        m_book6=GetSprite(book6);
        m_lookinfoBg = GetSprite(lookinfoBg);
  

        m_nextActiveLabel = GetLabel(nextActiveLabel);
        m_magiccrystleV = GetLabel(magiccrystleV);
        m_moneyV = GetLabel(moneyV);
        m_luckyV = GetLabel(luckyV);
        m_successrateV = GetLabel(successrateV);

        m_LookAllBookInfo = GetGameObject(LookAllBookInfo);
        m_levelpt = GetGameObject(levelpt);
        m_info1 = GetGameObject(info1);
        m_info2 = GetGameObject(info2);
        m_conditionInfo = GetGameObject(conditionInfo);
        m_nextActiveTitle = GetGameObject(nextActiveTitle);
        m_luckpt = GetGameObject(luckpt);
        m_curEffect = GetGameObject(curEffect);
        m_nextEffect = GetGameObject(nextEffect);
        m_model = GetGameObject(model);


        m_Grid = GetGrid(Grid);

        LoadMeiLanData();
        InitBook();

        m_activtion.MouseLeftButtonUp = delegate(GameObject obj)
        {
			// send msg here
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_UPDATEMERLINBOOK, Global.Data.roleData.RoleID.ToString());
        };
        UIEventListener.Get( (GameObject)m_lookinfoBg.gameObject).onClick = delegate(GameObject obj){
            m_LookAllBookInfo.SetActive(false);
        };
        UIEventListener.Get((GameObject)m_LookAllBook.gameObject).onClick = delegate(GameObject obj)
        {
            ShowAllBook();
            m_LookAllBookInfo.gameObject.SetActive(true);
        };

        m_luckyV.gameObject.SetActive(false);

    }
    

    /// <summary>
    /// Closing an already open window first puts every Open through a full close/open cycle; the
    /// window is then marked full-screen and its layout is loaded from UI_MEILAN_PATH.
    /// </summary>
    public override void Open()
    {
        if (this.isOpen())
        {
            Close();
        } 
        base.Open();
        m_bIsFullScreenUI = true;
        LoadUIByPath(UIConst.UI_MEILAN_PATH);
        OpenForm();
    }

    //界面类型
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_MeiLanZhiShu;
    }

    /// <summary>
    /// Has no body, so a finished load triggers no work here.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        
    }


      /// <summary>
      /// Result codes of an activation attempt: negative values are refusals (missing resources,
      /// cap reached, error), 0 is success, 1 is failure and 5 means not unlocked.
      /// </summary>
      public enum EMerlinResult : int
        {
            NeedStarSoul = -4,//魔源精华不足
            NeedGold = -3,//以太不足
            MaxLevel = -2,//激活符文数量达到上限
            Error = -1,
            Success = 0,//成功
            Fail = 1,//失败
            NotOpen = 5,	//未激活
        };

      /// <summary>
      /// Caches three XML tables. The rune list is reloaded when it is absent, empty, or built for
      /// another occupation, judged by the first entry's Occaption. The type and array tables are
      /// loaded once and kept.
      /// </summary>
      protected virtual void LoadMeiLanData() {
          if (meiLanMagicList == null || meiLanMagicList.Count==0 || meiLanMagicList[0].GetInt("Occaption")!= Global.Data.roleData.Occupation)
          {
              XmlNodeData root = XmlDataManager.GetXmlData("Config/XingZuo/MeiLan.xml");
              // Rune rows are filtered to the role's current occupation.
              meiLanMagicList = root.GetChildNodeList("Occaption", Global.Data.roleData.Occupation.ToString());
              meiLanDict = new Dictionary<int, XmlNodeData>();
              level2DataList = new Dictionary<int, List<XmlNodeData>>();//符文等级和列表映射
              foreach (XmlNodeData temp in meiLanMagicList)
              {
                  // Keyed by FuWenId. Several callers index this with IDs computed from the
                  // numbering scheme, so every such ID must be present. A duplicate FuWenId makes
                  // Add throw.
                  meiLanDict.Add(temp.GetInt("FuWenId"), temp);
                  List<XmlNodeData> templist = null;
                  int bookLevel = temp.GetInt("MagicBookLevel");
                  // TryGetValue leaves templist null for an unseen level, so the list is created
                  // and registered once per level before appending.
                  level2DataList.TryGetValue(bookLevel, out templist);
                  if (templist == null)
                  {
                      templist = new List<XmlNodeData>();
                      level2DataList.Add(bookLevel, templist);
                  }
                  templist.Add(temp);
              }
          }

          if(meiLanType==null){
              meiLanType = XmlDataManager.GetXmlData("Config/XingZuo/MeiLanType.xml");
              meiLanBookDict = new Dictionary<int, Dictionary<int, XmlNodeData>>();  //书本id -> (书本等级 -> 符文书类型数据)
              foreach (XmlNodeData temp in meiLanType.NodeList)
              {
                  int bookID = temp.GetInt("MagicBookId");
                  Dictionary<int, XmlNodeData> bookLevel2DataDict = null;
                  // Same grouping pattern: one inner dictionary per book, keyed by level; a
                  // repeated book and level pair makes Add throw.
                  meiLanBookDict.TryGetValue(bookID, out bookLevel2DataDict);
                  if (bookLevel2DataDict == null)
                  {
                      bookLevel2DataDict = new Dictionary<int, XmlNodeData>();
                  }  
                   
                  int bookLevel=temp.GetInt("MagicBookLevel");
                  bookLevel2DataDict.Add(bookLevel, temp );

                  // Assigning through the indexer stores the inner dictionary whether it was just
                  // created or already present.
                  meiLanBookDict[bookID] =bookLevel2DataDict ;
              }
          }

          // The array table is loaded only on the first call.
          if(meiLanFaZhen!=null){
              return;
          }
          meiLanFaZhen = XmlDataManager.GetXmlData("Config/XingZuo/MeiLanFaZhen.xml");
      }

      //初始化符文书
      public void InitBook()
      {
          //满足条件的符文书
          for (int i = 0; i < bookArr.Length; i++)
          {
              // SetBookState maps each bookN sprite back to its book ID from the sprite's name.
              SetBookState(GetSprite("book" + (i + 1)));
          }
          //active progress
          SetActiveProgress();
          // Selects the book that contains the next rune; next rune 115 selects book 103.
          int willActiveBook = GetWillActivceBookID();
          ProcessShowBook(willActiveBook);
      }  


      //得到一本符文书的符文列表
      private List<XmlNodeData> GetBookFuWenList(int bookID)
      {
          // Uses the level page of the next rune, so a book always lists its runes on the current
          // page. For next rune 208 and book 102, first = 200 + 1*6 = 206 and the list is
          // 207..212.
          int curPage = GetWillActiveFuWenID() / BASE_NUM;
          int firstFuWenID = curPage * BASE_NUM + ((bookID - 1) % BASE_NUM) * EVERY_BOOK_FUWEN_NUM;

          List<XmlNodeData> list = new List<XmlNodeData>();
          //符文1-6
          for (int i = 1; i < EVERY_BOOK_FUWEN_NUM + 1; i++)
              list.Add(meiLanDict[firstFuWenID + i]);
          return list;
      }

      //得到下一个即将被激活的符文
      protected virtual int GetWillActiveFuWenID()
      {
          // Derives the next rune from the highest activated one; 0 means nothing has been
          // activated yet. When the highest ID is the 36th rune of its page, the next is the first
          // rune of the next page (136 → 201). At level 10 the completed ID 1036 is returned
          // unchanged. Otherwise it is the following ID (114 → 115).
          int maxFuWenID = Global.Data.roleData.MeiLanFuWenId;//已激活符文的最大值
          if (maxFuWenID == 0)
          {
              return BEGIN_FuWen_ID;//第一本书的开始符文
          }

          if (maxFuWenID % BASE_NUM % (EVERY_BOOK_FUWEN_NUM * EVERY_BOOK_FUWEN_NUM) == 0)//开启下一阶
          {
              int page = maxFuWenID / BASE_NUM;
              if (page >= MAX_LEVEL)//已满级
              {
                  return maxFuWenID;
              }
              return (page + 1) * BASE_NUM + 1;
          }

          return maxFuWenID + 1;
      }

      //处理增加幸运值
      public void ProccessFuWenLuckyValue()
      { 
          // The luck cap comes from the next rune's row, so meiLanDict must hold that ID.
          int fuwenID = GetWillActiveFuWenID(); 
          XmlNodeData meilanData = meiLanDict[fuwenID];

          int maxLucyValue = meilanData.GetInt("LuckyLimit"); //最大幸运值
          Global.Data.roleData.MeiLanLuckyValue = Global.Data.roleData.MeiLanLuckyValue + 1 ;//每次增加幸运值1

          // Clamps to LuckyLimit; with a limit of 50, a value of 50 becomes 51 and is set back to
          // 50.
          Global.Data.roleData.MeiLanLuckyValue = Global.Data.roleData.MeiLanLuckyValue <= maxLucyValue ? Global.Data.roleData.MeiLanLuckyValue : maxLucyValue;

      }

      private int GetBookLevel(int bookID)
      {
          // A book's level counts the pages it has fully completed. btid is the book's last rune
          // on the current page, and passing it means the page is done. With next rune 115, book
          // 102 has btid 112 < 115 and gets level 1, while book 103 has btid 118 and gets level 0.
          int willActiveFuWenID = GetWillActiveFuWenID(); 
          int yidai = willActiveFuWenID / BASE_NUM;
          int btid = yidai * BASE_NUM + ((bookID - 1)% BASE_NUM ) * EVERY_BOOK_FUWEN_NUM+ EVERY_BOOK_FUWEN_NUM;//每本书最后一个符文id

          if (btid < willActiveFuWenID)//该本符文是激活的，所在等级则为下一个符文的级别
          {
              return yidai;
          }
          else //当前的
          {
              yidai = yidai - 1;
              return yidai;
          }
      }
      //某本书某等级的最大符文id
      protected int GetBookMaxFuWenID(int bookID, int level)
      {
          // No rune ID lies below BASE_NUM, so a level-0 result under 100 collapses to 0, meaning
          // no rune. Book 103 on level 2 gives 200 + 12 + 6 = 218.
          int max = level * BASE_NUM + ((bookID - 1) % BASE_NUM) * EVERY_BOOK_FUWEN_NUM + EVERY_BOOK_FUWEN_NUM;
          return max >= BASE_NUM ? max : 0;
      }

      //某本书某等级的起始符文id
      protected int GetBookStartFuWenID(int bookID, int level)
      {
          int max = level * BASE_NUM + ((bookID - 1) % BASE_NUM) * EVERY_BOOK_FUWEN_NUM + EVERY_BOOK_FUWEN_NUM;
          max = max >= BASE_NUM ? max : 0;
          // Book 103 on level 2 starts at 218 - 6 + 1 = 213; on level 0 the start is -5, below any
          // rune ID.
          return max - EVERY_BOOK_FUWEN_NUM + 1;
      }

      //得到某本书开放的符文ID
      protected virtual int GetCurBookFuWenID(int bookID)
      {
          // Clamps the highest activated rune into this book's range on the current page. With
          // highest 114 (next 115), book 102 (107..112) gives 112, book 103 (113..118) gives 114,
          // and book 104 (119..124) gives its level-0 maximum, 0.
          int willActivceFuWenID = GetWillActiveFuWenID(); // 将要激活的符文id
          int level = willActivceFuWenID / BASE_NUM; //当前等级
          int maxFuWenID = GetBookMaxFuWenID(bookID, level); //当前某本书等级的最大符文id
          int minFuWenID = maxFuWenID - EVERY_BOOK_FUWEN_NUM + 1; //当前某本书等级的最小符文id
          int maxActive = Global.Data.roleData.MeiLanFuWenId; //已激活符文的最大id
          int result = maxActive;

          // Below the range, the book has nothing open on the current page, so its last rune of
          // the previous level is used.
          if (maxActive < minFuWenID)
          { //比结果大，所以当前开放符文只能是上一级别的
              result = GetBookMaxFuWenID(bookID, level - 1);
          }

          // Above the range, the book's current page is full, so its last rune is used.
          if (maxActive > maxFuWenID)
          {
              result = maxFuWenID;//当前等级的最大符文id
          }

          return result;

      }

      //是否是开放的书
      private bool IsBookOpen(int bookID)
      {
          // Books are gated only on level 1, where a book opens once the next rune reaches its
          // first rune; next rune 108 opens 101 and 102 but not 103. On any other level every book
          // is open.
          int willActivceFuWenID = GetWillActiveFuWenID();
          int level= GetWillActiveFuWenID()/BASE_NUM;
          if (level != 1)
          {
              return true;
          }

          int fuwenID = level * BASE_NUM + ((bookID - 1) % BASE_NUM) * EVERY_BOOK_FUWEN_NUM + 1;//该书开始符文id
          if (fuwenID <= willActivceFuWenID)
          {
              return true;
          }

          return false;
      }

      private void SetActiveProgress(){
          UIPanel panel = m_levelpt.GetComponent<UIPanel>();
          // Fraction of the current page reached, as the next rune's offset over 36; next rune 119
          // gives 19/36 ≈ 0.53. The vertical clip offset is set to the unfilled share of the view
          // height, so more progress gives a smaller offset.
          float pre = GetWillActiveFuWenID() % BASE_NUM / (float)(EVERY_BOOK_FUWEN_NUM * EVERY_BOOK_FUWEN_NUM);  
          panel.clipOffset = new Vector2(panel.clipOffset.x,panel.GetViewSize().y-panel.GetViewSize().y*pre);
      }

      private void SetBookState(UISprite book)
      {
          // Recovers the book ID from the sprite name: book3 gives index 2, which is book 103. The
          // name must be bookN with N in 1..6.
          int bookIndex = bookArr[int.Parse(book.name.Replace("book", string.Empty).Trim()) - 1];
          bool isOpen = IsBookOpen(bookIndex);
          XmlNodeData data = meiLanType.GetChildNode("MagicBookId", bookIndex.ToString());
          string listPic = string.Empty;
          // Without a type row, listPic stays empty, so the sprite name becomes just _color or
          // _gray and the name label is left unchanged.
          if (data != null)
          {
              listPic = data.GetStr("ListPic");
          }
          UISprite tab = book.transform.Find("btn").GetComponent<UISprite>();
          if (isOpen)
          {
              book.spriteName = string.Format(book_normal_state, listPic);
              tab.spriteName = tab_normal_state; 
          }
          else
          {
              book.spriteName = string.Format(book_gray_state, listPic); 
              tab.spriteName = tab_gray_state; 
          }
          if (data != null)
          {
              // Combines the book's name with the numeral for its completed level, so level 2
              // shows Ⅱ.
              book.transform.Find("bookname").GetComponent<UILabel>().text = data.GetStr("Name") +" "+ GreeceNum[GetBookLevel(bookIndex)];
          }
          // The handler is assigned, not added, so repeated InitBook runs leave one click handler
          // per tab.
          UIEventListener.Get(tab.gameObject).onClick = new UIEventListener.VoidDelegate(ClickBookTab);
      }

      private void SetBookChoosen(UISprite book,bool flag)
      {
          int bookIndex = bookArr[int.Parse(book.name.Replace("book", string.Empty).Trim()) - 1];
          bool isOpen = IsBookOpen(bookIndex);
          // Locked books and books without a type row are left untouched, so their grey sprites
          // survive the selection pass.
          if (!isOpen)
          {
            return ;
          }
          XmlNodeData data = meiLanType.GetChildNode("MagicBookId", bookIndex.ToString());
          if (data == null)
          {
               return ;
          }
          string listPic = data.GetStr("ListPic");
          UISprite tab = book.transform.Find("btn").GetComponent<UISprite>();
          if (flag)
          {
              book.spriteName = string.Format(book_choose_state, listPic);
              tab.spriteName = tab_choose_state;
          }
          else
          {
              book.spriteName = string.Format(book_normal_state, listPic);
              tab.spriteName = tab_normal_state;
          }
      }

      void ClickBookTab(GameObject obj)
      {
          // The clicked object is the tab named btn, whose parent is the bookN sprite.
          int bookIndex = bookArr[int.Parse(obj.transform.parent.name.Replace("book", string.Empty).Trim()) - 1];
          ProcessShowBook(bookIndex);
      }

      private void ProcessShowBook(int bookID)
      {
         CurBook = bookID; 
         bool isOpen = IsBookOpen(bookID);
         // A locked book redraws nothing; otherwise the rune slots, tab highlights, model and
         // stats are refreshed for it.
         if (isOpen)
         {
             ShowBookInfo(bookID);
             for (int i = 0; i < bookArr.Length; i++)
             {
                 UISprite book = GetSprite("book" + (i + 1));
                 if (bookID == bookArr[i])
                 {
                     SetBookChoosen(book, true);
                 }
                 else
                 {
                     SetBookChoosen(book, false);
                 } 
             }
                 ShowBookModel(bookID);
                 ShowFuWenInfo(bookID);
         }
      }

      private void ShowBookModel(int bookID)
      {
          Dictionary<int, XmlNodeData> map = meiLanBookDict[bookID];
          // The model level comes from the book's highest open rune; a book with none (ID 0) falls
          // back to level 1. The book-type table must hold that book and level.
          int curLevel = GetCurBookFuWenID(bookID) / BASE_NUM;
          curLevel = curLevel != 0 ? curLevel : 1;
          XmlNodeData data =map[curLevel] ;
          string modelID = data.GetStr("Model");
          string bundleID = MuAssetManager.GetBundleID("UIModel", modelID);
          UIHelper.LoadModelResource(m_model.GetComponent<Modal3DShow>(), bundleID, 1f, modelID, false, false, false);
      }

      private void ShowBookInfo(int bookID)
      {
          List<XmlNodeData> list = GetBookFuWenList(bookID);
          int willActiveFuWen = GetWillActiveFuWenID(); 
          // Each of the six slots compares its rune with the next rune: equal means in progress,
          // lower means active, and higher means locked. Slot order follows the list, runes 1 to
          // 6.
          for (int i = 0; i < list.Count; i++)
          {
              XmlNodeData data = list[i];
              int fuwenID = data.GetInt("FuWenId");
              UISprite fuwen= GetSprite(string.Format("fuwen{0}", i + 1));
              if(fuwenID==willActiveFuWen)
              {
                fuwen.spriteName = "Cao_JiHuoZhong";
              }
              else if (fuwenID < willActiveFuWen)
              { 
                  fuwen.spriteName = "Cao_YiJiHuo";
              }
              else
              {
                  fuwen.spriteName = "Cao_WeiJiHuo";
              }
          }
      }

      //当前等级 
      protected int GetCurLevel()
      {
          return GetWillActiveFuWenID() / BASE_NUM;
      }

      //是否是符文书当前的书
      protected bool IsInCurBook(int bookID)
      {
          // True when the next rune falls in this book's slot on the current page; next rune 115
          // has offset 15, and book 103 covers offsets 13..18.
          int fuWenID = GetWillActiveFuWenID(); 
          int curBookFuWenID = bookID % BASE_NUM;
          int fuwenModify = fuWenID % BASE_NUM;
          return (curBookFuWenID - 1) * EVERY_BOOK_FUWEN_NUM < fuwenModify && curBookFuWenID * EVERY_BOOK_FUWEN_NUM >= fuwenModify;
      }

      private int GetWillActivceBookID()
      {
          int fuWenID = GetWillActiveFuWenID(); 
          // Inverse of the slot mapping: offset 15 gives (15-1)/6 = 2, which is book 103, and
          // offset 1 gives book 101.
          return BASE_NUM + (fuWenID % BASE_NUM - 1) / EVERY_BOOK_FUWEN_NUM + 1; 
      }

      //当前显示的一本书升级
      protected virtual void ShowFuWenInfo(int bookID)
      {
          //当前显示书开放的符文id 
          int curBookFuWenID = GetCurBookFuWenID(bookID);

          //将要激活的符文id  
          int willActiveBookFuWenID = GetWillActiveFuWenID();

          // The left values come from the book's highest open rune; the plus column is computed
          // only for the book that holds the next rune.
          int displayID = curBookFuWenID;//显示符文id
          Dictionary<string, string> willActiveAttrDict = null; 
          bool isShowFuWenDiffInfo = false;//显示符文信息

          if (IsInCurBook(bookID))//当前内
          {
              // The left column shows this book's highest active rune. The gain is measured against the
              // rune that would be activated next.
              displayID = curBookFuWenID; //当前书开放的符文id
              willActiveAttrDict = meiLanDict[willActiveBookFuWenID].ParseAttr("AddShuXing");//将要激活的符文信息
              isShowFuWenDiffInfo = true;
          }
          else
          {//当前显示书在当前激活页面之外 
              // Other books get an empty dictionary, and their comparison is skipped.
              willActiveAttrDict = new Dictionary<string, string>();
          }

          Dictionary<string, string> curAttrDict=null;//获得符文后的信息
          //获得当前可以符文信息(已激活)
          if (meiLanDict.ContainsKey(displayID))
          {
              curAttrDict = meiLanDict[displayID].ParseAttr("AddShuXing");
          }
          else
          {
              // A book with no open rune has ID 0 and no entry, so every row shows 0.
              curAttrDict = new Dictionary<string, string>();
          }

          // Each grid child is named after an attribute key, and the row name is used as the
          // lookup key.
          for (int i = 0; i < m_Grid.transform.childCount; i++)
          {
              Transform tr = m_Grid.transform.GetChild(i);
              string name = tr.name;

              string curValue = null;
              curAttrDict.TryGetValue(tr.name, out curValue);
              tr.Find("value").GetComponent<UILabel>().text = curValue != null ? curValue : "0";

              Transform add=tr.Find("add");
              //显示符文比对
              if (isShowFuWenDiffInfo)
              {
                  if(willActiveAttrDict.ContainsKey(tr.name)){


                    string willActiveValue=willActiveAttrDict[tr.name];
                    string curActiveValue = null;
                    curAttrDict.TryGetValue(tr.name,out curActiveValue);
                    // For min-max values only the upper bounds are compared, so current 10-20 and
                    // next 12-25 give 25 - 20 = 5, and the current value must then also be a
                    // range. Flat values 50 and 80 give 30.
                    if(willActiveValue.Contains("-")){
                        willActiveValue = willActiveValue.Split(new char[] { '-' })[1];
                        curActiveValue = curActiveValue != null ? curActiveValue.Split(new char[]{'-'})[1]:"0";
                    }else{ 
                        curActiveValue = curActiveValue != null ? curActiveValue : "0";
                    }
                    int result = int.Parse(willActiveValue) - int.Parse(curActiveValue);
                    // Only increases are shown; equal or lower values hide the plus marker.
                    if (result > 0)
                    {
                        add.gameObject.SetActive(true);
                        add.Find("value").GetComponent<UILabel>().text = result.ToString();
                    }
                    else
                    {
                        add.gameObject.SetActive(false);
                    } 
                  }else{
                      add.gameObject.SetActive(false);
                  }

              }
              else
              {
                  add.gameObject.SetActive(false);
              }

          }


          if (isShowFuWenDiffInfo)
          {
              XmlNodeData data = meiLanDict[willActiveBookFuWenID];
              m_nextActiveTitle.transform.parent.gameObject.SetActive(true);
              m_nextActiveTitle.SetActive(false);
              m_conditionInfo.SetActive(true);
              // Costs and success chance of the next rune; a Succeed value of 0.35 is shown as
              // 35%.
              m_magiccrystleV.text = data.GetStr("MeiLanDianShu");
              m_moneyV.text = data.GetStr("NeedJinBi");
              m_successrateV.text = (data.GetFloat("Succeed", -1) * 100).ToString()+"%";

              // Luck is shown out of BASE_NUM (100), and the bar fills as value/100, independent
              // of the LuckyLimit used in ProccessFuWenLuckyValue.
              m_luckyV.text = Global.Data.roleData.MeiLanLuckyValue.ToString() + "/" + (BASE_NUM);
              (m_luckpt.GetComponent<UISlider>() as UIProgressBar).value = Global.Data.roleData.MeiLanLuckyValue / (float)100;
          }
          else
          {
              m_nextActiveTitle.SetActive(true);
              m_conditionInfo.SetActive(false);
              int level=GetCurLevel();//取当前等级
              int curMax = GetBookMaxFuWenID(bookID, level);
              // Below level 10, the hint panel is explicitly shown when this book has completed
              // the current page; the other branch below level 10 sets only the text.
              if (curMax <= Global.Data.roleData.MeiLanFuWenId && level != MAX_LEVEL)
              {
                  m_nextActiveTitle.transform.parent.gameObject.SetActive(true);
                  m_nextActiveLabel.text = TMUITool.GetStringByLocalization("STR_MEILAN_ACTIVETIPS1");
              }
              else if (level == MAX_LEVEL)
              {
                  // At level 10, a book that has not yet reached its last page gets the hint
                  // panel; otherwise the panel is hidden once the book's open rune is active.
                  int max = GetBookStartFuWenID(bookID, level);
                  if (max > Global.Data.roleData.MeiLanFuWenId)
                  { 
                      m_nextActiveTitle.transform.parent.gameObject.SetActive(true);
                      m_nextActiveLabel.text = TMUITool.GetStringByLocalization("STR_MEILAN_ACTIVETIPS1");
                  }else if(curBookFuWenID <= Global.Data.roleData.MeiLanFuWenId){
                      m_nextActiveTitle.transform.parent.gameObject.SetActive(false);
                  }
              }
              else
              {
                  m_nextActiveLabel.text = TMUITool.GetStringByLocalization("STR_MEILAN_ACTIVETIPS1");
              }
          }
      }

      /// <summary>
      /// Builds summary totals in two passes. First, each book's highest open rune adds its flat
      /// and range values, and the book's level is recorded as rune ID / 100, or 0 with no rune.
      /// Then each book's type row for that level adds flat and percentage values; a book at rune
      /// 214 reads the row for level 2.
      /// </summary>
      private void ShowAllBook()
      {
          Dictionary<string, string> FuzhiShuxingDict = new Dictionary<string, string>()
          {
              {"Attack" ,"0-0"},
              {"Defense" ,"0-0"},
              {"MDefense" ,"0-0"},
              {"MaxLifeV" ,"0"},
          }; 
          Dictionary<string, string> JiachengShuXingDict=new Dictionary<string,string>(){
              {"AddAttackInjurePercent" ,"0"},
              {"MaxLifePercent" ,"0"},
          };

          // levelList is filled in bookArr order, and the second pass relies on this to pair each
          // level with its book.
          List<int> levelList = new List<int>();
          for (int i = 0; i < bookArr.Length; i++)
          {
              int bookID = bookArr[i];
              int curFuWenID = GetCurBookFuWenID(bookID);
              XmlNodeData node = null;
              meiLanDict.TryGetValue(curFuWenID, out node);
              if (node != null)
              {
                  levelList.Add(curFuWenID / BASE_NUM);
                  Dictionary<string, string> dict = node.ParseAttr("AddShuXing");
                  for (int j = 0; j < AttrNameArr.Length; j++)
                  {
                      string value = null;
                      if (dict != null)
                      {
                          if (dict.TryGetValue(AttrNameArr[j], out value))
                          {
                              FuzhiShuxingDict[AttrNameArr[j]] = CombineAttrValue(FuzhiShuxingDict[AttrNameArr[j]], value);
                          }
                      }
                  }  
              }
              else
              { 
                  levelList.Add(0);
              }
          }

          for (int i = 0; i < levelList.Count; i++)
          {
              XmlNodeData otherNode = null;
              meiLanBookDict[bookArr[i]].TryGetValue(levelList[i], out otherNode);
              if(otherNode!=null){
                  Dictionary<string, string> dict = otherNode.ParseAttr("AddShuXing");
                  for (int j = 0; j < AttrNameArr.Length;j++)
                  { 
                      string value = null;
                      if (dict != null)
                      {
                          if (dict.TryGetValue(AttrNameArr[j], out value))
                          {
                              FuzhiShuxingDict[AttrNameArr[j]] = CombineAttrValue(FuzhiShuxingDict[AttrNameArr[j]], value); 
                          }
                      }
                  }
                  for (int j = 0; j < AddAttrNameArr.Length; j++)
                  {
                      string value = null;
                      if (dict != null)
                      {
                          if (dict.TryGetValue(AddAttrNameArr[j], out value))
                          {
                              JiachengShuXingDict[AddAttrNameArr[j]] = (float.Parse(JiachengShuXingDict[AddAttrNameArr[j]]) + float.Parse(value)).ToString();
                          }
                      }
                  }
              }
          }

          // The array tier is the lowest book level, so levels 3,2,4,2,5,3 give tier 2. Its row
          // adds percentages and fills the current-effect panel, where raw values are shown ×10
          // (1.5 shows 15%).
          int qianghua = levelList[0];
          for (int i = 0; i < levelList.Count; i++)
          {
              qianghua = Mathf.Min(qianghua, levelList[i]);
          }
          XmlNodeData fanzhenNode = meiLanFaZhen.GetChildNode("NeedMoFaShuLevel", qianghua.ToString());
          if (fanzhenNode != null)
          {
             Dictionary< string,string> dict= fanzhenNode.ParseAttr("ShuXingJiaCheng");
             for (int j = 0; j < AddAttrNameArr.Length; j++)
             {
                 string value = null;
                 if (dict != null)
                 {
                     if (dict.TryGetValue(AddAttrNameArr[j], out value))
                     {
                         JiachengShuXingDict[AddAttrNameArr[j]] = (float.Parse(JiachengShuXingDict[AddAttrNameArr[j]]) + float.Parse(value)).ToString();
                     }
                 }
             }
             m_curEffect.SetActive(true);
             if (dict != null)
             {
                 m_curEffect.transform.Find(AddAttrNameArr[0]).Find("value").GetComponent<UILabel>().text = (float.Parse(dict[AddAttrNameArr[0]])*10)+"%";
                 m_curEffect.transform.Find(AddAttrNameArr[1]).Find("value").GetComponent<UILabel>().text = (float.Parse(dict[AddAttrNameArr[1]])*10)+"%";
             }
          }
          else
          {
              m_curEffect.SetActive(false);
          }
          // Tier 10 has no next tier. Otherwise the next row fills the next-effect panel, which is
          // shown even when that row is missing.
          if(qianghua==MAX_LEVEL){
              m_nextEffect.SetActive(false);
          }else{ 
              qianghua +=1;
              fanzhenNode = meiLanFaZhen.GetChildNode("NeedMoFaShuLevel", qianghua.ToString());
              if (fanzhenNode != null)
              {
                  Dictionary<string, string> dict = fanzhenNode.ParseAttr("ShuXingJiaCheng");
                  if (dict != null)
                  {
                      m_nextEffect.transform.Find(AddAttrNameArr[0]).Find("value").GetComponent<UILabel>().text = (float.Parse(dict[AddAttrNameArr[0]]) * 10) + "%";
                      m_nextEffect.transform.Find(AddAttrNameArr[1]).Find("value").GetComponent<UILabel>().text = (float.Parse(dict[AddAttrNameArr[1]]) * 10) + "%";
                  }
              } 
              m_nextEffect.SetActive(true);
          }

          // Totals go to child rows of m_info1 named by attribute key, and percentages are again
          // shown ×10.
          foreach (KeyValuePair<string, string> kv in FuzhiShuxingDict)
          {
              m_info1.transform.Find(kv.Key).Find("value").GetComponent<UILabel>().text = kv.Value;
          }

          foreach (KeyValuePair<string, string> kv in JiachengShuXingDict)
          {
              m_info1.transform.Find(kv.Key).Find("value").GetComponent<UILabel>().text = (float.Parse(kv.Value) * 10)+"%";
          }
         
      }

      /// <summary>
      /// Adds two attribute strings, treating empty as 0. If value2 is a range, both bounds are
      /// added (3-5 plus 2-4 gives 5-9), which needs value1 to be a range too. Otherwise both are
      /// parsed as integers (7 plus 8 gives 15). Any parse or split failure is logged and null is
      /// returned.
      /// </summary>
      private string CombineAttrValue(string value1, string value2)
      {
          value1 =value1!=string.Empty?value1:"0";
          value2 = value2 != string.Empty ? value2 : "0";
          try
          {
              if (value2.Contains("-"))
              {
                  string[] first = value1.Split(new char[] { '-' });
                  string[] second = value2.Split(new char[] { '-' });
                  return (int.Parse(first[0]) + int.Parse(second[0])) + "-" + (int.Parse(first[1]) + int.Parse(second[1]));
              }
              else
              {
                  return (int.Parse(value1) + int.Parse(value2)).ToString();
              }
          }catch(Exception e){ 
              MUDebug.LogError(e.Message);
          } 
          return null;
      }
      /// <summary>
      /// Read-only accessors that expose the widgets to subclasses, which can override the virtual
      /// data and display methods.
      /// </summary>
      protected UISprite p_LookAllBook
      {
          get { return m_LookAllBook; }
      }
      protected UILabel p_nextActiveLabel
      {
          get { return m_nextActiveLabel; }
      }
      protected UILabel p_magiccrystleV
      {
          get { return m_magiccrystleV; }
      }
      protected UILabel p_moneyV
      {
          get { return m_moneyV; }
      }
      protected UILabel p_luckyV
      {
          get { return m_luckyV; }
      }
      protected UILabel p_successrateV
      {
          get { return m_successrateV; }
      }

      protected GameObject p_conditionInfo
      {
          get { return m_conditionInfo; }
      }
      protected GameObject p_nextActiveTitle
      {
          get { return m_nextActiveTitle; }
      }
      protected GameObject p_luckpt
      {
          get { return m_luckpt; }
      }

      protected UIGrid p_Grid
      {
          get { return this.m_Grid; }
      }
}
