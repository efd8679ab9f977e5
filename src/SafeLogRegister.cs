/*
 * Builds a lookup from a byte id to one new instance of each SafeLogBase subclass, with eleven
 * entries under ids 1 through 11.
 */
using UnityEngine;
using System.Collections.Generic;

public class SafeLogRegister
{
    public SafeLogRegister()
    {

    }

    /// <summary>
    /// Each call constructs fresh instances, so every subclass runs its field registration again. A
    /// repeated id would make Dictionary.Add throw.
    /// </summary>
    public static Dictionary<byte, SafeLogBase> RegisterAll()
    {
        Dictionary<byte, SafeLogBase> dict = new Dictionary<byte, SafeLogBase>();

        dict.Add(1, new SafeSecRoundStartFlow());
        dict.Add(2, new SafeSecRoundEndFlow());
        dict.Add(3, new SafeSecRoundEndCount());
        dict.Add(4, new SafeSecTalkFlow());
        dict.Add(5, new SafeSecEditFlow());
        dict.Add(6, new SafeSecMailFlow());

        dict.Add(7, new SafeGetblackListFlow());
        dict.Add(8, new SafeAuctionStartFlow());
        dict.Add(9, new SafeAuctionEndFlow());
        dict.Add(10, new SafeP2PTradeFlow());
        dict.Add(11, new SafeAuctionEndFlowForTLog());
        return dict;
    }
}
