/*
 * Sweep result row exposing title and awards text blocks for other code to fill.
 */
using AldaRix.GameEngine.Logic ;

using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using AldaRix.GameFramework;
using AldaRix.Common;
using Server.Data;


public class RiChangPaTaSaodangItem : UserControl
{
    public TextBlock TxtTitle;
    public TextBlock TxtAwards;

    public RiChangPaTaSaodangItem()
    {

    }
}
