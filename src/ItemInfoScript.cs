/*
 * Drives one selectable list entry: Awake hooks the toggle's change event so isChoose mirrors the
 * toggle, InitData sets the id and label text, and callers read GetState and GetID.
 */
using UnityEngine;

public class ItemInfoScript : MonoBehaviour {

    private int id = 0;
    private UIToggle tog;
    private bool isChoose = false;
    private UILabel label;
    private string name = string.Empty;
    // Use this for initialization
    void Awake()
    {
        tog = this.transform.GetComponent<UIToggle>();
        // The delegate finds onClickChange by its name string, so renaming that method breaks the
        // hook.
        EventDelegate ed = new EventDelegate(this, "onClickChange");
        tog.onChange.Add(ed);
        label = transform.FindChild("_bg/Label").GetComponent<UILabel>();
    }

    /// <summary>
    /// Needs Awake to have run first, since label is looked up there.
    /// </summary>
    public void InitData(int id,string name)
    {
        this.id = id;
        this.name = name;
        label.text = name;
    }

    public void onClickChange()
    {
        isChoose = tog.value;  
    }

    public void InitActivate(bool mIsActive)
    {
        tog.value = mIsActive;
    }

    public bool GetState()
    {
        return isChoose;
    }
    public int GetID()
    {
        return id;
    }
}
