/*
 * Declares an empty class whose only constructor does nothing.
 */
using UnityEngine;

public class AppsIAPPlugin
{
    public AppsIAPPlugin()
    {
    }
}
