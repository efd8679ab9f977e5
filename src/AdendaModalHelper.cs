using UnityEngine;
using AldaRix.GameEngine.AssetManagement;

/// <summary>
/// Shows a model from a model folder under this object, such as the marker of where the leader
/// stands on the world map. medalModal holds the model as its first child once it is loaded.
/// </summary>
public class AdendaModalHelper : MonoBehaviour
{
    /// <summary>
    /// The bundle folder the models are taken from.
    /// </summary>
    public string FolderName = "UIModel";

    /// <summary>
    /// Degrees a second the model turns about Y while autoRotate is set.
    /// </summary>
    public float RotateSpeed = 30f;

    public GameObject medalModal;

    private GameObject m_Model;
    private ChildResLoader m_Loader;
    private int m_ModalID = -1;
    private bool m_Active = true;
    private bool m_AutoRotate;

    /// <summary>
    /// Loads model id (the same one again is only turned), turned rotY degrees about Y; playAnim
    /// plays its animation, useParentLayer draws it on this object's layer, autoRotate keeps it
    /// turning.
    /// </summary>
    public void ShowMedalModalByID(int id, float rotY, bool playAnim, bool useParentLayer, bool autoRotate)
    {
        m_AutoRotate = autoRotate;
        if (id == m_ModalID && m_Model != null)
        {
            m_Model.transform.localRotation = Quaternion.Euler(0f, rotY, 0f);
            return;
        }
        ClearModel();
        m_ModalID = id;
        if (medalModal == null)
        {
            medalModal = new GameObject("MedalModal");
            medalModal.layer = gameObject.layer;
            AldaRix.GameEngine.Logic.U3DUtils.AddChild(gameObject, medalModal);
            medalModal.SetActive(m_Active);
        }
        string bundleID = MuAssetManager.GetBundleID(FolderName, id.ToString());
        m_Loader = AldaRix.GameEngine.Logic.U3DUtils.LoadChildRes(id.ToString(), bundleID, medalModal, Vector3.zero, 1f, useParentLayer ? gameObject.layer : 0, (data, go) =>
        {
            m_Loader = null;
            if (go == null)
            {
                return;
            }
            if (this == null || m_ModalID != id)
            {
                Destroy(go);
                return;
            }
            m_Model = go;
            m_Model.transform.localRotation = Quaternion.Euler(0f, rotY, 0f);
            if (playAnim)
            {
                Animation anim = m_Model.GetComponentInChildren<Animation>();
                if (anim != null)
                {
                    anim.Play();
                }
            }
        });
    }

    public void SetModelActive(bool active)
    {
        m_Active = active;
        if (medalModal != null)
        {
            medalModal.SetActive(active);
        }
    }

    private void ClearModel()
    {
        if (m_Loader != null)
        {
            m_Loader.Stop();
            m_Loader = null;
        }
        if (m_Model != null)
        {
            Destroy(m_Model);
            m_Model = null;
        }
        m_ModalID = -1;
    }

    void Update()
    {
        if (m_AutoRotate && m_Model != null && m_Model.activeInHierarchy)
        {
            m_Model.transform.Rotate(0f, RotateSpeed * Time.deltaTime, 0f);
        }
    }

    void OnDestroy()
    {
        ClearModel();
    }
}
