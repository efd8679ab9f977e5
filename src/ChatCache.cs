/*
 * Keeps process-wide static lists of UILabel and UISprite objects, each created on first access,
 * alongside public limit settings of 60 labels and 30 sprites.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChatCache
{
	public static bool initConfig = false;

	public static int MaxCacheLabel = 60;

	public static int MaxCacheSprite = 30;

	private static List<UILabel> _mCachedLabels;

	private static List<UISprite> _mCachedSprites;

	/// <summary>
	/// Created lazily, so callers never receive null.
	/// </summary>
	public static List<UILabel> mCachedLabels
	{
		get
		{
			if (_mCachedLabels == null)
			{
				_mCachedLabels = new List<UILabel>();
			}
			return _mCachedLabels;
		}
	}

	public static List<UISprite> mCachedSprites
	{
		get
		{
			if (_mCachedSprites == null)
			{
				_mCachedSprites = new List<UISprite>();
			}
			return _mCachedSprites;
		}
	}
}
