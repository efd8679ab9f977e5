/*
 * Fades every renderer under this object toward a target alpha while the leader is inside an
 * FxLeaderTrigger volume, then restores it. Awake makes a copy of each renderer's shared
 * materials. Copies using "Artist/Mobile Specular Standard" switch to alpha blending in queue
 * 3100, and fadable copies are recorded. SetVisible sets the target and starts a
 * ProcessingMaterial coroutine if none is running. The coroutine swaps in the copies and steps
 * alpha by Time.deltaTime each frame. It disables renderers at zero alpha and puts the original
 * materials back once the object is fully visible after the leader leaves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/************************************************************************/
/* 当主角经过本脚本所在建筑时建筑变透明                                 */
/* 用途：控制建筑对象的半透明性                                         */
/* 挂载：控制的建筑对象                                                 */
/************************************************************************/
public class FxInvisibleBuilding : MonoBehaviour 
{
    /// <summary>
    /// Holds one fadable copy with the alpha, and for alpha-tested copies the cutoff, that it had
    /// in Awake; these are the bases that the fade factor scales, so a factor of 1 gives back the
    /// original values.
    /// </summary>
    private class FadingMaterial
    {
        public Material material;
        public float originAlpha;
        public bool isParticle;
        public bool isAlphaCut;
        public float originCut;
    }
    
    /// <summary>
    /// Property IDs are shared by all instances; 0 means not yet looked up, and the first Awake
    /// fills them.
    /// </summary>
    private static int ColorID = 0;
    private static int TintColorID = 0;

    /// <summary>
    /// Holds the original materials per renderer, put back once a fade-in completes.
    /// </summary>
    private Dictionary<Renderer, Material[]> mSharedMaterials = new Dictionary<Renderer, Material[]>(); 
    /// <summary>
    /// Holds the copies swapped in while fading; created here and destroyed in OnDestroy.
    /// </summary>
    private Dictionary<Renderer, Material[]> mReplacedMaterials = new Dictionary<Renderer, Material[]>(); 
    private List<FadingMaterial> mFadingMaterials = new List<FadingMaterial>();
    
    /// <summary>
    /// Holds the fade factor from 0 to 1, where 1 is the original look; exact comparisons with 0
    /// and 1 work because each step is clamped to land exactly on the target.
    /// </summary>
    private float mCurrentAlpha = 1.0f;
    private bool mEntered = false;
    private float mTargetAlpha = 0.0f;
    /// <summary>
    /// Records the trigger that last asked to hide this object; only it may show the object again.
    /// </summary>
    private FxLeaderTrigger mCurrentTrigger;
    /// <summary>
    /// This is non-null while a fade runs. The running coroutine rereads mTargetAlpha every frame,
    /// so a new target mid-fade just reverses direction instead of starting a second coroutine.
    /// </summary>
    private Coroutine mFadingCoroutine = null;

    private void Awake()
    {
        if(ColorID==0)
        {
            ColorID = Shader.PropertyToID("_Color");
        }

        if(TintColorID ==0)
        {
            TintColorID = Shader.PropertyToID("_TintColor");
        }

        Renderer[] renders = gameObject.GetComponentsInChildren<Renderer>();
        for(int i=0;i<renders.Length;i++)
        {
            Material[] shared = renders[i].sharedMaterials;
            // Matches the shared array's length; slots whose shared material is null stay null.
            Material[] replaced = new Material[shared.Length];
            for(int j=0;j<shared.Length;j++)
            {
                if (!shared[j])
                {
                    continue;
                }
                if (shared[j].shader.name.CompareTo("Artist/Mobile Specular Standard") == 0)
                {
                    Material material = new Material(shared[j]);
                    // Re-resolves the copy's shader by its own name before the blend settings are
                    // changed.
                    material.shader = Shader.Find(material.shader.name);
                    material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
                    material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                    // Queue 3100 lies in the transparent range (3000 and above), after the default
                    // transparent queue, so faded surfaces draw over other transparent objects.
                    material.renderQueue = 3100;
                    replaced[j] = material;
                    // Alpha-tested copies keep the test, and their cutoff is scaled along with
                    // alpha; at a factor of 0.3, a cutoff of 0.5 becomes 0.15.
                    if (material.IsKeywordEnabled("_ALPHATEST_ON"))
                    {
                        FadingMaterial data = new FadingMaterial();
                        data.material = material;
                        data.isParticle = false;
                        data.originAlpha = material.color.a;
                        data.isAlphaCut = true;
                        data.originCut = material.GetFloat("_Cutoff");
                        mFadingMaterials.Add(data);
                    }
                    else
                    {
                        material.EnableKeyword("_ALPHABLEND_ON");
                        FadingMaterial data = new FadingMaterial();
                        data.material = material;
                        data.isParticle = false;
                        data.originAlpha = material.color.a;
                        mFadingMaterials.Add(data);
                    }
                }
                else if (shared[j].shader.name.CompareTo("Artist/Tint Particle") == 0)
                {
                    Material material = new Material(shared[j]);
                    material.shader = Shader.Find(material.shader.name);
                    replaced[j] = material;
                    FadingMaterial data = new FadingMaterial();
                    data.material = material;
                    data.isParticle = true;
                    // Particle copies fade through the alpha of _TintColor instead of _Color.
                    data.originAlpha = material.GetColor(TintColorID).a;
                    mFadingMaterials.Add(data);
                }
                else
                {
                    // Copies of other shaders are swapped in with the rest but never change.
                    replaced[j] = new Material(shared[j]);
                }
            }
            // Dictionary.Add would throw on a repeated renderer, so each renderer must appear once
            // in the children list.
            mReplacedMaterials.Add(renders[i], replaced);
            mSharedMaterials.Add(renders[i], shared);
        }
    }

    private void OnDestroy()
    {
        var itr = mReplacedMaterials.GetEnumerator();
        while(itr.MoveNext())
        {
            foreach(var mat in itr.Current.Value)
            {
                // The copies belong to this component, so they are destroyed with it.
                DestroyImmediate(mat, true);
            }
        }
        mFadingMaterials.Clear();
        mReplacedMaterials.Clear();
    }

    /// <summary>
    /// A transparency below 0.99 means hide. A value at or above 0.99 means show, and it counts
    /// only from the trigger that last hid the object, so leaving one of two overlapping triggers
    /// leaves the object hidden by the other.
    /// </summary>
    public void SetVisible(FxLeaderTrigger trigger, float transparency)
    {
        if (transparency < 0.99f)
        {
            mCurrentTrigger = trigger;
            mTargetAlpha = transparency;
            mEntered = true;
            if (mFadingCoroutine == null)
            {
                mFadingCoroutine = StartCoroutine(ProcessingMaterial());
            }
        }
        else
        {
            if (mCurrentTrigger != trigger)
            {
                return;
            }
            mCurrentTrigger = null;
            mTargetAlpha = 1.0f;
            mEntered = false;
            if (mFadingCoroutine == null)
            {
                mFadingCoroutine = StartCoroutine(ProcessingMaterial());
            }
        }
    }

    IEnumerator ProcessingMaterial()
    {
        // A fade-out that starts from fully visible first swaps in the transparent copies.
        if (mEntered  && mCurrentAlpha == 1.0f)
        {
            Dictionary<Renderer, Material[]>.Enumerator ritr = mSharedMaterials.GetEnumerator();
            while (ritr.MoveNext())
            {
                var itr = ritr.Current;
                itr.Key.sharedMaterials = mReplacedMaterials[ritr.Current.Key];
            }
        }
        // A fade-in that starts from fully faded first re-enables the renderers turned off at
        // zero.
        if (!mEntered && mCurrentAlpha == 0.0f)
        {
            Dictionary<Renderer, Material[]>.Enumerator ritr = mSharedMaterials.GetEnumerator();
            while (ritr.MoveNext())
            {
                var itr = ritr.Current;
                itr.Key.enabled = true;
            }
        }
        // The fade moves one alpha unit per second. For example, going from 1 to 0.3 at 60 fps,
        // the factor drops about 0.0167 per frame and clamps at 0.3 after about 42 frames.
        while (mCurrentAlpha != mTargetAlpha)
        {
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
            // The renderers are switched off only at exactly 0, so only a target of 0 hides them
            // fully.
            if (mCurrentAlpha == 0.0f)
            {
                Dictionary<Renderer, Material[]>.Enumerator ritr = mSharedMaterials.GetEnumerator();
                while (ritr.MoveNext())
                {
                    var itr = ritr.Current;
                    itr.Key.enabled = false;
                }
            }

            for (int i = 0; i < mFadingMaterials.Count; ++i)
            {
                FadingMaterial fmat = mFadingMaterials[i];
                int id = fmat.isParticle ? TintColorID : ColorID;
                Color color = fmat.material.GetColor(id);
                // Alpha is the original alpha times the factor; an original 0.8 at a factor of 0.3
                // gives 0.24.
                color.a = fmat.originAlpha * mCurrentAlpha;
                fmat.material.SetColor(id, color);
                if (fmat.isAlphaCut)
                {
                    fmat.material.SetFloat("_Cutoff", fmat.originCut * mCurrentAlpha);
                }
            }

            yield return new WaitForEndOfFrame();
        }

        // The original materials come back only after fading in with no trigger holding the
        // object; after a fade-out the copies stay on.
        if (!mEntered)
        {
            Dictionary<Renderer, Material[]>.Enumerator itr = mSharedMaterials.GetEnumerator();
            while (itr.MoveNext())
            {
                var t = itr.Current;
                t.Key.sharedMaterials = itr.Current.Value;
            }
        }

        // Clearing the handle lets the next SetVisible start a new coroutine.
        mFadingCoroutine = null;
    }
}
