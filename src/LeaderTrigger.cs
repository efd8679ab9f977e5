/*
 * Fades scene objects to partial transparency while an object named "Leader" is inside this
 * trigger, and restores them after it leaves. Start stores each renderer's original material array
 * along with a copy in which materials of one shader are alpha-blended clones. The trigger
 * callbacks only set the target alpha and the entry flag, then start the fading coroutine if none
 * is running.
 */
using AldaRix.Common;
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// 遮挡透明处理
/// </summary>
public class LeaderTrigger : MonoBehaviour
{
    //需要隐藏的模型名称
    public string[] hideObjectNames;
    //原始材质球
    private DictionaryObjectView<Renderer, Material[]> sharedMaterials = new DictionaryObjectView<Renderer, Material[]>();
    //替代材质球
    private DictionaryObjectView<Renderer, Material[]> replacedMaterials = new DictionaryObjectView<Renderer, Material[]>();
    /// <summary>
    /// Holds only the cloned alpha-blended materials; the coroutine writes alpha into their _Color
    /// at each step.
    /// </summary>
    private ListView<Material> fadingMaterials = new ListView<Material>();
    private float mCurrentAlpha = 1.0f;
    private bool mEntered = false;
    private float mTargetAlpha = 0.0f;
    private int colorID;
    private Coroutine fadingCoroutine;
    void Start()
    {
        colorID = Shader.PropertyToID("_Color");
        gameObject.layer = LayerMask.NameToLayer("LeaderTrigger");
        for (int j = 0; j < hideObjectNames.Length; j++)
        {
            //获取模型 设置好材质球
            Renderer[] rendereList = GameObject.Find(hideObjectNames[j]).GetComponentsInChildren<Renderer>();
            for (int i = 0; i < rendereList.Length; i++)
            {
                Material[] shared = rendereList[i].sharedMaterials;
                Material[] replaced = new Material[shared.Length];
                for (int k = 0; k < shared.Length; k++)
                {
                    // Clones get alpha blending (source alpha, one minus source alpha), no depth
                    // writes and render queue 3000, the transparent queue. Lowering their _Color
                    // alpha then shows what lies behind, while the originals stay untouched.
                    if (shared[k].shader.name.CompareTo("Artist/Mobile Specular Standard") == 0)
                    {
                        Material material = new Material(shared[k]);
                        material.SetInt("_SrcBlend", (int)BlendMode.SrcAlpha);
                        material.SetInt("_DstBlend", (int)BlendMode.OneMinusSrcAlpha);
                        material.SetInt("_ZWrite", 0);
                        material.EnableKeyword("_ALPHABLEND_ON");
                        material.renderQueue = 3000;
                        replaced[k] = material;
                        fadingMaterials.Add(material);
                    }
                    else
                    {
                        replaced[k] = shared[k];
                    }
                }
                replacedMaterials.Add(rendereList[i], replaced);
                sharedMaterials.Add(rendereList[i], shared);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.name.CompareTo("Leader") != 0)
            return;
        // 0.3 is the alpha to fade down to. A running coroutine picks up a new target on its next
        // step, so no second one is started.
        mTargetAlpha = 0.3f;
        mEntered = true;
        if (fadingCoroutine == null)
        {
            fadingCoroutine = StartCoroutine(ProcessingMaterial());
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.transform.name.CompareTo("Leader") != 0)
            return;
        mTargetAlpha = 1.0f;
        mEntered = false;
        if (fadingCoroutine == null)
        {
            fadingCoroutine = StartCoroutine(ProcessingMaterial());
        }
    }

    IEnumerator ProcessingMaterial()
    {
        if (mEntered)
        {
            // The clones are swapped in only when starting from full opacity. At any lower alpha
            // they are still in place, because the originals are restored only after reaching 1.
            if (mCurrentAlpha == 1.0f)
            {
                var enumerator = sharedMaterials.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    enumerator.Current.Key.sharedMaterials = replacedMaterials[enumerator.Current.Key];
                }
            }
        }
        //设置透明度
        while (mCurrentAlpha != mTargetAlpha)
        {
            // Alpha moves by Time.deltaTime per frame and is clamped to the target, which lets the
            // exact equality test end the loop. Going from 1 to 0.3 takes about 0.7 seconds,
            // around 42 frames at 60 fps.
            if (mCurrentAlpha < mTargetAlpha)
            {
                mCurrentAlpha += Time.deltaTime;
                if (mCurrentAlpha > mTargetAlpha)
                {
                    mCurrentAlpha = mTargetAlpha;
                }
            }
            else
            {
                mCurrentAlpha -= Time.deltaTime;
                if (mCurrentAlpha < mTargetAlpha)
                {
                    mCurrentAlpha = mTargetAlpha;
                }
            }

            int i = 0;
            while (i < fadingMaterials.Count)
            {
                Color color = fadingMaterials[i].GetColor(colorID);
                color.a = mCurrentAlpha;
                fadingMaterials[i].SetColor(colorID, color);
                i++;
            }
            yield return new WaitForEndOfFrame();          
        }

        // The loop ends only at the latest target, so mEntered matches it here: after fading back
        // to 1, the original arrays are restored.
        if (!mEntered)
        {
            var enumerator = sharedMaterials.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.Key.sharedMaterials = enumerator.Current.Value;
            }
        }
        // Clearing the handle lets the next trigger event start a new fade.
        fadingCoroutine = null;
    }
}
