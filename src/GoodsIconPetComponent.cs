/*
 * Unity component holding a pet icon's aptitude label, level label, star objects and grid; Clear
 * empties the level text and hides the aptitude label.
 */
using UnityEngine;

//物品上显示宠物等级
public class GoodsIconPetComponent : MonoBehaviour
{
    public UILabel ziZhiLab;
    public UILabel petLevelLab;
    public GameObject[] petStarObj;   //宠物星级图集      
	
    public UIGrid m_PetTable;

    public GoodsIconPetComponent()
	{
	}
	
    /// <summary>
    /// 清除数据
    /// </summary>
    public void Clear()
    {
        // Each label is null-checked, so Clear also works when a field is left unassigned.
        if (this.petLevelLab != null)
            this.petLevelLab.text = string.Empty;
        if (this.ziZhiLab != null)
            NGUITools.SetActive(this.ziZhiLab.gameObject,false);
    }
}
