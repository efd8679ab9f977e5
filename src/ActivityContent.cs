/*
 * Creates one activity logic object, picked by comparing the given activity name with localized
 * titles, and hands it the module panel through InitFinishCustom. The fields record which logic
 * Open created. Close uses two of those fields to decide whether to close that logic's shared
 * static instance.
 */
using UnityEngine;
using Server.Data;
using AldaRix;
using AldaRix.UIEngine;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;

public class ActivityContent : MonoBehaviour
{
    private ChiSeYaoSaiUILogic chiseYaoSai;
    private WangZheXiaGuLogic wangZheXiaGuLogic;
    private YongZheZhiLuLogic yongZheZhiLuLogic;
    private ShiLianZhiDiLogic shiLianZhiDiLogic;
    private EMoGuangChangLogic eMoGuangChangLogic;
    /// <summary>
    /// The name must equal the localized text exactly. A name that matches none of the five titles
    /// creates nothing. Calling Open again with the same name replaces that field with a new
    /// object.
    /// </summary>
    public void Open(TMUIModulePanel modulePanel, string ActivityName)
    {
        if (ActivityName == Localization.Get("STR_CHISEYAOSAI"))
        {
            chiseYaoSai = new ChiSeYaoSaiUILogic();
            chiseYaoSai.InitFinishCustom(modulePanel);
        }
        else if (ActivityName == Localization.Get("STR_BINGHUOZHANGE4979"))
        {
            wangZheXiaGuLogic = new WangZheXiaGuLogic();
            wangZheXiaGuLogic.InitFinishCustom(modulePanel);
        }
        else if (ActivityName == Localization.Get("STR_YONGZHE_TITLE"))
        {
            yongZheZhiLuLogic = new YongZheZhiLuLogic();
            yongZheZhiLuLogic.InitFinishCustom(modulePanel);
        }
        else if (ActivityName == Localization.Get("STR_SHILIANZHIDI4980"))
        {
            shiLianZhiDiLogic = new ShiLianZhiDiLogic();
            shiLianZhiDiLogic.InitFinishCustom(modulePanel);
        }
        else if (ActivityName == Localization.Get("STR_EMOGUANGCHANG1061"))
        {
            eMoGuangChangLogic = new EMoGuangChangLogic();
            eMoGuangChangLogic.InitFinishCustom(modulePanel);
        }
    }
    public void Close()
    {
        // The field check only tells whether Open built this logic here. The close itself goes
        // through the static Instance, which need not be the object held in the field.
        if (chiseYaoSai != null && ChiSeYaoSaiUILogic.Instance != null)
        {
            ChiSeYaoSaiUILogic.Instance.Close();
        }
        chiseYaoSai = null;

        if (eMoGuangChangLogic != null && EMoGuangChangLogic.Instance != null)
        {
            EMoGuangChangLogic.Instance.Close();
        }
        eMoGuangChangLogic = null;
    }
}
