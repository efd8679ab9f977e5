/*
 * A pooled speech bubble that MaoPaoManager places over a game sprite, showing an image and text
 * from a TalkBubbingVO. Init binds the data and target and sets the expiry, and RefreshUI
 * activates the bubble and places it for the first time. LateUpdate keeps it over the target, and
 * Update returns it to the pool once it expires or its target is gone.
 */
using UnityEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;

public class MaoPaoItem : MonoBehaviour
{
    public TalkBubbingVO vo;
    private float hideTime;
    public GSprite target;
    public Transform targetTrans;
    public UILabel textLab;
    public ShowNetImage image;
    private Camera uiCamera;
    private Camera gameCamera;
    private bool isActive = true;
    public void Init(TalkBubbingVO vo, GSprite _target)
    {
        target = _target;
        this.vo = vo;
        isActive = true;
        // vo.Time is divided by 1000 and added to real time, giving the expiry in seconds.
        hideTime = Time.realtimeSinceStartup + this.vo.Time / 1000;
        targetTrans = _target.The3DGameObject.transform;
        if (gameCamera == null)
            gameCamera = Global.MainCamera;
        if (uiCamera == null)
            uiCamera = Global.UICamera;
    }
    public void RefreshUI()
    {
        gameObject.SetActive(true);
        image.URL = "NetImages/MaoPao/" + vo.Image + ".png";
        // Projects a point above the mesh top into screen space with the game camera, then into
        // the UI camera's world space, with z flattened to 0.
        var screenPos = targetTrans.position + new Vector3(0, target.GetOrigMeshSize().y + 1.5f, 0);
        Vector3 pos = gameCamera.WorldToScreenPoint(screenPos);
        transform.position = uiCamera.ScreenToWorldPoint(pos);
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        if (vo == null)
            return;
        textLab.text = vo.Text;
    }
    public void HideUI()
    {
        gameObject.SetActive(false);
    }
    public void Update()
    {
        if (Time.realtimeSinceStartup >= hideTime || target == null)
        {
            // isActive makes the return to the pool happen once per use; Init sets it again.
            if (isActive)
            {
                MaoPaoManager.Instance.PushPool(this);
                isActive = false;
            }
        }
    }
    private void LateUpdate()
    {
        if (target == null)
        {
            MaoPaoManager.Instance.PushPool(this);
            isActive = false;
            return;
        }
        if (gameCamera == null || uiCamera == null || targetTrans == null)
            return;
        var screenPos = targetTrans.position + new Vector3(0, target.GetOrigMeshSize().y + 0.5f, 0);
        Vector3 pos = gameCamera.WorldToScreenPoint(screenPos);
        Vector3 pos1 = uiCamera.ScreenToWorldPoint(pos);
        Vector3 off = pos1 - transform.position;
        // Moves the bubble only when the projected spot differs by more than 0.001 on x or y.
        if (Mathf.Abs(off.x) > 0.001f || Mathf.Abs(off.y) > 0.001f)
        {
            pos1 = new Vector3(pos1.x, pos1.y, 0);
            transform.position = pos1;
        }
    }
    public void Reset()
    {
        Destroy(gameObject);
    }
}
