/*
 * Each class pairs one merged-server reward row for login, charge or spending with its award
 * state.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Data;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;

public class HeFuActivityLoginData
{
    public MergeAccumulatedLoginVO LoginVO;
    /// <summary>
    /// Starts as Before until something sets it.
    /// </summary>
    public ESortMergeServerAwardState AwardState = ESortMergeServerAwardState.Before;
}

public class HeFuActivityChargeData
{
    public MergeAccumulatedChargeVO ChargeVO;
    public ESortMergeServerAwardState AwardState = ESortMergeServerAwardState.Before;
}

public class HeFuActivityCostData
{
    public MergeAccumulatedExpenditureVO CostVO;
    public ESortMergeServerAwardState AwardState = ESortMergeServerAwardState.Before;
}
