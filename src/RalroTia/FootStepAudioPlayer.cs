/*
 * Plays alternating left and right footstep sounds on a fixed timer, for walking, running or
 * riding a mount. Clips are gathered ahead of time: on-foot clips through AddLeftClip and
 * AddRightClip, and mount clips through AddHorse and SetHorseID. Those two methods file mount
 * clips into per-side lists by matching clip names against the mount data for the current horse
 * id. PlayClip and Stop only switch the loop on and off. Update, called repeatedly, picks the list
 * pair for footType, waits out Interval between steps and plays a random clip from one side, on
 * play-state slot 0 for left or slot 1 for right. Stepping stays off until Interval is set above
 * zero, because the constructor zeroes it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalroTia
{

    public class FootStepAudioPlayer : AudioPlayerBase
    {
        // 左脚，左脚播完播右脚
        private List<UnityEngine.AudioClip> mRightStepClips;
        /// <summary>
        /// Both step-list fields are references that Update reassigns on every step to one of the
        /// four list pairs below, according to footType; they hold no clips of their own.
        /// </summary>
        private List<UnityEngine.AudioClip> mLeftStepClips;
        // 播放间隔
        private float mNextPlayTime;
        /// <summary>
        /// Set by PlayClip and cleared by Stop; Update does nothing while it is false.
        /// </summary>
        private bool mIsPlaying;
        /// <summary>
        /// Side for the next step; it starts false, so the first step uses the right-foot list and
        /// slot 1, and then the sides alternate.
        /// </summary>
        private bool mIsLeft;
        private List<UnityEngine.AudioClip> mRightRunClips = new List<UnityEngine.AudioClip>();
        private List<UnityEngine.AudioClip> mLeftRunClips = new List<UnityEngine.AudioClip>();
        private List<UnityEngine.AudioClip> mRightWalkClips = new List<UnityEngine.AudioClip>();
        private List<UnityEngine.AudioClip> mLeftWalkClips = new List<UnityEngine.AudioClip>();
        private List<UnityEngine.AudioClip> mHorseRunLFoot = new List<UnityEngine.AudioClip>();
        private List<UnityEngine.AudioClip> mHorseRunRFoot = new List<UnityEngine.AudioClip>();
        private List<UnityEngine.AudioClip> mHorseWalkLFoot = new List<UnityEngine.AudioClip>();
        private List<UnityEngine.AudioClip> mHorseWalkRFoot = new List<UnityEngine.AudioClip>();
        /// <summary>
        /// Every mount clip passed to AddHorse, keyed by clip name; SetHorseID looks names up here,
        /// so a mount change can refill the lists from clips already received.
        /// </summary>
        private Dictionary<string, UnityEngine.AudioClip> HorseAudioDic = new Dictionary<string, UnityEngine.AudioClip>();

        public FootType footType = FootType.Walk;

        /// <summary>
        /// Mount whose data drives the horse lists; -1 means no mount and leaves those lists empty.
        /// It stays 0 until SetHorseID changes it.
        /// </summary>
        private int mHorseID;

        [SerializeField]
        private Vector2 mVolumeRange = new Vector2(0.8f, 1.0f);
        [SerializeField]
        private Vector2 mPitchRange = new Vector2(0.95f, 1.05f);
        [SerializeField]
        private float mLoopInterval = 0.33f;

        public FootStepAudioPlayer(AudioPlayerVO config, GameObject host) :　base(config, host)
        {
            // Zero keeps Update from stepping until the Interval property gets a positive value;
            // the serialized ranges are likewise replaced by the config's values.
            mLoopInterval = 0.0f;

            mPitchRange = config.PitchRange;
            mVolumeRange = config.VolRange;
        }
        public int HorseID
        {
            get { return mHorseID; }
        }
        public Vector2 VolumeRange
        {
            get { return mVolumeRange; }
            set
            {
                if (value == mVolumeRange)
                    return;

                mVolumeRange = value;
            }
        }

        public Vector2 PitchRange
        {
            get { return mPitchRange; }
            set
            {
                if (value == mPitchRange)
                    return;

                mPitchRange = value;
            }
        }

        public float Interval
        {
            get { return mLoopInterval; }
            set { mLoopInterval = value; }
        }

        /// <summary>
        /// Registers a loaded mount clip by name and, if the clip belongs to the current mount,
        /// files it into a horse list at once, so clips that arrive after SetHorseID still reach
        /// the lists. Dictionary.Add throws if a clip with the same name was added before.
        /// </summary>
        public void AddHorse(AudioClip clip)
        {
            HorseAudioDic.Add(clip.name, clip);
            if (mHorseID == -1) return;
            DuiHuanMountsVO vo = DuiHuanMountsVO.GetData(mHorseID, 1);
            if (vo == null) return;
            if (vo.RunVoices != null)
            {
                for (int i = 0; i < vo.RunVoices.Length; i++)
                {
                    if (clip.name != vo.RunVoices[i]) continue;
                    // Run clips whose name contains "FR" go to the right foot and all other listed
                    // run clips go to the left; walk clips are split the same way on "SR".
                    if (clip.name.Contains("FR"))
                    {
                        mHorseRunRFoot.Add(clip);
                    }
                    else
                    {
                        mHorseRunLFoot.Add(clip);
                    }
                }
            }
            if (vo.WalkVoices != null)
            {
                for (int i = 0; i < vo.WalkVoices.Length; i++)
                {
                    if (clip.name != vo.WalkVoices[i]) continue;
                    if (clip.name.Contains("SR"))
                    {
                        mHorseWalkRFoot.Add(clip);
                    }
                    else
                    {
                        mHorseWalkLFoot.Add(clip);
                    }
                }
            }
        }
        /// <summary>
        /// 添加步伐音效
        /// </summary>
        /// <param name="clip">音效</param>
        /// <param name="type">跑或走</param>
        public void AddLeftClip(AudioClip clip, FootType type)
        {
            // Only Run and Walk are stored; with any other FootType the clip goes into no list.
            if (type == FootType.Run)
            {
                mLeftRunClips.Add(clip);
            }
            else if (type == FootType.Walk)
            {
                mLeftWalkClips.Add(clip);
            }
        }
        public void AddRightClip(AudioClip clip, FootType type)
        {
            if (type == FootType.Run)
            {
                mRightRunClips.Add(clip);
            }
            else if (type == FootType.Walk)
            {
                mRightWalkClips.Add(clip);
            }
        }

        /// <summary>
        /// Rebuilds the four horse lists from the mount data for id; calling with the current id
        /// does nothing, so the lists are not cleared and rebuilt each time.
        /// </summary>
        internal void SetHorseID(int id)
        {
            if (id == mHorseID) return;
            mHorseRunLFoot.Clear();
            mHorseRunRFoot.Clear();
            mHorseWalkLFoot.Clear();
            mHorseWalkRFoot.Clear();
            mHorseID = id;
            // With -1 the horse lists stay empty, so HorseRun and HorseWalk steps play nothing
            // while the sides still alternate.
            if (mHorseID == -1) return;
            DuiHuanMountsVO vo = DuiHuanMountsVO.GetData(mHorseID, 1);
            if (vo == null) return;
            if (vo.RunVoices != null)
            {
                for (int i = 0; i < vo.RunVoices.Length; i++)
                {
                    AudioClip clip;
                    // A voice not yet in HorseAudioDic is requested from the manager and skipped
                    // here; when its clip later reaches AddHorse, that method files it under the
                    // same name rules.
                    if (HorseAudioDic.TryGetValue(vo.RunVoices[i], out clip) == false)
                    {
                        RalroTiaManager.Instance.LoadMountFootStepSound(vo.RunVoices[i]);
                        continue;
                    }
                    if (vo.RunVoices[i].Contains("FR"))
                    {
                        mHorseRunRFoot.Add(clip);
                    }
                    else
                    {
                        mHorseRunLFoot.Add(clip);
                    }
                }
            }
            if (vo.WalkVoices != null)
            {
                for (int i = 0; i < vo.WalkVoices.Length; i++)
                {
                    AudioClip clip;
                    if (HorseAudioDic.TryGetValue(vo.WalkVoices[i], out clip) == false)
                    {
                        RalroTiaManager.Instance.LoadMountFootStepSound(vo.WalkVoices[i]);
                        continue;
                    }
                    if (vo.WalkVoices[i].Contains("SR"))
                    {
                        mHorseWalkRFoot.Add(clip);
                    }
                    else
                    {
                        mHorseWalkLFoot.Add(clip);
                    }
                }
            }
        }

        /// <summary>
        /// Only turns the step loop on; clip, volume and timing come from the step lists and fields
        /// in Update, not from these arguments.
        /// </summary>
        public override void PlayClip(AudioClip clip, float volume = 1, float delay = 0)
        {
            mIsPlaying = true;
        }
        public override void Stop()
        {
            mIsPlaying = false;
        }
        internal override bool Update()
        {
            // False tells the caller nothing is playing, because the loop is off or has no
            // interval; true means the loop is active, even on frames where no clip starts.
            if (mIsPlaying == false || mLoopInterval <= 0)
                return false;
            if (Time.time < mNextPlayTime)
                return true;
            // The list pair is chosen on every step, so a change to footType takes effect at the
            // next step without a restart.
            switch (footType)
            {
                case FootType.Run:
                    mLeftStepClips = mLeftRunClips;
                    mRightStepClips = mRightRunClips;
                    break;
                case FootType.Walk:
                    mLeftStepClips = mLeftWalkClips;
                    mRightStepClips = mRightWalkClips;
                    break;
                case FootType.HorseRun:
                    mLeftStepClips = mHorseRunLFoot;
                    mRightStepClips = mHorseRunRFoot;
                    break;
                case FootType.HorseWalk:
                    mLeftStepClips = mHorseWalkLFoot;
                    mRightStepClips = mHorseWalkRFoot;
                    break;
                // Any other footType reports nothing playing and starts no step.
                default:
                    return false;
            }
            // The next step is timed from now: a step at 10.00 s with Interval 0.33 allows the
            // next one at 10.33 s, and late frames shift the rhythm rather than catching up.
            mNextPlayTime = Time.time + mLoopInterval;
            List<AudioClip> current = mIsLeft ? mLeftStepClips : mRightStepClips;
            AudioPlayState ps = mIsLeft ? mPlayStateList[0] : mPlayStateList[1];

            // The side flips before the empty check, so an empty list still uses up its turn and
            // the other foot plays at the following step.
            mIsLeft = !mIsLeft;
            if (current == null || current.Count == 0)
                return true;
            // Unity's integer Random.Range excludes the upper bound, giving an index from 0 to
            // Count - 1; the float ranges below include both ends.
            int index = Random.Range(0, current.Count);
            ps.originVolume = Random.Range(mVolumeRange.x, mVolumeRange.y);
            ps.source.pitch = UnityEngine.Random.Range(mPitchRange.x, mPitchRange.y);
            // The sampled volume is kept in originVolume and scaled by mVolume, e.g. 0.9 with an
            // mVolume of 0.5 gives 0.45.
            ps.source.volume = ps.originVolume * mVolume;
            ps.source.clip = current[index];
            ps.source.Play();
            return true;
        }
    }
}
