/*
 * Component whose only member is a Name label; Start is empty.
 */
using UnityEngine;

public class LinkManItem : MonoBehaviour {

    public UILabel Name;

    void Start()
    {
    }
}
