/*
 * Shows an animated column of name and value labels made from this object's children. InitList
 * hides each child except the origin marker, gives it disabled alpha and position tweens and puts
 * it in a free pool. SetLabelInfo fills the first pooled child and moves it to the shown list with
 * a staggered delay. RefreshListPos lays the shown children out below the origin and plays their
 * tweens. Clear hides them and returns them to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfoLabelListConrtoller : MonoBehaviour 
{
    private const string Label_Name = "Label_Name";
    private const string Label_Value = "Label_Value";

    /// <summary>
    /// Vertical spacing between rows; row i sits at the origin's y minus i times this value.
    /// </summary>
    public float FCellHight = 0.0f;
    public float FEndPos = 0.0f;
    /// <summary>
    /// Delay step per shown label: the n-th label added gets n times this, so 0.2 gives 0.2, 0.4
    /// and 0.6 seconds.
    /// </summary>
    public float FEachDelay = 0.2f;
    public float FPlaySpeed = 0.2f;
    public GameObject VOriginPos;

    /// <summary>
    /// Children currently filled and shown, in the order SetLabelInfo added them, which decides
    /// their row.
    /// </summary>
    private readonly List<GameObject> _mEnbelObjList = new List<GameObject>();
    /// <summary>
    /// Free pool of children; SetLabelInfo always takes index 0, and Clear appends shown children
    /// to the end.
    /// </summary>
    private readonly List<GameObject> _mLabelObjList = new List<GameObject>();

    public void Clear()
    {
        if ( null == this._mEnbelObjList || this._mEnbelObjList.Count <= 0 )
        {
            return;
        }
        // Shown children go back to the pool before being hidden, so later SetLabelInfo calls can
        // refill them.
        this._mLabelObjList.AddRange(this._mEnbelObjList);
        for ( int i = 0 ; i < this._mEnbelObjList.Count ; ++i )
        {
            this._mEnbelObjList[i].SetActive(false);
        }

        this._mEnbelObjList.Clear();
    }

    public void RefreshListPos()
    {
        if ( null == this._mEnbelObjList || this._mEnbelObjList.Count <= 0 )
        {
            return;
        }

        for ( int i = 0 ; i < this._mEnbelObjList.Count ; ++i )
        {
            Vector3 vOriginPos = this.VOriginPos.transform.localPosition;

            // Example: with origin y 100 and FCellHight 30, the third shown label (i = 2) lands at
            // y 40.
            this._mEnbelObjList[i].transform.localPosition = new Vector3(vOriginPos.x, vOriginPos.y - i * this.FCellHight, 0.0f);
            if ( null != this._mEnbelObjList[i].GetComponent<TweenPosition>() )
            {
                // From and to y are both the row's y, so the position tween only slides the row
                // horizontally.
                this._mEnbelObjList[i].GetComponent<TweenPosition>().from.y = vOriginPos.y - i * this.FCellHight;
                this._mEnbelObjList[i].GetComponent<TweenPosition>().to.y = (vOriginPos.y - i * this.FCellHight);
            }

            UITweener[] arrEnbels = this._mEnbelObjList[i].GetComponents<UITweener>();
            this._mEnbelObjList[i].SetActive(true);
            for ( int j = 0 ; j < arrEnbels.Length ; ++j )
            {
                // Each tween restarts from its start values, so after its delay the row fades in
                // from alpha 0 and slides from the origin x to FEndPos.
                arrEnbels[j].ResetToBeginning();
                arrEnbels[j].PlayForward();    
            }
        }
    }

    private void AddTween(GameObject go)
    {
        if ( null == go )
        {
            return;
        }

        TweenAlpha go_TweenAlpha = go.GetComponent<TweenAlpha>();
        if ( null == go_TweenAlpha ) go_TweenAlpha = go.AddComponent<TweenAlpha>();
        go_TweenAlpha.enabled = false;
        go_TweenAlpha.from = 0.0f;
        go_TweenAlpha.to = 1.0f;
        go_TweenAlpha.duration = this.FPlaySpeed;

        TweenPosition go_TweenPosition = go.GetComponent<TweenPosition>();
        if ( null == go_TweenPosition ) go_TweenPosition = go.AddComponent<TweenPosition>();
        go_TweenPosition.enabled = false;
        if ( null != this.VOriginPos )
        {
            go_TweenPosition.from.x = this.VOriginPos.transform.localPosition.x;
        }
        go_TweenPosition.to.x = FEndPos;
        go_TweenPosition.duration = this.FPlaySpeed;
    }

    public void InitList()
    {
        this._mLabelObjList.Clear();
        this._mEnbelObjList.Clear();

        for ( int i = 0 ; i < this.transform.childCount ; ++i )
        {
            if ( null == this.transform.GetChild(i) )
            {
                continue;
            }
            GameObject go = this.transform.GetChild(i).gameObject;
            // The origin marker is only a position reference and never enters the pool.
            if ( go == this.VOriginPos )
            {
                continue;
            }
            go.SetActive(false);
            this.AddTween(go);
            this._mLabelObjList.Add(go);
        }
    }

    public void SetLabelInfo(string strContent, int nValue)
    {
        if ( string.IsNullOrEmpty(strContent) )
        {
            return;
        }

        if ( null == this._mLabelObjList || this._mLabelObjList.Count <= 0 )
        {
            return;
        }

        GameObject go = this._mLabelObjList[0];
        if ( null == go )
        {
            return;
        }

        Transform labelNameTransform = go.transform.FindChild(Label_Name);
        if ( null != labelNameTransform )
        {
            UILabel labelNameLabel = labelNameTransform.GetComponent<UILabel>();
            if ( null != labelNameLabel )
            {
                labelNameLabel.text = strContent;
            }
        }

        Transform labelValueTransform = go.transform.FindChild(Label_Value);
        // The value label is written only when the Label_Name child also exists.
        if ( null != labelValueTransform && null != labelNameTransform )
        {
            UILabel labelValueLabel = labelValueTransform.GetComponent<UILabel>();
            if ( null != labelValueLabel )
            {
                // Example: 5 shows "+5" in green, -3 shows "-3" in red, and 0 clears the text.
                if ( nValue != 0 )
                {
                    if ( nValue > 0 )
                    {
                        labelValueLabel.text = "+" + nValue.ToString();
                        labelValueLabel.color = Color.green;
                    }
                    else
                    {
                        labelValueLabel.text = nValue.ToString();
                        labelValueLabel.color = Color.red;
                    }
                }
                else
                {
                    labelValueLabel.text = string.Empty;
                }
            }
        }

        UITweener[] arrTweens = go.GetComponents<UITweener>();
        if ( null == arrTweens )
        {
            return;
        }

        // Adding before the loop makes the count include this label, so the first label already
        // waits one delay step.
        this._mEnbelObjList.Add(go);
        for ( int i = 0 ; i < arrTweens.Length  ; ++i )
        {
            arrTweens[i].delay = this.FEachDelay * this._mEnbelObjList.Count;
            arrTweens[i].duration = this.FPlaySpeed;
            arrTweens[i].ResetToBeginning();    
        }
        // The next call fills the following pooled child; once the pool is empty, further calls
        // return early.
        this._mLabelObjList.Remove(go);
    }

    public void SetLabelInfo(string strContent)
    {
        this.SetLabelInfo(strContent, 0 );
    }
}
