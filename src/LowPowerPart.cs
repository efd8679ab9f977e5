/*
 * Each time it is enabled, fills Tips with a random entry of Super.AutoSystemChatItemsArray; the
 * int Range excludes its upper bound.
 */
using UnityEngine;
using AldaRix.GameFramework.Logic;

public class LowPowerPart : MonoBehaviour {

	public UILabel Tips;

    private void OnEnable()
    {
        int index = UnityEngine.Random.Range(0, Super.AutoSystemChatItemsArray.Length);
        Tips.text = Super.AutoSystemChatItemsArray[index];
    }
}
