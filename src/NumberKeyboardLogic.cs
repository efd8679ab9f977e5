/*
 * Shows a numeric keypad popup. KeyBoardInit stores the limit, the callbacks and an optional label
 * that mirrors the typed value. Digit buttons append to the displayed number, Delete drops its
 * last digit, and Max fills in the limit. OK writes the value to the label and passes it to
 * Callback. Close instead puts back the label's earlier text and passes that old value to
 * Callback, so Callback runs on both paths. EveryPressCallback receives the value after each digit
 * or delete.
 */
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using System.Runtime.InteropServices;
using UnityEngine;
using AldaRix.GameEngine;


public class NumberKeyBoardLogic : SelroRel
{
    private const string Btn_Close = "Btn_Close";
    private const string Btn_Max = "Btn_Max";
    private const string Btn_OK = "Btn_OK";
    private const string Btn_Delete = "Btn_Delete";
    private const string Num_1 = "Num_1";
    private const string Num_2 = "Num_2";
    private const string Num_3 = "Num_3";
    private const string Num_4 = "Num_4";
    private const string Num_5 = "Num_5";
    private const string Num_6 = "Num_6";
    private const string Num_7 = "Num_7";
    private const string Num_8 = "Num_8";
    private const string Num_9 = "Num_9";
    private const string Num_0 = "Num_0";
    private const string LblNumText = "LblNumText";
    private const string Spritebg = "Spritebg";

    private TMButton m_Btn_Close;
    private TMButton m_Btn_Max;
    private TMButton m_Btn_OK;
    private TMButton m_Btn_Delete;
    private TMButton m_Num_1;
    private TMButton m_Num_2;
    private TMButton m_Num_3;
    private TMButton m_Num_4;
    private TMButton m_Num_5;
    private TMButton m_Num_6;
    private TMButton m_Num_7;
    private TMButton m_Num_8;
    private TMButton m_Num_9;
    private TMButton m_Num_0;
    private UILabel m_LblNumText;
    private UISprite m_Spritebg;

    private bool toMaxIsChangeToMax;

    /// <summary>
    /// The default limit is nine digits. KeyBoardInit and InitializeComponent both reset to it.
    /// </summary>
    private long MaxNum = 999999999;
    /// <summary>
    /// The label's text captured by KeyBoardInit. OnClose restores it and reports it.
    /// </summary>
    private string LastLabelValue = string.Empty;

    private DPSelectedItemEventHandler Callback;
    private DPSelectedItemEventHandler EveryPressCallback;

    private UILabel LblLabel;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_KeyBoard;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
    }

    public override void Open()
    {
        if (isOpen())
        {
            this.Close();
        }

        base.Open();

        LoadUIByPath(UIConst.UI_KEYBOARD_PATH);

        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
    }

    public override void Close()
    {
        base.Close();

        // Clears the frame's reference to this keypad once it closes.
        GameUIFrameLogic.GetInstance().m_KeyBoardLogic = null;
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            this.Close();
            return;
        }

        MaxNum = 999999999;

        m_Btn_Close = GetTMButton(Btn_Close);
        m_Btn_Max = GetTMButton(Btn_Max);
        m_Btn_OK = GetTMButton(Btn_OK);
        m_Btn_Delete = GetTMButton(Btn_Delete);
        m_Num_1 = GetTMButton(Num_1);
        m_Num_2 = GetTMButton(Num_2);
        m_Num_3 = GetTMButton(Num_3);
        m_Num_4 = GetTMButton(Num_4);
        m_Num_5 = GetTMButton(Num_5);
        m_Num_6 = GetTMButton(Num_6);
        m_Num_7 = GetTMButton(Num_7);
        m_Num_8 = GetTMButton(Num_8);
        m_Num_9 = GetTMButton(Num_9);
        m_Num_0 = GetTMButton(Num_0);
        m_LblNumText = GetLabel(LblNumText);
        m_Spritebg = GetSprite(Spritebg);

        m_Btn_Close.MouseLeftButtonUp = delegate(GameObject s)
        {
            OnClose();
        };

        m_Btn_Max.MouseLeftButtonUp = delegate(GameObject s)
        {
            m_LblNumText.text = MaxNum + "";
        };

        m_Btn_OK.MouseLeftButtonUp = delegate(GameObject s)
        {
            SaveAndCloseForm();
        };

        m_Btn_Delete.MouseLeftButtonUp = delegate(GameObject s)
        {
            DeleteText();
        };

        m_Num_1.MouseLeftButtonUp = delegate(GameObject s)
        {
            SetText(1);
        };

        m_Num_2.MouseLeftButtonUp = delegate(GameObject s)
        {
            SetText(2);
        };

        m_Num_3.MouseLeftButtonUp = delegate(GameObject s)
        {
            SetText(3);
        };

        m_Num_4.MouseLeftButtonUp = delegate(GameObject s)
        {
            SetText(4);
        };

        m_Num_5.MouseLeftButtonUp = delegate(GameObject s)
        {
            SetText(5);
        };

        m_Num_6.MouseLeftButtonUp = delegate(GameObject s)
        {
            SetText(6);
        };

        m_Num_7.MouseLeftButtonUp = delegate(GameObject s)
        {
            SetText(7);
        };

        m_Num_8.MouseLeftButtonUp = delegate(GameObject s)
        {
            SetText(8);
        };

        m_Num_9.MouseLeftButtonUp = delegate(GameObject s)
        {
            SetText(9);
        };

        m_Num_0.MouseLeftButtonUp = delegate(GameObject s)
        {
            SetText(0);
        };

        UIEventListener.Get(m_Num_1.gameObject).onPress = SetPressState;
        UIEventListener.Get(m_Num_2.gameObject).onPress = SetPressState;
        UIEventListener.Get(m_Num_3.gameObject).onPress = SetPressState;
        UIEventListener.Get(m_Num_4.gameObject).onPress = SetPressState;
        UIEventListener.Get(m_Num_5.gameObject).onPress = SetPressState;
        UIEventListener.Get(m_Num_6.gameObject).onPress = SetPressState;
        UIEventListener.Get(m_Num_7.gameObject).onPress = SetPressState;
        UIEventListener.Get(m_Num_8.gameObject).onPress = SetPressState;
        UIEventListener.Get(m_Num_9.gameObject).onPress = SetPressState;
        UIEventListener.Get(m_Num_0.gameObject).onPress = SetPressState;
    }

    /// <summary>
    /// While a digit button is held, its UIToggle's active sprite is shown; on release it is hidden
    /// again.
    /// </summary>
    private void SetPressState(GameObject go, bool state)
    {
        UIToggle childLable = go.GetComponent<UIToggle>();
        if (null != childLable)
        {
            childLable.activeSprite.alpha = state ? 1 : 0;
        }
    }

    /// <summary>
    /// Passing true removes the close-button handler so the popup cannot be dismissed that way, and
    /// passing false restores it.
    /// </summary>
    public void SetClose(bool isNotClose)
    {
        if (isNotClose)
            m_Btn_Close.MouseLeftButtonUp = null;
        else
        {
            m_Btn_Close.MouseLeftButtonUp = delegate(GameObject s)
            {
                OnClose();
            };
        }
    }

    public void KeyBoardInit(
        [Optional, DefaultParameterValue(null)]DPSelectedItemEventHandler callback,
        [Optional, DefaultParameterValue(null)]UILabel label,
        [Optional, DefaultParameterValue(-1)]long maxNum,
        [Optional, DefaultParameterValue(null)]DPSelectedItemEventHandler everyPressCallback,
        [Optional]Vector3 keyboardPos,
        bool isHaveCollider = true,
        bool toMaxIsChangeToMax = false)
    {
        // A maxNum of -1 means no limit was given and the default is used.
        if (maxNum != -1)
        {
            MaxNum = maxNum;
        }
        else
        {
            MaxNum = 999999999;
        }

        this.toMaxIsChangeToMax = toMaxIsChangeToMax;

        if (label != null)
        {
            LastLabelValue = label.text;
        }

        Callback = callback;
        LblLabel = label;
        EveryPressCallback = everyPressCallback;

        // The display starts at "0" on every init. The null check covers a call made before the
        // widgets have been looked up.
        if (m_LblNumText != null)
        {
            m_LblNumText.text = "0";
        }

        if (aTmUIPanel != null)
        {
            aTmUIPanel.transform.localPosition = keyboardPos;
        }
    }

    private void SetText(int num)
    {
        // A lone "0" is treated as empty so no leading zero appears. For example, "0" then 5 gives
        // "5", and "12" then 3 gives "123".
        string str = m_LblNumText.text == "0" ? string.Empty : m_LblNumText.text;
        str += num;

        if (MaxNum != -1)
        {
            long s = Global.SafeConvertToInt64(str);
            // Over the limit, a hint is shown. With toMaxIsChangeToMax the display is set to
            // MaxNum; otherwise it is left as it was. For example, with MaxNum 500, "50" then 7
            // gives 507, which is rejected.
            if (s > MaxNum)
            {
                Super.HintMainText(Localization.Get("STR_SHURUSHUZHICHAOGUO5418"),0,MainHintLogic.HintIconType.Goods);

                if(this.toMaxIsChangeToMax)
                {
                    m_LblNumText.text = MaxNum.ToString();
                }
                return;
            }
        }

     

        // Only strings of up to nine digits are displayed and copied to the mirror label.
        if (str.Length <= 9)
        {
            m_LblNumText.text = str;
            if(LblLabel != null)
                LblLabel.text = str;
        }
        if(this.EveryPressCallback != null)
        {
            this.EveryPressCallback(this,new DPSelectedItemEventArgs(){MyID =Global.SafeConvertToInt64(str)});
        }
    }

    private void DeleteText()
    {
        // Integer division drops the last digit, so 123 becomes 12 and 7 becomes 0.
        long i = Global.SafeConvertToInt64(m_LblNumText.text);

        if (i < 10)
        {
            i = 0;
        }
        else
        {
            i /= 10;
        }

        m_LblNumText.text = i.ToString();

        if (LblLabel != null)
            LblLabel.text = i.ToString();

        if (this.EveryPressCallback != null)
        {
            this.EveryPressCallback(this, new DPSelectedItemEventArgs() { MyID = i});
        }
    }

    private void SaveAndCloseForm()
    {
        if (LblLabel != null)
            LblLabel.text = m_LblNumText.text;

        if (this.Callback != null)
        {
            this.Callback(this, new DPSelectedItemEventArgs() { MyID = Global.SafeConvertToInt64(m_LblNumText.text) });
        }

        Close();
    }

    /// <summary>
    /// Cancelling reports the value captured at init rather than the typed one, after restoring
    /// that value to the label.
    /// </summary>
    private void OnClose()
    {
        if (LblLabel != null)
            LblLabel.text = LastLabelValue;

        if(this.Callback != null)
        {
            this.Callback(this, new DPSelectedItemEventArgs() { MyID = Global.SafeConvertToInt64(LastLabelValue)});
        }
        
        Close();
    }
}
