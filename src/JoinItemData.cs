/*
 * Pairs an entry type with its payload object and the window it opens.
 */
using AldaRix.UIEngine;

public class JoinItemData
{
    public JoinItemType type;
    public object data;
    public E_UIWindows_Type windowType;
}
