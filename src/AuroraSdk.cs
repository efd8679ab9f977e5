/*
 * Bridges Unity code to a Java class through static JNI calls made with
 * AndroidJavaClass.CallStatic. Each public method is gated by the shared m_enable flag, except
 * onEnterBackground. Each one then builds a fresh handle to the Java class and forwards its
 * arguments. The calls to init, onEnterBackground and onEnterForeground also pass the Unity player
 * activity, which getActivityContext reads from PlatSDKMgr and caches in a static field.
 */
using UnityEngine;

public class AuroraSdk
{
	/// <summary>
	/// Gate checked at the top of every bridge method except onEnterBackground; when false they
	/// return before touching Java. The constructor does not read it.
	/// </summary>
	public static bool m_enable = true;

	/// <summary>
	/// Built during static initialization, so getInstance normally returns this object; the field
	/// is public and writable, so getInstance rebuilds it if it has been set to null.
	/// </summary>
	public static AuroraSdk sInstance = new AuroraSdk();

	/// <summary>
	/// Reassigned with a new AndroidJavaClass at the start of each bridge call, so a handle left by
	/// an earlier call is never reused.
	/// </summary>
	private static AndroidJavaClass mSdkObj = null;

	/// <summary>
	/// Holds the last activity fetched by getActivityContext, refreshed before each call that
	/// passes a context to Java.
	/// </summary>
	private static AndroidJavaObject playerActivityContext = null;

	public AuroraSdk()
	{
		// When IsHaiwai is true the constructor skips the Java lookup; m_enable is left unchanged,
		// so the static methods still run afterwards.
		if (AldaRix.GameEngine.Logic.Context.IsHaiwai)
		{
			return;
		}
		Debug.Log("AuroraSdk: new AuroraSdk ");
		AuroraSdk.mSdkObj = new AndroidJavaClass("com.tencent.aurora.AuroraSdk");
		if (AuroraSdk.mSdkObj == null)
		{
			Debug.Log("AuroraSdk: Unable to find AuroraSdk java class.");
		}
		else
		{
			Debug.Log("AuroraSdk:new success");
		}
	}

	public static AuroraSdk getInstance()
	{
		if (AuroraSdk.sInstance == null)
		{
			AuroraSdk.sInstance = new AuroraSdk();
		}
		return AuroraSdk.sInstance;
	}

	/// <summary>
	/// Hands the Unity player activity to the Java init; if no activity is available it logs and
	/// returns without calling Java.
	/// </summary>
	public void init()
	{
		if (!AuroraSdk.m_enable)
		{
			return;
		}
		AuroraSdk.mSdkObj = new AndroidJavaClass("com.tencent.aurora.AuroraSdk");
		if (AuroraSdk.mSdkObj != null)
		{
			AuroraSdk.playerActivityContext = AuroraSdk.getActivityContext();
			if (AuroraSdk.playerActivityContext == null)
			{
				Debug.Log("init failed as cannot get context.");
				return;
			}
			Debug.Log("AuroraSdk.init begin call");
			AuroraSdk.mSdkObj.CallStatic("init", new object[]
			{
				AuroraSdk.playerActivityContext
			});
			Debug.Log("AuroraSdk.init end call");
		}
		else
		{
			Debug.Log("AuroraSdk.init error sdkobj=null");
		}
	}

	/// <summary>
	/// Boxes x and y into a two-element argument array, so the Java start taking two arguments is
	/// the one invoked.
	/// </summary>
	public static void start(int x, int y)
	{
		if (!AuroraSdk.m_enable)
		{
			return;
		}
		AuroraSdk.mSdkObj = new AndroidJavaClass("com.tencent.aurora.AuroraSdk");
		if (AuroraSdk.mSdkObj != null)
		{
			Debug.Log("AuroraSdk.start begin call");
			AuroraSdk.mSdkObj.CallStatic("start", new object[]
			{
				x,
				y
			});
			Debug.Log("AuroraSdk.start end call");
		}
	}

	/// <summary>
	/// Same as the two-argument form but adds size as a third argument, selecting the
	/// three-argument Java start.
	/// </summary>
	public static void start(int x, int y, int size)
	{
		if (!AuroraSdk.m_enable)
		{
			return;
		}
		AuroraSdk.mSdkObj = new AndroidJavaClass("com.tencent.aurora.AuroraSdk");
		if (AuroraSdk.mSdkObj != null)
		{
			Debug.Log("AuroraSdk.start begin call");
			AuroraSdk.mSdkObj.CallStatic("start", new object[]
			{
				x,
				y,
				size
			});
			Debug.Log("AuroraSdk.start end call");
		}
	}

	public static void stop()
	{
		if (!AuroraSdk.m_enable)
		{
			return;
		}
		AuroraSdk.mSdkObj = new AndroidJavaClass("com.tencent.aurora.AuroraSdk");
		if (AuroraSdk.mSdkObj != null)
		{
			Debug.Log("AuroraSdk.stop begin call");
			AuroraSdk.mSdkObj.CallStatic("stop", new object[0]);
			Debug.Log("AuroraSdk.stop end call");
		}
	}

	public static void onLogin()
	{
		if (!AuroraSdk.m_enable)
		{
			return;
		}
		AuroraSdk.mSdkObj = new AndroidJavaClass("com.tencent.aurora.AuroraSdk");
		if (AuroraSdk.mSdkObj != null)
		{
			Debug.Log("AuroraSdk.onLogin begin call");
			AuroraSdk.mSdkObj.CallStatic("onLogin", new object[0]);
			Debug.Log("AuroraSdk.onLogin end call");
		}
	}

	public static void onLogout()
	{
		if (!AuroraSdk.m_enable)
		{
			return;
		}
		AuroraSdk.mSdkObj = new AndroidJavaClass("com.tencent.aurora.AuroraSdk");
		if (AuroraSdk.mSdkObj != null)
		{
			Debug.Log("AuroraSdk.onLogout begin call");
			AuroraSdk.mSdkObj.CallStatic("onLogout", new object[0]);
		}
		Debug.Log("AuroraSdk.onLogout end call");
	}

	/// <summary>
	/// Has no m_enable check, so it reaches Java even when the flag is false.
	/// </summary>
	public static void onEnterBackground()
	{
		Debug.Log("AuroraSdk.onEnterBackground begin call");
		AuroraSdk.mSdkObj = new AndroidJavaClass("com.tencent.aurora.AuroraSdk");
		if (AuroraSdk.mSdkObj != null)
		{
			AuroraSdk.playerActivityContext = AuroraSdk.getActivityContext();
			if (AuroraSdk.playerActivityContext == null)
			{
				Debug.Log("onEnterBackground failed as cannot get context.");
				return;
			}
			AuroraSdk.mSdkObj.CallStatic("onEnterBackground", new object[]
			{
				AuroraSdk.playerActivityContext
			});
		}
		// Not logged when the context lookup fails, because that branch returns early.
		Debug.Log("AuroraSdk.onEnterBackground end call");
	}

	public static void onEnterForeground()
	{
		if (!AuroraSdk.m_enable)
		{
			return;
		}
		AuroraSdk.mSdkObj = new AndroidJavaClass("com.tencent.aurora.AuroraSdk");
		if (AuroraSdk.mSdkObj != null)
		{
			AuroraSdk.playerActivityContext = AuroraSdk.getActivityContext();
			if (AuroraSdk.playerActivityContext == null)
			{
				Debug.Log("onEnterForeground failed as cannot get context.");
				return;
			}
			Debug.Log("AuroraSdk.onEnterForeground begin call");
			AuroraSdk.mSdkObj.CallStatic("onEnterForeground", new object[]
			{
				AuroraSdk.playerActivityContext
			});
		}
		Debug.Log("AuroraSdk.onEnterForeground end call");
	}

	/// <summary>
	/// Calls Java release with no arguments; nothing on this side clears mSdkObj or
	/// playerActivityContext afterwards.
	/// </summary>
	public static void release()
	{
		if (!AuroraSdk.m_enable)
		{
			return;
		}
		AuroraSdk.mSdkObj = new AndroidJavaClass("com.tencent.aurora.AuroraSdk");
		if (AuroraSdk.mSdkObj != null)
		{
			Debug.Log("AuroraSdk.release begin call");
			AuroraSdk.mSdkObj.CallStatic("release", new object[0]);
		}
		Debug.Log("AuroraSdk.release end call");
	}

	/// <summary>
	/// Reads the activity from PlatSDKMgr.UnityPlayerActivity and also stores it in
	/// playerActivityContext, so callers that assign the result back write the same value twice.
	/// </summary>
	private static AndroidJavaObject getActivityContext()
	{
		AuroraSdk.playerActivityContext = PlatSDKMgr.UnityPlayerActivity;
		return AuroraSdk.playerActivityContext;
	}
}
