using System.Collections.Generic;
using AldaRix.GameFramework.Logic;
using UnityEngine;

/// <summary>
/// Holds a 3D model shown inside a window: dragging turns it, a click plays its attack.
/// </summary>
public class Modal3DShow : MonoBehaviour
{
    public GameObject _Target;

    public List<GameObject> ChildGameObjectList = new List<GameObject>();

    /// <summary>
    /// Raised by the loader with the loaded model as sender.
    /// </summary>
    public DPSelectedItemEventHandler LoadCompleteCallBack;

    public bool DontPlayAttack;

    public float RotateSpeed = 0.5f;

    private Animation m_AttackAnim;

    public bool Show
    {
        get
        {
            return _Target != null && _Target.activeSelf;
        }
        set
        {
            if (_Target != null)
            {
                _Target.SetActive(value);
            }
        }
    }

    void Awake()
    {
        UIEventListener.Get(gameObject).onDrag += OnModelDrag;
        UIEventListener.Get(gameObject).onClick += OnModelClick;
    }

    private void OnModelDrag(GameObject go, Vector2 delta)
    {
        if (_Target != null)
        {
            _Target.transform.Rotate(0f, -delta.x * RotateSpeed, 0f);
        }
    }

    private void OnModelClick(GameObject go)
    {
        if (DontPlayAttack || _Target == null)
        {
            return;
        }
        Animation anim = _Target.GetComponentInChildren<Animation>();
        if (anim != null && anim["Attack01"] != null)
        {
            anim.Play("Attack01");
            m_AttackAnim = anim;
        }
    }

    /// <summary>
    /// Goes back to standing once the attack has played.
    /// </summary>
    void Update()
    {
        if (m_AttackAnim != null && !m_AttackAnim.IsPlaying("Attack01"))
        {
            m_AttackAnim.CrossFade("Stand");
            m_AttackAnim = null;
        }
    }

    public void AddChild(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        go.transform.SetParent(transform, false);
        go.layer = gameObject.layer;
        ChildGameObjectList.Add(go);
    }

    /// <summary>
    /// Destroys the shown model.
    /// </summary>
    public void Clear()
    {
        if (_Target != null)
        {
            Destroy(_Target);
            _Target = null;
        }
    }

    /// <summary>
    /// Destroys the model and everything added beside it.
    /// </summary>
    public void ClearAllChildren()
    {
        for (int i = 0; i < ChildGameObjectList.Count; i++)
        {
            if (ChildGameObjectList[i] != null && ChildGameObjectList[i] != _Target)
            {
                Destroy(ChildGameObjectList[i]);
            }
        }
        ChildGameObjectList.Clear();
        Clear();
    }
}
