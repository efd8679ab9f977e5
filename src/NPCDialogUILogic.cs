/*
 * Builds the NPC dialogue from three sources: the NPC's config rows, the leader's tasks in
 * Global.Data.roleData, and the NPCData the server sends back. Open fixes the NPC id and clears
 * Global.Data.npcData; OnUILoadFinish binds the widgets and builds the options once, and the
 * server answer rebuilds them with its operations. Each option is a clone of a hidden template row
 * under the grid, kept in m_OptionList and destroyed on every rebuild and on Close.
 */
using System.Collections.Generic;
using UnityEngine;
using Server.Data;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;

/// <summary>
/// The dialogue with the NPC talked to (Global.Data.TargetNpcID): its name and a greeting from its
/// NPCLink row, and one option a line: the tasks the leader hands in to it, the main task it gives
/// next, the operations the server answers the talk with (CMD_SPR_CLICKED_NPC, NPCData) and the
/// windows its NPCLink row opens. An option sends its request and closes the dialogue.
/// </summary>
public class NPCDialogUILogic : SelroRel
{
    /// <summary>
    /// NPC sprites are registered under their extension id plus this.
    /// </summary>
    private const int NPC_ROLEID_BASE = 0x7F000000;

    private const string n_NpcName = "NpcName";
    private const string n_NpcTalk = "NpcTalk";
    private const string n_OptionGrid = "OptionGrid";
    private const string n_OptionItem = "OptionItem";
    private const string n_OptionName = "OptionName";
    private const string n_BtnClose = "BtnClose";

    /// <summary>
    /// -1 until Open copies the target NPC id.
    /// </summary>
    private int m_NpcID = -1;
    private UIGrid m_OptionGrid;
    private GameObject m_OptionItem;
    private List<GameObject> m_OptionList = new List<GameObject>();

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_NPCDialogUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_Parent;
    }

    public override void Open()
    {
        // Reopening closes first, so the old options are destroyed and the layout loads again.
        if (isOpen())
        {
            Close();
        }
        m_NpcID = Global.Data.TargetNpcID;
        // Cleared so operations stored for an earlier NPC can't show before this NPC's answer
        // arrives.
        Global.Data.npcData = null;
        m_bIsFullScreenUI = false;
        base.Open();
        LoadUIByPath(UIConst.UI_NPCDIALOG_PATH);
        OpenForm();
    }

    /// <summary>
    /// The server's answer to the talk with this NPC.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_CLICKED_NPC, OnClickedNPC);
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        TMButton close = GetTMButton(n_BtnClose);
        if (close != null)
        {
            close.MouseLeftButtonUp = s => Close();
        }
        GameObject grid = GetGameObject(n_OptionGrid);
        m_OptionGrid = grid != null ? grid.GetComponent<UIGrid>() : null;
        m_OptionItem = GetGameObject(n_OptionItem);
        if (m_OptionItem != null)
        {
            // The template stays hidden; AddOption clones it and shows each copy.
            m_OptionItem.SetActive(false);
        }

        NPCInfoVO npcInfo = ConfigVO<NPCInfoVO>.Instance.GetData(m_NpcID);
        UILabel name = GetLabel(n_NpcName);
        if (name != null && npcInfo != null)
        {
            // With a Function the title reads Function•SName, so "A" and "B" give "A•B"; otherwise
            // it is SName alone.
            name.text = string.IsNullOrEmpty(npcInfo.Function) ? npcInfo.SName : npcInfo.Function + "•" + npcInfo.SName;
        }
        NPCLinkVO link = NPCLinkVO.GetNPCLinkVOByNpcid(m_NpcID);
        UILabel talk = GetLabel(n_NpcTalk);
        if (talk != null)
        {
            talk.text = link != null && link.LineRandomStr != null ? link.LineRandomStr : string.Empty;
        }
        // Operations show in this first build only if the server answer came before the layout
        // finished loading.
        RefreshOptions();
    }

    public override void Close()
    {
        // Destroys the clones and clears the grid and template references, so any later
        // RefreshOptions returns early.
        for (int i = 0; i < m_OptionList.Count; i++)
        {
            if (m_OptionList[i] != null)
            {
                Object.Destroy(m_OptionList[i]);
            }
        }
        m_OptionList.Clear();
        m_OptionGrid = null;
        m_OptionItem = null;
        base.Close();
    }

    private void OnClickedNPC(MUSocketConnectEventArgs e)
    {
        // An answer for another NPC, such as an earlier click, is dropped; a matching one is
        // stored before the options are rebuilt.
        NPCData npcData = DataHelperEx.BytesToObject<NPCData>(e.bytesData, 0, e.bytesData.Length);
        if (npcData == null || npcData.ExtensionID != m_NpcID)
        {
            return;
        }
        Global.Data.npcData = npcData;
        RefreshOptions();
    }

    /// <summary>
    /// The options, in order: tasks to hand in, the task to take, the operations, the windows.
    /// </summary>
    private void RefreshOptions()
    {
        // Before the layout loads, or after Close, there is nothing to fill; a stored npcData is
        // used by the next build.
        if (m_OptionItem == null || m_OptionGrid == null)
        {
            return;
        }
        for (int i = 0; i < m_OptionList.Count; i++)
        {
            Object.Destroy(m_OptionList[i]);
        }
        m_OptionList.Clear();

        // Requests name the NPC by its sprite role id; NPC 12 gives 0x7F00000C.
        int npcRoleID = m_NpcID + NPC_ROLEID_BASE;
        RoleData roleData = Global.Data.roleData;
        if (roleData.TaskDataList != null)
        {
            for (int i = 0; i < roleData.TaskDataList.Count; i++)
            {
                // taskData, and scriptID and ui below, are declared inside their loops, so each
                // option's lambda keeps its own value and not the last one.
                TaskData taskData = roleData.TaskDataList[i];
                TaskVO taskVO = ConfigVO<TaskVO>.Instance.GetData(taskData.DoingTaskID);
                // A hand-in needs the task's destination to be this NPC and its counter to pass
                // JugeTaskComplete.
                if (taskVO != null && taskVO.DestNPC == m_NpcID && Super.JugeTaskComplete(taskVO, taskData.DoingTaskVal1))
                {
                    AddOption(taskVO.Title, () => GameInstance.Game.SpriteCompleteTask(npcRoleID, taskData.DoingTaskID, taskData.DbID, 0));
                }
            }
        }

        TaskVO nextTask = Super.FindNextTask(TaskClasses.Main);
        // The next main task is offered only by its source NPC and only while the leader doesn't
        // already hold it.
        if (nextTask != null && nextTask.SourceNPC == m_NpcID && !HasTask(nextTask.ID))
        {
            AddOption(nextTask.Title, () => GameInstance.Game.SpriteNewTask(npcRoleID, nextTask.ID));
        }

        NPCData npcData = Global.Data.npcData;
        if (npcData != null && npcData.OperationIDs != null)
        {
            for (int i = 0; i < npcData.OperationIDs.Count; i++)
            {
                int scriptID = npcData.OperationIDs[i];
                NPCScriptsVO script = ConfigVO<NPCScriptsVO>.Instance.GetData(scriptID);
                if (script != null && CanRunScript(script))
                {
                    AddOption(script.Title, () => GameInstance.Game.SpriteRunNPCScript(npcRoleID, scriptID));
                }
            }
        }

        NPCLinkVO link = NPCLinkVO.GetNPCLinkVOByNpcid(m_NpcID);
        if (link != null)
        {
            // Ids and names pair by index up to the shorter list; three ids and two names give two
            // options.
            for (int i = 0; i < link.FunctionList.Count && i < link.FunctionNameList.Count; i++)
            {
                // Each id is converted to a number and used as a ChuanQiUI window type.
                int ui = Global.SafeConvertToInt32(link.FunctionList[i]);
                AddOption(link.FunctionNameList[i], () => PlayZone.GetInstance().ShowUI((ChuanQiUI)ui, 0));
            }
        }
        // Lays out the rows once all of them are added.
        m_OptionGrid.Reposition();
    }

    private bool HasTask(int taskID)
    {
        List<TaskData> tasks = Global.Data.roleData.TaskDataList;
        // True when any entry in the leader's task list has this id.
        return tasks != null && tasks.Exists(t => t.DoingTaskID == taskID);
    }

    /// <summary>
    /// A script shows to a leader whose level and rebirths are within its bounds (0: no bound).
    /// </summary>
    private static bool CanRunScript(NPCScriptsVO script)
    {
        RoleData roleData = Global.Data.roleData;
        if (script.MinLevel > 0 && roleData.Level < script.MinLevel)
        {
            return false;
        }
        if (script.MaxLevel > 0 && roleData.Level > script.MaxLevel)
        {
            return false;
        }
        if (script.MinZhuanSheng > 0 && roleData.ChangeLifeCount < script.MinZhuanSheng)
        {
            return false;
        }
        // With MinLevel 30 and MaxLevel 0 the script is hidden at level 25 and shown at level 80,
        // if the rebirth bounds also allow it.
        return script.MaxZhuanSheng <= 0 || roleData.ChangeLifeCount <= script.MaxZhuanSheng;
    }

    private void AddOption(string text, System.Action action)
    {
        GameObject item = NGUITools.AddChild(m_OptionGrid.gameObject, m_OptionItem);
        // Clones are named by index, "0", "1", "2", in the order added.
        item.name = m_OptionList.Count.ToString();
        item.SetActive(true);
        m_OptionList.Add(item);
        UILabel label = GetLabel(n_OptionName, item);
        if (label != null)
        {
            label.text = text;
        }
        TMButton button = item.GetComponent<TMButton>();
        if (button != null)
        {
            // The action runs first, then Close destroys every option, this one included.
            button.MouseLeftButtonUp = s =>
            {
                action();
                Close();
            };
        }
    }
}
