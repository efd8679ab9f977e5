/*
 * Holds one list row's picture, state markers, buttons, name label and bound data.
 */
using UnityEngine;

public class AnchorItemUI : MonoBehaviour
{
    public UITexture pic;
    public GameObject listenningObj;
    public GameObject playingObj;
    public TMButton playBtn;
    public TMButton stopBtn;
    public UILabel nameLb;
    public object data;
}
