/*
 * Shows a timed battle kill banner. A static entry point reuses or creates one banner from a
 * prefab, moves it under the given parent, and fills it from a colon-separated string. The
 * end-of-streak message type fills a two-player panel. Every other type fills a single-player
 * panel with a kill-count effect. Each fill starts a four-second timer, after which the banner
 * destroys its own GameObject.
 */
using AldaRix.GameEngine.Common;
using AldaRix.GameEngine.Logic;
using System.Collections;
using UnityEngine;

public class BattleBroadCast : UserControl
{
    /// <summary>
    /// Two layouts: index 0 is the single-player panel and index 1 the end-of-streak panel.
    /// InitData shows exactly one of them.
    /// </summary>
    public GameObject[] tipObj;
    public ShowNetImage OtherStateIcon;
    public UILabel OtherStateName;

    public ShowNetImage OverKillFirstIcon;
    public ShowNetImage OverKillSceIcon;
    public UILabel OverKillFirstName;
    public UILabel OverKillSceName;
    public GameObject OtherStateEffectObj;
    public GameObject OverSateEffectObj;
    /// <summary>
    /// Banner shared by every call to ShowBattleBroadCast.
    /// </summary>
    private static BattleBroadCast instance = null;

    public BattleBroadCast()
    {

    }

    public static void ShowBattleBroadCast(GameObject _parent, MsgWithGoodsType _type, string _str)
    {
        if (null == instance)
        {
            instance = U3DUtils.NEW<BattleBroadCast>("SystemNotice/SystemBattleNotice");
        }
        // Reparents the banner on every call, so a later call moves it away from the previous
        // parent.
        U3DUtils.AddChild(_parent.gameObject, instance.gameObject);

        instance.InitData(_type, _str);
    }

    private void InitData(MsgWithGoodsType _type, string _str)
    {
        // The end-of-streak layout reads fields 0, 1, 3 and 4 as two names and two occupation ids.
        // The other layout reads field 0 as a name, 1 as a kill count and 2 as an occupation id.
        // int.Parse throws on a non-numeric id.
        string[] _info = _str.Split(new char[] { ':' });
        if (_type == MsgWithGoodsType.OverBattleKilling)
        {
            tipObj[0].SetActive(false);
            tipObj[1].SetActive(true);
            OverKillFirstName.text = _info[0];
            OverKillFirstIcon.URL = ZhuanZhiDataManager.GetOccupationHeadIcon(Global.CalcOriginalOccupationID(int.Parse(_info[1])));
            OverKillSceName.text = _info[3];
            OverKillSceIcon.URL = ZhuanZhiDataManager.GetOccupationHeadIcon(Global.CalcOriginalOccupationID(int.Parse(_info[4])));

        }
        else
        {
            tipObj[0].SetActive(true);
            tipObj[1].SetActive(false);
            OtherStateName.text = _info[0];
            // Example: "A:12:3" gives name A, kill count 12 and so "fengkuangbaozou", and the icon
            // for occupation 3.
            string _spr = GetSprNameByKillCount(_info[1]);
            if (!string.IsNullOrEmpty(_spr))
            {
                UnityEngine.Object _obj = Resources.Load("UITeXiao/Prefabs/kuafufuben/" + _spr);
                // Kept inactive until it is attached under the effect holder.
                GameObject _effectObj = UnityEngine.Object.Instantiate(_obj) as GameObject;
                _effectObj.SetActive(false);
                if (null != OtherStateEffectObj)
                {
                    if (OtherStateEffectObj.transform.childCount > 0)
                    {
                        Object.Destroy(OtherStateEffectObj.transform.GetChild(0));//清除旧特效
                    }
                    U3DUtils.AddChild(OtherStateEffectObj, _effectObj, true);
                    _effectObj.SetActive(true);
                }
                else
                {
                    // With no effect holder, the new effect is discarded.
                    UnityEngine.Object.Destroy(_effectObj);
                }
            }
            OtherStateIcon.URL = ZhuanZhiDataManager.GetOccupationHeadIcon(Global.CalcOriginalOccupationID(int.Parse(_info[2])));

        }
        // Every call starts its own timer, so the banner goes away four seconds after the earliest
        // call still pending, not the latest.
        StartCoroutine(WaitForDestory());
    }

    private string GetSprNameByKillCount(string _num)
    {
        // Any kill count that no band below matches, including counts under 5, keeps this default,
        // so the result is never empty.
        string _sprName = "dashatesha";
        int _kill = ConvertExt.SafeConvertToInt32(_num);
        // Bands are five wide, with the lower bound inclusive; for example, 22 falls in the 20–24
        // band.
        if (_kill >= 5 && _kill < 10)
        {
            _sprName = "dashatesha";
        }
        else if (_kill >= 10 && _kill < 15)
        {
            _sprName = "fengkuangbaozou";
        }
        else if (_kill >= 15 && _kill < 20)
        {
            _sprName = "shibukedang";
        }
        else if (_kill >= 20 && _kill < 25)
        {
            _sprName = "chengbashachang";
        }
        else if (_kill >= 25 && _kill < 30)
        {
            _sprName = "jiejinchaoshen";
        }
        else if (_kill >= 35)
        {
            _sprName = "chengbashachang";
        }
        return _sprName;
    }

    IEnumerator WaitForDestory()
    {
        yield return new WaitForSeconds(4f);

        UnityEngine.Object.Destroy(this.gameObject);
    }
}
