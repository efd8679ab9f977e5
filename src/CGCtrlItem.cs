/*
 * Base class for cutscene steps. Each step receives its id and the code strings that configure it,
 * and subclasses override Start, OnUpdate, ResetState and Release to act. IsStopCg is cleared by
 * Start and set by Release, and IsCGFinish reports false unless overridden. Two lookup helpers
 * resolve code strings that name scene objects, with "0" meaning the leader.
 */
using AldaRix.GameEngine;
using UnityEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Interface;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;

public class CGCtrlItem
{
    /// <summary>
    /// These constructors leave mID at 0 and CgCodes null, so subclasses that read CgCodes need the
    /// two-argument constructor.
    /// </summary>
    public CGCtrlItem() { }
    public CGCtrlItem(int id)
    {
    }

  protected string[] mCgCodes;


    int _id;

    public CGCtrlItem(int id, string[] cgCodes)
    {
        mID = id;
        mCgCodes = cgCodes;
    }

    public virtual bool IsCGFinish()
    {
        return false;
    }

    public int mID
    {
        get
        {
            return _id;
        }
        set
        {
            _id = value;
        }
    }

    /// <summary>
    /// 场景中查找对象
    /// </summary>
    public GameObject FindObjectInScene(string findObj)
    {
        if (string.IsNullOrEmpty(findObj))
        {
            return null;
        }
        if (findObj == "0")
        {
            return Global.Data.GameScene.Leader.The3DGameObject;
        }
        // GameObject.Find matches active objects by name. If nothing matches, the sprites in
        // ObjectsManager are scanned for one whose ManagedObject resURL equals the string, and the
        // first hit is used.
        GameObject tGameObj = GameObject.Find(findObj);
        if (tGameObj == null)
        {
            GSprite sprite;
            Dictionary<string, IObject>.Enumerator tObjects = ObjectsManager.GetEnumerator();
            while (tObjects.MoveNext())
            {
                sprite = tObjects.Current.Value as GSprite;
                if (sprite != null)
                {
                    if (sprite.The3DGameObject != null)
                    {
                        var tCSObject = sprite.The3DGameObject.GetComponent<ManagedObject>();
                        if (tCSObject != null)
                        {
                            if (tCSObject.resURL == findObj)
                            {
                                tGameObj = sprite
                                    .The3DGameObject;
                                break;
                            }
                        }
                    }
                }
            }
            tObjects.Dispose();
        }
        return tGameObj;
    }

    /// <summary>
    /// Returns the GSprite rather than its object. Only "0" or a resURL match yields a sprite; in
    /// every other case the result is null.
    /// </summary>
    public GSprite FindSpriteInScence(string findObj)
    {
        if (string.IsNullOrEmpty(findObj))
        {
            return null;
        }
        if (findObj == "0")
        {
            return Global.Data.GameScene.Leader;
        }
        GameObject tGameObj = GameObject.Find(findObj);
        if (tGameObj == null)
        {
            GSprite sprite;
            Dictionary<string, IObject>.Enumerator tObjects = ObjectsManager.GetEnumerator();
            while (tObjects.MoveNext())
            {
                sprite = tObjects.Current.Value as GSprite;
                if (sprite != null)
                {
                    if (sprite.The3DGameObject != null)
                    {
                        var tCSObject = sprite.The3DGameObject.GetComponent<ManagedObject>();
                        if (tCSObject != null)
                        {
                            if (tCSObject.resURL == findObj)
                            {
                                return sprite;
                            }
                        }
                    }
                }
            }
            tObjects.Dispose();
        }
        return null;
    }




    /// <summary>
    /// Set false by Start and true by Release, so it shows whether the step has been released.
    /// </summary>
    public bool IsStopCg = false;
    public CGTriggleType mCgType;


    public string[] CgCodes
    {
        get { return mCgCodes; }
    }



    public virtual void ResetState()
    {
    }

    public virtual void Start()
    {
        IsStopCg = false;
    }


    public virtual void OnUpdate() { }

    public virtual void Release()
    {
        IsStopCg = true;
    }


}
