using UnityEngine;
using System;
using System.Timers;
#if UNITY_IPHONE
using PandoraTool;
#endif

using Object = UnityEngine.Object;
using Network = AldaRix.GameEngine.Network.GameInstance;

/// <summary>
/// 诛仙神炼模型
/// </summary>
public class ActivityZhuShenShengLianModalItem : ShowModalInUISceneItemBase
{
    public GameObject PointGameObject;
    private MonsterNPCResLoader _resLoader;

    private int _bossID;
    private ActivityAllVO _configVO;
    private ActivityZhuShenShengLianUILogic.StageState _state;

    public int BossID
    {
        get { return _bossID; }
    }

    public Vector3 Position
    {
        get { return ModalShow.transform.position; }
    }

    public Vector3 ScreenPosition { get; set; }

    public ActivityAllVO ConfigVO
    {
        get { return _configVO; }
    }

    public void LoadModal(ActivityAllVO vo, ActivityZhuShenShengLianUILogic.StageState state)
    {
        this._configVO = vo;
        this._state = state;

        float scale = 1;
        if (vo == null)
        {
            LoadModal(100, scale);
        }
        else
        {
            if (!string.IsNullOrEmpty(vo.ModelId))
            {
                try
                {
                    scale = Convert.ToInt32(vo.ModelId.Split(',')[2]) / 100.0f;
                }
                catch (Exception ex)
                {
                    MUDebug.LogError(ex.ToString());
                }
            }

            LoadModal(vo.BossId, scale);
        }

    }

    private void LoadModal(int bossID, float scale)
    {
        if (this._bossID == bossID)
        {
            return;
        }

        this.Destroy();

        this._bossID = bossID;

        this._resLoader = UIHelper.LoadMonsterRes(
            ModalShow, bossID, scale, OnMonsterLoadCompleted);
    }

    private void OnMonsterLoadCompleted(MonsterNPCLoaderData data, GameObject go)
    {
        go.name = data.typeID.ToString();

        Animator ator = go.GetComponent<Animator>();
        if (null != ator)
        {
            ator.SetBool("Relax", false);
            ator.SetBool("Run", false);
            ator.SetBool("Walk", false);
            ator.SetBool("Stand", true);
        }

        string gray = string.Empty;
        if (_state == ActivityZhuShenShengLianUILogic.StageState.Passed)
        {
            gray = "_GRAY1";
        }
        else if (_state == ActivityZhuShenShengLianUILogic.StageState.CommingSoon)
        {
            gray = "_GRAY1";
        }

        if (!string.IsNullOrEmpty(gray))
        {
            Renderer[] renderers = go.GetComponentsInChildren<Renderer>();

            foreach (Renderer r in renderers)
            {
                Material[] mats = r.materials;
                for (int i = 0; i < mats.Length; ++i)
                {
                    if (!mats[i]) continue;

                    if (mats[i].shader.name.Contains("NPCCharacter"))
                    {
                        mats[i].EnableKeyword(gray);
                        mats[i].SetFloat("_ReflectStrength", 0);
                    }
                    else if (mats[i].shader.name.Contains("Tint Particle"))
                    {
                        //特效需要特殊处理，暂时隐藏
                        mats[i].SetColor("_TintColor", Color.clear);
                    }
                }
            }

            //特效着色
            ParticleSystem[] pss = go.GetComponentsInChildren<ParticleSystem>();
            foreach (var ps in pss)
            {
                var c = ps.colorOverLifetime;
                c.color = new ParticleSystem.MinMaxGradient();
            }
        }
        //翻一下正面
        go.transform.localRotation = Quaternion.Euler(0, 90, 90);
    }

    public void Destroy()
    {
        if (_resLoader != null)
        {
            _resLoader.Stop();
        }
        _bossID = 0;
        NGUITools.DestroyGameObjectChild(ModalShow.gameObject);
    }
}
