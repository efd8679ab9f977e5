/*
 * Plays one-shot or looping clips over a pool of play-state slots, each wrapping an AudioSource,
 * and chooses a slot by play mode. Override reuses an idle slot or else the one started longest
 * ago, Exclusive takes only an idle slot, and NoDuplicate takes any slot not already playing the
 * same clip. PlayClip sets the chosen slot's volume, pitch, clip and timing. Update, called
 * repeatedly, starts delayed clips, ramps fade-ins, frees finished slots by zeroing startTime and
 * clearing the clip, and reports whether anything is playing. A slot with startTime 0 counts as
 * idle, and PlayClip and Stop drop slots whose source has been destroyed.
 */
using System;
using UnityEngine;

namespace RalroTia
{
    public class MultiSoundAudioPlayer : AudioPlayerBase
    {
        private float mLastPlayedTime;

        /// <summary>
        /// Refreshed by each Update call: true only if some source was playing during that pass.
        /// </summary>
        private bool isPlaying = false;

        [SerializeField]
        private MultiSoundPlayerMode mPlayMode;
        [SerializeField]
        private Vector2 mVolumeRange = new Vector2(1.0f,1.0f);
        [SerializeField]
        private Vector2 mPitchRange = new Vector2(1.0f, 1.0f);

        public MultiSoundAudioPlayer(AudioPlayerVO config, GameObject host, MultiSoundPlayerMode mode = MultiSoundPlayerMode.Override) : base(config, host)
        {
            mPlayMode = mode;

            mPitchRange = config.PitchRange;
            mVolumeRange = config.VolRange;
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

        /// <summary>
        /// Update overwrites this on every call, so a value set from outside lasts only until the
        /// next Update.
        /// </summary>
        public bool _IsPlaying
        {
            set { isPlaying = value; }
            get { return isPlaying; }
        }

        public MultiSoundPlayerMode PlayMode
        {
            get { return mPlayMode; }
            set { mPlayMode = value; }
        }

        public override void PlayClip(AudioClip clip, bool loop, float volume = 1, float delay = 0, bool fadein = false)
        {
            // A missing clip or an empty pool makes the call do nothing.
            if (!clip || mPlayStateList.Count == 0)
                return;

            if (mPlayMode == MultiSoundPlayerMode.Override)
            {
                float minStartTime = float.PositiveInfinity;
                AudioPlayState pOH = null;  //可以重新替换的播放器

                // Scanning runs from the last slot down, so RemoveAt on a destroyed source does
                // not shift the slots still to be visited.
                for (int i = mPlayStateList.Count - 1; i >= 0; i--)
                {
                    AudioPlayState ps = mPlayStateList[i];
                    if (!ps.source)
                    {
                        mPlayStateList.RemoveAt(i);
                        continue;
                    }

                    // A clip already started on the same slot in this very frame is not started
                    // again, so repeated requests within one frame collapse into one.
                    if (ps.startTime == Time.time && ps.source.clip == clip)
                        return;

                    // An idle slot is taken at once; otherwise the slot with the smallest
                    // startTime wins. For example, with busy slots started at 3.0, 5.0 and 4.0 s,
                    // the slot started at 3.0 s is replaced.
                    if (ps.startTime == 0)
                    {
                        pOH = ps;
                        break;
                    }
                    else if (ps.startTime < minStartTime)
                    {
                        minStartTime = ps.startTime;
                        pOH = ps;
                    }
                }

                if (pOH != null)
                {
                    // The stored volume is a random pick from mVolumeRange times the caller's
                    // volume times ParentVolume, and mVolume then scales the source: 0.9 × 0.5 ×
                    // 1.0 = 0.45 is stored, and with an mVolume of 0.8 the source plays at 0.36.
                    pOH.originVolume = UnityEngine.Random.Range(mVolumeRange.x, mVolumeRange.y) * volume * ParentVolume;
                    pOH.startTime = Time.time;
                    pOH.delay = delay;
                    pOH.fadeIn = fadein;
                    pOH.source.Stop();
                    pOH.source.volume = pOH.originVolume * mVolume;
                    pOH.source.pitch = UnityEngine.Random.Range(mPitchRange.x, mPitchRange.y);
                    pOH.source.clip = clip;
                    pOH.source.loop = loop;
                    // Without fade-in, a positive delay leaves the source stopped for Update to
                    // start once the delay passes; with fade-in it starts now and Update ramps its
                    // volume over the delay.
                    if (delay <= 0 || fadein)
                    {
                        pOH.source.Play();
                    }
                }
            }
            else if (mPlayMode == MultiSoundPlayerMode.Exclusive)
            {
                // Only an idle slot is used; when every slot is busy the request is dropped rather
                // than interrupting a sound.
                for (int i = mPlayStateList.Count - 1; i >= 0; i--)
                {
                    AudioPlayState ps = mPlayStateList[i];
                    if (!ps.source)
                    {
                        mPlayStateList.RemoveAt(i);
                        continue;
                    }
                    if (ps.startTime == 0)
                    {
                        ps.originVolume = UnityEngine.Random.Range(mVolumeRange.x, mVolumeRange.y) * volume * ParentVolume;
                        ps.startTime = Time.time;
                        ps.delay = delay;
                        ps.fadeIn = fadein;
                        ps.source.Stop();
                        ps.source.volume = ps.originVolume * mVolume;
                        ps.source.pitch = UnityEngine.Random.Range(mPitchRange.x, mPitchRange.y);
                        ps.source.clip = clip;
                        ps.source.loop = loop;
                        if (delay <= 0 || fadein)
                        {
                            ps.source.Play();
                        }
                        return;
                    }
                }
            }
            else if (mPlayMode == MultiSoundPlayerMode.NoDuplicate)
            {
                for (int i = mPlayStateList.Count - 1; i >= 0; i--)
                {
                    AudioPlayState ps = mPlayStateList[i];
                    if (!ps.source)
                    {
                        mPlayStateList.RemoveAt(i);
                        continue;
                    }
                    // Slots already playing this same clip are skipped. The first other slot found
                    // from the end is taken even if it is playing a different clip, which is
                    // stopped. If every slot is playing this clip, nothing starts.
                    if (ps.source.isPlaying && ps.source.clip == clip)
                        continue;
                    ps.originVolume = UnityEngine.Random.Range(mVolumeRange.x, mVolumeRange.y) * volume * ParentVolume;
                    ps.startTime = Time.time;
                    ps.delay = delay;
                    ps.fadeIn = fadein;
                    ps.source.Stop();
                    ps.source.volume = ps.originVolume * mVolume;
                    ps.source.pitch = UnityEngine.Random.Range(mPitchRange.x, mPitchRange.y);
                    ps.source.clip = clip;
                    ps.source.loop = loop;
                    if (delay <= 0 || fadein)
                    {
                        ps.source.Play();
                    }
                    return;
                }
            }
        }

        internal override bool Update()
        {
            // The flag is recomputed from scratch each call; slots waiting out a delay do not
            // count as playing.
            _IsPlaying = false;
            for (int i = 0; i < mPlayStateList.Count; i++)
            {
                AudioPlayState ps = mPlayStateList[i];
                if (!ps.source)
                    continue;
                if (ps.source.isPlaying)
                {
                    if (ps.fadeIn && ps.delay > 0)
                    {
                        // The fade fraction is elapsed time over delay, clamped to 1, e.g. 0.5 s
                        // into a 2 s delay gives a volume factor of 0.25. Setting delay to 0 ends
                        // the fade. This ramp uses originVolume times mVolume.
                        float f = (Time.time - ps.startTime) / ps.delay;
                        if (f >= 1)
                        {
                            f = 1f;
                            ps.delay = 0;
                        }
                        ps.source.volume = ps.originVolume * mVolume * f;
                    }
                    _IsPlaying = true;
                    continue;
                }

                // A stopped source with no clip is already idle.
                if (!ps.source.clip)
                    continue;
                //需要delay 
                if (ps.delay > 0 && Time.time < ps.startTime + ps.delay)
                    continue;
                // After its delay a clip may still start until half its length later, and after
                // that it is dropped. For example, with startTime 10 s, delay 1 s and length 2 s,
                // it waits until 11 s, starts between 11 and 12 s, and its slot is freed if the
                // source is still stopped after 12 s.
                if (ps.delay > 0 && Time.time < ps.startTime + ps.delay + ps.source.clip.length * 0.5f)
                {
                    ps.source.Play();
                    continue;
                }

                // Reaching here means the clip finished or missed its start window, so the slot
                // returns to idle for PlayClip to reuse; a looping source never reaches this point
                // while it plays.
                ps.startTime = 0;
                ps.delay = 0;
                ps.source.clip = null;
            }
            return _IsPlaying;
        }

        /// <summary>
        /// Silences every slot and returns each one to idle, pruning destroyed sources while
        /// walking the list backwards.
        /// </summary>
        public override void Stop()
        {
            for (int i = mPlayStateList.Count - 1; i >= 0; i--)
            {
                AudioPlayState ps = mPlayStateList[i];
                if (!ps.source)
                {
                    mPlayStateList.RemoveAt(i);
                    continue;
                }

                ps.source.Stop();
                ps.source.clip = null;
                ps.startTime = 0;
                ps.delay = 0;
            }
        }

        /// <summary>
        /// Matches by clip name on any slot with a clip assigned, so a clip still waiting out its
        /// delay also counts even though it is not yet sounding.
        /// </summary>
        public bool IsPlayingClip(string name)
        {
            for (int i = 0; i < mPlayStateList.Count; i++)
            {
                AudioSource source = mPlayStateList[i].source;
                if (!source)
                    continue;
                if (source.clip && source.clip.name == name)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
