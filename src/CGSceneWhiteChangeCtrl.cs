/*
 * Fades a full-screen white sprite in or out for scene transitions. Start finds or instantiates
 * the white UI layer, registers it with the new stage, and sets the starting alpha, the target and
 * the per-second step from the CG type and CgCodes[1]. OnUpdate moves alpha each frame until it
 * equals the target, and Release destroys the layer.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using UnityEngine;

/// <summary>
/// CG播放去白类，转场专用
/// </summary>
public class CGSceneWhiteChangeCtrl : CGCtrlItem
{
    private UISprite mTargetTexture;
    private GameObject CgWhiteUI;

    private float TargetAphla;
    private float addApha;

    public CGSceneWhiteChangeCtrl(int id, string[] cgCodes) : base(id, cgCodes) { }

    public override void Start()
    {
        base.Start();

        if (mTargetTexture == null)
        {
            //加载cg去白专用层
            CgWhiteUI = FindObjectInScene("CGWhiteUI");
            if (CgWhiteUI == null)
            {
                CgWhiteUI = GameObject.Instantiate(Resources.Load("Prefabs/UI/CgUI/CgWhiteUI")) as GameObject;
                CgWhiteUI.name = "CGWhiteUI";
                UIPanel panel = CgWhiteUI.GetComponent<UIPanel>();
                // A very high panel depth keeps the white layer drawn above the other panels.
                panel.depth = 100000;
            }
            GameAppRoot.m_MainGame.NewStage.Add(CgWhiteUI);
            //获取贴图Sprite
            mTargetTexture = CgWhiteUI.GetComponentInChildren<UISprite>();
        }

        

        if (mCgType == CGTriggleType.WhiteCamera)
        {
            mTargetTexture.alpha = 0;
            TargetAphla = 1.0f;
            // CgCodes[1] is a duration in milliseconds. A value of 500 gives a step of 2 per
            // second, so alpha goes from 0 to 1 in 0.5 s, and the fade-out below mirrors this with
            // a negative step.
            addApha = (1.0f / Global.SafeConvertToFloat(CgCodes[1])) * 1000;
        }
        else if (mCgType == CGTriggleType.NormalCamera)
        {
            mTargetTexture.alpha = 1.0f;
            TargetAphla = 0f;
            addApha = (-1.0f / Global.SafeConvertToFloat(CgCodes[1])) * 1000;
        }

    }


    public override void OnUpdate()
    {

        if (mTargetTexture != null)
        {
            if (mTargetTexture.alpha != TargetAphla)
                mTargetTexture.alpha += addApha * Time.deltaTime;
        }
    }

    public override void Release()
    {
        base.Release();

        if (CgWhiteUI != null)
        {
            GameObject.Destroy(CgWhiteUI);
            CgWhiteUI = null;
        }
    }
}
