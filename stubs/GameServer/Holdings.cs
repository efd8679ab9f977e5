// Stand-in for the game's servers: the role's records in systems the stand-in keeps nothing of, asked for with the
// role id as their windows open, answered with the contract the handler reads holding none: the tower floors passed
// (MyBabelTowerData, none).
using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Network;
using Mellalia.Contract.Data;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Holdings : ICommandArea
    {
        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_GET_BABELTOWER_DATA, None(TCPGameServerCmds.CMD_SPR_GET_BABELTOWER_DATA, () => new MyBabelTowerData()));
        }

        /// <summary>
        /// roleID. Answers the record holding none, for the role that plays on the connection.
        /// </summary>
        private static CommandHandler None<T>(TCPGameServerCmds cmd, Func<T> none)
        {
            return (connection, request) =>
            {
                if (Leader.Of(connection, request) != null)
                {
                    connection.SendProto(cmd, none());
                }
            };
        }
    }
}
