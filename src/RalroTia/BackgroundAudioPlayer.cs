/*
 * Plays one clip at a time on the first pooled source, replays it five seconds after it reaches
 * its end, and can fade it out over unscaled time. Its volume rules use ConfigVolume, taken from
 * the config's maximum volume, in place of the base player's Volume. Update always returns false,
 * so background music never triggers the mixer's ducking.
 */
using UnityEngine;
using AldaRix.Common;

namespace RalroTia
{
    public class BackgroundAudioPlayer : AudioPlayerBase
    {
        /// <summary>
        /// Gap in seconds between a clip ending and its replay.
        /// </summary>
        static readonly float BMGDelayTime = 5f;
        public BackgroundAudioPlayer(AudioPlayerVO config, GameObject host) : base(config, host)
        {
            mConfigVolume = config.VolRange.y;
        }
        private float mConfigVolume;
        /// <summary>
        /// The setter rewrites the volume of every source at once, playing or not.
        /// </summary>
        public float ConfigVolume
        {
            get
            {
                return mConfigVolume;
            }
            set
            {
                mConfigVolume = value;
                for (int i = 0; i < mPlayStateList.Count; i++)
                {
                    mPlayStateList[i].source.volume = mPlayStateList[0].originVolume * ConfigVolume * ParentVolume;
                }
            }
        }
        public override float ParentVolume
        {
            get
            {
                return mParentVolume;
            }
            set
            {
                if (mParentVolume == value)
                    return;

                mParentVolume = value;
                // Same backward pruning walk as the base setter; only playing sources are
                // rescaled.
                for (int i = PlayStateList.Count - 1; i >= 0; i--)
                {
                    AudioPlayState ps = PlayStateList[i];

                    if (!ps.source)
                    {
                        PlayStateList.RemoveAt(i);
                    }
                    else if (ps.source.isPlaying)
                        ps.source.volume = ConfigVolume * ps.originVolume * mParentVolume;
                }
            }
        }
        public override void PlayClip(AudioClip clip, bool loop, float volume = 1, float delay = 0, bool fadein = false)
        {
            // Any call cancels a running fade, even when the same clip is requested again.
            mIsFading = false;

            // Requesting the current clip restarts it only if it has stopped; a clip that is still
            // playing keeps its position.
            if (mPlayStateList[0].source.clip == clip)
            {
                if(!mPlayStateList[0].source.isPlaying)
                    mPlayStateList[0].source.Play();
                return;
            }

            // Resetting originVolume to 1 undoes whatever an earlier fade left behind.
            mPlayStateList[0].originVolume = 1f;
            // Start volume uses mVolume, ConfigVolume and ParentVolume.
            mPlayStateList[0].source.volume = mVolume * ConfigVolume * mParentVolume;
            mPlayStateList[0].source.clip = clip;
            mPlayStateList[0].source.Play();
        }
        public override void Stop()
        {
            // Unlike the base Stop, this loop does not remove destroyed sources from the pool.
            for (int i = 0; i < mPlayStateList.Count; i++)
            {
                if (mPlayStateList[i] != null && mPlayStateList[i].source != null)
                {
                    mPlayStateList[i].source.Stop();
                    mPlayStateList[i].source.clip = null;
                }
            }
        }
        public AudioClip GetCurrentClip()
        {
            // This and IsPlaying read only the first source, so the pool needs at least one.
            return mPlayStateList[0].source.clip;
        }
        public bool IsPlaying()
        {
            return mPlayStateList[0].source.isPlaying;
        }

        private float mFadeEndTime;
        private float mFadeLength;
        private bool mIsFading = false;
        public void Fadeout(float length)
        {
            mIsFading = true;

            // Example: Fadeout(2) at time 10 sets the end to 12; at 11.5, Update sets originVolume
            // to 0.25.
            mFadeEndTime = Time.unscaledTime + length;
            mFadeLength = length;
        }
        internal override bool Update()
        {
            for (int i = PlayStateList.Count - 1; i >= 0; i--)
            {
                AudioPlayState ps = PlayStateList[i];
                if (!ps.source)
                {
                    PlayStateList.RemoveAt(i);
                    continue;
                }

                // A clip within 0.01 s of its end is queued again with PlayDelayed, which gives
                // the five-second gap. This check runs whether or not a fade is active.
                if (ps.source.clip != null && ps.source.time >= ps.source.clip.length - 0.01f)
                {
                    ps.source.PlayDelayed(BMGDelayTime);
                }
            }

            if (!mIsFading)
                return false;

            // Once past the end time, fading stops and no further volume is written.
            if (Time.unscaledTime > mFadeEndTime)
            {
                mIsFading = false;
                return false;
            }


            for (int i = PlayStateList.Count - 1; i >= 0; i--)
            {
                AudioPlayState ps = PlayStateList[i];

                if (!ps.source)
                {
                    PlayStateList.RemoveAt(i);
                }
                else
                {
                    // Share of the fade still remaining, from 1 down toward 0. It is stored for
                    // every live source but applied only to playing ones.
                    ps.originVolume = (mFadeEndTime - Time.unscaledTime) / mFadeLength;

                    if (ps.source.isPlaying)
                        ps.source.volume = ConfigVolume * ps.originVolume * mParentVolume;
                }
            }
            return false;
        }
    }
}
