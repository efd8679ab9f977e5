/*
 * Attribute row component exposing a background object plus name and value labels as public
 * fields.
 */
using AldaRix.GameEngine.Data;
using AldaRix.UIEngine;
using Server.Data;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using UnityEngine;

public class PetFightAttriItem : MonoBehaviour
{
    public GameObject bg;
    public UILabel nameLb, valueLb;
}
