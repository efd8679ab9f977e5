using UnityEngine;
/// <summary>
/// chat box item voice mono behaviour
/// </summary>
public class ChatBoxVoiceItemEx : MonoBehaviour
{
    /// <summary>
    /// list shown when the speaker's name is clicked (set on the prefab)
    /// </summary>
    public GameObject ItemList;

    /// <summary>
    /// Shows the item's list for the clicked speaker name.
    /// </summary>
    public void ShowItemList()
    {
        if (ItemList != null)
        {
            ItemList.SetActive(true);
        }
    }
}
