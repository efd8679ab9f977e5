/*
 * One entry in a personal boss list. InitBossData stores the selection callback and draws the boss
 * name and icon, in color when data.isOpen and gray otherwise. NGUI's OnClick passes the item and
 * its open state to that callback. ChooseCopyState and RefreshRedPoint show the selection frame
 * and red dot only for open bosses. The data field must be assigned before these methods run.
 */
using UnityEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;
public class GeRenBossItemUI : MonoBehaviour {
    public UILabel CopyName;
    public GameObject ChooseState;
    public GameObject HongDian;
	public ShowNetImage Icontexture;
    [HideInInspector]
    public GeRenBossData data;
    [HideInInspector]
    public bool isChoose=false;
    ChooseGeRenBossCopyBack back;
    public void InitBossData(ChooseGeRenBossCopyBack call)
    {
        // A null callback keeps the one stored earlier.
        if (call != null)
        {
            back = call;
        }
        if (data != null)
        {
            CopyName.text = data.data.BossName;
            if (data.isOpen)
            {
                this.gameObject.GetComponent<UISprite>().spriteName = "BOSS_color";
                CopyName.applyGradient = true;
                this.CopyName.color = new Color(1, 1, 1);
				this.Icontexture.Texture.color = new Color(1,1,1,1);

            }
            else
            {
				this.gameObject.GetComponent<UISprite>().spriteName = "BOSS_hui";
                CopyName.applyGradient = false;
                // Closed bosses use a flat gray name without the gradient.
                this.CopyName.color = TMUITool.HexToColorEx((uint)0x878787);

				   Icontexture.Texture.GrayScale = true;
            }
            if (data.bossData != null)
            {
                // The icon is loaded only when boss data is present, and is sized to its texture.
                Icontexture.ShowImage(PathUtils.GetBossIconString(data.bossData.PicCode));
                Icontexture.GetComponent<UITexture>().MakePixelPerfect();
                Icontexture.enabled = true;
            }
        }
    }
    void OnClick()
    {
        if (back!=null)
        {
            back(this,data.isOpen);
        }
    }
    public void ChooseCopyState(bool b)
    {
        // A closed boss can never be selected, whatever b is.
        if (b&&data.isOpen)
        {
            ChooseState.SetActive(true);
            isChoose = true;
        }
        else
        {
            ChooseState.SetActive(false);
            isChoose = false;
        }
    }

    public GameObject m_redPoint;

    /// <summary>
    /// 刷新boss副本红点显示
    /// </summary>
    /// <param name="canEnter">是否能进入</param>
    public void RefreshRedPoint(bool canEnter)
    {
        // The red dot needs both an open boss and canEnter.
        m_redPoint.SetActive(data.isOpen ? canEnter : false);
    }

}
