/*
 * Declares ZuanShiStoreUILogic as an empty class with no members.
 */
using UnityEngine;

public class ZuanShiStoreUILogic
{

}
