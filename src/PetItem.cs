/*
 * Fills one pet slot in the UI. It shows an icon from the goods config's IconCode, an optional
 * quality frame, the zhuObj and zhanObj markers chosen by the tag field, and the forge level
 * label. When petData is unset, only goodsId decides whether the icon shows. SetOpenCondition
 * reads tag as a 1-based index into a list of levels.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;
using Server.Data;


public class PetItem : MonoBehaviour {

    private const string MOGONG_IMAGE = "MoGong_small";
    private const string WUGONG_IMAGE = "WuGong_small";
    private const string FANGYU_IMAGE = "FangYu_small";
    private const string SHENGMING_IMAGE = "ShengCun_small";

    public GoodsData petData;
    public int tag;
    public ShowNetImage petIcon=null;  //图标  
    public UnityEngine.GameObject zhuObj=null;   //主
    public UnityEngine.GameObject zhanObj;  //战
    public UILabel leveLab;   //等级
    public UISprite PingZhiKuang;
    public int goodsId = -1;
    public UILabel m_openTxt;
    /// <summary>
    /// Null while Global.Data.allPet is empty; otherwise the config looked up by petData.GoodsID,
    /// or by goodsId (default -1) when petData is unset.
    /// </summary>
    public PetVO petVo
    {
        get 
        {
            if (Global.Data.allPet.Count <= 0)
                return null;

            if (petData != null)
            {
                return PetVO.GetVOByID(petData.GoodsID);
            }
            return PetVO.GetVOByID(goodsId);
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init() {
        if (petIcon == null)
        {
        }       
    }

    public void SetData() {
 
    }

    public void RefreshPetInfo(bool show = false)
    {
        if (petData!=null)
        {
            petIcon.gameObject.SetActive(true);
            GoodVO goodvo = ConfigVO<GoodVO>.Instance.GetData(petData.GoodsID);
            if (goodvo!=null)
            {
                petIcon.URL = string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", goodvo.IconCode.ToString());
                if (show)
                {
                    PingZhiKuang.spriteName = GetPingZhiName(goodvo.GoodsQuality);
                }
                else
                {
                    PingZhiKuang.gameObject.SetActive(false);
                }
            }
            else
            {
                // Used when the goods config has no entry for petData.GoodsID; the quality frame
                // is then left as it was.
                petIcon.URL = "NetImages/GameRes/MU2Images/Goods/-1.png";
            }

            if (zhuObj != null)
            {
                // tag 1 shows zhanObj only, tag 0 or above 1 shows zhuObj only, and a negative tag
                // hides both; for example, tag 2 shows zhuObj.
                zhuObj.SetActive((tag != 1) && (tag >= 0));
            }
            if (zhanObj != null)
            {
                zhanObj.SetActive(tag == 1);
            }

            int level = petData.Forge_level;
            // A level of 0 or less blanks the label rather than showing 0.
            if (level > 0)
            {
                if (leveLab != null)
                {
                    leveLab.text = level.ToString();
                }
            }
            else
            {
                if (leveLab != null)
                {
                    leveLab.text = string.Empty;
                }
            }

            // Gray only for tag -1 with show false; with show true the icon is always drawn in
            // colour.
            if(tag == -1 && !show)
            {
                petIcon.GetComponent<UITexture>().GrayScale = true;
            }
            else
            {
                petIcon.GetComponent<UITexture>().GrayScale = false;
            }
        }
        else
        {
            if(zhuObj !=null)
            {
                zhuObj.SetActive(false);
            }
            if(zhanObj !=null)
            {
                zhanObj.SetActive(false);
            }
            if(leveLab !=null)
            {
                leveLab.text = string.Empty;
            }
            // Without petData the icon is visible only for a positive goodsId, so the default -1
            // hides it.
            if(goodsId > 0)
            {
                petIcon.gameObject.SetActive(true);
            }
            else
            {
                petIcon.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The parameter tag hides the field of the same name. The icon comes from petVo.ID and the
    /// level from petData, so both must resolve, and every widget is used without a null check; tag
    /// 1 shows zhanObj, any other positive tag zhuObj, and 0 or below hides both.
    /// </summary>
    public void RefreshPetInfoDown(int tag = -1)
    {
        petIcon.gameObject.SetActive(true);
        GoodVO goodvo = ConfigVO<GoodVO>.Instance.GetData(petVo.ID);
        if (goodvo != null)
        {
            petIcon.URL = string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", goodvo.IconCode.ToString());
        }
        else
        {
            petIcon.URL = "NetImages/GameRes/MU2Images/Goods/-1.png";
        }
        //主战
        if (tag > 0)
        {
            zhanObj.SetActive(tag == 1);
            zhuObj.SetActive(tag != 1);
        }
        else
        {
            zhuObj.SetActive(false);
            zhanObj.SetActive(false);
        }

        leveLab.text = petData.Forge_level.ToString();
    }
    void SetPetType() {
      
    }

    /// <summary>
    /// Takes entry tag-1 of the comma-separated ZhuZhanKaiQi parameter, so tag must be at least 1
    /// and within the list; with "30,50" and tag 2 the required level is 50. The hint shows only
    /// while the role's level is below it.
    /// </summary>
    public void SetOpenCondition()
    {
		string tmpTxt=	ConfigSystemParam.GetSystemParamByName("ZhuZhanKaiQi",true);
		string[] tmpStrs=	tmpTxt.Split(',');
		int levelId=	int.Parse(tmpStrs[tag-1]);
		m_openTxt.gameObject.SetActive(Global.Data.roleData.Level<levelId);
		if(Global.Data.roleData.Level < levelId)
		{
			m_openTxt.text=string.Format(Localization.Get("STR_KAIQI379"),Global.SetLevel(levelId,true,true));
		}
		else
		{
			m_openTxt.text=string.Empty;
		}
    }

    /// <summary>
    /// Maps quality 0 to 5 onto frame sprite names; any other value gives null.
    /// </summary>
    string GetPingZhiName(int PingZhiValue)
    {
        switch (PingZhiValue)
        {
            case 0:
                return "WuPinKuang_Di";
            case 1:
               return "WuPinKuang_Lv";  
            case 2:
                return "WuPinKuang_Lan";
            case 3:
                return "WuPinKuang_Zi";
            case 4:
                return "WuPinKuang_Cheng";
            case 5:
                return "WuPinKuang_Hong";
            default:
                return null;
        }
    }

    /// <summary>
    /// Hides the level label's object, which RefreshPetInfo never reactivates, since it only sets
    /// the text.
    /// </summary>
    public void ResetIconShow()
    {
        zhuObj.SetActive(false);
        zhanObj.SetActive(false);
        leveLab.gameObject.SetActive(false);
    }
}
