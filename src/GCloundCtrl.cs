/*
 * Runs the in-game update flow on top of a Dolphin update manager, as a MonoBehaviour attached to
 * the main game object. A DoStart method builds a manager with this object as its callback target,
 * and Update drives it every frame until exitUpdate is set. Manager callbacks show version,
 * progress and error prompts, and the user's choice either continues the manager or stops it and
 * resets state. An app check that finds the program already newest chains into a resource check.
 * CheckUpdateState is shared by the starters, the prompts and Progressbar.
 */
using GCloud.Dolphin;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Msdk;
using System;
using System.Collections;
using System.IO;
using UnityEngine;

internal class GCloundCtrl : MonoBehaviour, DolphinCallBackInterface
{
	public delegate void ProcessText(string txt);

	public delegate void ProgressChange(float current, float max);

	public delegate void UpdateFinish();

	/// <summary>
	/// The starters set the Check states. Confirming the new-version prompt moves to the matching
	/// Update state, and Progressbar passes those values through unchanged.
	/// </summary>
	private enum UpdateState
	{
		None = -1,
		CheckAppUpdate,
		CheckResourceUpdate,
		UpdateApp,
		UpdateSource
	}

	/// <summary>
	/// These hold the update server address, channel id, game id and key; loadGCloudURL replaces
	/// them when the debug file is present.
	/// </summary>
	private string downLoadURL = "qwerasdf";

	private uint chancelID = 900u;

	private int GameID = 0;

	private string GameKey = "YOUR_GAME_KEY";

	private DolphinFactory factory;

	private DolphinMgrInterface mgr;

	private TestUpdateDataAppUpdate appdata;

	private TestUpdateDataSourceUpdate sourceData;

	private bool isUpdating;

	private bool exitUpdate;

	public ProgressChange OnProgressChange;

	public ProcessText ShowProcessText;

	public UpdateFinish UpdateFinishCallBack;

	private UpdateState CheckUpdateState = UpdateState.None;

	private static GCloundCtrl _instance;

	/// <summary>
	/// OnApplicationFocus replays this version info once focus returns while reShowMsg is set.
	/// </summary>
	private NewVersionInfo newInfo = default(NewVersionInfo);

	private bool reShowMsg;

	/// <summary>
	/// This is the last progress value reported during the app check; a later resource check stacks
	/// its own progress on top of it.
	/// </summary>
	private float lastAppCheckVal;

	/// <summary>
	/// Adds the component to MainGame._current on first use. Returns null while that object is
	/// absent and no instance exists yet.
	/// </summary>
	public static GCloundCtrl Instance
	{
		get
		{
			if (_instance == null && MainGame._current != null)
			{
				GCloundCtrl gCloundCtrl = MainGame._current.gameObject.AddComponent<GCloundCtrl>();
				_instance = gCloundCtrl;
			}
			return _instance;
		}
	}

	/// <summary>
	/// Overrides are read only when the debug file exists in the persistent path; otherwise the
	/// field defaults stay.
	/// </summary>
	public void OnStart()
	{
		string path = AldaRix.GameEngine.Logic.PathUtils.GetPersistentPath("GCloudURL.debug");
		if (File.Exists(path))
		{
			StartCoroutine(loadGCloudURL(path));
		}
	}

	private IEnumerator loadGCloudURL(string path)
	{
		string wwwPath = AldaRix.GameEngine.Logic.PathUtils.GetWWWPath(path);
		WWW www = new WWW(wwwPath);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			MUDebug.LogError("loadGCloudURL Error:" + www.error);
			yield break;
		}
		if (www.text != null)
		{
			string[] msgURL = www.text.Split('|');
			// The file must hold exactly four '|'-separated fields (URL, channel, game id, key);
			// any other count leaves all four at their defaults.
			if (msgURL != null && msgURL.Length == 4)
			{
				downLoadURL = msgURL[0];
				// If the parse fails, TryParse sets the channel to 0 rather than keeping the
				// previous value.
				uint.TryParse(msgURL[1], out chancelID);
				GameID = Global.SafeConvertToInt32(msgURL[2]);
				GameKey = msgURL[3];
			}
		}
	}

	/// <summary>
	/// Drives the manager every frame while updating. Once a callback raises exitUpdate, the
	/// service is stopped and ResetParam clears the flags, so driving ends.
	/// </summary>
	private void Update()
	{
		if (isUpdating && mgr != null)
		{
			mgr.DriveUpdateService();
		}
		if (exitUpdate && isUpdating && mgr != null)
		{
			mgr.StopUpdateService();
			ResetParam();
		}
	}

	/// <summary>
	/// Drops the manager and factory and returns the state to None, while appdata, sourceData and
	/// newInfo keep their values. Paths that need the service halted call StopUpdateService first.
	/// Callbacks that test mgr for null then do nothing.
	/// </summary>
	private void ResetParam()
	{
		isUpdating = false;
		exitUpdate = false;
		mgr = null;
		factory = null;
		CheckUpdateState = UpdateState.None;
	}

	/// <summary>
	/// Runs a program-only check without first extraction. Each starter resets first and sets
	/// CheckUpdateState before init so progress routes correctly. isUpdating is set only when the
	/// factory returned a manager.
	/// </summary>
	public void DoStartAppUpdate()
	{
		ResetParam();
		factory = new DolphinFactory();
		appdata = new TestUpdateDataAppUpdate();
		mgr = factory.CreateDolphinMgr(this, appdata);
		UpdateInitInfo uInfo = new UpdateInitInfo();
		uInfo.updateInitType = UpdateInitType.UpdateInitType_OnlyProgram;
		uInfo.gameUpdateUrl = downLoadURL;
		uInfo.updateChannelId = chancelID;
		uInfo.grayUpdate = false;
		CheckUpdateState = UpdateState.CheckAppUpdate;
		if (mgr != null)
		{
			mgr.InitUpdateMgr(uInfo, false, StringInitType.Chinese);
			mgr.StartUpdateService();
			isUpdating = true;
		}
	}

	/// <summary>
	/// Same as DoStartAppUpdate, except that InitUpdateMgr gets true as its second argument.
	/// </summary>
	public void DoStartAppUpdateWithFirstExtract()
	{
		ResetParam();
		factory = new DolphinFactory();
		appdata = new TestUpdateDataAppUpdate();
		mgr = factory.CreateDolphinMgr(this, appdata);
		UpdateInitInfo uInfo = new UpdateInitInfo();
		uInfo.updateInitType = UpdateInitType.UpdateInitType_OnlyProgram;
		uInfo.gameUpdateUrl = downLoadURL;
		uInfo.updateChannelId = chancelID;
		uInfo.grayUpdate = false;
		CheckUpdateState = UpdateState.CheckAppUpdate;
		if (mgr != null)
		{
			mgr.InitUpdateMgr(uInfo, true, StringInitType.Chinese);
			mgr.StartUpdateService();
			isUpdating = true;
		}
	}

	/// <summary>
	/// Gray variant: sends the platform openId, and sends the login UI's selected server id as
	/// worldId, or "0" when no login UI or server is available.
	/// </summary>
	public void DoStartAppUpdateGray()
	{
		ResetParam();
		factory = new DolphinFactory();
		appdata = new TestUpdateDataAppUpdate();
		mgr = factory.CreateDolphinMgr(this, appdata);
		UpdateInitInfo uInfo = new UpdateInitInfo();
		uInfo.updateInitType = UpdateInitType.UpdateInitType_OnlyProgram;
		uInfo.gameUpdateUrl = downLoadURL;
		uInfo.updateChannelId = chancelID;
		uInfo.userId = WGPlatformUnity.openId;
		CheckUpdateState = UpdateState.CheckAppUpdate;
		int serverId = 0;
		LoginLogic loginLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI) as LoginLogic;
		if (loginLogic != null && loginLogic.CurServerInfo != null)
		{
			serverId = loginLogic.CurServerInfo.nServerID;
		}
		uInfo.worldId = serverId.ToString();
		uInfo.grayUpdate = true;
		if (mgr != null)
		{
			mgr.InitUpdateMgr(uInfo, false, StringInitType.Chinese);
			mgr.StartUpdateService();
			isUpdating = true;
		}
	}

	/// <summary>
	/// Source-only counterpart of DoStartAppUpdate. The CheckResourceUpdate state makes Progressbar
	/// stack this check's progress on the app check's last value.
	/// </summary>
	public void DoStartSourceUpdate()
	{
		ResetParam();
		factory = new DolphinFactory();
		sourceData = new TestUpdateDataSourceUpdate();
		mgr = factory.CreateDolphinMgr(this, sourceData);
		UpdateInitInfo uInfo = new UpdateInitInfo();
		uInfo.updateInitType = UpdateInitType.UpdateInitType_OnlySource;
		uInfo.gameUpdateUrl = downLoadURL;
		uInfo.updateChannelId = chancelID;
		uInfo.grayUpdate = false;
		CheckUpdateState = UpdateState.CheckResourceUpdate;
		if (mgr != null)
		{
			mgr.InitUpdateMgr(uInfo, false, StringInitType.Chinese);
			mgr.StartUpdateService();
			isUpdating = true;
		}
	}

	/// <summary>
	/// Source-only check that passes true as InitUpdateMgr's second argument.
	/// </summary>
	public void DoStartSourceUpdateWithFirstExtract()
	{
		ResetParam();
		factory = new DolphinFactory();
		sourceData = new TestUpdateDataSourceUpdate();
		mgr = factory.CreateDolphinMgr(this, sourceData);
		UpdateInitInfo uInfo = new UpdateInitInfo();
		uInfo.updateInitType = UpdateInitType.UpdateInitType_OnlySource;
		uInfo.gameUpdateUrl = downLoadURL;
		uInfo.updateChannelId = chancelID;
		uInfo.grayUpdate = false;
		CheckUpdateState = UpdateState.CheckResourceUpdate;
		if (mgr != null)
		{
			mgr.InitUpdateMgr(uInfo, true, StringInitType.Chinese);
			mgr.StartUpdateService();
			isUpdating = true;
		}
	}

	/// <summary>
	/// Source gray variant, using the same openId and worldId rules as DoStartAppUpdateGray.
	/// </summary>
	public void DoStartSourceUpdateGray()
	{
		ResetParam();
		factory = new DolphinFactory();
		sourceData = new TestUpdateDataSourceUpdate();
		mgr = factory.CreateDolphinMgr(this, sourceData);
		UpdateInitInfo uInfo = new UpdateInitInfo();
		uInfo.updateInitType = UpdateInitType.UpdateInitType_OnlySource;
		uInfo.gameUpdateUrl = downLoadURL;
		uInfo.updateChannelId = chancelID;
		uInfo.userId = WGPlatformUnity.openId;
		int serverId = 0;
		LoginLogic loginLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI) as LoginLogic;
		if (loginLogic != null && loginLogic.CurServerInfo != null)
		{
			serverId = loginLogic.CurServerInfo.nServerID;
		}
		uInfo.worldId = serverId.ToString();
		uInfo.grayUpdate = true;
		CheckUpdateState = UpdateState.CheckResourceUpdate;
		if (mgr != null)
		{
			mgr.InitUpdateMgr(uInfo, false, StringInitType.Chinese);
			mgr.StartUpdateService();
			isUpdating = true;
		}
	}

	/// <summary>
	/// Handles the manager's version result in one of three ways. If the program is already newest,
	/// a source check starts; if the resources are already newest, the flow ends; anything else
	/// prompts the user.
	/// </summary>
	public void OnNoticeNewVersionInfo(NewVersionInfo info)
	{
		if (info.isCurrentNewest)
		{
			if (info.updateType == UpdateType.UpdateType_Program)
			{
				// grayUpdate is read from the current manager before the starter resets it, so a
				// gray app check continues as a gray source check.
				DolphinMgrImp dolphinMgrImp = mgr as DolphinMgrImp;
				if (dolphinMgrImp != null && dolphinMgrImp.mUpdateInfo.grayUpdate)
				{
					DoStartSourceUpdateGray();
				}
				else
				{
					DoStartSourceUpdate();
				}
				GSDKGame.CheckUpdateEvent(true, 2);
				return;
			}
			if (Super.GetUpdateGameInstance != null && Super.GetUpdateGameInstance.IsLoginUpdate)
			{
				Super.HideNetWaiting();
			}
			// Stopping is left to Update, which acts on exitUpdate.
			exitUpdate = true;
			if (ShowProcessText != null)
			{
				ShowProcessText(Localization.Get("STR_DANGQIANYISHIZUIXIN1730"));
			}
			GSDKGame.CheckUpdateEvent(true, 1);
			GSDKGame.UpdateEvent(true, 0);
			OnUpdateEnd();
			return;
		}
		if (Super.GetUpdateGameInstance != null && Super.GetUpdateGameInstance.IsLoginUpdate)
		{
			Super.HideNetWaiting();
		}
		string updateKindText = string.Empty;
		updateKindText = ((!info.isForce) ? Localization.Get("STR_KEXUANGENGXIN1731") : Localization.Get("STR_QIANGZHIGENGXIN1732"));
		if (info.updateType != UpdateType.UpdateType_Program)
		{
			GSDKGame.CheckUpdateEvent(true, 1);
		}
		string downloadSizeText = string.Empty;
		// Examples: 512 bytes gives 0.5KB, 0 gives 0.001KB, and 5000 gives 5KB (4.88 rounded).
		// Sizes of 1048576 bytes and above use M, so 3145728 gives 3M. Whole units are never shown
		// below 1.
		downloadSizeText = ((info.needDownloadSize < 1024) ? (Mathf.Max(0.001f, (float)Math.Round((float)info.needDownloadSize / 1024f, 2)) + "KB") : ((info.needDownloadSize >= 1048576) ? (Mathf.Max(1, Mathf.RoundToInt((float)info.needDownloadSize / 1024f / 1024f)) + "M") : (Mathf.Max(1, Mathf.RoundToInt((float)info.needDownloadSize / 1024f)) + "KB")));
		MsgBoxUILogic.MsgBoxStyle mboxStyle = default(MsgBoxUILogic.MsgBoxStyle);
		mboxStyle.BtnType = MsgBoxUILogic.MsgBoxBtnType.CheckUpdate;
		string value = string.Format(Localization.Get("STR_HUOQUDAOXINBANBEN1735"), info.versionStr, downloadSizeText, updateKindText);
		// Confirm moves to the Update state matching the current check and lets the manager
		// continue. Cancel, when a manager exists, stops and resets. A forced update then shows
		// login-update state 3 or quits, while an optional one finishes normally.
		TMUITool.MessageBox(value, delegate
		{
			if (CheckUpdateState == UpdateState.CheckAppUpdate)
			{
				CheckUpdateState = UpdateState.UpdateApp;
			}
			else
			{
				CheckUpdateState = UpdateState.UpdateSource;
			}
			if (Super.GetUpdateGameInstance != null && Super.GetUpdateGameInstance.IsLoginUpdate)
			{
				Super.ShowLoginUpdate(2);
			}
			if (mgr != null)
			{
				mgr.Continue();
			}
		}, delegate
		{
			if (mgr != null)
			{
				mgr.StopUpdateService();
				ResetParam();
				if (info.isForce)
				{
					if (Super.GetUpdateGameInstance != null && Super.GetUpdateGameInstance.IsLoginUpdate)
					{
						Super.ShowLoginUpdate(3);
					}
					else
					{
						Application.Quit();
					}
				}
				else
				{
					OnUpdateEnd();
				}
			}
		}, mboxStyle).SetParam(-1, 0);
	}

	private void OnApplicationFocus(bool hasFocus)
	{
		if (hasFocus && reShowMsg)
		{
			reShowMsg = false;
			OnNoticeNewVersionInfo(newInfo);
		}
	}

	/// <summary>
	/// Example: 250 of 1000 bytes gives 25 percent, and a zero total skips the bar. Speed is shown
	/// in whole KB, since the integer division by 1024 truncates.
	/// </summary>
	public void OnUpdateProgressInfo(string msg, uint nowSize, uint totalSize, bool isDownloading)
	{
		if (totalSize > 0)
		{
			float progressPercent = (float)nowSize * 100f / (float)totalSize;
			Progressbar(progressPercent, 100f);
		}
		if (isDownloading)
		{
			uint currentDownSpeed = mgr.GetCurrentDownSpeed();
			if (ShowProcessText != null)
			{
				ShowProcessText(string.Format(Localization.Get("STR_ZHENGZAIXIAZAIDANGQIAN1736"), msg, currentDownSpeed / 1024u));
			}
		}
	}

	public void Progressbar(float current, float max)
	{
		if (OnProgressChange != null)
		{
			if (CheckUpdateState == UpdateState.CheckAppUpdate || CheckUpdateState == UpdateState.CheckResourceUpdate)
			{
				if (CheckUpdateState == UpdateState.CheckAppUpdate)
				{
					// This is remembered so that the following source check starts from this
					// point.
					lastAppCheckVal = current;
				}
				else
				{
					// Example: with lastAppCheckVal 40 and current 50 of 100, the stacked 90 is at
					// least 70%, so current becomes 40 + 60 × 0.5 = 70. With 20 and 30, the
					// stacked 50 stays below 70% and is used as is.
					float stackedValue = lastAppCheckVal + current;
					if (stackedValue / max >= 0.7f)
					{
						current = lastAppCheckVal + (max - lastAppCheckVal) * (current / max);
					}
					else
					{
						current = stackedValue;
					}
				}
				OnProgressChange(current, max);
			}
			else
			{
				OnProgressChange(current, max);
			}
		}
	}

	/// <summary>
	/// An error notice reports failure with its code as soon as the box is shown. A plain notice
	/// reports success only when the user confirms. Declining either one stops and resets, then
	/// shows login-update state 3 or quits.
	/// </summary>
	public void OnUpdateMessageBoxInfo(string msg, MessageBoxType msgBoxType, bool isError, uint errorCode)
	{
		if (isError)
		{
			Super.HideNetWaiting();
			string value = string.Format(Localization.Get("STR_GENGXINCUOWUSHIFOU1737"), msg, errorCode);
			MsgBoxUILogic.MsgBoxStyle errorBoxStyle = default(MsgBoxUILogic.MsgBoxStyle);
			errorBoxStyle.BtnType = MsgBoxUILogic.MsgBoxBtnType.CheckUpdate;
			TMUITool.MessageBox(value, delegate
			{
				if (Super.GetUpdateGameInstance != null && Super.GetUpdateGameInstance.IsLoginUpdate)
				{
					Super.ShowLoginUpdate(2);
				}
				if (mgr != null)
				{
					mgr.Continue();
				}
			}, delegate
			{
				if (mgr != null)
				{
					mgr.StopUpdateService();
					ResetParam();
					if (Super.GetUpdateGameInstance != null && Super.GetUpdateGameInstance.IsLoginUpdate)
					{
						Super.ShowLoginUpdate(3);
					}
					else
					{
						Application.Quit();
					}
				}
			}, errorBoxStyle).SetParam(-1, 0);
			GSDKGame.UpdateEvent(false, 1, (int)errorCode);
		}
		else
		{
			MsgBoxUILogic.MsgBoxStyle noticeBoxStyle = default(MsgBoxUILogic.MsgBoxStyle);
			noticeBoxStyle.BtnType = MsgBoxUILogic.MsgBoxBtnType.CheckUpdate;
			TMUITool.MessageBox(msg, delegate
			{
				if (Super.GetUpdateGameInstance != null && Super.GetUpdateGameInstance.IsLoginUpdate)
				{
					Super.ShowLoginUpdate(2);
				}
				if (mgr != null)
				{
					mgr.Continue();
				}
				GSDKGame.UpdateEvent(true, 1);
			}, delegate
			{
				if (mgr != null)
				{
					mgr.StopUpdateService();
					ResetParam();
					if (Super.GetUpdateGameInstance != null && Super.GetUpdateGameInstance.IsLoginUpdate)
					{
						Super.ShowLoginUpdate(3);
					}
					else
					{
						Application.Quit();
					}
				}
			}, noticeBoxStyle).SetParam(-1, 0);
		}
	}

	/// <summary>
	/// Passes the package path to the manager; exitUpdate lets Update stop the service afterwards.
	/// </summary>
	public void OnNoticeInstallApk(string apkPath)
	{
		exitUpdate = true;
		if (ShowProcessText != null)
		{
			ShowProcessText(Localization.Get("STR_YIJINGTONGZHIANZHUANG1738"));
		}
		mgr.OnInstallAPK(apkPath);
		GSDKGame.UpdateEvent(true, 2);
	}

	public void OnNoticeUpdateSuccess()
	{
		exitUpdate = true;
		if (ShowProcessText != null)
		{
			ShowProcessText(Localization.Get("STR_HUIDIAOGENGXINLIUCHENG1739"));
		}
		OnUpdateEnd();
	}

	/// <summary>
	/// Reports the event, then passes the new resource version string to GCloudUtils.WriteFile.
	/// </summary>
	public void OnNoticeChangeSourceVersion(string newVersionStr)
	{
		GSDKGame.UpdateEvent(true, 1);
		GCloudUtils.WriteFile(newVersionStr);
	}

	public void OnNoticeFirstExtractSuccess()
	{
	}

	/// <summary>
	/// Forces the bar to 100, then invokes UpdateFinishCallBack if one is set.
	/// </summary>
	public void OnUpdateEnd()
	{
		Progressbar(100f, 100f);
		if (CheckUpdateState == UpdateState.CheckResourceUpdate)
		{
			if (UpdateFinishCallBack != null)
			{
				UpdateFinishCallBack();
			}
		}
		else if (UpdateFinishCallBack != null)
		{
			UpdateFinishCallBack();
		}
	}

	/// <summary>
	/// Works depth first, clearing subdirectories before this directory's own files. Only files are
	/// deleted, and the directories themselves remain. Null or missing directories return at once.
	/// </summary>
	public void deleteFilesInDir(DirectoryInfo dirs)
	{
		if (dirs == null || !dirs.Exists)
		{
			return;
		}
		DirectoryInfo[] subDirs = dirs.GetDirectories();
		int entryIndex;
		if (subDirs != null)
		{
			for (entryIndex = 0; entryIndex < subDirs.Length; entryIndex++)
			{
				if (subDirs[entryIndex] != null)
				{
					deleteFilesInDir(subDirs[entryIndex]);
				}
			}
			subDirs = null;
		}
		FileInfo[] files = dirs.GetFiles();
		if (files != null)
		{
			for (entryIndex = 0; entryIndex < files.Length; entryIndex++)
			{
				if (files[entryIndex] != null)
				{
					Debug.Log("删除文件:" + files[entryIndex].FullName + "__over");
					files[entryIndex].Delete();
					files[entryIndex] = null;
				}
			}
			files = null;
		}
	}
}
