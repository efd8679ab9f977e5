/*
 * Data holder for one hit: skill and magic configs, hit time, scan type and parameters, and
 * attacker and target sprites and positions. It starts with scanType Error, IsInjured true and
 * HitCombo zero.
 */
using UnityEngine;
using AldaRix.Drawing;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;

namespace AldaRix.GameEngine.Scene
{
    public class HitDate
    {
        public MagicInfoVO MagicInfo;
        public SkillActionsVO SkillVO;
        public float HitTime = 0;
        public ScanType scanType = AldaRix.GameEngine.Logic.ScanType.Error;
        public int[] ScanPara;
        public Vector2 SelfPos;
        public AldaRix.GameEngine.GameCore.GSprite Self;
        public int SelfAngle;
        public Vector2 TargetPos;
        public AldaRix.GameEngine.GameCore.GSprite Target;
        public bool IsInjured = true;
        public int HitCombo = 0;
    }
}
