/*
 * Shows one popup notice, either an achievement or a fortune, then hands itself back through the
 * callback. Both inits store the callback and schedule DoTween after 3 seconds. DoTween fades the
 * alpha to 0 over 2 seconds, and the fade's finish calls TweenFinish by name, which cancels
 * pending invokes and passes the GameObject back.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using Server.Data;
using UnityEngine;


public class NewChengJiuTipItemUI : MonoBehaviour
{
    public UILabel Name;
    public UILabel DicLabel;
    public ShowNetImage picImage;
    private CallBack back;

    public void InitData(ChengJiuTipData data, CallBack call)
    {
        this.back = call;
        if (data != null)
        {
            Name.text = data.Name;
            DicLabel.text = data.NewChengJiuContent;
            picImage.URL = string.Format("NetImages/GameRes/MU2Images/ChengJiuIcon/{0}.png", data.picUrl);
        }
        base.Invoke("DoTween", 3f);
    }

    public void InitYunshi(string playerName, int yunshiID, CallBack call)
    {
        this.back = call;
        GeRenYunShiVO gryunshi = ConfigVO<GeRenYunShiVO>.Instance.GetData(yunshiID);
        if (gryunshi != null)
        {
            Name.text = string.Format(Localization.Get("STR_FENXIANGZHE5624"), playerName);
            FightTeamJinRiYunShiLogic.SetYunShiLableColor(Name);
            DicLabel.text = string.Format("【{0}】", gryunshi.Name);
            // Fortune icon names count from 1, so yunshiID 0 loads ZhanMeng_YunShi1; an unknown
            // yunshiID leaves the labels unchanged but the notice still fades.
            picImage.URL = string.Format("NetImages/GameRes/MU2Images/ChengJiuIcon/{0}.png", string.Format("ZhanMeng_YunShi{0}", yunshiID + 1));
            picImage.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
        }
        base.Invoke("DoTween", 3f);
    }

    public void DoTween()
    {
        TweenAlpha alpha = TweenAlpha.Begin(base.gameObject, 2f, 0f);
        alpha.eventReceiver = base.gameObject;
        alpha.callWhenFinished = "TweenFinish";
    }

    private void TweenFinish()
    {
        base.CancelInvoke();
        if (this.back != null)
        {
            this.back(base.gameObject);
        }
    }
}
