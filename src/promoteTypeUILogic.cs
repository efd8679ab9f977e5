/*
 * A selectable type button. InittypeObj hides the red dot and sets the label, id and callback. A
 * click (OnClick) passes this component to callBack if one is set. ChooseState switches the
 * sprite, gradient, label color and isClick between the selected and unselected looks.
 */
using AldaRix.GameEngine;
using UnityEngine;

public class promoteTypeUILogic : MonoBehaviour {
    /// <summary>
    /// Stays -1 until InittypeObj assigns an id.
    /// </summary>
    [HideInInspector]
    public int id = -1;

    public GameObject HongDian;
    public UISprite bg;
    public UILabel nameLabel;
    [HideInInspector]
    public bool isClick = false;

    public ChoosePromoteTypeback callBack;

    public void InittypeObj(ChoosePromoteTypeback back, int id, string name)
    {
        HongDian.SetActive(false);
        this.nameLabel.text = name;
        this.id = id;
        this.callBack = back;
    }

    void OnClick()
    {
        if (callBack != null)
        {
            callBack(this);
        }
    }

    public void ChooseState(bool b)
    {
        if (b)
        {
            bg.spriteName = "gonggaoanniu_02";
            nameLabel.applyGradient = false;
            nameLabel.color = TMUITool.HexToColorEx(0xE1D4A9);
            isClick = true;
        }
        else
        {
            bg.spriteName = "gonggaoanniu_01";
            nameLabel.applyGradient = true;
            nameLabel.color = TMUITool.HexToColorEx(0xFFFFFF);
            isClick = false;
        }
    }
}
