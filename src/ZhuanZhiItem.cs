/*
 * Shows one advancement entry with normal and selected looks, a lock marker, rune skill icons and
 * a status label. Init stores the AdvanceVO and loads its icon, its name image and one skill icon
 * per slot from the rune table. Refresh must follow Init because it reads the stored data. It uses
 * the role's global ZhuanZhiID to pick between a reached display and a grayed, locked one. Reached
 * entries show the placed rune's skill from ZhuanZhiDataManager; the others explain the missing
 * requirement.
 */
using AldaRix.GameEngine.Logic;
using UnityEngine;
using AldaRix.GameEngine.Data;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using AldaRix;

public class ZhuanZhiItem : MonoBehaviour {

    public GameObject normalGo;
    public GameObject selectedGo;
    public GameObject LockGo;

    public ShowNetImage normalNetImg;
    public ShowNetImage normalNameNetImg;
    public UILabel skillNameLb;
    public GameObject skillNameObj;
    public ShowNetImage normalSkillNetImg;

    public ShowNetImage selectedNetImg;
    public ShowNetImage selectedNameNetImg;
    public ShowNetImage[] skillNetImgs;
    public ShowNetImage selectedSkillNetImg;

    private AdvanceVO mData;

    public AdvanceVO GetData()
    {
        return mData;
    }


    public void Init( AdvanceVO vo )
    {
        mData = vo;

        //item 图片
        normalNetImg.ShowImage(ZhuanZhiDataManager.GetZhuanZhiNetImg(vo));
        normalNameNetImg.ShowImage(ZhuanZhiDataManager.GetZhuanZhiNameNetImg(vo));
        // The name images are grayed here, and Refresh never ungrays them; it changes only the
        // icon and skill images.
        normalNameNetImg.ToGrayBitmap = true;
        selectedNetImg.ShowImage(ZhuanZhiDataManager.GetZhuanZhiNetImg(vo));
        selectedNameNetImg.ShowImage(ZhuanZhiDataManager.GetZhuanZhiNameNetImg(vo));
        selectedNameNetImg.ToGrayBitmap = true;
        // vo.Rune needs at least as many entries as skillNetImgs. A slot whose rune or skill
        // config is missing keeps its previous image.
        for (int i = 0; i < skillNetImgs.Length; i++)
        {
            RuneVO runeVo = RuneVO.GetRuneVo(vo.Rune[i]);
            if (runeVo != null)
            {
                MagicInfoVO ma = ConfigVO<MagicInfoVO>.Instance.GetData(runeVo.SkillID);
                if (ma != null)
                {
                    skillNetImgs[i].ShowImage(PathUtils.GetSkillIconString(ma));
                }
            }
        }
    }
    
    public void SetSelected( bool isSelected )
    {
        normalGo.SetActive( !isSelected );
        selectedGo.SetActive(isSelected);
        
    }

    /// <summary>
    /// 转职等级不够,无法学习
    /// </summary>
    public bool IsLocked
    {
        get
        {
            return LockGo.activeSelf;
        }
        private set
        {
            LockGo.SetActive( value );
        }
    }

    void OnDestroy()
    {
        mData = null;
    }

    public void Refresh()
    {
        // Entries with an id at or below the role's ZhuanZhiID count as reached. For example, role
        // id 2 reaches entries 1 and 2 but not 3.
        if( Global.Data.roleData.ZhuanZhiID >= mData.ID)
        {
            IsLocked = false;
            normalNetImg.ToGrayBitmap = false;
            selectedNetImg.ToGrayBitmap = false;
            for (int i = 0; i < skillNetImgs.Length; i++)
            {
                skillNetImgs[i].ToGrayBitmap = false;
            }
            //放置后
            int runeId = -1;
            // runeId changes only when a pair exists for this entry. If the rune or skill config
            // is missing, the method returns early and leaves the skill images and label as they
            // were.
            if (ZhuanZhiDataManager.Inst.GetPutOnFuWenId(mData, ref runeId))
            {
                RuneVO runeVo = RuneVO.GetRuneVo(runeId);
                if (runeVo == null)
                    return;
                MagicInfoVO ma = ConfigVO<MagicInfoVO>.Instance.GetData(runeVo.SkillID);
                if (ma == null)
                    return;
                normalSkillNetImg.gameObject.SetActive(true);
                normalSkillNetImg.ShowImage(PathUtils.GetSkillIconString(ma));
                selectedSkillNetImg.gameObject.SetActive(true);
                selectedSkillNetImg.ShowImage(PathUtils.GetSkillIconString(ma));
                skillNameObj.SetActive(true);
                skillNameLb.text = string.Format("[677880]{0}[-]", ma.Name);
            }
            else
            {
                //没学图标
                normalSkillNetImg.gameObject.SetActive(false);
                selectedSkillNetImg.gameObject.SetActive(false);
            }
        }
        else
        {
            normalSkillNetImg.gameObject.SetActive(false);
            selectedSkillNetImg.gameObject.SetActive(false);
            
            normalNetImg.ToGrayBitmap = true;
            selectedNetImg.ToGrayBitmap = true;
            for (int i = 0; i < skillNetImgs.Length; i++)
            {
                skillNetImgs[i].ToGrayBitmap = true;
            }

            // In this branch IsLocked reflects the level and prerequisite advancement
            // requirements.
            IsLocked = Global.Data.roleData.Level < mData.NeedLevel || Global.Data.roleData.ZhuanZhiID < mData.NeedAdvanceID;
            skillNameObj.SetActive(true);
            // The label is chosen in priority order: first the level requirement, then no
            // prerequisite (label hidden), then a missing prerequisite, then a task state at or
            // past TransferCompleteWaitting, and otherwise the task-needed text.
            if (Global.Data.roleData.Level < mData.NeedLevel)
            {
                skillNameLb.text = string.Format( Localization.Get("STR_KAIQI474"), Global.SetLevel(mData.NeedLevel, true, true));
            }
            else if (mData.NeedAdvanceID <= 0)
            {
                skillNameObj.SetActive(false);
            }
            else if (Global.Data.roleData.ZhuanZhiID < mData.NeedAdvanceID)
            {
                AdvanceVO vo = AdvanceVO.GetAdvanceVo(mData.NeedAdvanceID);
                // An unknown prerequisite id returns here, leaving the label active with its
                // previous text.
                if (vo == null)
                    return;
                skillNameLb.text = string.Format(Localization.Get("STR_XUYAOZHUANZHIWEI7021"), vo.AdvanceName);//需要转职为%s
            }
            else if (ZhuanZhiDataManager.Inst.ZhuanZhiState >= EMTransferCareerSchedule.TransferCompleteWaitting)
            {
                skillNameLb.text = Localization.Get("STR_KEZHUANZHI7022");//可转职
            }
            else
            {
                skillNameLb.text = Localization.Get("STR_XUYAOWANCHENGZHUANZHI7023");//需要完成转职任务
            }
        }
        
    }
}
