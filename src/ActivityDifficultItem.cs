/*
 * Activity difficulty entry that shows one name in a normal and a selected label, with a select
 * highlight toggled by SetIsSelect.
 */
using UnityEngine;

public class ActivityDifficultItem : MonoBehaviour
{
    public GameObject SelectObj;

    public UILabel NameNorLb;

    public UILabel NameSelLb;

    public UISprite LockSp;

    public GameObject Collider;

    public int data;

    public void SetIsSelect(bool isSelect)
    {
        SelectObj.SetActive(isSelect);
        NameNorLb.gameObject.SetActive(!isSelect);
    }

    public void SetName(string name)
    {
        NameNorLb.text = name;
        NameSelLb.text = name;

    }
}
