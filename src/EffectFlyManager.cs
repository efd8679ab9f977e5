/*
 * Pools the flying coin and experience UI effects so instances are reused instead of recreated. A
 * lazily built singleton sits on its own GameObject, which also parents every spawned effect. Each
 * of the three pools is a list of instances kept in step with a list of int tags, where 1 marks an
 * instance handed out and 0 one returned. CreateEffect hands out the first free instance or
 * creates a new one, and PushPool marks an instance free again.
 */
using UnityEngine;
using System.Collections.Generic;
using AldaRix.Common;

public class EffectFlyManager : MonoBehaviour
{
    const string JINBI_EFFECT_PATH = "UITeXiao/Prefabs/JiFenBan/JinBiFeiXing";
    const string JINGYAN_EFFECT_PATH = "UITeXiao/Prefabs/JiFenBan/JingYanFeiXing";
    const string JINGYAN_BOSS_EFFECT_PATH = "UITeXiao/Prefabs/JiFenBan/JinBiFeiXing";
    const int PRE_NUM = 5;

    GameObject prefabObjJinBi;
    GameObject prefabObjJinYan;
    GameObject prefabobjJinYanBoss;

    /// <summary>
    /// Static so the shared parent outlives accessor calls; it is created only while null, and
    /// every pooled effect becomes its child.
    /// </summary>
    static GameObject paretObj;

    /// <summary>
    /// Index i of each pool list matches index i of its tag list; CreateEffect appends to both
    /// together, so their counts stay equal.
    /// </summary>
    ListView<GameObject> effectPoolJinBi = new ListView<GameObject>();
    List<int> poolTagJinBi = new List<int>();

    ListView<GameObject> effectPoolJingYan = new ListView<GameObject>();
    List<int> poolTagJingYan = new List<int>();

    ListView<GameObject> effectPoolJingYanBoss = new ListView<GameObject>();
    List<int> poolTagJingYanBoss = new List<int>();

    static EffectFlyManager instance = null;

    static object temp = new object();
    public static EffectFlyManager Instance
    {
        get
        {
            // Built on first access: a new parent object on the MUUI layer receives this
            // component, then the prefabs are loaded.
            if(instance == null)
            {
                lock (temp)
                {
                    if(paretObj == null)
                    {
                        paretObj = new GameObject("EffectFlyManager");
                        paretObj.transform.localPosition = Vector3.zero;
                        paretObj.transform.localScale = new Vector3(0.0037f, 0.0037f, 0.0037f);
                        paretObj.layer = LayerMask.NameToLayer("MUUI");
                        instance = paretObj.AddComponent<EffectFlyManager>();
                    }
                    // 初始化池
                    instance.Init();
                }
            }
            return instance;
        }

    }


    /// <summary>
    /// Loads each prefab only while its field is null, so the repeated calls from CreateEffect
    /// reload nothing after the first time. Deactivating the prefabs means instances copied from
    /// them start inactive.
    /// </summary>
    void Init()
    {
        if (prefabObjJinBi == null)
            prefabObjJinBi = Resources.Load(JINBI_EFFECT_PATH) as GameObject;
        if (prefabObjJinYan == null)
            prefabObjJinYan = Resources.Load(JINGYAN_EFFECT_PATH) as GameObject;
        if (prefabobjJinYanBoss == null)
            prefabobjJinYanBoss = Resources.Load(JINBI_EFFECT_PATH) as GameObject;

        prefabObjJinBi.SetActive(false);
        prefabObjJinYan.SetActive(false);
        prefabobjJinYanBoss.SetActive(false);

        if (effectPoolJinBi == null)
            effectPoolJinBi = new ListView<GameObject>();

        if (effectPoolJingYan == null)
            effectPoolJingYan = new ListView<GameObject>();
        if (effectPoolJingYanBoss == null)
            effectPoolJingYanBoss = new ListView<GameObject>();
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }

    public GameObject CreateEffect(bool isJinbi = false, bool isBoss = false)
    {
        Init();
        // The boss flag takes precedence over isJinbi; with neither flag set, the experience pool
        // is used.
        if (isBoss)
        {
            // Example: tags [1,0,1] give index 1, which is reused and tagged 1; a further call
            // finds no 0, so a new instance is appended at index 3 with tag 1. Reused instances
            // come back inactive, as PushPool left them.
            int index = poolTagJingYanBoss.IndexOf(0);
            if (index >= 0)
            {
                GameObject jinbiObj = effectPoolJingYanBoss[index];
                poolTagJingYanBoss[index] = 1;
                return jinbiObj;
            }
            else
            {
                GameObject objInst = NGUITools.AddChild(paretObj, prefabobjJinYanBoss);
                effectPoolJingYanBoss.Add(objInst);
                poolTagJingYanBoss.Add(1);
                return objInst;
            }
        }
        if (isJinbi)
        {
            int index = poolTagJinBi.IndexOf(0);
            if (index >= 0)
            {
                GameObject jinbiObj = effectPoolJinBi[index];
                poolTagJinBi[index] = 1;
                return jinbiObj;
            }
            else
            {
                GameObject objInst = NGUITools.AddChild(paretObj, prefabObjJinBi);
                effectPoolJinBi.Add(objInst);
                poolTagJinBi.Add(1);
                return objInst;
            }
        }
        else
        {
            int index = poolTagJingYan.IndexOf(0);
            if (index >= 0)
            {
                GameObject jinbiObj = effectPoolJingYan[index];
                poolTagJingYan[index] = 1;
                return jinbiObj;
            }
            else
            {
                GameObject objInst = NGUITools.AddChild(paretObj, prefabObjJinYan);
                effectPoolJingYan.Add(objInst);
                poolTagJingYan.Add(1);
                return objInst;
            }
        }
    }
    /// <summary>
    /// The flags must match those passed to CreateEffect, since the object is looked up by
    /// reference in that one pool only; if it is not found there, it is destroyed instead of freed.
    /// </summary>
    public void PushPool(GameObject obj, bool isJinbi = false, bool isBoss = false)
    {
        if (isBoss)
        {
            int poolIndex = effectPoolJingYanBoss.IndexOf(obj);
            if (poolIndex >= 0)
            {
                obj.SetActive(false);
                poolTagJingYanBoss[poolIndex] = 0;
            }
            else
            {
                GameObject.Destroy(obj);
            }
            return;
        }
        if (isJinbi)
        {
            int poolIndex = effectPoolJinBi.IndexOf(obj);
            if (poolIndex >= 0)
            {
                obj.SetActive(false);
                poolTagJinBi[poolIndex] = 0;
            }
            else
            {
                GameObject.Destroy(obj);
            }
        }
        else
        {
            int poolIndex = effectPoolJingYan.IndexOf(obj);
            if (poolIndex >= 0)
            {
                obj.SetActive(false);
                poolTagJingYan[poolIndex] = 0;
            }
            else
            {
                GameObject.Destroy(obj);
            }
        }
    }
}
