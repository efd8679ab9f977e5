/*
 * Fills the cross-server ranking list and shows the tier icon of the selected row. Awake puts four
 * fixed entries into kuaFuZhanPaiHangBangData.AllData, keyed by rank 1 to 4. Start clones G_item
 * under G_ItemGrid for each entry and sets its rank badge, head icon, G_Profession title, name,
 * ZhanMeng and ZhanLi labels. The selected tier travels in the row's object name: ClickItem reads
 * it from there, and GetDuanWeiIcon maps it to an icon file.
 */
using UnityEngine;
/// <summary>
/// 跨服战  排行榜
/// </summary>
public class KuaFuZhanPaiHangBangLogic : TMItemUIBase 
{
    public GameObject G_item;
    public UIPanel G_ItemScrollView;
    public UIGrid G_ItemGrid;
    public ShowNetImage G_DuanWeiIcon;
    private Server.Data.KuaFuZhanPaiHangBangData kuaFuZhanPaiHangBangData;

	/********测试数据*****/
	void Awake()
	{
		kuaFuZhanPaiHangBangData = new Server.Data.KuaFuZhanPaiHangBangData();
		
		/**第一名**/
		Server.Data.PlayDatas firstPlace = new Server.Data.PlayDatas();
        firstPlace.Occupation = 0;
        firstPlace.ZhuanZhiLv = 0;
        firstPlace.PlayerName = Localization.Get("STR_WANJIA6285");
        firstPlace.ZhanMengName = Localization.Get("STR_DEZHANMENG6286");
        firstPlace.PlayerZhanLi = "5456765";
		firstPlace.RoleDuanWei = 1;
		// The key is the displayed rank passed to SetMingCi. It is separate from the tier stored
		// in RoleDuanWei.
		kuaFuZhanPaiHangBangData.AllData.Add(1,firstPlace);

		/**第二名**/
		Server.Data.PlayDatas secondPlace = new Server.Data.PlayDatas();
        secondPlace.Occupation = 1;
        secondPlace.ZhuanZhiLv = 1;
        secondPlace.PlayerName = Localization.Get("STR_WANJIA6287");
        secondPlace.ZhanMengName = Localization.Get("STR_DEZHANMENG6288");
        secondPlace.PlayerZhanLi = "888888";
        secondPlace.RoleDuanWei = 2;
		kuaFuZhanPaiHangBangData.AllData.Add(2,secondPlace);

		/**第三名**/
        Server.Data.PlayDatas thirdPlace = new Server.Data.PlayDatas();
        thirdPlace.Occupation = 2;
        thirdPlace.ZhuanZhiLv = 2;
        thirdPlace.PlayerName = Localization.Get("STR_WANJIA6289");
        thirdPlace.ZhanMengName = Localization.Get("STR_DEZHANMENG6290");
        thirdPlace.PlayerZhanLi = "66666";
        thirdPlace.RoleDuanWei = 3;
		kuaFuZhanPaiHangBangData.AllData.Add(3,thirdPlace);

		/**第四名**/
        Server.Data.PlayDatas fourthPlace = new Server.Data.PlayDatas();
        fourthPlace.Occupation = 2;
        fourthPlace.ZhuanZhiLv = 3;
        fourthPlace.PlayerName = Localization.Get("STR_WANJIA6291");
        fourthPlace.ZhanMengName = Localization.Get("STR_DEZHANMENG6292");
        fourthPlace.PlayerZhanLi = "5497944";
        fourthPlace.RoleDuanWei = 4;
		kuaFuZhanPaiHangBangData.AllData.Add(4,fourthPlace);
	}

	/// <summary>
	/// Selection starts only after every row exists: the grid's first child is passed to ClickItem,
	/// so the tier icon first shows that row's tier.
	/// </summary>
	void Start()
	{
		foreach(var item in kuaFuZhanPaiHangBangData.AllData)
		{
			GameObject go = NGUITools.AddChild(G_ItemGrid.gameObject,G_item);
			go.SetActive(true);
			// The name has the form "{RoleID}_{RoleDuanWei}". ClickItem reads the tier as the part
			// after the first underscore, so a row named "0_2" yields tier 2.
			go.name = string.Format("{0}_{1}",item.Value.RoleID,item.Value.RoleDuanWei);
		    UIEventListener.Get(go).onClick = ClickItem;

			PaiHangBangitem paiHangBangitem = go.GetComponent<PaiHangBangitem>();
			SetMingCi(paiHangBangitem,item.Key);
			SetHeadIconTex(paiHangBangitem.G_icon.gameObject,AldaRix.GameEngine.Logic.Global.CalcOriginalOccupationID(item.Value.Occupation),item.Value.openid,item.Value.headIconURL,80,80,5,false);
			paiHangBangitem.G_Profession.URL = TouXianUILogic.GetZhiYeTitleTextureName(item.Value.Occupation,item.Value.ZhuanZhiLv);
            paiHangBangitem.G_playername.text = item.Value.PlayerName;
            paiHangBangitem.G_zhanMengLb.text = string.Format("{0}{1}", Localization.Get("STR_ZHANMENG6293"), item.Value.ZhanMengName);
            paiHangBangitem.G_PlayerZhanLi.text = item.Value.PlayerZhanLi;
		}
        //  第一个item 默认被选中
        ClickItem(G_ItemGrid.transform.GetChild(0).gameObject);
	}


    private void ClickItem(GameObject obj)
    {
        // The URL is built as folder path, icon name, ".png". If GetDuanWeiIcon finds no row, its
        // null is formatted as an empty string between the two.
        G_DuanWeiIcon.URL = string.Format("{0}{1}{2}","NetImages/GameRes/MU2Images/KaFuTianTi/", GetDuanWeiIcon(System.Convert.ToInt32(obj.name.Split('_')[1])), ".png");
    }

    /// <summary>
    /// 设置玩家名次
    /// </summary>
    private void SetMingCi(PaiHangBangitem paiHangBangitem,int mingCi)
    {
        // Ranks 1 to 3 hide the number and show a badge sprite. Any other rank, such as 4, hides
        // the badge and shows "4" as text.
        switch(mingCi)
        {
            case 1:
                paiHangBangitem.G_MingCiNum.gameObject.SetActive(false);
                paiHangBangitem.G_MingCiIcon.gameObject.SetActive(true);
                paiHangBangitem.G_MingCiIcon.spriteName = "PaiHang_MingCi_01";
                break;
            case 2:
                paiHangBangitem.G_MingCiNum.gameObject.SetActive(false);
                paiHangBangitem.G_MingCiIcon.gameObject.SetActive(true);
                paiHangBangitem.G_MingCiIcon.spriteName = "PaiHang_MingCi_02";
                break;
            case 3:
                paiHangBangitem.G_MingCiNum.gameObject.SetActive(false);
                paiHangBangitem.G_MingCiIcon.gameObject.SetActive(true);
                paiHangBangitem.G_MingCiIcon.spriteName = "PaiHang_MingCi_03";
                break;
            default:
                paiHangBangitem.G_MingCiNum.gameObject.SetActive(true);
                paiHangBangitem.G_MingCiIcon.gameObject.SetActive(false);
                paiHangBangitem.G_MingCiNum.text = mingCi.ToString();
                break;
        }
    }


    /// <summary>
    /// 获取段位图标
    /// </summary>
    private string GetDuanWeiIcon(int duanWeiValue)
    {
		AldaRix.Common.ListView<KuaFuZhanDuanWeiVO> list = KuaFuZhanDuanWeiVO.GetAllData();
		for (int i = 0; i < list.Count; i++)
		{
			// The tier and the table are offset by one, so tier 2 matches the row whose ID is 3.
			// Every click scans the whole table, and null is returned when no row matches.
			if (list[i].ID == duanWeiValue + 1)
			{
				return list[i].Icon;
			}
		}
		return null;
    }
}
