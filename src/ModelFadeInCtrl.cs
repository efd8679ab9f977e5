/*
 * Fades a model in from transparent to each material's own alpha. SetModelFade collects the
 * target's material instances and, when active, starts the coroutine. InitFadingMaterials records
 * each material's final alpha, forces alpha blending and applies the start alpha. ModelFadeIn
 * raises a shared alpha each frame by the time Update has accumulated. OnFadingCoroutineStopped
 * restores the final alphas and, where needed, the blend modes, then clears the fade state.
 * AddChild lets renderers added mid-fade join at the current alpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//这个脚本添加在创建的模型的身上
public class ModelFadeInCtrl : MonoBehaviour
{
    private class FadingMaterial
    {
        public Material mat;
        //0是粒子特效 1是渲染类型1 2是渲染类型2
        public int matType;
        /// <summary>
        /// The alpha the material had before fading, which is restored at the end.
        /// </summary>
        public float targetAlpha;
    }

    IEnumerator fadeInCoroutine = null;
    /// <summary>
    /// Alpha gained per second.
    /// </summary>
    float addAlpha = 0;

    public GameObject _Target;
    /// <summary>
    /// 距上次渐变累计的时间, 秒
    /// </summary>
    float delTime;
    /// <summary>
    /// Materials currently being faded, cleared whenever a fade stops.
    /// </summary>
    List<FadingMaterial> fadingMaterials = new List<FadingMaterial>();
    /// <summary>
    /// Material instances taken from renderers, which are destroyed when the component moves to a
    /// different target.
    /// </summary>
    List<Material> allMaterialInstances = new List<Material>();

    /// <summary>
    /// 渐变过程中的Alpha值
    /// </summary>
    private float fadingAlpha = 1.0f;


    /// <summary>
    /// 在创建后马上调用 设置数据
    /// </summary>
    public void SetModelFade(GameObject obj, float time)
    {
        // The time is in milliseconds. Example: 500 gives 2 per second, so the fade lasts half a
        // second.
        addAlpha = 1 / time * 1000;

        if (fadeInCoroutine != null)
        {
            StopCoroutine(fadeInCoroutine);
        }
        // The previous fade is finished before anything else, so its materials return to their
        // recorded alphas.
        OnFadingCoroutineStopped();
        if (obj != _Target)
        {
            for (int i = 0; i < allMaterialInstances.Count; i++)
            {
                NGUITools.Destroy(allMaterialInstances[i]);
            }
        }
        allMaterialInstances.Clear();
        _Target = obj;

        if (!_Target) return;

        // Inactive children are included as well.
        Renderer[] renderers = _Target.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            Renderer renderer = renderers[i];

            Material[] materials = renderer.materials;

            allMaterialInstances.AddRange(materials);
        }

        if (!this.isActiveAndEnabled)
        {
            return;
        }

        //已在渐变中
        if (fadeInCoroutine != null)
        {
            return;
        }

        // A coroutine cannot run on an inactive object, so the fade starts only when the object is
        // active in the hierarchy.
        if (gameObject.activeInHierarchy)
        {
            fadingAlpha = 0.0f;

            for (int i=0;i<renderers.Length;i++)
            {
                // Particle renderers are not faded here.
                if (renderers[i]  is ParticleSystemRenderer)
                {
                    continue;
                }
                // A start alpha of 0 makes the model begin fully transparent.
                InitFadingMaterials(renderers[i].materials, 0.0f);
            }

            fadeInCoroutine = ModelFadeIn();
            StartCoroutine(fadeInCoroutine);
        }
    }

    IEnumerator ModelFadeIn()
    {
        if (fadingMaterials.Count == 0)
        {
            //没有shader可渐现。
            OnFadingCoroutineStopped();
            yield break;
        }

        // The loop stops when the component is disabled, the alpha reaches 1, or the target is
        // destroyed, and the materials are then restored.
        while (this.enabled == true && fadingAlpha < 1.0f && _Target != null)
        {
            // delTime is the time Update has accumulated since the last step, and it is reset
            // after use. Example: with addAlpha 2 and 0.016 s frames, each step adds 0.032.
            fadingAlpha += addAlpha * delTime;

            delTime = 0;

            if (fadingAlpha > 1.0f)
            {
                fadingAlpha = 1.0f;
            }

            for (int i = 0; i < fadingMaterials.Count; i++)
            {
                FadingMaterial fm = fadingMaterials[i];
                // The "_Alpha" property and the colour alpha set in InitFadingMaterials are both
                // driven per frame.
                fm.mat.SetFloat("_Alpha", fadingAlpha);
                if (fm.matType == 0)
                {
                    Color col = fm.mat.GetColor("_TintColor");
                    // Scaling by the recorded alpha makes a material that started at 0.5 end at
                    // 0.5, not 1.
                    col.a = fm.targetAlpha * fadingAlpha;
                    fm.mat.SetColor("_TintColor", col);
                }
                else
                {
                    Color col = fm.mat.color;
                    col.a = fm.targetAlpha * fadingAlpha;
                    fm.mat.color = col;
                }
            }
            yield return new WaitForEndOfFrame();
        }

        OnFadingCoroutineStopped();
    }

    void Update()
    {
        delTime += Time.deltaTime;
    }

    /// <summary>
    /// Renderers added during a fade start at the current alpha instead of popping in. When no fade
    /// is running, their materials are only tracked.
    /// </summary>
    void AddChild(GameObject child)
    {
        if (!child) return;

        if (!this.isActiveAndEnabled)
        {
            return;
        }

        Renderer[] renderers = child.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            Renderer renderer = renderers[i];

            Material[] materials = renderer.materials;
            allMaterialInstances.AddRange(materials);
            if (fadeInCoroutine == null)
            {
                continue;
            }


            InitFadingMaterials(materials, fadingAlpha);
        }
    }


    /// <summary>
    /// 刚初始化的FadingMaterials实际shader应该设置的状态,
    /// 会根据其结果在实际物体身上设置shader属性数据
    /// </summary>
    void InitFadingMaterials(Material[] materials, float startAlpha)
    {
        for (int i = 0; i < materials.Length; i++)
        {
            Material mat = materials[i];

            //这个shader以前的设置有问题,
            //现在驱动渐现效果的ColorAlpha是在ModelFadeInCtr中设置,
            //在远CodeRepo的shader Artist/Tint Particle中不支持,因为它必须要有亮度,如果透明,则看不到设置的颜色,
            //所以暂时将这个shader单独处理
            bool bSpecialHandle = mat.shader.name.Contains("Artist/Tint Particle");
            if (bSpecialHandle)
            {
                Color col = mat.GetColor("_TintColor");

                fadingMaterials.Add(new FadingMaterial() { mat = mat, matType = 0, targetAlpha = col.a });
                col.a = col.a * startAlpha;
                mat.SetColor("_TintColor", col);
            }
            else
            {
                //先获得这个材质当前显示对应的透明度
                Color col = mat.color;

                // Type 1 marks a material whose SrcBlend was One; it is switched to alpha blending
                // so the fade shows, and switched back at the end.
                fadingMaterials.Add(new FadingMaterial() { mat = mat, matType = ((mat.GetInt("_SrcBlend") == (int)UnityEngine.Rendering.BlendMode.One) ? 1 : 2), targetAlpha = col.a });

                //根据当前透明度设置为将要变成的透明度
                mat.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
                mat.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                col.a = col.a * startAlpha;
                mat.color = col;
            }
        }
    }

    //修改FadingMaterials影响到实际物体上
    void OnFadingCoroutineStopped()
    {
        for (int i = 0; i < fadingMaterials.Count; i++)
        {
            FadingMaterial fm = fadingMaterials[i];
            // Materials that have been destroyed are skipped.
            if (fm == null || !fm.mat)
            {
                continue;
            }

            if (fm.matType == 0)
            {
                Color col = fm.mat.GetColor("_TintColor");
                col.a = fm.targetAlpha;
                fm.mat.SetColor("_TintColor", col);
            }
            else
            {
                Color col = fm.mat.color;
                col.a = fm.targetAlpha;
                fm.mat.color = col;

                if (fm.matType == 1)
                {
                    fm.mat.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                    fm.mat.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
                }
            }
        }
        fadingMaterials.Clear();

        // Clearing this marks that no fade is running.
        fadeInCoroutine = null;
    }
}
