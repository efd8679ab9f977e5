/*
 * A lazily created singleton that pools speech bubble items under one scaled parent object. Two
 * parallel lists share an index: one holds the items, and the other holds a tag per item that is 1
 * while shown and 0 while free. CreateMaoPao reuses the first free slot or adds a new item from
 * the prefab, and PushPool frees a slot when an item hides itself.
 */
using UnityEngine;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.GameCore;

public class MaoPaoManager : MonoBehaviour
{
    const string MAOPAO_PATH = "MU2Prefabs/UI/MaoPaoUI/MaoPaoUI";
    private GameObject prefabMaoPao;
    private static GameObject paretnObj;
    private ListView<MaoPaoItem> effectPoolMaoPao = new ListView<MaoPaoItem>();
    private List<int> poolTagMaoPao = new List<int>();
    private static UnityEngine.Object lockObj = new UnityEngine.Object();
    private static MaoPaoManager _instance = null;
    public static MaoPaoManager Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (lockObj)
                {
                    paretnObj = new GameObject();
                    paretnObj.name = "MaoPaoManager";
                    // Every bubble added under this parent inherits the 0.0037 scale.
                    paretnObj.transform.localScale = new Vector3(0.0037f, 0.0037f, 0.0037f);
                    paretnObj.transform.localPosition = Vector3.zero;
                    _instance = paretnObj.AddComponent<MaoPaoManager>();
                    paretnObj.layer = LayerMask.NameToLayer("MUUI");
                    _instance.Init();
                }
            }
            return _instance;
        }
    }
    private void Init()
    {
        if (prefabMaoPao == null)
            prefabMaoPao = Resources.Load(MAOPAO_PATH) as GameObject;
        // The loaded prefab is deactivated, so each new copy starts hidden until RefreshUI
        // activates it.
        prefabMaoPao.SetActive(false);
        if(effectPoolMaoPao == null)
            effectPoolMaoPao = new ListView<MaoPaoItem>();
    }
    private void OnDestroy()
    {
        if(effectPoolMaoPao != null)
        {
            // Reset destroys each pooled item's GameObject before the lists are dropped.
            var maoPaoE = effectPoolMaoPao.GetEnumerator();
            while (maoPaoE.MoveNext())
                maoPaoE.Current.Reset();
            effectPoolMaoPao.Clear();
        }
        effectPoolMaoPao = null;
        if (poolTagMaoPao != null)
        {
            poolTagMaoPao.Clear();
        }
        poolTagMaoPao = null;
    }
    public void CreateMaoPao(int id, GSprite target)
    {
        Init();
        //先再回收列表里找
        int freeIdx = poolTagMaoPao.IndexOf(0);
        TalkBubbingVO vo = ConfigVO<TalkBubbingVO>.Instance.GetData()[id];
        if (freeIdx >= 0)
        {
            MaoPaoItem eff = effectPoolMaoPao[freeIdx];
            if (eff != null)
            {
                eff.Init(vo, target);
                eff.RefreshUI();
                poolTagMaoPao[freeIdx] = 1;
            }
        }
        else
        {
            GameObject go = NGUITools.AddChild(paretnObj, prefabMaoPao);
            effectPoolMaoPao.Add(go.GetComponent<MaoPaoItem>());
            poolTagMaoPao.Add(1);
            MaoPaoItem eff = go.GetComponent<MaoPaoItem>();
            if (eff != null && vo != null)
            {
                eff.Init(vo, target);
                eff.RefreshUI();
            }
        }
    }
    public void PushPool(MaoPaoItem obj)
    {
        var idx = effectPoolMaoPao.IndexOf(obj);
        if (idx >= 0)
        {
            obj.HideUI();
            poolTagMaoPao[idx] = 0;
        }
        else
        {
            // An item the pool does not know is destroyed rather than pooled.
            Destroy(obj.gameObject);
        }

    }
}
