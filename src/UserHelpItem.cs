/*
 * Builds and tears down the visuals of one guide step described by a NewerGuideVO: a button
 * highlight effect, a pointing arrow, a hint text panel and a scene effect. Each Load method
 * instantiates a prefab under a given parent, places it from data and keeps the instance in a
 * field. The two effect loaders put renderers on the Overlay queue and set widget depths to 2000.
 * data must be assigned before the Load methods run, and OnRemoveItem destroys what they created.
 */
using System;
using UnityEngine;
using AldaRix.GameEngine.Logic;

public class UserHelpItem
{	
	public NewerGuideVO data;
	public int NextUIKey;
	public GuideTriggleEvent GuideEventType = GuideTriggleEvent.BtnClick;

	public ButtonUpEventHandler ClickCallBack;

	public GameObject ShowAnim;
	public GameObject ArrowAnim;
	public GameObject HintText;
	/// <summary>
	/// Holder object created by LoadSceneEffect; the asynchronously loaded effect is parented under
	/// it.
	/// </summary>
	GameObject SceneEffect;

	public UserHelpItem()
	{
		
	}

	public void LoadBtnEffect(GameObject parent,UIPanel topPanel = null)
	{
		// Does nothing when data or parent is null, or when no prefab exists for TeXiaoName.
		if(data!=null&&parent!=null)
		{
			GameObject eff = Resources.Load("UITeXiao/Prefabs_new/zhujiemian/"+data.TeXiaoName) as GameObject;
			if(eff!=null)
			{
				GameObject bubble = GameObject.Instantiate(eff) as GameObject;//clone
				
				
				U3DUtils.AddChild(parent,bubble,true,false);
				
				// Destroys any earlier highlight, so repeated calls leave only one effect.
				if(ShowAnim!=null)
				{
					GameObject.Destroy(ShowAnim);
				}
				
				ShowAnim = bubble;
				// Offset is added to the position AddChild produced; scale is uniform from
				// TeXiaoSize.
				ShowAnim.transform.localPosition += new Vector3(data.Offset.x,data.Offset.y,0);
				ShowAnim.transform.localScale = new Vector3(data.TeXiaoSize,data.TeXiaoSize,data.TeXiaoSize);
				Renderer[] rends = bubble.GetComponentsInChildren<Renderer>();
				if(rends != null)
				{
					for(int i = 0; i < rends.Length; i++)
					{
						// Adds the widget component only when it is missing, then sets Overlay on
						// every renderer in the effect.
						TMUIRendererWidget widget = rends[i].gameObject.GetComponent<TMUIRendererWidget>();
						if(widget == null)
							widget = rends[i].gameObject.AddComponent<TMUIRendererWidget>();
						widget.queue = TMUIRendererQueue.Overlay;
					}
				}
				ResetWeightDepth(ShowAnim);
			}
		}
	}
	
	void ResetWeightDepth(GameObject requeueObj)
	{
		UIWidget[] widgets =  requeueObj.transform.GetComponentsInChildren<UIWidget>(true);
		foreach(UIWidget child in widgets)
		{
			UIWidget myWidget = child.gameObject.GetComponent<UIWidget>();
			// Applies to every UIWidget under the object, inactive ones included, because of the
			// true argument.
			myWidget.depth = 2000;			
			
		}
	}

	void ResetDepth()
	{
	}
	
	//为了弱引导，给一个箭头特效
	public void LoadWeakGuideArrowEffect(GameObject parent,UIPanel topPanel)
	{
		// Unlike LoadBtnEffect, this requires data and parent to be non-null.
		GameObject som = Resources.Load("UITeXiao/Prefabs_new/zhujiemian/"+data.FingerTeXiaoName) as GameObject;
		if(som!=null)
		{
			som = (GameObject)GameObject.Instantiate(som); //美术原因，需要clone一份
			
			if(som!=null)
			{
				ArrowAnim = som;
				
				U3DUtils.AddChild(parent.gameObject,ArrowAnim.gameObject,true,false);
				
				som.transform.localPosition = data.FingerPos;
				
				ArrowAnim.transform.localRotation=Quaternion.Euler(new Vector3(0,0,data.FingerTowards));
				
				// A FingerScal of zero or less keeps the prefab's own scale.
				if(data.FingerScal>0)
				{
					ArrowAnim.transform.localScale= new Vector3(data.FingerScal,data.FingerScal,data.FingerScal);
				}
				
				// Collects renderers under the whole parent, not just the arrow, so existing
				// children are also set to Overlay.
				Renderer[] rends = parent.GetComponentsInChildren<Renderer>();
				if(rends != null)
				{
					for(int i = 0; i < rends.Length; i++)
					{
						TMUIRendererWidget widget = rends[i].gameObject.GetComponent<TMUIRendererWidget>();
						if(widget == null)
							widget = rends[i].gameObject.AddComponent<TMUIRendererWidget>();
						widget.queue = TMUIRendererQueue.Overlay;
					}
				}
				ResetWeightDepth(ArrowAnim);
			}
		}
	}
	
	/// <summary>
	/// 弱引导的文本提示
	/// </summary>
	/// <param name="txt">文本描述</param>	
	public void LoadWeakGuideText(GameObject parent, Vector3 localPos, string txt, string img = "")
	{
		GameObject GuideText = Resources.Load("MU2Prefabs/UI/Guide/GuideHintText") as GameObject;
		if(GuideText!=null)
		{
			GuideText = (GameObject)GameObject.Instantiate(GuideText); //美术原因，需要clone一份
			U3DUtils.AddChild(parent.gameObject,GuideText.gameObject,true,false);
			GuideText.transform.localPosition = localPos;
			HintText = GuideText;

			// Requires a UILabel in the prefab and a UIPanel on its root.
			GuideText.GetComponentInChildren<UILabel>().text = txt;

			if(parent.GetComponent<UIPanel>()!=null)
			{
				// Places the hint panel 200 above the parent panel, or at depth 200 when the
				// parent has no panel.
				GuideText.GetComponent<UIPanel>().depth = parent.GetComponent<UIPanel>().depth + 200; 
			}
			else
			{
				GuideText.GetComponent<UIPanel>().depth = 200; 
			}
			// GuideType 1 makes the text clickable to advance the guide; any other value disables
			// the collider and clears the handler.
			if(data.GuideType == 1)
			{
				if(GuideText.GetComponent<BoxCollider>() != null)
				GuideText.GetComponent<BoxCollider>().enabled=true;
				UIEventListener.Get(GuideText).onClick = delegate(GameObject obj){
					UserHelpManager.Instance.MoveToNextItem(data);
				};
			}
			else
			{
				if(GuideText.GetComponent<BoxCollider>() != null)
					GuideText.GetComponent<BoxCollider>().enabled=false;
				UIEventListener.Get(GuideText).onClick = null;
			}
		}
	}
	public void LoadSceneEffect()
	{
		// ExtData needs at least four comma fields: decoration id, then x, y, z. For example,
		// "12,0,5,-3" loads DecorationVO 12 at (0,5,-3).
		if(!string.IsNullOrEmpty(data.ExtData)&&data.ExtData.Split(',').Length>3) 
		{
			DecorationVO vo = ConfigVO<DecorationVO>.Instance.GetData(data.ExtData.Split(',')[0].SafeConvertToInt32());
			if(vo!=null)
			{
				SceneEffect =new GameObject("SceneEffect");
				FxResLoaderData efcFxResLoaderData = new FxResLoaderData();
				EffectEvent effEvent = new EffectEvent();
				efcFxResLoaderData.effEvent = effEvent;
				efcFxResLoaderData.assetName = vo.ResName;
				efcFxResLoaderData.parent = SceneEffect.transform;
				efcFxResLoaderData.soundName = vo.Sound;
				efcFxResLoaderData.localPosition =new Vector3(data.ExtData.Split(',')[1].SafeConvertToInt32(),	
				                                               data.ExtData.Split(',')[2].SafeConvertToInt32(),
				                                               data.ExtData.Split(',')[3].SafeConvertToInt32());
				new FxResLoader(efcFxResLoaderData, OnFxLoadComplete);
			}
		}
	}
	
	 void OnFxLoadComplete(FxResLoaderData data, GameObject go)
	{
		if (null == go)
			return;
		// If OnRemoveItem destroyed SceneEffect before loading finished, the parent compares equal
		// to null and the loaded object is discarded.
		if (data.parent == null)
		{
			GameObject.Destroy(go);
			return;
		}
		go.transform.localPosition = data.localPosition;
		go.transform.parent = data.parent;
	}
	
	/// <summary>
	/// Nulls each field after destroying it, so calling this again does nothing.
	/// </summary>
	public void OnRemoveItem()
	{
		if(ShowAnim!=null)
		{
			GameObject.Destroy(ShowAnim);
			ShowAnim = null;
		}
		if(ArrowAnim!=null)
		{
			GameObject.Destroy(ArrowAnim);
			ArrowAnim = null;
		}
		
		if(HintText!=null)
		{
			GameObject.Destroy(HintText);
			HintText = null;
		}
		if(SceneEffect!=null)
		{
			GameObject.Destroy(SceneEffect);
			SceneEffect = null;
		}
	}
	
}
