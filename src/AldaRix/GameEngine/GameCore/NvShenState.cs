/*
 * Numbers three sprite actions 0 to 2 and None as 3, so the default value 0 is Stand, not None.
 */
using AldaRix.Drawing;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.GameEngine.Logic;
using UnityEngine;

namespace AldaRix.GameEngine.GameCore
{
	//精灵状态码
    public enum NvShenState
    {
        Stand = 0,				     //站立动作
        Walk = 1,					  //走路动作
        Attack = 2,				   //攻击动作
        None = 3,
    }
}
