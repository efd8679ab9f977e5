/*
 * Holds the ids of a wing item and loads its 3D model into showModal, only once unless forced.
 * Re-enabling the object reactivates the first child of the model host if it is inactive.
 * ClearModel destroys the model and allows a reload.
 */
using UnityEngine;


public class ChiBangModalItem : MonoBehaviour
{
    public int WingId = 0;
    public int GoodsId = 0;
    public int FashionGoodsId = 0;
    public Modal3DShow showModal ;

    private bool IsLoad = false;

    void OnEnable()
    {
        if (IsLoad)
        {
            if (this.showModal.gameObject.transform.childCount > 0
                && this.showModal.gameObject.transform.GetChild(0).gameObject.activeSelf == false)
            {
                this.showModal.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            }
        }
        
    }

    public void Load3DModal(bool showFashion, bool force=false)
    {
        // This is the same as force || !IsLoad.
        if (force || (!force && !IsLoad))
        {
            IsLoad = true;

            // The fashion model is used only when it is requested and its id is positive.
            // Otherwise GoodsId is used.
            if (showFashion && FashionGoodsId > 0)
            {
                UIHelper.LoadWingsRes(this.showModal, FashionGoodsId,180f, 0.005f,0,true);
            }
            else
            {
                UIHelper.LoadWingsRes(this.showModal, this.GoodsId,180f, 0.005f,0,true);
            }
        }
    }

    public void ClearModel()
    {
        if (IsLoad)
        {
            // Clearing the flag lets the next Load3DModal call load again even without force.
            IsLoad = false;
        }

        if (this.showModal._Target != null)
        {
            GameObject.Destroy(this.showModal._Target);
        }
    }
}
