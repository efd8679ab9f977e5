/*
 * Draws coloured outlines around chosen renderers as a post effect on the camera it sits on.
 * Callers register renderers per colour through the camera-bound singleton, and each colour gets
 * one drawcall with its own silhouette material. A command buffer draws every live renderer into a
 * full-size silhouette texture, which is then downsampled and blurred on quarter-size textures.
 * Both textures are published as globals for the final composite pass. The component starts
 * disabled, enables itself when renderers arrive, and disables itself once no colour has a live
 * renderer.
 */
using AldaRix.Common;
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections.Generic;

public class OutlineDrawcall
{
  public Color color;
  public Material mat;
  public ListView<Renderer> renderers;

  public OutlineDrawcall(Color c)
  {
    color = c;
    renderers = new ListView<Renderer>();
    mat = new Material(Shader.Find("Hidden/RimSilhouette"));
    mat.SetColor("_Color", c);
  }
}

[RequireComponent(typeof(Camera))]
public class BlurOutlineManager : MonoBehaviour
{
  private static BlurOutlineManager instance;

  private Camera mCamera;
  private Material mOutlineMaterial;
  private CommandBuffer mCommandBuffer;
  private RenderTexture mSillouetteRT;
  private RenderTexture mBlurTempRT1;
  private RenderTexture mBlurTempRT2;

  private DictionaryView<Color, OutlineDrawcall> mOutlineDrawcalls = new DictionaryView<Color, OutlineDrawcall>();

  private bool        mNeedResetCB = false;
  
  /// <summary>
  /// Lazily attaches to the main camera, reusing an existing component there; returns null while no
  /// main camera exists.
  /// </summary>
  public static BlurOutlineManager Instance
  {
    get
    {
      if (instance == null)
      {
        if (Camera.main == null)
          return null;

        instance = Camera.main.GetComponent<BlurOutlineManager>();

        if (instance == null)
          instance = Camera.main.gameObject.AddComponent<BlurOutlineManager>();
      }

      return instance;
    }
  }

  public Material OutlineMaterial { get { return mOutlineMaterial; } }

  public void AddRenderer(Renderer r, Color c)
  {
    OutlineDrawcall od;

    if (!mOutlineDrawcalls.TryGetValue(c, out od))
    {
      od = new OutlineDrawcall(c);

      // add drawcall
      mOutlineDrawcalls.Add(c, od);
    }

    od.renderers.Add(r);

    // When disabled, setting enabled runs OnEnable, which builds the buffer, so no direct rebuild
    // is needed there; if post effects are off, the renderer stays registered but nothing is
    // drawn.
    if (enabled)
      SetRenderCommand();
    else
    {
      if (AldaRix.GameEngine.Logic.LGQualityManager.PostEffectEnabled)
        enabled = true;
    }
  }

  public void RemoveRenderer(Renderer r, Color c)
  {
    OutlineDrawcall od;

    if (mOutlineDrawcalls.TryGetValue(c, out od))
    {
      od.renderers.Remove(r);
      // The rebuild is deferred to LateUpdate, which only runs while the component is enabled.
      mNeedResetCB = true;
    }
  }

  /// <summary>
  /// Rebuilds the command buffer from all drawcalls and prunes any colour whose renderers are all
  /// destroyed or empty.
  /// </summary>
  private void SetRenderCommand()
  {
    mCommandBuffer.Clear();
    // Only colour is cleared, so the depth buffer bound in OnRenderImage stays intact.
    mCommandBuffer.ClearRenderTarget(false, true, Color.clear);

    var iter = mOutlineDrawcalls.GetEnumerator();
    ListView<Color> invalidColors = null;

    while (iter.MoveNext())
    {
      OutlineDrawcall od = iter.Current.Value;
      bool rendered = false;

      for (int i = 0; i < od.renderers.Count; i++)
      {
        var r = od.renderers[i];

        // Unity's boolean check skips renderers whose objects have been destroyed.
        if (r)
        {
          mCommandBuffer.DrawRenderer(r, od.mat);
          rendered = true;
        }
      }

      // if no renderer rendered, mark the color as invalid
      if (!rendered)
      {
        if (invalidColors == null)
          invalidColors = new ListView<Color>();

        invalidColors.Add(iter.Current.Key);
      }
    }

    if (invalidColors == null)
      return;

    // Entries are removed only after the enumeration finishes, so the dictionary isn't changed
    // while being iterated.
    for (int i = 0; i < invalidColors.Count; i ++)
    {
      var od = mOutlineDrawcalls[invalidColors[i]];

      // destroy material obj
      GameObject.Destroy(od.mat);

      od.renderers.Clear();
      mOutlineDrawcalls.Remove(invalidColors[i]);
    }

    if (mOutlineDrawcalls.Count == 0)
      enabled = false;
  }

  private void Awake()
  {
    mOutlineMaterial = new Material(Shader.Find("Hidden/BlurOutline"));
    mOutlineMaterial.SetFloat("_BlurScale", 1);
    mOutlineMaterial.SetVector("_BlurFactor", new Vector4(0.33333f, 0.1904762f, 0.09523809f, 0.04761904f));

    mCamera = GetComponent<Camera>();
    mCommandBuffer = new CommandBuffer();
    // Starts disabled; AddRenderer turns it on once there is something to outline.
    enabled = false;
  }

  private void LateUpdate()
  {
    if (mNeedResetCB)
    {
      SetRenderCommand();
      mNeedResetCB = false;
    }
  }

  private void OnEnable()
  {
    if (mOutlineDrawcalls.Count > 0)
    {
      SetRenderCommand();

      // The blur targets are quarter size, e.g. 1920x1080 gives 480x270.
      if (!mSillouetteRT)
        mSillouetteRT = new RenderTexture(Screen.width, Screen.height, 0, RenderTextureFormat.ARGB32);

      if (!mBlurTempRT1)
        mBlurTempRT1 = new RenderTexture(Screen.width >> 2, Screen.height >> 2, 0, RenderTextureFormat.ARGB32);

      if (!mBlurTempRT2)
        mBlurTempRT2 = new RenderTexture(Screen.width >> 2, Screen.height >> 2, 0, RenderTextureFormat.ARGB32);
    }
    else
      enabled = false;
  }

  private void OnDisable()
  {
    if (mCommandBuffer != null)
      mCommandBuffer.Clear();

    if (mSillouetteRT)
      mSillouetteRT.Release();

    if (mBlurTempRT1)
      mBlurTempRT1.Release();

    if (mBlurTempRT2)
      mBlurTempRT2.Release();

    // Nulling the fields makes the next OnEnable allocate fresh textures.
    mSillouetteRT = null;
    mBlurTempRT1 = null;
    mBlurTempRT2 = null;
  }

  private void OnDestroy()
  {
    if (mCommandBuffer != null)
      mCommandBuffer.Clear();
  }

  private void OnRenderImage(RenderTexture src, RenderTexture dst)
  {
    if (mSillouetteRT == null || src == null)
      return;

    // Only the silhouette target follows the source size; the blur targets keep the size chosen in
    // OnEnable.
    if (mSillouetteRT.width != src.width || mSillouetteRT.height != src.height)
    {
      mSillouetteRT.Release();
      mSillouetteRT = new RenderTexture(src.width, src.height, 0, RenderTextureFormat.ARGB32);
    }

    Graphics.SetRenderTarget(mSillouetteRT.colorBuffer, src.depthBuffer);

    if (mCommandBuffer != null)
      Graphics.ExecuteCommandBuffer(mCommandBuffer);

    // downsample
    Graphics.Blit(mSillouetteRT, mBlurTempRT1, mOutlineMaterial, 0);

    // horizontal blur
    Graphics.Blit(mBlurTempRT1, mBlurTempRT2, mOutlineMaterial, 1);
    // Tells Unity the old contents aren't needed, since RT1 is overwritten by the vertical pass.
    mBlurTempRT1.DiscardContents();

    // vertical blur
    Graphics.Blit(mBlurTempRT2, mBlurTempRT1, mOutlineMaterial, 2);

    Shader.SetGlobalTexture("g_SolidSilhouette", mSillouetteRT);
    Shader.SetGlobalTexture("g_BlurSilhouette", mBlurTempRT1);
    Graphics.Blit(src, dst, mOutlineMaterial, 3);
  }
}
