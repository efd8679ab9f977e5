/*
 * Fits the 3D renderers under a soft-clipped UIPanel into that panel's clip area. Each LateUpdate,
 * ForceUpdate turns the panel's bottom-left and top-right world corners into a clip rectangle in
 * the camera's -1..1 viewport range. ReplaceShader then swaps the listed shaders for their "
 * (SoftClip)" variants and pushes the rectangle and softness into the child materials.
 */
using UnityEngine;
using System;

[Obsolete("Use CYVATECRendererWidget to render 3D Object in UI",false)]
public class CYVATEC_SoftClip : MonoBehaviour {

	private UIPanel range;
	private Vector4 panelClip = Vector4.zero;
	private Vector3 panelpo = Vector3.zero;
	private Camera uiCamera;

	// Use this for initialization
	private void Awake(){
		// The UI camera is fetched once; ForceUpdate does nothing while it is null.
		uiCamera = UIManage.GetInstance().UICamera;
	}

	void LateUpdate () {
		ForceUpdate();
	}

	public void ForceUpdate(){

		// The panel is looked up lazily on this same GameObject, so the component has to sit on
		// the clipping panel itself.
		if (null == range) {
			range = transform.gameObject.GetComponent<UIPanel>();
		}

		//模型所在的UIPanel必须强制使用软裁剪方式，否则无法正常显示 CYVATEC_SoftClip.ResetShader
		// Warning: CYVATECSoft only used in ScrollView UIPanel
		//          so CYVATEC_SoftClip.take role as UIPanel.fillDepthBuffer
		//          it does not work when UIPanel is UICamera or UIWindow
		if( null == range || null == uiCamera || UIDrawCall.Clipping.SoftClip != range.clipping ){
			return;
		}

		// The rectangle is rebuilt on the first pass, while panelClip is still zero, or when the
		// cached position no longer matches.
		if( Vector4.zero == panelClip || transform.position != panelpo ) {

			Vector2 pointInWorld = (Vector2)uiCamera.WorldToViewportPoint(range.worldCorners[0]);
			panelClip.x = pointInWorld.x;
			panelClip.z = pointInWorld.y;

			pointInWorld = (Vector2)uiCamera.WorldToViewportPoint(range.worldCorners[2]);
			panelClip.y = pointInWorld.x;
			panelClip.w = pointInWorld.y;

			// Maps viewport 0..1 to -1..1, so a left edge at viewport x 0.25 gives 0.25*2-1 =
			// -0.5; the layout is x and y for the left and right edges, z and w for the bottom and
			// top.
			panelClip = panelClip * 2 - Vector4.one;

            panelpo = transform.localPosition;
		}

		// Only the horizontal softness value is passed on.
		ReplaceShader (panelClip, range.clipSoftness.x);
	}

	void ReplaceShader(Vector4 panelClip, float softness){
		// Inactive children are included, and Renderer.materials hands back this renderer's own
		// material instances, so edits do not reach the shared assets.
		foreach (Renderer rd in transform.gameObject.GetComponentsInChildren<Renderer>(true)) {
            Material[] mats = rd.materials;

            for (int i = 0; i < mats.Length; i++)
            {
                // Materials that already carry a _Panel value are left as they are unless their
                // shader is listed below or is already a soft-clip variant.
                Vector4 unityPanel = mats[i].GetVector("_Panel");
                if (Vector4.zero == unityPanel)
                {
                    mats[i].SetVector("_Panel", panelClip);
                }

                if (mats[i].shader.name.EndsWith(" (SoftClip)"))
                {
                    mats[i].SetVector("_Panel", panelClip);
                    mats[i].SetFloat("_Softness", softness);
                    continue;
                }

                if ("Artist/PlayerCharacter (UI)" != mats[i].shader.name &&
                    "Artist/Tint Particle" != mats[i].shader.name &&
                    "Artist/NPCCharacter" != mats[i].shader.name &&
                    "Artist/UI/ViewSpecular" != mats[i].shader.name)
                    continue;

                //暂存材质的渲染队列
                //重新赋值shader会使材质的渲染队列变成2000，导致人拖到地表被遮挡
                int renderQueue = mats[i].renderQueue;
                //角色属于半透明渲染需要修改blend系数，如果ngui支持角色可以注掉下面这两句
                if ("Artist/PlayerCharacter (UI)" == mats[i].shader.name)
                {
                    mats[i].SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
                    mats[i].SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                }
                mats[i].shader = Shader.Find(mats[i].shader.name + " (SoftClip)");
                mats[i].renderQueue = renderQueue;
                mats[i].SetVector("_Panel", panelClip);
                mats[i].SetFloat("_Softness", softness);
          
            }
		}
	}

}
