using AldaRix.GameEngine.Data;
using AldaRix.GameFramework.Data.Loader;
using AldaRix.GameEngine.Data.Loader;
using AldaRix.GameEngine.Logic.DataManager;
using AldaRix.UIEngine;
using Server.Data;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Data;
using AldaRix.GameEngine.Network.protocol.cmd.bitcode;
using AldaRix.GameFramework.Logic;
using UnityEngine;
using Server.Config;
using AldaRix.GameEngine.Network.protocol;
using Pandora;
using AldaRix.GameEngine.Network.protocol.data;

/// <summary>
/// Holds the background object and the name/value label pair for one attribute row.
/// </summary>
public class PetFightAttriItem : MonoBehaviour
{
    public GameObject bg;
    public UILabel nameLb, valueLb;
}
