/*
 * Declares callback signatures. Most receive one result object such as LoginRet, GroupRet or
 * ADRet; several take raw values such as sizes, codes and messages; and two take no input but
 * return data to the caller.
 */
using UnityEngine;

namespace Msdk{
	public delegate void LoginDelegate(LoginRet ret);
	public delegate void RelationDelegate(RelationRet ret);
	public delegate void ShareDelegate(ShareRet ret);
	public delegate void CreateWXGroupDelegate(GroupRet ret);
	public delegate void AddWXCardDelegate(CardRet ret);
	public delegate void QueryWXGroupStatusDelegate(GroupRet ret);
    public delegate void JoinWXGroupDelegate(GroupRet ret);
	public delegate void QueryGroupDelegate(GroupRet ret);
	public delegate void BindGroupDelegate(GroupRet ret);
	public delegate void UnbindGroupDelegate(GroupRet ret);
	public delegate void QueryQQGroupKeyDelegate(GroupRet ret);
	public delegate void WakeupDelegate(WakeupRet ret);
	public delegate void ShowADDelegate(ADRet ret);
	public delegate void ADBackPressedDelegate(ADRet ret);
	public delegate void FeedbackDelegate(int flag,string desc);
	/// <summary>
	/// Arguments bind by position, so a handler that swaps the two long or the two int parameters
	/// still compiles but mixes the values.
	/// </summary>
	public delegate void CheckUpdateDelegate(long newApkSize,string newFeature,long patchSize,int status,string updateDownloadUrl, int updateMethod);
	public delegate void DownloadAppStateDelegate(int state,int errorCode,string errorMsg);
	/// <summary>
	/// Both lengths are long, so values beyond int range are carried without overflow.
	/// </summary>
	public delegate void DownloadAppProgressDelegate(long receiveDataLen,long totalDataLen);
	public delegate void NearbyDelegate(RelationRet ret);
	/// <summary>
	/// Unlike the rest, this returns a byte array; if several handlers are combined, invoking it
	/// yields only the last handler's result.
	/// </summary>
	public delegate byte[] CrashReportDataDelegate();
	public delegate string CrashReportMessageDelegate();
	
	/// <summary>
	/// These two add the url as their first argument, unlike the download state and progress
	/// delegates above.
	/// </summary>
	public delegate void DownloadYYBStateDelegate(string url, int state, int errorCode,string errorMsg);
	public delegate void DownloadYYBProgressDelegate(string url,long receiveDataLen,long totalDataLen);
	public delegate void JoinQQGroupDelegate(GroupRet ret);
	public delegate void RealNameAuthDelegate(RealNameAuthRet ret);
	public delegate void LocateDelegate(LocationRet ret);


    //新版群接口
    public delegate void OnGetGroupListV2Delegate(GroupRet ret);
    /// <summary>
    /// Each of these V2 delegates has the void(GroupRet) shape, so one method can be bound to any
    /// of them, though the delegate types cannot be converted into one another.
    /// </summary>
    public delegate void OnGetGroupCodeV2Delegate(GroupRet ret);
    public delegate void OnQueryBindGuildV2Delegate(GroupRet ret);
    public delegate void OnBindExistGroupV2Delegate(GroupRet ret);
    public delegate void OnUnbindGroupV2Delegate(GroupRet ret);
    public delegate void OnQueryGroupInfoV2Delegate(GroupRet ret);
    public delegate void OnRemindGuildLeaderV2Delegate(GroupRet ret);
    public delegate void OnCreateGroupV2Delegate(GroupRet ret);
    public delegate void OnJoinGroupV2Delegate(GroupRet ret);

    public delegate void WebviewDelegate(WebviewRet ret);


}
