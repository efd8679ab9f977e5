/*
 * Turns one notice content row into display settings. Int flags count as true when above zero, and
 * the color is parsed from an HTML string with white as the fallback. The content type and pivot
 * depend on whether text or a picture is present.
 */
using System;
using UnityEngine;
namespace AldaRix.GameEngine.Logic
{
	public class GongGaoContentData
	{
		public int id;
		public int tabId;
		public bool isBold;
		public int size;
		public Color color;
		public int incIndent;
		public int lineInterval;
		public UIWidget.Pivot align;
		public string text;
		public string pic;
		public bool isURL;
		private GongGaoContentType _contentType;
		public GongGaoContentType contentType
		{
			get
			{
				return this._contentType;
			}
		}
		public GongGaoContentData(int _id, int _tabId, int _bold, int _size, string _htmlColor, int _incIndent, int _lineInterval, string _align, string _text, string _pic, int _url)
		{
			this.id = _id;
			this.tabId = _tabId;
			this.isBold = (_bold > 0);
			this.isURL = (_url > 0);
			this.size = _size;
			if (!ColorUtility.TryParseHtmlString(_htmlColor, out this.color))
			{
				this.color = Color.white;
			}
			this.incIndent = _incIndent;
			this.lineInterval = _lineInterval;
			// Text takes priority over a picture, and "-1" counts as empty for both. A row with
			// neither is None with Center alignment.
			if (!string.IsNullOrEmpty(_text) && !string.Equals(_text, "-1"))
			{
				this._contentType = GongGaoContentType.Character;
				try
				{
					// Alignment is parsed case-insensitively as a pivot name; an unknown name is
					// logged and align keeps its default value.
					this.align = (UIWidget.Pivot)Enum.Parse(typeof(UIWidget.Pivot), _align, true);
				}
				catch (Exception textAlignEx)
				{
					MUDebug.LogError(new string[]
					{
						textAlignEx + "公告Align 不存在的类型：" + _align
					});
				}
			}
			else if (!string.IsNullOrEmpty(_pic) && !string.Equals(_pic, "-1"))
			{
				this._contentType = GongGaoContentType.Picture;
				string pivotName = string.Empty;
				// Picture alignment words map to top-anchored pivots, so "center" becomes Top.
				// This check is case-sensitive, so "Center" is parsed directly as Pivot.Center.
				if (string.Equals(_align, "left"))
				{
					pivotName = "topleft";
				}
				else if (string.Equals(_align, "center"))
				{
					pivotName = "top";
				}
				else if (string.Equals(_align, "right"))
				{
					pivotName = "topright";
				}
				try
				{
					this.align = (UIWidget.Pivot)Enum.Parse(typeof(UIWidget.Pivot), string.IsNullOrEmpty(pivotName) ? _align : pivotName, true);
				}
				catch (Exception picAlignEx)
				{
					MUDebug.LogError(new string[]
					{
						picAlignEx + "公告Align 不存在的类型：" + _align
					});
				}
			}
			else
			{
				this._contentType = GongGaoContentType.None;
				this.align = UIWidget.Pivot.Center;
			}
			this.text = _text;
			this.pic = _pic;
		}
	}
}
