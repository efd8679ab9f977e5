/*
 * Holds the role's current ZhuanZhi id, task id and task state, plus its rune placements, in a
 * singleton that server replies fill. Each Request method builds a ":"-split command from the
 * session role id and any arguments and sends it. The matching Recieve handler parses the reply
 * fields and updates the singleton. It then refreshes the ZhuanZhi window if that window is open,
 * and for rune replies also the rune window. Placements are stored as ZhuanZhiData pairs of
 * advancement id and rune id. A successful reset empties them and keeps the pairs the server
 * returns in a second list. The query methods only scan these lists.
 */
using System.Collections.Generic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Data;
using AldaRix.GameFramework.Logic;
using System;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using System.Collections;
using AldaRix.GameEngine;
public class ZhuanZhiDataManager
{
    private static ZhuanZhiDataManager _inst;
    /// <summary>
    /// The instance is created on first access and never cleared here, so the static handlers and
    /// the UI code always share one instance.
    /// </summary>
    public static ZhuanZhiDataManager Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new ZhuanZhiDataManager();
            }
            return _inst;
        }
    }

    private ZhuanZhiDataManager()
    {
    }

    private int _zhuanZhiId;
    /// <summary>
    /// 0表示没有转职
    /// </summary>
    public int ZhuanZhiID
    {
        get
        {
            return this._zhuanZhiId;
        }
    }

    private int _zhuanZhiTaskID;
    /// <summary>
    /// -1为没有转职任务
    /// </summary>
    public int ZhuanZhiTaskID
    {
        get
        {
            return this._zhuanZhiTaskID;
        }
    }

    /// <summary>
    /// Written only by the refresh and submit handlers. ZhuanZhiItem compares it by numeric order
    /// against TransferCompleteWaitting.
    /// </summary>
    private EMTransferCareerSchedule _zhuanZhiTaskState;

    public EMTransferCareerSchedule ZhuanZhiState
    {
        get
        {
            return this._zhuanZhiTaskState;
        }
    }
    

    /// <summary>
    /// List<ZhuanZhiData>
    /// </summary>
    private List<ZhuanZhiData> _zhuanZhiDatas = new List<ZhuanZhiData>();

    /// <summary>
    /// Filled only by a successful reset, and replaced by a new list on each one. IsLastPutOn and
    /// GetTmpZhuanZhiDatas read it.
    /// </summary>
    private List<ZhuanZhiData> _lastZhuanZhiDatas = new List<ZhuanZhiData>();
    /// <summary>
    /// Returns a non-generic enumerator over the live list, so callers cast each item to
    /// ZhuanZhiData. A put-on or reset reply changes this list in place, and an enumerator held
    /// across that reply throws on its next MoveNext.
    /// </summary>
    public IEnumerator GetZhuanZhiDatas()
    {
        return _zhuanZhiDatas.GetEnumerator ();
    }

    /// <summary>
    /// 获得指定转职符文id
    /// </summary>
    public bool GetPutOnFuWenId( AdvanceVO vo , ref int runeId )
    {
        // Returns the first pair whose advancement id matches vo.ID. runeId is left untouched when
        // nothing matches, so callers preset it, as ZhuanZhiItem does with -1.
        for( int i=0;i<this._zhuanZhiDatas.Count;i++)
        {
            ZhuanZhiData item = this._zhuanZhiDatas[i];
            if( item.id == vo.ID)
            {
                runeId = this._zhuanZhiDatas[i].fuWenId;
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// 已研究的赚职数
    /// </summary>
    public int GetZhuanZhiDataCount()
    {
        // Counts only pairs whose advancement id and rune id are both positive. For example, pairs
        // (1,5), (2,0) and (0,7) give 1.
        int zhuanZhiCount = 0;
        for (int i = 0; i < this._zhuanZhiDatas.Count; i++)
        {
            ZhuanZhiData item = this._zhuanZhiDatas[i];
            if( item.id > 0)
            {
                if( _zhuanZhiDatas[i].fuWenId > 0)
                {
                    zhuanZhiCount++;
                }
            }
        }
        return zhuanZhiCount;
    }

    /// <summary>
    /// 能否研究专职符文
    /// </summary>
    public bool CanStudyFuWen()
    { 
        // Compares the global ZhuanZhiLv with the count of studied pairs. At level 2 with one
        // studied pair the result is true; at level 1 it is false.
        return Global.Data.ZhuanZhiLv > ZhuanZhiDataManager.Inst.GetZhuanZhiDataCount();
    }

    /// <summary>
    /// 临时保存的职业名称/符文
    /// </summary>
    public IEnumerator GetTmpZhuanZhiDatas()
    {
        return _lastZhuanZhiDatas.GetEnumerator ();
    }

    /// <summary>
    /// Matches on rune id alone, across every advancement. A runeId of 0 matches any pair stored
    /// with fuWenId 0.
    /// </summary>
    public bool IsPutOn(int runeId)
    {
        foreach( var data in this._zhuanZhiDatas )
        {
            if( data.fuWenId == runeId )
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A matching pair with fuWenId 0 or less does not stop the scan, so a later pair with the same
    /// id can still return true.
    /// </summary>
    public bool IsStudyDone(int advanceId)
    {
        for( int i=0;i<this._zhuanZhiDatas.Count;i++)
        {
            ZhuanZhiData item = this._zhuanZhiDatas[i];
            if( item.id == advanceId)
            {
                if( item.fuWenId > 0 )
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Uses the same rune-id match as IsPutOn, but against the pairs kept by the last successful
    /// reset.
    /// </summary>
    public bool IsLastPutOn( int runeId )
    {
        foreach( var data in this._lastZhuanZhiDatas )
        {
            if( data.fuWenId == runeId )
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 专职名称图片 84X21
    /// </summary>
    /// <param name="anvanceVo"></param>
    /// <returns></returns>
    public static string GetZhuanZhiNameNetImg(AdvanceVO anvanceVo)
    {
        // Uses the shared occupation folder that GetOccupationIconPath returns for -1. For
        // example, advancement 3 gives that folder followed by OccName3.png.
        return PathUtils.GetOccupationIconPath(-1) + "OccName" + anvanceVo.ID + ".png";
    }

    /// <summary>
    /// 专职图标图片 32X32
    /// </summary>
    /// <param name="anvanceVo"></param>
    /// <returns></returns>
    public static string GetZhuanZhiNetImg(AdvanceVO anvanceVo)
    {
        return GetZhuanZhiNetImg(anvanceVo.ID);
    }

    public static string GetZhuanZhiNetImg(int advanceId)
    {
        // Uses the same folder as the name image; advancement 3 gives OccIcon3.png.
        return PathUtils.GetOccupationIconPath(-1) + "OccIcon" + advanceId + ".png";
    }

    /// <summary>
    /// 小头像
    /// </summary>
    /// <param name="occ"></param>
    /// <returns></returns>
    public static string  GetOccupationHeadIcon(Occupation occ )
    {
        int targetOcc = (int)occ;
        int path = 1;
        // Uses the occupation's own folder. The file number is the occupation value plus one,
        // followed by a fixed 1, so value 0 gives HeadIcon11.png and value 2 gives HeadIcon31.png.
        return PathUtils.GetOccupationIconPath((int)occ) + string.Format("HeadIcon{0}{1}.png", targetOcc + 1, path);
    }

    /// <summary>
    /// 徽章
    /// </summary>
    /// <param name="occ"></param>
    /// <returns></returns>
    public static string GetOccupationHuiZhang(Occupation occ)
    {
        // Unlike the head icon, this uses a fixed folder and the unshifted occupation value, so
        // value 2 gives HuiZhang2.png.
        return "NetImages/GameRes/MU2Images/Occupation/"+string.Format("HuiZhang{0}.png", (int)occ);
    }
        
    #region 请求专职相关数据
    //请求数据
    public static void RequestCurZhuanZhiData()
    {
        // Sends only the role id; RecieveCurZhuanZhiData handles the reply.
        string mycmd = TMTools.GetStringWithSplitStr(":", GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_TRANSFER_CAREER_FLUSH, mycmd);
    }
    //返回专职数据
    public static void RecieveCurZhuanZhiData(MUSocketConnectEventArgs e)
    {
        // Field 1 is needed here; fields 2 and 3 are read when an advancement exists or when they
        // are present.
        if (e.fields == null || e.fields.Length < 2)
            return;
        //第二个参数为当前职业
        Inst._zhuanZhiId = Convert.ToInt32(e.fields[1]);
        // With no advancement and no task fields there is no task, so the task id is -1 and the
        // state None, matching the property comments.
        if (Inst.ZhuanZhiID <= 0 && e.fields.Length < 4)
        {
            Inst._zhuanZhiTaskID = -1;
            Inst._zhuanZhiTaskState = EMTransferCareerSchedule.None;
        }
        else
        {
            //第三个参数为转职任务
            Inst._zhuanZhiTaskID = Convert.ToInt32(e.fields[2]);

            //第四个参数为任务完成状态
            int state = Convert.ToInt32(e.fields[3]);
            // The raw number is cast directly, so states keep the server's numeric order, which
            // later >= comparisons rely on.
            Inst._zhuanZhiTaskState = (EMTransferCareerSchedule)state;
        }

        // Only an existing, open ZhuanZhi window is refreshed; the rune window is not touched by
        // this reply.
        ZhuanZhiUILogic lLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ZhuanZhi) as ZhuanZhiUILogic;
        if (lLogic != null && lLogic.isOpen())
        {
            lLogic.RefreshUI ();
        }
    }


    //提交专职数据 
    public static void RequestSubmitZhuanZhiData(int zhuanZhiId)
    {
        // Sends the role id and the chosen target id; RecieveSubmitZhuanZhiData handles the reply.
        string mycmd = TMTools.GetStringWithSplitStr(":", GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID,zhuanZhiId);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_TRANSFER_CAREER_SUBMIT, mycmd);
    }
    //返回 专职提交
    public static void RecieveSubmitZhuanZhiData(MUSocketConnectEventArgs e)
    {
        if (e.fields == null || e.fields.Length < 0)
            return;
        //第1个参数为结果
        int ret = Convert.ToInt32(e.fields[0]);
        TransferCareerErrorCode error = (TransferCareerErrorCode)ret;
        string hintStr = string.Empty;
        // A code that matches no case leaves hintStr empty, so no hint is shown for it.
        switch (error)
        {
            case TransferCareerErrorCode.TCEC_OK:
                //第三个参数为职业id
                int zhuanZhiId = Convert.ToInt32(e.fields[2]);
                Global.Data.roleData.ZhuanZhiID = zhuanZhiId;
                Inst._zhuanZhiId = zhuanZhiId;
                Inst._zhuanZhiTaskID = -1;
                Inst._zhuanZhiTaskState = EMTransferCareerSchedule.None;

                ZhuanZhiUILogic lLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ZhuanZhi) as ZhuanZhiUILogic;
                if (lLogic != null && lLogic.isOpen())
                {
                    lLogic.RefreshUI();
                }
                break;
            case TransferCareerErrorCode.TCEC_UNKNOWN_ERROR:
                hintStr = Localization.Get("STR_WEIZHICUOWU2481");//未指错误
                break;
            case TransferCareerErrorCode.TCEC_TASK_NOT_COMPLETED:
                hintStr = Localization.Get("STR_ZHUANZHIRENWUWEIWAN7012");//转职任务未完成
                break;
            case TransferCareerErrorCode.TCEC_NOT_ACTIVE_CAREER:
                hintStr = Localization.Get("STR_ZHUANZHITIAOJIANWEIDA7013");//转职条件未达成
                break;        
        }
        if (!string.IsNullOrEmpty(hintStr))
        {
            Super.HintMainText(hintStr, 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
    }

    #endregion

    #region 转职符文操作
    //请求符文数据
    public static void RequestRuneData()
    {
        // Sends only the role id; RecieveRuneData rebuilds the whole placement list from the
        // reply.
        string mycmd = TMTools.GetStringWithSplitStr(":", GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_RUNE_FLUSH, mycmd);
    }
    //返回符文数据
    public static void RecieveRuneData(MUSocketConnectEventArgs e)
    {
        if (e.fields == null)
            return;

        // A new list is assigned rather than changing the old one in place, so an enumerator taken
        // earlier still walks the previous pairs.
        Inst._zhuanZhiDatas = new List<ZhuanZhiData>();
        Inst._zhuanZhiDatas.Clear();
        // Field 0 is skipped, and each later non-empty field is an "advanceId,runeId" pair. For
        // example, "2,105" gives id 2 and fuWenId 105. A reply with nothing after field 0 leaves
        // the list empty.
        for (int i = 1; i < e.fields.Length; i++)
        {
            string info = e.fields[i];
            if (string.IsNullOrEmpty(info))
                continue;

            ZhuanZhiData data = new ZhuanZhiData();
            data.id = Convert.ToInt32(info.Split(',')[0]);
            data.fuWenId = Convert.ToInt32(info.Split(',')[1]);
            Inst._zhuanZhiDatas.Add(data);
        }

        ZhuanZhiUILogic lLogic =  GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ZhuanZhi) as ZhuanZhiUILogic;
        if (lLogic != null && lLogic.isOpen())
        {
            lLogic.RefreshUI();
        }
        ZhuanZhi_FuWenUILogic lLogic2 = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ZhuanZhi_FuWen) as ZhuanZhi_FuWenUILogic;
        if (lLogic2 != null && lLogic2.isOpen())
        {
            lLogic2.Refresh();
        }
    }

    //请求放置符文
    /// <param name="data">转职 id,符文</param>
    public static void RequestPutOnRune(List<ZhuanZhiData> data)
    {
        // Each pair becomes "id,fuWenId" followed by a colon, and TrimEnd removes the trailing
        // colon. For example, (1,5) and (2,7) become "1,5:2,7". An empty list sends an empty info
        // part.
        string info = string.Empty;
        for (int i = 0; i < data.Count; i++)
        {
            ZhuanZhiData item = data[i];
            info += item.id + "," + item.fuWenId + ":";
        }
        info = info.TrimEnd(':');
        string mycmd = TMTools.GetStringWithSplitStr(":", GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID, info);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_RUNE_LEARN, mycmd);
    }
    //返回放置符文结果
    public static void RecievePutOnRune(MUSocketConnectEventArgs e)
    {
        if (e.fields == null || e.fields.Length < 0)
            return;
        //第1个参数为结果
        int ret = Convert.ToInt32(e.fields[0]);
        TransferCareerErrorCode error = (TransferCareerErrorCode)ret;
        string hintStr = string.Empty;
        switch (error)
        {
            case TransferCareerErrorCode.TCEC_OK:
                // On success, pairs start at field 2 and are appended to the current list rather
                // than replacing it. RecieveRuneData is what rebuilds the list.
                for (int i = 2; i < e.fields.Length; i++)
                {
                    string info = e.fields[i];
                    ZhuanZhiData data = new ZhuanZhiData();
                    data.id = Convert.ToInt32(info.Split(',')[0]);
                    data.fuWenId = Convert.ToInt32(info.Split(',')[1]);
                    Inst._zhuanZhiDatas.Add(data);
                }

                ZhuanZhiUILogic lLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ZhuanZhi) as ZhuanZhiUILogic;
                if (lLogic != null && lLogic.isOpen())
                {
                    lLogic.RefreshUI();
                }
                ZhuanZhi_FuWenUILogic lLogic2 = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ZhuanZhi_FuWen) as ZhuanZhi_FuWenUILogic;
                if (lLogic2 != null && lLogic2.isOpen())
                {
                    lLogic2.Refresh();
                }
                break;
            case TransferCareerErrorCode.TCEC_CAREER_RUNE_ACTIVATED:
                hintStr = Localization.Get("STR_GAIZHIYEMOUGEFU472");//该职业的某个符文已激活
                break;
            case TransferCareerErrorCode.TCEC_RUNE_ACTIVATED:
                hintStr = Localization.Get("STR_ZHIDINGFUWENYIJING473");//指定符文已经激活
                break;
            case TransferCareerErrorCode.TCEC_CONFIG_NOT_FIND:
                hintStr = Localization.Get("STR_PEIZHIMOBANWEIZHAO7016");//配置模板未找到
                break;
            case TransferCareerErrorCode.TCEC_RUNE_INVALID:
                hintStr = Localization.Get("STR_ZHIDINGFUWENBUCUN7017");//指定符文不存在
                break;                      
        }
        // Any nonzero code, listed in the switch or not, shows the same generic failure hint.
        if ((int)error != 0)
        {
            Super.HintMainText(Localization.Get("STR_XUEXIFUWENSHIBAI7018"), 0, MainHintLogic.HintIconType.Goods, -1, -1);//学习符文失败，请稍候再试
        }
    }


    //请求重置符文
    public static void RequestResetRune()
    {
        // Sends only the role id; RecieveResetRune handles the reply.
        string mycmd = TMTools.GetStringWithSplitStr(":", GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_RUNE_RESET, mycmd);
    }
    //返回重置符文
    public static void RecieveResetRune(MUSocketConnectEventArgs e)
    {
        if (e.fields == null || e.fields.Length < 0)
            return;
        //第1个参数为结果
        int ret = Convert.ToInt32(e.fields[0]);
        TransferCareerErrorCode error = (TransferCareerErrorCode)ret;
        string hintStr = string.Empty;
        switch (error)
        {
            case TransferCareerErrorCode.TCEC_DIAMOND_LACK:
                hintStr = Localization.Get("STR_ZUANSHIBUZUZHONGZHI7019");//钻石不足，无法重置
                break;
            case TransferCareerErrorCode.TCEC_DIAMOND_DEDUCT_FAIL:
                hintStr = Localization.Get("STR_KOUCHUZUANSHISHIBAI4553");//扣除钻石失败请稍候再试
                break;   
            case TransferCareerErrorCode.TCEC_OK:
                // The current placements are emptied in place. The pairs returned from field 2 on
                // go into a fresh _lastZhuanZhiDatas, where IsLastPutOn and GetTmpZhuanZhiDatas
                // read them.
                Inst._zhuanZhiDatas.Clear();
                Inst._lastZhuanZhiDatas = new List<ZhuanZhiData>();
                for (int i = 2; i < e.fields.Length; i++)
                {
                    string info = e.fields[i];
                    ZhuanZhiData data = new ZhuanZhiData();
                    data.id = Convert.ToInt32(info.Split(',')[0]);
                    data.fuWenId = Convert.ToInt32(info.Split(',')[1]);
                    Inst._lastZhuanZhiDatas.Add(data);
                }

                ZhuanZhiUILogic lLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ZhuanZhi) as ZhuanZhiUILogic;
                if (lLogic != null && lLogic.isOpen())
                {
                    lLogic.RefreshUI();
                }
                ZhuanZhi_FuWenUILogic lLogic2 = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ZhuanZhi_FuWen) as ZhuanZhi_FuWenUILogic;
                if (lLogic2 != null && lLogic2.isOpen())
                {
                    lLogic2.Refresh();
                }
                break;
        }
        if (!string.IsNullOrEmpty(hintStr))
        {
            Super.HintMainText(hintStr, 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
    }


    #endregion
}
