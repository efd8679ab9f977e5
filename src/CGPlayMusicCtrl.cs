/*
 * Starts the AudioSource on the scene object named by CgCodes[1] when the CG step begins; a
 * missing object or a missing AudioSource leaves the step silent.
 */
using RalroTia;
using UnityEngine;

/// <summary>
/// CG播放音效类
/// </summary>
public class CGPlayMusicCtrl : CGCtrlItem
{
    public CGPlayMusicCtrl(int id, string[] cgCodes) : base(id, cgCodes) { }

    public override void Start()
    {
        base.Start();
        GameObject go = FindObjectInScene(CgCodes[1]);
        if (go != null)
        {
            AudioSource gAudio = go.GetComponent<AudioSource>();
            if (gAudio != null)
            {
                gAudio.Play();
            }
        }
    }

    public override void OnUpdate()
    {
    }

    public override void Release()
    {
        base.Release();
    }
}
