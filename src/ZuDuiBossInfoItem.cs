/*
 * Unity component holding three UILabel references assigned in the inspector.
 */
using UnityEngine;

public class ZuDuiBossInfoItem : MonoBehaviour
{
    public UILabel rankLb;
    public UILabel nameLb;
    public UILabel bloodLb;
}
