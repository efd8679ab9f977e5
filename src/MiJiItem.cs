/*
 * A Unity row widget for one goods item. Setting _ID stores the id and loads the item's icon from
 * the GoodVO config. Setting GuoShiBtnStatePro restyles and relabels the action button and shows
 * or hides the red dot. Set _ID first, because the red-dot level check looks up the stored id.
 */
using UnityEngine;

public class MiJiItem : MonoBehaviour {

    public UILabel _Name;
    public UILabel _BarJinDu;
    public UISlider _ProgressBar;
    int id;
    public int _ID
    {
        get {
            return id;
        }
        set
        {
            id = value;
            // The icon changes only when Icon is assigned. If the id has no config entry, the URL
            // is left as it was and the UISprite on Icon is switched on.
            if (Icon != null)
            {
                GoodVO good = ConfigVO<GoodVO>.Instance.GetData(value);
                if (good != null)
                {
                    string iconName = good.IconCode;
                    // For example, an IconCode of 1001 gives
                    // NetImages/GameRes/MU2Images/Goods/1001.png.
                    Icon.URL = string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", iconName);
                }
                else
                {
                    UISprite sp = Icon.GetComponent<UISprite>();
                    if (sp != null)
                    {
                        sp.enabled = true;
                    }
                }
            }
        }
    }
    public TMButton _UserBtn;
    public UILabel _UserLabel;
    public UISprite _UserBackground;
    public ShowNetImage Icon;
    public GameObject redPoint;
    public int MaxVal;
    public double CurVal;
    public UILabel m_MinJieItemCount;

    GuoShiBtnState m_GuoShiBtnState;
    public GuoShiBtnState GuoShiBtnStatePro
    {
        get
        {
            return m_GuoShiBtnState;
        }
        set
        {
            m_GuoShiBtnState = value;

            if (redPoint != null)
            {
                redPoint.SetActive(m_GuoShiBtnState == GuoShiBtnState.Use);
                // 红点功能功能未开启的话隐藏红点
                GoodVO data = ConfigVO<GoodVO>.Instance.GetData(id);
                // This runs after the Use check, so it can only hide the dot. With ToLevel 30 and
                // a role level of 25, the dot stays hidden even in Use.
                if ((null != data) && (data.ToLevel > AldaRix.GameEngine.Logic.Global.Data.roleData.Level))
                    redPoint.SetActive(false);
            }
            // Each case sets all three button sprites and the background, so nothing from an
            // earlier state is left over. Use and Disable share the same label text and differ
            // only in sprites. Other values leave the button unchanged.
            switch (m_GuoShiBtnState)
            {
                case GuoShiBtnState.Use:
                {
                    _UserBtn.normalSprite = "AnNiu01_2ZI";
                    _UserBtn.hoverSprite = "AnNiu01_2ZI";
                    _UserBtn.pressedSprite = "AnNiu01_2ZI";
                    _UserBackground.spriteName = "AnNiu01_2ZI";
                    _UserLabel.text = Localization.Get("STR_Tips_ShiYong");
                    break;
                }
                case GuoShiBtnState.Get:
                {
                    _UserBackground.spriteName = "AnNiu02_2ZI";
                    _UserBtn.normalSprite = "AnNiu02_2ZI";
                    _UserBtn.hoverSprite = "AnNiu02_2ZI";
                    _UserBtn.pressedSprite = "AnNiu02_2ZI";
                    _UserLabel.text = Localization.Get("STR_HUOQU908");
                    break;
                }
                case GuoShiBtnState.Disable:
                {
                    _UserBackground.spriteName = "AnNiu04_2Hui";
                    _UserBtn.normalSprite = "AnNiu04_2Hui";
                    _UserBtn.hoverSprite = "AnNiu04_2Hui";
                    _UserBtn.pressedSprite = "AnNiu04_2Hui";
                    _UserLabel.text = Localization.Get("STR_Tips_ShiYong");
                    break;
                }
                default:
                    break;
            }

            
        }
    }
    void Awake () {
	
	}

}
