/*
 * Lazily created singleton that steps the leader's guide decoration through a dungeon's waves.
 * CheckAndStart restarts at wave 1 and either targets a locked sprite or loads the current map's
 * schedule entry, which supplies a position, a radius and optional kill counts. Waves advance in
 * MoveNext, triggered by OnMonsterDead once every kill count is met or, for entries without kill
 * counts, by InCircleStateChange when LeaderDeco reports the leader inside the radius. After the
 * last wave the decoration is hidden.
 */
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Decoration;
using AldaRix.GameEngine.Logic;
using UnityEngine;

public class LeaderDecoManager
{
    private static LeaderDecoManager m_Inst;
    private FuBenScheduleVO m_CurLockVo;
    /// <summary>
    /// Kills per monster ID in the current wave, cleared when a wave advances or on Reset.
    /// </summary>
    private Dictionary<int, int> m_DeadMonsterCounter = new Dictionary<int, int>();
    private bool m_IsShow;
    private LeaderDeco m_LeaderDeco;
	
    private int mLockedSpriteId = -1;
        public int LockedSpriteID
        {
            get
            {
                return mLockedSpriteId;
            }
            set
            {
                mLockedSpriteId = value;
            }
        }
    private int m_WaveNum = 1;
    private int m_WaveNumMax = 1;

    public bool IsShow
    {
        get { return m_IsShow; }
    }
    public static LeaderDecoManager Inst
    {
        get
        {
            if (m_Inst == null)
                m_Inst = new LeaderDecoManager();
            return m_Inst;
        }
    }

    public void CheckAndStart()
    {
        Reset();
        if (mLockedSpriteId > 0)
        {
            // Show uses the LeaderDeco that Start creates, so Start must come first.
            Start();
            Show();
            LeaderDeco.LockedSpriteID = mLockedSpriteId;
        }
        else
        {
            // Copies the non-positive ID so LeaderDeco aims at the schedule position rather than a
            // sprite.
            LeaderDeco.LockedSpriteID = mLockedSpriteId;
            m_CurLockVo = FuBenScheduleVO.GetFuBenScheduleVOByFuBenID(Global.Data.roleData.MapCode, m_WaveNum);
            m_WaveNumMax = FuBenScheduleVO.GetMaxWaveNumByID(Global.Data.roleData.MapCode);
            if (m_CurLockVo != null)
            {
                Start();
                Show();
            }
            else
            {
                Hide();
            }
        }
    }

    private void Start()
    {
        m_IsShow = true;
        if (m_LeaderDeco == null)
        {
            // Decoration config 2 is created at the leader's coordinate and reused while
            // m_LeaderDeco is set.
            m_LeaderDeco = AddSpriteDeco(2, Global.Data.GameScene.Leader);
        }
        if (m_CurLockVo != null)
        {
            m_LeaderDeco.TargetPos = m_CurLockVo.Pos;
            m_LeaderDeco.Radio = m_CurLockVo.Radio;
        }
    }

    public void Remove()
    {
        if (m_IsShow)
        {
            m_IsShow = false;
            RemoveSpriteDeco(2);
        }
    }

    private void MoveNext()
    {
        // With m_WaveNumMax 3, finishing wave 3 hides the guide instead of loading wave 4, while
        // earlier waves clear kill counts and apply the next entry's position and radius.
        if (m_WaveNum >= m_WaveNumMax)
        {
            Hide();
        }
        else
        {
            m_DeadMonsterCounter.Clear();
            m_WaveNum++;
            m_CurLockVo = FuBenScheduleVO.GetFuBenScheduleVOByFuBenID(Global.Data.roleData.MapCode, m_WaveNum);
            if (m_CurLockVo != null)
            {
                m_LeaderDeco.TargetPos = m_CurLockVo.Pos;
                m_LeaderDeco.Radio = m_CurLockVo.Radio;
            }
        }
    }

    public Vector3 GetTargetPos()
    {
        if (m_CurLockVo != null)
        {
            return m_CurLockVo.Pos;
        }
        // (-1, -1, -1) signals that no wave is active.
        return new Vector3(-1f, -1f, -1f);
    }

    public void OnMonsterDead(int monsterId)
    {
        if (m_IsShow && m_CurLockVo != null)
        {
            if (m_DeadMonsterCounter.ContainsKey(monsterId))
            {
                m_DeadMonsterCounter[monsterId] += 1;
            }
            else
            {
                m_DeadMonsterCounter.Add(monsterId, 1);
            }
            bool deadMonsterIsEnough = false;
            // Every listed monster ID needs at least its required kills, in any order. For
            // example, {101: 3, 102: 1} is met only after three deaths of 101 and one of 102. An
            // entry without requirements never advances here.
            if (m_CurLockVo.MonsterDeathCounter != null && m_CurLockVo.MonsterDeathCounter.Count > 0)
            {
                deadMonsterIsEnough = true;
                var monsterDeathEnumerator = m_CurLockVo.MonsterDeathCounter.GetEnumerator();
                while (monsterDeathEnumerator.MoveNext())
                {
                    if (m_DeadMonsterCounter.ContainsKey(monsterDeathEnumerator.Current.Key))
                    {
                        if (m_DeadMonsterCounter[monsterDeathEnumerator.Current.Key] < monsterDeathEnumerator.Current.Value)
                        {
                            deadMonsterIsEnough = false;
                            break;
                        }
                    }
                    else
                    {
                        deadMonsterIsEnough = false;
                        break;
                    }
                }
            }

            if (deadMonsterIsEnough)
            {
                MoveNext();
            }
        }
    }

    public void InCircleStateChange(bool isInCircle)
    {
        if (isInCircle && m_CurLockVo != null)
        {
            // Entering the radius advances only waves without kill requirements.
            if (m_CurLockVo.MonsterDeathCounter == null || m_CurLockVo.MonsterDeathCounter.Count <= 0)
            {
                MoveNext();
            }
        }
    }

    public LeaderDeco AddSpriteDeco(int decoId, AldaRix.GameEngine.GameCore.GSprite sprite)
    {
        DecorationVO lvo = ConfigVO<DecorationVO>.Instance.GetData(decoId);
        if (lvo == null)
        {
            return null;
        }

        string name = lvo.ResName;
        // If an object with that resource name already exists, this returns null without attaching
        // a LeaderDeco. A new decoration takes that name so RemoveSpriteDeco can find it.
        GDecoration decorationSprite = ObjectsManager.FindObject(name) as GDecoration;
        if (decorationSprite == null)
        {
            decorationSprite = Global.GetDecoration(decoId, sprite.Coordinate);
            if (decorationSprite != null)
            {
                decorationSprite.Name = name;
                return decorationSprite.The3DGameObject.AddComponent<LeaderDeco>();
            }
        }
        return null;
    }

    public void RemoveSpriteDeco(int decoId)
    {
        DecorationVO lvo = ConfigVO<DecorationVO>.Instance.GetData(decoId);
        if (lvo == null)
        {
            return;
        }

        string name = lvo.ResName;
        GDecoration decorationSprite = ObjectsManager.FindObject(name) as GDecoration;
        if (decorationSprite == null)
            return;
        ObjectsManager.Remove(decorationSprite);
    }

    /// <summary>
    /// Only the wave number and kill counts are reset, and the current schedule entry and
    /// decoration are kept.
    /// </summary>
    public void Reset()
    {
        m_WaveNum = 1;
        m_DeadMonsterCounter.Clear();
    }

    public void Show()
    {
        m_IsShow = true;
        m_LeaderDeco.gameObject.SetActive(true);
    }

    public void Hide()
    {
        m_IsShow = false;
        if (m_LeaderDeco != null)
        {
            m_LeaderDeco.gameObject.SetActive(false);
        }
    }
}
