using System.Collections.Generic;

/// <summary>
/// Reads of the task table (TaskVO) and the chapter table (TaskZhangJieVO).
/// </summary>
public class TaskVOLogic
{
    /// <summary>
    /// The task's title, or null for a task missing from the table.
    /// </summary>
    public static string GetTaskTitleByID(int taskID)
    {
        TaskVO taskVO = ConfigVO<TaskVO>.Instance.GetData(taskID);
        if (taskVO == null) return null;
        return taskVO.Title;
    }

    /// <summary>
    /// The task's TaskClass, or -1 for a task missing from the table.
    /// </summary>
    public static int GetTaskClassByID(int taskID)
    {
        TaskVO taskVO = ConfigVO<TaskVO>.Instance.GetData(taskID);
        if (taskVO == null) return -1;
        return taskVO.TaskClass;
    }

    /// <summary>
    /// The ID of the last chapter of the main story.
    /// </summary>
    public static int MaxZhangJieID
    {
        get
        {
            int maxID = 0;
            foreach (KeyValuePair<int, TaskZhangJieVO> item in ConfigVO<TaskZhangJieVO>.Instance.GetData())
            {
                if (item.Key > maxID)
                {
                    maxID = item.Key;
                }
            }
            return maxID;
        }
    }
}
