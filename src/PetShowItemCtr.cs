/*
 * Drives three PetShowItem cards from up to three pet IDs. Both methods activate the container,
 * load each card whose ID is positive, and hide the others. RefreshItems uses the owned view and
 * RefreshNotGetItems the unowned view. When a parent transform is given, each shown card is moved
 * under it and its scale is reset.
 */
using UnityEngine;

public class PetShowItemCtr : MonoBehaviour
{

    public PetShowItem item1;
    public PetShowItem item2;
    public PetShowItem item3;

    /// <summary>
    /// 刷新图鉴
    /// </summary>
    public void RefreshItems(int petInfo1 = -1, int petInfo2 = -1, int petInfo3 = -1, Transform parenTrans = null)
    {
        gameObject.SetActive(true);
        // IDs of 0 or less, including the default -1, hide the card instead of loading it.
        if (petInfo1 > 0)
        {
            item1.petInfo = petInfo1;
            item1.RefreshPetShow();
            item1.gameObject.SetActive(true);
            // After moving a card under the new parent, its local scale is reset to one so that
            // the parent's scale does not resize it.
            if (parenTrans != null)
            {
                item1.transform.SetParent(parenTrans);
                item1.transform.localScale = Vector3.one;
            }
        }
        else
        {
            item1.gameObject.SetActive(false);
        }

        if (petInfo2 > 0)
        {
            item2.petInfo = petInfo2;
            item2.RefreshPetShow();
            item2.gameObject.SetActive(true);
            if (parenTrans != null)
            {
                item2.transform.SetParent(parenTrans);
                item2.transform.localScale = Vector3.one;
            }
        }
        else
        {
            item2.gameObject.SetActive(false);
        }

        if (petInfo3 > 0)
        {
            item3.petInfo = petInfo3;
            item3.RefreshPetShow();
            item3.gameObject.SetActive(true);
            if (parenTrans != null)
            {
                item3.transform.SetParent(parenTrans);
                item3.transform.localScale = Vector3.one;
            }
        }
        else
        {
            item3.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Unowned-view counterpart of RefreshItems; it also sets isActive to true on each card it
    /// loads.
    /// </summary>
    public void RefreshNotGetItems(int petInfo1 = -1, int petInfo2 = -1, int petInfo3 = -1, Transform parenTrans = null)
    {
        gameObject.SetActive(true);
        if (petInfo1 > 0)
        {
            item1.petInfo = petInfo1;
            // isActive is read only by the group-bonus methods for their colors; RefreshNotGetShow
            // does not read it.
            item1.isActive = true;
            item1.RefreshNotGetShow();
            item1.gameObject.SetActive(true);
            if (parenTrans != null)
            {
                item1.transform.SetParent(parenTrans);
                item1.transform.localScale = Vector3.one;
            }
        }
        else
        {
            item1.gameObject.SetActive(false);
        }

        if (petInfo2 > 0)
        {
            item2.petInfo = petInfo2;
            item2.isActive = true;
            item2.RefreshNotGetShow();
            item2.gameObject.SetActive(true);
            if (parenTrans != null)
            {
                item2.transform.SetParent(parenTrans);
                item2.transform.localScale = Vector3.one;
            }
        }
        else
        {
            item2.gameObject.SetActive(false);
        }

        if (petInfo3 > 0)
        {
            item3.petInfo = petInfo3;
            item3.isActive = true;
            item3.RefreshNotGetShow();
            item3.gameObject.SetActive(true);
            if (parenTrans != null)
            {
                item3.transform.SetParent(parenTrans);
                item3.transform.localScale = Vector3.one;
            }
        }
        else
        {
            item3.gameObject.SetActive(false);
        }
    }
}
