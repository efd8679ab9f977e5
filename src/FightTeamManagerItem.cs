/*
 * A Unity row component for one member in a team or guild member list. Other code fills the label
 * fields, data, Job, RoleId and isOnline; SetVipLabel and SetLastOnlineLabel then format the row.
 * Set isOnline before calling SetLastOnlineLabel, because that method reads it. OnClick reports
 * the row's Job through DPSelectedItem. The ChuanGong button handler set up in Start checks
 * eligibility and calls ProcessHuZhu to decide which side sends and which receives. It then sends
 * the request, asking for confirmation first when the daily award count is used up.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;
using Server.Data;
using AldaRix.GameFramework.Logic;
using AldaRix.Common;
using AldaRix.GameEngine.Network;


/// <summary>
/// ?????ҧ?
/// </summary>
public class FightTeamManagerItem : MonoBehaviour
{
    public UILabel Lbl_PlayerName;
    public UILabel Lbl_PlayerVIP;       //VIP????
    public UILabel Lbl_PlayerZhanLi;
    public UILabel Lbl_PlayerLevel;
    public UILabel Lbl_PlayerLastOnline;
    public UILabel Lbl_Job;
    public UISprite Spr_Select;
    public UISprite Spr_MengZhu;
    public UISprite Spr_FuMengZhu;
    public UISprite lblJobSprite;
    public GameObject IsMe;
    public ShowNetImage IconImg;
    public ShowNetImage occImg;
    public GameObject MenuPos;
    public UILabel Lbl_ZhanGong;//new
    public UILabel Lbl_HuZhu;//new
    public UILabel Lbl_YunShi;//new
    public UILabel Lbl_LianJie;//new
    public UILabel Lbl_LianJieTitle;//new,?????ϵ???
    public TMButton ChuanGong; 
    public DPSelectedItemEventHandler DPSelectedItem;
    public int RoleId;
    /// <summary>
    /// The setter writes the label only when the value is true. A false value leaves the label for
    /// SetLastOnlineLabel to fill.
    /// </summary>
    public bool isOnline
    {
        set
        {
            m_isOnline = value;
            if (value == true)
            {
                Lbl_PlayerLastOnline.text = Localization.Get("STR_ZAIXIAN5922");//"????";
            }
        }
        get { return m_isOnline; }
    }
    void Start()
    {
        // The handler reads data when the button is clicked, not when Start runs, so data must be
        // assigned before any click.
        ChuanGong.MouseLeftButtonUp = (GameObject obj)=>
        {
            bool res = FightTeamManagerLogic.CheckCanChuanGong(data, true);
            if (!res)
            {
                return;
            }
            // ProcessHuZhu also shows or hides the button as a side effect, so a click that gets 0
            // back also hides the button.
            int huzhu = ProcessHuZhu();

            if(huzhu==0)
            {
                Super.HintMainText(Localization.Get("STR_GAIWANJIAJINRIYI5919"));//"????ҽ???ͽ?λ?????????ޣ?ֻ???????˰?????ͬ???Ľ?λ?ͻ?");
                return;
            }
            ReqChuanGongData _req = new ReqChuanGongData();

            _req.Operation = 0;//??????
            
            // A result of -1 means this member is at least ChuanDaoJiBieCha levels below the local
            // role, so the local role is From and the member is To. A result of 1 swaps the two
            // sides.
            if(huzhu==-1)
            {
                _req.ToRoleID = data.RoleID;//???ܴ?????
                _req.ToRoleName = data.RoleName;
                _req.FromRoleID = Global.Data.roleData.RoleID;//???ʹ?????
                _req.FromRoleName = Global.Data.roleData.RoleName;

            }
            else
            {
                _req.FromRoleID = data.RoleID;//???ܴ?????
                _req.FromRoleName = data.RoleName;
                _req.ToRoleID = Global.Data.roleData.RoleID;//???ʹ?????
                _req.ToRoleName = Global.Data.roleData.RoleName;
            }

            // While award uses remain, the request is sent at once. Otherwise it is sent only from
            // the confirm callback of the message box, and the null callback sends nothing.
            if(HaveChuanDaoAward())
            {
                Super.HintMainText(string.Format(Localization.Get("STR_NINXIANGWANJIAFAQI5920"), data.RoleName));//"????????" + data.RoleName + "???ʹ???????");
                GameInstance.Game.SpriteReqChuanGong(_req);
            }
            else
            {
                TMUITool.MessageBoxCanSelect(Localization.Get("STR_JINRICHUANDAOJIANGLI5921"), (e) =>//"õ??"
                {
                    Super.HintMainText(string.Format(Localization.Get("STR_NINXIANGWANJIAFAQI5920"), data.RoleName));
                    GameInstance.Game.SpriteReqChuanGong(_req);
                }, null, MsgBoxUILogic.MsgBoxBtnType.IsChuanDaoIgnoreAward);
            }
            
        };
            
    }

    /// <summary>
    /// ??????????ȡ?洫??װ??
    /// </summary>
    public static bool HaveChuanDaoAward()
    {//<47-ʹ????,48-???????????,49-????ʹ??????>
        // Received and sent counts for today share one limit. For example, 1 received plus 2 sent
        // with a limit of 3 gives 3 < 3, which is false.
        int todayHasAcceptedTimes = Global.GetRoleCommonUseParamsValue((int)Operation_Type.OT_ChuanGongAward);

        int todayHasSendTimes = Global.GetRoleCommonUseParamsValue((int)Operation_Type.OT_ChuanGongSend);
        
        int Total = todayHasAcceptedTimes + todayHasSendTimes;

        int AwardTimesPerDay = ConfigSystemParam.GetSystemParamIntNumByName("ChuanDaoAwardTimes");

        bool haveAward = Total < AwardTimesPerDay ? true : false;
        return haveAward;

    }




    /// <summary>
    /// ??㴫??ʱ????,??????Ѫ,ֱ?ӷ??ش???,-1?????ʹ?,1?????ܴ?,0?????Գ?
    /// </summary>
    public int ProcessHuZhu()
    {
        // A positive DaiGangChuanGong parameter hides the button and returns 0 whatever the levels
        // are.
        int daiganOthers = ConfigSystemParam.GetSystemParamIntNumByName("DaiGangChuanGong");
        if(daiganOthers>0)
        {
            ChuanGong.gameObject.SetActive(false);
            return 0;
        }//??ɴ˴?????
        
        int chuanDaoFlag = 0;
        // lvCha is the member's level minus the local level. For example, with a threshold of 10,
        // a member at level 50 and a local role at 62 give lvCha = -12, so the flag is -1. A gap
        // smaller than the threshold in either direction gives 0.
        int lvCha = data.Level - Global.Data.roleData.Level;
        if (lvCha >= FightTeamManagerLogic.ChuanDaoJiBieCha)
        {
            chuanDaoFlag = 1;
            
        }

        else if (lvCha <= -FightTeamManagerLogic.ChuanDaoJiBieCha)
        {
            chuanDaoFlag = -1;
        }

        else
        {
            chuanDaoFlag = 0;
        }

        ChuanGong.gameObject.SetActive(chuanDaoFlag!=0);
        return chuanDaoFlag;
    }

    /// <summary>
    /// set labelVipLevel information
    /// </summary>
    public void SetVipLabel(long Exp)
    {
        // The long value is narrowed to int before the lookup.
        int vipLevel = GetVIPLevel((int)Exp);

        if (vipLevel > 0)
        {
            Lbl_PlayerVIP.text = "v" + vipLevel;
            Lbl_PlayerVIP.gameObject.SetActive(true);
        }
        else
        {
            Lbl_PlayerVIP.gameObject.SetActive(false);

        }
        
    }

    public void SetLastOnlineLabel(long LogOffTime)
    {
        if (isOnline == false)//??????????ʾ?ϴ?????ʱ??
        {
            long cur_time = Global.GetCorrectLocalTime();



            // Each value is divided by 1000 before subtracting. A gap below 86400 (3600 * 24)
            // shows the fixed localized text; a larger gap is formatted by GetTimeBHStrBySecExF.
            long time_dis = cur_time / 1000 - LogOffTime / 1000;
            if (time_dis < 3600 * 24)
            {
                Lbl_PlayerLastOnline.text = Localization.Get("STR_GANGGANGXIAXIAN5923");//"?ո?????";     //??ʾ???????????????????????
            }
            else
            {
                string StrLastOnlineTime = Global.GetTimeBHStrBySecExF(time_dis);
                Lbl_PlayerLastOnline.text = StrLastOnlineTime;
            }
            
            //????
            UILabel[] ArrLabelsInChildren = gameObject.GetComponentsInChildren<UILabel>();
            foreach (var label in ArrLabelsInChildren)
            {
                label.color = TMUITool.HexToColorEx(0x8F8F8F);
            }

            ShowNetImage[] ArrShowNetImageChildren = gameObject.GetComponentsInChildren<ShowNetImage>();
            
            foreach(var img in ArrShowNetImageChildren)
            {
                img.GetComponent<UITexture>().color = TMUITool.HexToColorEx(0x8F8F8F);
            }
            Lbl_PlayerVIP.alpha = 0.5f;
        }

        
    }

    public void ReSetLabelColor()
    {
        var normalColor = TMUITool.HexToColorEx(UIConst.Color_UInt_Normal);
        // The colour switches from the normal value to the EquipWhite value when Job is nonzero or
        // the member is online.
        if (Job != 0 || isOnline == true)
        {
            normalColor = TMUITool.HexToColorEx(UIConst.Color_UInt_EquipWhite);//?ǶӾ?????Ա?Ͱ?ɫ,?ӳ?״̬ҲҪ
        }
    }

    /// <summary>
    /// The level is the number of config rows whose NeedExp is at or below vipexp, so row order
    /// does not matter. For example, rows 0, 100 and 500 with an exp of 150 give level 2. A null
    /// list gives 0.
    /// </summary>
    public static int GetVIPLevel(int vipexp)
    {
        ListView<MuVipVO> List_VIPLevelInfo = ConfigVO<MuVipVO>.Instance.GetDataList();

        int vipLevel = 0;
        if (List_VIPLevelInfo != null)
        {
            for (int i = 0; i < List_VIPLevelInfo.Count; ++i)
            {
                MuVipVO VIPLevelInfo = List_VIPLevelInfo[i];

                int needExp = VIPLevelInfo.NeedExp;

                if (vipexp >= needExp)
                {
                    vipLevel++;
                }
            }
        }
        return vipLevel;
    }

    /// <summary>
    /// ???ǰ?????б??еĴ???λ????????ע?⣬????λ?????ɻ᳤?????и???????
    /// </summary>
    public BangHuiMemberData data;
    /// <summary>
    /// ?????ĸ???Ա?????񣬷???ļӰ?ĵ?λ?ǲ???
    /// </summary>
    public int Job;

    /// <summary>
    /// The default of false makes SetLastOnlineLabel treat a row as offline until isOnline is set
    /// to true.
    /// </summary>
    private bool m_isOnline = false;

    /// <summary>
    /// DPSelectedItem must be assigned before a click. The selection sprite is shown only for other
    /// players' rows, and nothing here hides it again.
    /// </summary>
    public void OnClick()
    {
        DPSelectedItem(this, new DPSelectedItemEventArgs() { ID = Job });

        if (Global.Data.roleData.RoleID != RoleId )
        {
            Spr_Select.gameObject.SetActive(true);

        }
    }
}
