/*
 * At Awake, copies each configured delay, duration and from/to pair onto the TweenPosition or
 * TweenRotation component of the UI scene camera, chosen by the entry's tweenType.
 */
using System;
using UnityEngine;

public enum CameraTween
{
	TweenPosition,
	TweenRotation
}

[Serializable]
public class SettingType
{
	public CameraTween	tweenType = CameraTween.TweenPosition;
	
	public Vector3		From = Vector3.zero;
	public Vector3		To	 = Vector3.zero;
	
	public float		Delay = 0;
	/// <summary>
	/// Has no initializer, so it is zero unless set in the inspector.
	/// </summary>
	public float		Duration;
}

public class UICameraTweenSetting : MonoBehaviour
{
	/// <summary>
	/// Defaults to one position entry and one rotation entry; if two entries share a type, the
	/// later one overwrites the earlier, and null entries, a missing camera or a missing tween
	/// component are skipped.
	/// </summary>
	public SettingType[] Settings = new [] {	
		new SettingType{tweenType = CameraTween.TweenPosition },
		new SettingType{tweenType = CameraTween.TweenRotation }
	};
	
	private void Awake()
	{
		if(null != Settings)
		{
			for(int i = 0; i < Settings.Length; i++)
			{
				if(null != Settings[i])
				{
					if(CameraTween.TweenPosition == Settings[i].tweenType)
					{
						if(null != UISceneManager.Instance.UISceneCamera)
						{
							TweenPosition	com = UISceneManager.Instance.UISceneCamera.GetComponent<TweenPosition>();
							if(null != com)
							{
								com.delay = Settings[i].Delay;
								com.duration = Settings[i].Duration;
								com.from = Settings[i].From;
								com.to = Settings[i].To;
							}
						}
					}
					else if(CameraTween.TweenRotation == Settings [i].tweenType)
					{
						if(null != UISceneManager.Instance.UISceneCamera)
						{
							TweenRotation		com = UISceneManager.Instance.UISceneCamera.GetComponent<TweenRotation>();
							if(null != com)
							{
								com.delay = Settings[i].Delay;
								com.duration = Settings[i].Duration;
								com.from = Settings[i].From;
								com.to = Settings[i].To;
							}
						}
					}
				}
				
			}
		}
		
		
	}
}
