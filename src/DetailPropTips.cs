/*
 * Shows a popup that lists attribute names and formatted values from a dictionary of AttriXmlData.
 * It reuses a pool of rows cloned from propItem under propGrid. ShowData hides every pooled row,
 * grows the pool to the entry count, then fills rows in dictionary order. Clicking the mask hides
 * the whole popup again.
 */
using AldaRix.GameEngine.Logic;
using System.Collections.Generic;
using UnityEngine;

public class DetailPropTips : MonoBehaviour
{
    public GameObject mask;
    public GameObject propItem;
    public UIGrid propGrid;
    /// <summary>
    /// Row pool. Rows are only ever added, so it grows to the largest entry count seen.
    /// </summary>
    List<GameObject> mProperItems = new List<GameObject>();
    void Awake()
    {
        UIEventListener.Get(mask).onClick = delegate(GameObject e)
        {
            gameObject.SetActive(false);
        };
    }

    void OnDestroy()
    {
        mProperItems.Clear();
        mProperItems = null;
    }

    public void ShowData(Dictionary<int, AttriXmlData> mDatas)
    {
        if (mDatas != null && mDatas.Count > 0)
        {
            mProperItems.ForEach(a => a.SetActive(false));
            // This is negative when the pool is already larger, for example 6 rows and 4 entries,
            // and then no row is added.
            int needCount = mDatas.Count - mProperItems.Count;
            for (int i = 0; i < needCount; i++)
            {
                var propRow = NGUITools.AddChild(propGrid.gameObject, propItem);
                mProperItems.Add(propRow);
            }
            int indx = 0;
            foreach (var mPro in mDatas)
            {
                // A null entry is skipped without advancing indx, so the next entry takes its row.
                if (mPro.Value == null) continue;
                UILabel nameLbl = mProperItems[indx].transform.FindChild("name").GetComponent<UILabel>();
                UILabel valLbl = mProperItems[indx].transform.FindChild("val").GetComponent<UILabel>();
                // An entry with id 1001 shows only for Occupation 0 or 2, and one with id 1002
                // only for 1 or 3. A hidden entry still uses up its row.
                if (mPro.Value.roleTipData.id == 1001)
                {
                    if (Global.Data.roleData.Occupation == 0 || Global.Data.roleData.Occupation == 2)
                    {
                        nameLbl.text = mPro.Value.roleTipData.name + "：";
                        valLbl.text = mPro.Value.ValStr;
                        mProperItems[indx].SetActive(true);
                    }
                    else
                    {
                        mProperItems[indx].SetActive(false);
                    }
                }
                else if (mPro.Value.roleTipData.id == 1002)
                {
                    if (Global.Data.roleData.Occupation == 1 || Global.Data.roleData.Occupation == 3)
                    {
                        nameLbl.text = mPro.Value.roleTipData.name + "：";
                        valLbl.text = mPro.Value.ValStr;
                        mProperItems[indx].SetActive(true);
                    }
                    else
                    {
                        mProperItems[indx].SetActive(false);
                    }
                }
                else
                {
                    nameLbl.text = mPro.Value.roleTipData.name + "：";
                    valLbl.text = mPro.Value.ValStr;
                    mProperItems[indx].SetActive(true);
                }
                indx++;
            }
        }

        // With null or empty data the rows keep whatever state the previous call left, and the
        // popup is shown anyway.
        gameObject.SetActive(true);
    }
}
