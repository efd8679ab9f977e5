/*
 * Displays one notice picture and lays out its row. LoadGongGaoImg drops the old texture and
 * starts a coroutine that fetches the first picArray path through WWW, showing a hint on error. On
 * success, and also when netImg reports a download, OnImgDownloaded sizes the row widget and
 * places the image by the pivot given to SetPivot.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using AldaRix.UIEngine;
using Msdk;
using AldaRix.GameEngine.Data;
using AldaRix.GameFramework.Logic;
namespace AldaRix.GameEngine.Logic
{
	public class GongGaoContentImgItem : MonoBehaviour
	{
		public UIWidget widget;
		public ShowNetImage netImg;
		public Vector2 padding = Vector2.zero;
		private UIWidget.Pivot _pivot;
		private UITexture mTexture;
		public UIEventListener.VoidDelegate OnShowFinishCallBack;
		public NoticeInfo NoticeData;
		private void Awake()
		{
			this.mTexture = base.GetComponentInChildren<UITexture>();
		}
		private void Start()
		{
			if (null != this.netImg)
			{
				this.netImg.ImageDownloaded = new URLNetImage.ImageDownloadedEventHandler(this.OnImgDownloaded);
			}
		}
		public void LoadGongGaoImg()
		{
			// The old texture is destroyed before the reference is cleared, so repeated loads do
			// not keep earlier textures alive.
			UnityEngine.Object.Destroy(this.mTexture.mainTexture);
			this.mTexture.mainTexture = null;
			MainGame._current.StartCoroutine(this.LoadImage());
		}
		private IEnumerator LoadImage()
		{
			// With no notice or no pictures, nothing is loaded and the finish callback never
			// fires.
			if (this.NoticeData == null || this.NoticeData.picArray == null || this.NoticeData.picArray.Count == 0)
			{
				yield break;
			}
			string path = this.NoticeData.picArray[0].picPath;
			path = PathUtils.GetWWWPath(path);
			if (MUDebug.IsOpenDebug)
			{
				MUDebug.Log(new string[]
				{
					"the pic path is " + path
				});
			}
			WWW ww = new WWW(path);
			yield return ww;
			if (!string.IsNullOrEmpty(ww.error))
			{
				Super.HintMainText(Localization.Get("STR_TUPIANDIZHICUOWU6102"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
			}
			else
			{
				Texture2D tex = ww.texture;
				this.mTexture.mainTexture = tex;
				this.mTexture.width = tex.width;
				this.mTexture.height = tex.height;
				this.OnImgDownloaded(base.gameObject);
			}
		}
		public void SetPivot(UIWidget.Pivot pivot)
		{
			this._pivot = pivot;
		}
		private void OnImgDownloaded(object obj)
		{
			if (null == this.mTexture)
			{
				return;
			}
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(base.transform, this.mTexture.transform, false, false);
			this.widget.width = 554;
			// The row is fixed at 554 wide and is as tall as the image bounds plus the padding
			// above and below.
			this.widget.height = Mathf.RoundToInt(bounds.size.y + this.padding.y * 2f);
			float newX = 0f;
			float newY = 0f;
			switch (this._pivot)
			{
			case UIWidget.Pivot.TopLeft:
				// Moves the image to the row's left edge: a 354-wide image gives (554 - 354) *
				// -0.5 = -100. Pivots other than TopLeft, TopRight and Top leave the image at 0,0.
				newX = (float)(554 - Mathf.RoundToInt(bounds.size.x)) * -0.5f;
				newY = -this.padding.y;
				break;
			case UIWidget.Pivot.TopRight:
				newX = (float)(554 - Mathf.RoundToInt(bounds.size.x)) * 0.5f;
				newY = -this.padding.y;
				break;
			case UIWidget.Pivot.Top:
				newX = 0f;
				newY = -this.padding.y;
				break;
			}
			if (this.netImg != null)
			{
				this.netImg.transform.localPosition = new Vector2(newX, newY);
			}
			this.mTexture.transform.localPosition = new Vector2(newX, newY);
			if (this.OnShowFinishCallBack != null)
			{
				this.OnShowFinishCallBack(base.gameObject);
			}
		}
	}
}
