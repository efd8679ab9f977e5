/*
 * Sizes the background to the label height plus ten-unit padding on both sides.
 */
using UnityEngine;

public class ShowTipsCtrl : MonoBehaviour {

    public UILabel AttribTxt;
    public UISprite Bak;

    int pading = 10;
	
	public void Resize()
    {
        Bak.height = AttribTxt.height + pading * 2;
        Bak.ManualUpdate();
    }
}
