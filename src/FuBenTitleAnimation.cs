/*
 * Animation event: when the title animation ends and the dungeon window is open, reveals its item
 * list.
 */
using UnityEngine;

using AldaRix.GameEngine;
public class FuBenTitleAnimation : MonoBehaviour
{
    public void TitleAnimationEnd()
    {
        if(FuBenBaseUILogic.Instance!=null&&FuBenBaseUILogic.Instance.isOpen())
        {
            FuBenBaseUILogic.Instance.SetItemListVisible();
           
        }
    }
}
