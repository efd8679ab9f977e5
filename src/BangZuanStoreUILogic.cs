/*
 * Two empty classes, each with only a default constructor.
 */
using UnityEngine;
using AldaRix.UIEngine;
using Msdk;

public class BangZuanStoreUILogic
{
    public BangZuanStoreUILogic()
    {
    }
}

public class FuBenStoreUILogic
{

    public FuBenStoreUILogic()
    {
    }
}
