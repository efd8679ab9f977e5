/*
 * Shared delegate signatures, the AskRoleSelect enum and the HelpGoodsIDs constants.
 */
using System;

namespace AldaRix.GameFramework.Logic
{
    public delegate void NextStepEventHandler(object sender, NextStepEventArgs args);

    /// <summary>
    /// Implicit values: NPCMoBai 0, Arena 1, RoleSelect 2, TopList 3.
    /// </summary>
    public enum AskRoleSelect
    {
        NPCMoBai = 0,
        Arena,
        RoleSelect,
        TopList,
    };


    /// <summary>
    /// Returns bool, unlike the void handlers here, so each subscriber gives a yes or no answer.
    /// </summary>
    public delegate bool ChildWindowCloseEventHandler(object sender, EventArgs args);

    public delegate void CheckWordsResultEventHandler(object sender, ExecWordsFilterEventArgs args);


    public static class HelpGoodsIDs
    {
        public const int XiaoZhiLiaoYaoShui = 1011;
        public const int BaoXiang5 = 7004;
        public const int AnyGoods = int.MaxValue;
    }
}
