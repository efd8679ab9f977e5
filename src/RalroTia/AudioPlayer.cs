/*
 * Keeps a fixed pool of 2D AudioSource components on one host GameObject and pairs each with an
 * AudioPlayState holding that source's own base volume. It also holds the volume rules the player
 * subclasses share. A playing source's output is rebuilt as player Volume times the state's
 * originVolume times ParentVolume, so the mixer's category level and the player's own level can
 * change independently. Each pass over the pool walks backwards and drops states whose component
 * has been destroyed, so removal never shifts an entry that is still to be visited.
 */
using System;
using UnityEngine;
using AldaRix.Common;
 
namespace RalroTia
{
    /// <summary>
    /// Record for one pooled source. Only source is filled at creation, so originVolume and the
    /// other fields start at zero until a subclass writes them.
    /// </summary>
    public class AudioPlayState
    {
        public AudioSource source;
        public float delay;
        public float startTime;
        public float originVolume;
        public bool fadeIn;
    }
    public class AudioPlayerBase
    {
        protected string mName;
        protected AudioPlayerType mPlayerType;
        protected ListView<AudioPlayState> mPlayStateList = new ListView<AudioPlayState>();
        protected int mPoolSize = 1;
        protected float mParentVolume = 1;
        protected float mVolume = 1;

        /// <summary>
        /// Adds config.SourceCount AudioSource components to sourceHost with spatialBlend 0, which
        /// makes them fully 2D. A SourceCount of zero or less leaves the pool empty.
        /// </summary>
        public AudioPlayerBase(AudioPlayerVO config, GameObject sourceHost)
        {
            mName = config.Name;
            mPlayerType = (AudioPlayerType)config.PlayerType;
            mPoolSize = config.SourceCount;
            mVolume = config.PlayerVolume;
            for(int i = 0; i < mPoolSize; i++)
            {
                AudioSource source = sourceHost.AddComponent<AudioSource>();
                source.spatialBlend = 0;
                mPlayStateList.Add(new AudioPlayState(){source = source});
            }
        }
        public ListView<AudioPlayState> PlayStateList
        {
            get { return mPlayStateList; }
        }
        public string Name
        {
            get { return mName; }
        }
        public AudioPlayerType PlayerType
        {
            get { return mPlayerType; }
        }
        public int PoolSize
        {
            get { return mPoolSize; }
        }
        public virtual float ParentVolume
        {
            get
            {
                return mParentVolume;
            }
            set
            {
                // Equal values return early and skip the pool walk, so the mixer can write the
                // same level every frame.
                if (mParentVolume == value)
                    return;

                mParentVolume = value;
                // Walking from the end lets RemoveAt drop a destroyed source without skipping the
                // next entry; Unity's bool check is false for a destroyed component. Example:
                // Volume 0.8, originVolume 0.5 and parent 0.3333 give about 0.133. Sources that
                // are not playing are left untouched.
                for (int i = PlayStateList.Count - 1; i >= 0; i--)
                {
                    AudioPlayState ps = PlayStateList[i];
                    if (!ps.source)
                    {
                        PlayStateList.RemoveAt(i);
                    }
                    else if (ps.source.isPlaying)
                        ps.source.volume = mVolume * ps.originVolume * mParentVolume;
                }
            }
        }
        public float Volume
        {
            get
            {
                return mVolume;
            }
            set
            {
                if (mVolume == value)
                    return;

                mVolume = value;
                // Same pruning walk and same three-factor product as the ParentVolume setter, so
                // both factors combine identically.
                for (int i = PlayStateList.Count - 1; i >= 0; i--)
                {
                    AudioPlayState ps = PlayStateList[i];

                    if (!ps.source)
                    {
                        PlayStateList.RemoveAt(i);
                    }
                    else if (ps.source.isPlaying)
                        ps.source.volume = mVolume * ps.originVolume * mParentVolume;
                }
            }
        }
        public virtual void Stop()
        {
            // Destroyed sources are pruned here too; live ones are stopped and lose their clip
            // reference.
            for (int i = PlayStateList.Count - 1; i >= 0; i--)
            {
                AudioPlayState ps = PlayStateList[i];
                if (!ps.source)
                {
                    PlayStateList.RemoveAt(i);
                }
                else
                {
                    ps.source.Stop();
                    ps.source.clip = null;
                }
            }
        }
        /// <summary>
        /// 播放新的clilp,其他clip将停止
        /// </summary>
        public virtual void PlayClip(AudioClip clip, bool loop, float volume = 1, float delay = 0, bool fadein = false)
        {
        }
        /// <summary>
        /// 当前播放器将播放该clip
        /// </summary>
        public virtual void PlayClip(AudioClip clip, float volume = 1, float delay = 0)
        {
        }
        /// <summary>
        /// 播放器管理， 比如声音淡出
        /// </summary>
        /// <returns> return true ： 该播放器在PlayingQueue中</returns>
        internal virtual bool Update()
        {
            // The base player never reports activity. The mixer ORs this result per category to
            // decide ducking, so only a subclass returning true can start ducking for its
            // category.
            return false;
        }
        /// <summary>
        /// 添加一个source到池中
        /// </summary>
        /// <param name="source"></param>
        internal void AddSource(AudioSource source)
        {
            // The appended state starts with zero originVolume and zero delay.
            mPlayStateList.Add(new AudioPlayState() { source = source });
        }
        /// <summary>
        /// 从池中移除一个source
        /// </summary>
        internal void RemoveSource()
        {
            // Removes the newest entry first, so sources from the constructor go last. The
            // component is destroyed only if it still exists.
            if (mPlayStateList.Count == 0)
                return;

            AudioPlayState ps = mPlayStateList[mPlayStateList.Count - 1];
            mPlayStateList.RemoveAt(mPlayStateList.Count - 1);

            if (ps.source)
                UnityEngine.Object.Destroy(ps.source);
        }
    }
}
