/*
 * Drives one stat row in a point-allocation UI, with add and reduce buttons, a draggable slider
 * and a second slider (_CurrPro) that mirrors it after a drag. Button clicks and holds never
 * change CurrVal; AddPro and ReducePro only raise ClickCallBack with a requested value. CurrVal is
 * set by setProVal, AddProgress, ShowPro, ProChange and OnDragFinish. Drags reach OnDragFinish
 * once AddDel has registered it. OnDragFinish turns the slider fraction into points above the
 * role's current stat and reports them. One frame later it hides the thumb if
 * RoleUILogic.CalcPoint() reports no points left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;

/// <summary>
/// 加减面点控件
/// </summary>
public class AddPointItem : MonoBehaviour {

    #region 成员变量
    /// <summary>
    /// 名称标签
    /// </summary>
    public UILabel _Name;

    public UILabel _BarJinDu;

    /// <summary>
    /// 进度
    /// </summary>
    public UISlider _ProgressBar;

    /// <summary>
    /// 该值进度条显示的最大值
    /// CurrVal可以比MaxVal大
    /// </summary>
    private int MaxVal = 30;

    /// <summary>
    /// 是否显示进度值的View
    /// </summary>
    private bool IsShowProView = true;

    /// <summary>
    /// 是否行成用户操作
    /// </summary>
    private bool FromUser = true;

    /// <summary>
    /// 增加按钮
    /// </summary>
    public UIButton _AddBtn;

    /// <summary>
    /// 减少按钮
    /// </summary>
    public UIButton _ReduceBtn;

    /// <summary>
    /// 是否长按减按钮
    /// </summary>
    private bool ReducePressed = false;

    public UISprite _BakBag;

    /// <summary>
    /// 当前进度
    /// </summary>
    public UISlider _CurrPro;

    /// <summary>
    /// 当前进度值
    /// </summary>
    private int CurrVal = 0;

    public ShowNetImage yaoImage;

    public UILabel yaoNum;

    /// <summary>
    /// Receives every add, reduce and drag request; when null, AddPro, ReducePro and OnDragFinish
    /// send nothing, though OnDragFinish still syncs _CurrPro and refreshes the thumb.
    /// </summary>
    public MouseClickCallBack ClickCallBack;

    /// <summary>
    /// Stat index passed to GetCurrentRolePropOutGuoShi in OnDragFinish; setProVal uses its own
    /// type parameter, not this field.
    /// </summary>
    public int type;

    /// <summary>
    /// 面点索引
    /// </summary>
    public int preVal = -1;

 

    #endregion 成员变量

    #region 属性
    /// <summary>
    /// 是否正在显示进度或减按钮
    /// </summary>
    public bool isShowProView {
        get {
            // Either condition is enough, so an active reduce button (setProVal turns it on when
            // its total is positive) reports true even while IsShowProView is false.
            return IsShowProView || _ReduceBtn.gameObject.activeSelf;
        }
    }

    /// <summary>
    /// 进度条显示的最大进度值
    /// </summary>
    public int ProMaxVal {
        get {
            return MaxVal;
        }
        set {
            MaxVal = value;
            MaxVal = (int)AldaRix.GameEngine.Logic.Global.Data.CurrentPropData.PointsByLevelUp;
        }
    }

    /// <summary>
    /// 当前进度值
    /// </summary>
    public int ProCurrVal {
        get {
            return CurrVal;
        }
        set {
            CurrVal = value;
        }
    }

    private EventDelegate m_Del;
    private bool isPress = false;
    /// <summary>
    /// isPress is true from drag start until drag over on the thumb, which OnDragFinish turns into
    /// Y=2 instead of Y=0. m_Del is added only when onChange is empty, so repeated calls do not
    /// register OnDragFinish twice.
    /// </summary>
    public void AddDel() {
        UIEventListener eve = UIEventListener.Get(_ProgressBar.thumb.gameObject);
        if (eve != null)
        {
            eve.onDragStart = (s) => {
                isPress = true;
            };
            eve.onDragOver = (s) => {
                isPress = false;
            };
        }
        m_Del = new EventDelegate(this.OnDragFinish);
        if (_ProgressBar != null && _ProgressBar.onChange.Count <= 0)
        {
            _ProgressBar.onChange.Add(m_Del);
        }
    }

    /// <summary>
    /// Runs RefreshSlider one frame after it is started by OnDragFinish.
    /// </summary>
    private IEnumerator DelayRefreshSlider(bool show)
    {
        yield return null;
        RefreshSlider(show);
        yield return null;
    }

    public void RefreshSlider(bool show)
    {
        if (_ProgressBar != null)
        {
            // A show request becomes hidden when RoleUILogic.CalcPoint() returns 0 or less;
            // show=false always hides. Hiding the Thumb child and disabling the BoxCollider
            // together stop further dragging.
            if (show)
            {
                show = RoleUILogic.CalcPoint() > 0;
            }
            Transform tt = _ProgressBar.transform.FindChild("Thumb");
            if (tt != null)
            {
                tt.gameObject.SetActive(show);
            }
            _ProgressBar.GetComponent<BoxCollider>().enabled = show;
        }
    }
    #endregion


    #region 接口

    /// <summary>
    /// A click sends one step. Holding either button repeats the step every 0.1 s after a 0.3 s
    /// delay through InvokeRepeating, and releasing cancels it.
    /// </summary>
    private void Awake() {
        if (_AddBtn != null) {
            UIEventListener.Get(_AddBtn.gameObject).onClick = delegate(GameObject s)
            {
                // Stops any running reduce repeat so that only one direction repeats at a time.
                CancelInvoke("ReducePro");
                MUDebug.LogWarning("Add Click");
                AddPro();
            };
            UIEventListener.Get(_AddBtn.gameObject).onPress = delegate(GameObject s, bool b){
                if (!_AddBtn.isEnabled){
                    return;
                }
                MUDebug.LogWarning("Add Press");
                if (b)  {
                    CancelInvoke("ReducePro");
                    InvokeRepeating("AddPro", 0.3f, 0.1f);
                }else  {
                    CancelInvoke("AddPro");
                }
            };
        }

        if (_ReduceBtn != null) {
            UIEventListener.Get(_ReduceBtn.gameObject).onClick = delegate(GameObject s)
            {
                MUDebug.LogWarning("Reduce click");
                ReducePro();
            };
            UIEventListener.Get(_ReduceBtn.gameObject).onPress = delegate(GameObject s, bool b){
                if (!_ReduceBtn.isEnabled){
                    return;
                }
                MUDebug.LogWarning("Reduce press");
                // While this is true, ShowPro leaves the reduce button's active state alone.
                ReducePressed = b;
                if (b)   {
                    InvokeRepeating("ReducePro", 0.3f, 0.1f);
                }    else  {
                    CancelInvoke("ReducePro");
                    // On release with nothing allocated, the view is flagged as shown and
                    // ReducePro sends one more request, with X=0.
                    if (CurrVal <= 0) {
                        IsShowProView = true;
                        ReducePro();
                    }
                }
            };
        }

        // IsShowProView starts true, so this call passes the early-return check. It zeroes CurrVal
        // and, with readyValue -1, deactivates the reduce button.
        ShowPro(false);
    }

    /// <summary>
    /// 增加面点
    /// </summary>
    void AddPro() {
        if (ClickCallBack != null) {
            // Requests CurrVal + 1, so CurrVal 4 sends X=5.
            ClickCallBack(this, new MouseEvent("mouseUp") { ID = 1, X = CurrVal + 1, Y = 1 });
        }
    }

    /// <summary>
    /// 减少面点
    /// </summary>
    void ReducePro(){
        MUDebug.LogWarning("ReducePro------");
        if (ClickCallBack != null){
            // The request never goes below zero: CurrVal 1, 0 or negative sends X=0, while CurrVal
            // 5 sends X=4.
            if (CurrVal <= 1){
                ClickCallBack(this, new MouseEvent("mouseUp") { ID = 1, X = 0, Y = -1 });
            }else{
                ClickCallBack(this, new MouseEvent("mouseUp") { ID = 1, X = CurrVal - 1, Y = -1 });
            }
        }
    }

    /// <summary>
    /// 进度条改变
    /// </summary>
    void ProChange( ) {
        if (ClickCallBack != null) {
            int curr = CurrVal;
            // Truncates the slider fraction into points: value 0.5 with MaxVal 30 gives 15, and
            // negative results clamp to 0.
            CurrVal = Mathf.Max(0, (int)(_ProgressBar.value * MaxVal));
            MUDebug.LogWarning("probarvalue:" + _ProgressBar.value + ",CurrVal:" + CurrVal + ",DeltaVal:" + (CurrVal - curr));
            // FromUser acts as a one-shot flag. setProVal clears it before moving the slider, so
            // the next change skips the callback and sets the flag again.
            if ( FromUser) {
                ClickCallBack(this, new MouseEvent("mouseUp") { ID = 0, X = CurrVal });
            }else {
                FromUser = true;
            }
        }
    }

    private void OnDragFinish() {
        if (ClickCallBack != null) {
            int curr = CurrVal;
            int currroleprop = (int)AldaRix.GameEngine.Logic.Global.GetCurrentRolePropOutGuoShi(1, type);
            // Counts points beyond the role's current stat. Value 0.5, MaxVal 30 and stat 10 give
            // ff 5, so CurrVal is 5. Value 0.3 gives 9 - 10 = -1, so CurrVal is 0.
            float ff = _ProgressBar.value * MaxVal - currroleprop;
            if (Mathf.RoundToInt(ff) <= 0)
            {
                CurrVal = 0;
            }
            else
            {
                CurrVal = Mathf.RoundToInt(ff);
            }
            
            //拖动进度条加面点
            if (isPress)
            {
                ClickCallBack(this, new MouseEvent("mouseUp") { ID = 0, X = CurrVal, Y = 2 });
            }
            else
            {
                ClickCallBack(this, new MouseEvent("mouseUp") { ID = 0, X = CurrVal, Y = 0 });
            }
        }
        // Runs whether or not a callback is set.
        _CurrPro.value = _ProgressBar.value;
        this.StartCoroutine(this.DelayRefreshSlider(true));
    }

    private void RefreshYaoPoint(int type)
    {
    }

    /// <summary>
    /// 设置当前属性值
    /// </summary>
    /// <param name="value"></param>
    public void setProVal(int value, bool Change = true, int type = -1, int type1 = 0) {
        CurrVal = value;
        int tempVal = CurrVal;
        if (Mathf.Abs(type1) != 0)
        {
            switch (type)
            {
                //生命腰
                case 0:
                    tempVal += (int)AldaRix.GameEngine.Logic.Global.GetCurrentRolePropOutGuoShi(1, 0);
                    break;
                //防御腰
                case 1:
                    tempVal += (int)AldaRix.GameEngine.Logic.Global.GetCurrentRolePropOutGuoShi(1, 1);
                    break;
                //力量
                case 2:
                    tempVal += (int)AldaRix.GameEngine.Logic.Global.GetCurrentRolePropOutGuoShi(1, 2);
                    break;
                //敏捷
                case 3:
                    tempVal += (int)AldaRix.GameEngine.Logic.Global.GetCurrentRolePropOutGuoShi(1, 3);
                    break;
            }
        }
        RefreshYaoPoint(type);

        _ReduceBtn.gameObject.SetActive(tempVal > 0);

        if (_ProgressBar != null) {
            if (Change) {
                // Marks the coming slider change as programmatic for ProChange.
                FromUser = false;
                // With a total of zero or less, the slider falls back to the stat for the given
                // type. When MaxVal is 0 or less, the raw number is written instead of a fraction.
                if (tempVal <= 0)
                {
                    float currroleprop = (float)AldaRix.GameEngine.Logic.Global.GetCurrentRolePropOutGuoShi(1, type);
                    _ProgressBar.value = MaxVal <= 0 ? currroleprop : currroleprop / MaxVal;
                }
                else
                {
                    _ProgressBar.value = MaxVal <= 0 ? tempVal : (tempVal * 1.0f / MaxVal);
                }
               
            }
            
        }
    }

    /// <summary>
    /// 是否显示进度
    /// </summary>
    /// <param name="show"></param>
    /// <param name="readyValue">准备面点的值</param>
    public void ShowPro(bool show, int readyValue = -1) {
        // Repeating the current state returns early, so CurrVal is zeroed only on an actual switch
        // to hidden.
        if (IsShowProView == show ) {
            return;
        }

        IsShowProView = show;

        if (_ReduceBtn != null) {
            if (!ReducePressed)  {
                _ReduceBtn.gameObject.SetActive(show);
            }
        }

        // An active reduce button stays on only when readyValue > 0; the default -1 turns it off.
        if (_ReduceBtn.gameObject.activeSelf){
            _ReduceBtn.gameObject.SetActive(readyValue > 0);
        }

        // The flag also needs readyValue > 0. ShowPro(true) with -1 leaves it false, so the next
        // ShowPro(true) runs again.
        if (IsShowProView){
            IsShowProView = readyValue > 0;
        }

        if (_ProgressBar != null) {
            _ProgressBar.gameObject.SetActive(show);
            _ProgressBar.gameObject.SetActive(true);
        }

        if (_CurrPro != null) {
            _CurrPro.gameObject.SetActive(!show);
        }

        if (!_CurrPro.gameObject.activeSelf) {
            _CurrPro.gameObject.SetActive(true);
        }
        if (!show)   {
            this.CurrVal = 0;
        }
    }

    /// <summary>
    /// 显示加按钮
    /// </summary>
    /// <param name="show"></param>
    public void ShowAddBtn(bool show) {
        _AddBtn.gameObject.SetActive(show);
    }

    /// <summary>
    /// 增加进度,用于教学累计面点
    /// </summary>
    public int AddProgress {
        // Adds to CurrVal and rescales the slider: CurrVal 6 plus 3 with MaxVal 30 gives 0.3.
        // Unlike setProVal, it does not clear FromUser.
        set {
            CurrVal += value;
            if (_ProgressBar != null)  {
                _ProgressBar.value = MaxVal <= 0 ? CurrVal : (CurrVal * 1.0f / MaxVal);
            }
        }
    }

    /// <summary>
    /// Clears the slider's onChange list and the button listeners set up in Awake.
    /// </summary>
    void OnDistroy( ) {
        if (_ProgressBar != null) {
            _ProgressBar.onChange.Clear();
        }

        if (_AddBtn != null) {
            UIEventListener.Get(_AddBtn.gameObject).onClick = null;
            UIEventListener.Get(_AddBtn.gameObject).onPress = null;
        }

        if (_ReduceBtn != null) {
            UIEventListener.Get(_ReduceBtn.gameObject).onClick = null;
            UIEventListener.Get(_ReduceBtn.gameObject).onPress = null;
        }
    }
    #endregion

}
