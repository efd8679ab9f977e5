/*
 * Remembers which servers have a role for the current account, as a comma-separated list of server
 * IDs in PlayerPrefs. The lazily built singleton reads the list once, when it is constructed. Add
 * and remove change the in-memory list, then rewrite and save the whole string. The static G
 * helpers change the list and then call Destroy, so the next Instance reads PlayerPrefs again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ServerRoleInfo
{
    private static ServerRoleInfo _instance;

    private string saveKey = null;

    private List<string> listSaveServerIds = null;

    private ServerRoleInfo()
    {
        string uid = AldaRix.GameFramework.Logic.Super.GetXapParamByName("uid", string.Empty);
        // The key includes the uid, so each account keeps its own list on the same device.
        saveKey = string.Format("SELECT_SERVER_{0}", uid);

        listSaveServerIds = new List<string>();

        string temStr = PlayerPrefs.GetString(saveKey, string.Empty);
        // A missing or empty stored value leaves the list empty. "3,12" loads as "3" and "12".
        if (!string.IsNullOrEmpty(temStr))
        {
            string[] arrayIndex = temStr.Split(',');

            if (null != arrayIndex && arrayIndex.Length > 0)
            {
                for (int i = 0; i < arrayIndex.Length; i++)
                {
                    listSaveServerIds.Add(arrayIndex[i]);
                }
            }
        }
    }

    public static ServerRoleInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ServerRoleInfo();
            }

            return _instance;
        }
    }

    /// <summary>
    /// IDs are compared as strings, so 12 matches the stored "12". The method returns false once
    /// Destroy has cleared the list.
    /// </summary>
    public bool RmsIsHaveServerData(int serverId)
    {
        if (null == listSaveServerIds || listSaveServerIds.Count == 0)
        {
            return false;
        }

        string serverIdStr = serverId.ToString();

        for (int i = 0; i < listSaveServerIds.Count; i++)
        {
            if (listSaveServerIds[i] == serverIdStr)
            {
                return true;
            }
        }

        return false;
    }

    public void AddRoleInfoToRms(int serverId)
    {
        // This check keeps the stored list free of duplicates.
        if (RmsIsHaveServerData(serverId))
        {
            return;
        }

        listSaveServerIds.Add(serverId.ToString());

        StringBuilder sbResult = new StringBuilder();

        // Joins the IDs with no trailing comma: the list "3", "12" is saved as "3,12".
        for (int i = 0; i < listSaveServerIds.Count; i++)
        {
            sbResult.Append(listSaveServerIds[i]);
            if (i != (listSaveServerIds.Count - 1))
            {
                sbResult.Append(",");
            }
        }


        string resultStr = sbResult.ToString();

        MUDebug.LogError(string.Format("ServerRoleInfo->AddRoleInfoToRms-> saveKey:{0}  resultStr:{1}", saveKey, resultStr));

        PlayerPrefs.SetString(saveKey, resultStr);
        PlayerPrefs.Save();
    }

    public void RemoveRoleInfoFromRms(int serverId)
    {
        if (!RmsIsHaveServerData(serverId))
        {
            return;
        }

        string serverIdStr = serverId.ToString();

        // Only the first match is removed. The add path never stores duplicates.
        for (int i = 0; i < listSaveServerIds.Count; i++)
        {
            if (listSaveServerIds[i] == serverIdStr)
            {
                listSaveServerIds.RemoveAt(i);
                break;
            }
        }

        StringBuilder sbResult = new StringBuilder();

        for (int i = 0; i < listSaveServerIds.Count; i++)
        {
            sbResult.Append(listSaveServerIds[i]);
            if (i != (listSaveServerIds.Count - 1))
            {
                sbResult.Append(",");
            }
        }


        string resultStr = sbResult.ToString();
        MUDebug.LogError(string.Format("ServerRoleInfo->RemoveRoleInfoFromRms-> saveKey:{0}  resultStr:{1} removeServerId:{2}", saveKey, resultStr, serverId));

        PlayerPrefs.SetString(saveKey, resultStr);
        PlayerPrefs.Save();
    }

    public void Destroy()
    {
        // Clearing the static reference makes the next Instance build a fresh object from
        // PlayerPrefs.
        _instance = null;

        saveKey = null;
        if (null != listSaveServerIds)
        {
            listSaveServerIds.Clear();
            listSaveServerIds = null;
        }
    }

	/// <summary>
	/// Uses the cached instance if one exists, then destroys it. Anyone still holding that object
	/// sees its list gone.
	/// </summary>
	static public void GAddRoleInfoToRms(int serverId)
	{
        ServerRoleInfo serverInfos = ServerRoleInfo.Instance;
        serverInfos.AddRoleInfoToRms(serverId);

		// 销毁
		serverInfos.Destroy();
		serverInfos = null;
	}

	static public void GRemoveRoleInfoFromRms(int serverId)
	{
        ServerRoleInfo serverInfos = ServerRoleInfo.Instance;
        serverInfos.RemoveRoleInfoFromRms(serverId);

		// 销毁
		serverInfos.Destroy();
		serverInfos = null;
	}
}
