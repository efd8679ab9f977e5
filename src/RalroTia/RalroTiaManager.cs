/*
 * Loads audio clips from per-file asset bundles on demand and caches them by file name. It also
 * routes playback requests to the named players of an AudioPlayerMixer. A play call is served
 * straight from the clip cache when the clip is ready; otherwise it attaches a callback to a load
 * request that is already queued or in flight, or queues a new one. LateUpdate starts one queued
 * load per frame as a coroutine, updates the mixer, and evicts Dynamic clips whose unload time has
 * passed. Map loading, occupation-specific precaching, footsteps, background music and positional
 * ambient emitters all feed the same queue and cache.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.Common;

using NetAudioClip = RalroTia.NetAudioClip;
using NetAudioRequest = RalroTia.NetAudioRequest;

namespace RalroTia
{
    public class RalroTiaManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; read through Instance, which is null until the component has awoken.
        /// </summary>
        private static RalroTiaManager instance;

        /// <summary>
        /// Created in Awake, so InitializeConfigSettings and every playback method must run after
        /// Awake.
        /// </summary>
        private AudioPlayerMixer mAudioMixer;
        /// <summary>
        /// Loaded clips keyed by request file name. Entries stay until destroyed explicitly or, for
        /// Dynamic entries only, evicted by LateUpdate once unloadTime passes.
        /// </summary>
        private DictionaryView<string, NetAudioClip> mClipCachePool = new DictionaryView<string, NetAudioClip>();
        /// <summary>
        /// Scratch list for LateUpdate, which collects expired entries here first because the cache
        /// cannot be modified while it is being enumerated.
        /// </summary>
        private ListView<NetAudioClip> mTempRemoveList = new ListView<NetAudioClip>();

        /// <summary>
        /// Requests whose load coroutine has started, keyed by file name; LoadAudioClip removes its
        /// own entry on success and on failure.
        /// </summary>
        private DictionaryView<string, NetAudioRequest> mActiveAudioRequests = new DictionaryView<string, NetAudioRequest>();
        /// <summary>
        /// FIFO queue of requests not yet started; LateUpdate moves the head into
        /// mActiveAudioRequests once per frame.
        /// </summary>
        private ListView<NetAudioRequest> mAudioRequestWaitList = new ListView<NetAudioRequest>();

        /// <summary>
        /// Occupation whose Player clips are currently pinned; -1 means none, so the first
        /// OnLoadingMap has nothing to demote.
        /// </summary>
        private int mCurrentOcc = -1;
        /// <summary>
        /// One list of Player-type clip configs per occupation, indexed by the config's occ value,
        /// so only occupations 0 through 4 can be stored or selected.
        /// </summary>
        private ListView<AudioClipVO>[] mPlayerCachedClips = new ListView<AudioClipVO>[]
        {
            new ListView<AudioClipVO>(16),
            new ListView<AudioClipVO>(16),
            new ListView<AudioClipVO>(16),
            new ListView<AudioClipVO>(16),
            new ListView<AudioClipVO>(16)
        };
        /// <summary>
        /// Common clips collected by InitializeConfigSettings; PreloadCommonSound sets it to null
        /// once it has finished.
        /// </summary>
        private ListView<AudioClipVO> mPrecacheClips = new ListView<AudioClipVO>();

        /// <summary>
        /// AudioSources of the ambient emitters built by GenerateAmbSound; they are destroyed on
        /// the next call and toggled by StopAllAmbSound.
        /// </summary>
        private List<UnityEngine.AudioSource> AmbAudioSource = new List<UnityEngine.AudioSource>();

        /// <summary>
        /// Sound ID of the looping global ambience currently started through PlayGlobalAMB, so the
        /// next call can stop it when the ID changes.
        /// </summary>
        string GlobalAMBName = string.Empty;

        public static RalroTiaManager Instance
        {
            get { return instance; }
        }

        public AudioPlayerMixer AudioMixer
        {
            get { return mAudioMixer; }
        }

        void Awake()
        {
            // Last instance to awake wins; the object survives scene loads, so one manager serves
            // the whole session.
            instance = this;

            DontDestroyOnLoad(gameObject);
            gameObject.layer = LayerMask.NameToLayer("MUUI");

            mAudioMixer = new AudioPlayerMixer();
        }

        /// <summary>
        /// Sorts every configured clip by load type: Player clips go into their occupation's bucket
        /// and Common clips into the precache list. Clips of any other load type are loaded only
        /// when first played.
        /// </summary>
        public void InitializeConfigSettings()
        {
            var enumerator = ConfigSounds.AudioClips.GetEnumerator();
            while (enumerator.MoveNext())
            {
                AudioClipVO clipVo = enumerator.Current.Value;
                if (clipVo.LoadType == NetClipLoadType.Player)
                    mPlayerCachedClips[clipVo.occ].Add(clipVo);
                else if (clipVo.LoadType == NetClipLoadType.Common)
                    mPrecacheClips.Add(clipVo);
            }
            mAudioMixer.InitializeConfigSettings(gameObject);
        }

        /// <summary>
        /// Coroutine that loads the Common footstep clips one at a time and hands each to the
        /// footstep player's left or right, run or walk slot. It then drops the precache list, so a
        /// second run exits immediately.
        /// </summary>
        public IEnumerator PreloadCommonSound()
        {
            if (mPrecacheClips == null)
            {
                yield break;
            }

            for (int i = 0; i < mPrecacheClips.Count; ++i)
            {
                // Clips with no name are skipped before a request is built.
                if (String.IsNullOrEmpty(mPrecacheClips[i].Name)) continue;
                NetAudioRequest ar = new NetAudioRequest()
                {
                    fileName = mPrecacheClips[i].Name,
                    folder = mPrecacheClips[i].Folder,
                    loadType = mPrecacheClips[i].LoadType
                };
                // Checked in order, so a name such as "Walk_R_01" reaches the fourth branch and
                // becomes a right walking clip. A name that matches none of the four is skipped
                // and never loaded here.
                if (mPrecacheClips[i].Name.Contains("Run_L"))
                {
                    ar.onLoadCompleted += (clip) =>
                    {
                        AudioMixer.FootStepPlayer.AddLeftClip(clip, FootType.Run);
                    };
                }
                else if (mPrecacheClips[i].Name.Contains("Run_R"))
                {
                    ar.onLoadCompleted += (clip) =>
                    {
                        AudioMixer.FootStepPlayer.AddRightClip(clip, FootType.Run);
                    };
                }
                else if (mPrecacheClips[i].Name.Contains("Walk_L"))
                {
                    ar.onLoadCompleted += (clip) =>
                    {
                        AudioMixer.FootStepPlayer.AddLeftClip(clip, FootType.Walk);
                    };
                }
                else if (mPrecacheClips[i].Name.Contains("Walk_R"))
                {
                    ar.onLoadCompleted += (clip) =>
                    {
                        AudioMixer.FootStepPlayer.AddRightClip(clip, FootType.Walk);
                    };
                }
                else
                {
                    continue;
                }

                // Registered as active before loading, so PlaySoundClip calls made meanwhile
                // attach to this request instead of queuing a duplicate.
                mActiveAudioRequests.Add(ar.fileName, ar);
                // Waiting on the nested coroutine makes the loads strictly sequential.
                yield return StartCoroutine(LoadAudioClip(ar));
            }
            mPrecacheClips.Clear();
            mPrecacheClips = null;
        }

        /// <summary>
        /// Queues the mount footstep clip for soundID unless it is unknown, already cached, already
        /// waiting or already loading. When it loads, the clip is handed to the footstep player's
        /// horse slot.
        /// </summary>
        public void LoadMountFootStepSound(string soundID)
        {
            AudioClipVO soundVo;
            if (!ConfigSounds.AudioClips.TryGetValue(soundID, out soundVo))
            {
                return;
            }
            if (mClipCachePool.ContainsKey(soundID))
            {
                return;
            }
            for (var i = 0; i < mAudioRequestWaitList.Count; ++i)
            {
                if (mAudioRequestWaitList[i].fileName == soundID)
                {
                    return;
                }
            }
            if (mActiveAudioRequests.ContainsKey(soundID))
            {
                return;
            }

            NetAudioRequest audioRequest = new NetAudioRequest()
            {
                fileName = soundVo.Name,
                folder = soundVo.Folder,
                loadType = soundVo.LoadType
            };
            audioRequest.onLoadCompleted += (clip) =>
            {
                AudioMixer.FootStepPlayer.AddHorse(clip);
            };
            // Only queued here; LateUpdate starts the actual load.
            mAudioRequestWaitList.Add(audioRequest);
        }

        /// <summary>
		/// Called before the main module loads a map.
        /// Make cleanup here for sounds.
        /// Register following precached sound and add to the AudioRequest queue.
		/// </summary>
		public void OnLoadingMap(int leaderOccupation)
        {
            // Same occupation as last time: the queue, in-flight loads and pinned clips are all
            // kept as they are.
            if (mCurrentOcc == leaderOccupation)
                return;

            // Pending requests and any playback callbacks attached to them are discarded.
            mAudioRequestWaitList.Clear();

            // Safely cleanup for active audio requests.
            var enumerator = mActiveAudioRequests.GetEnumerator();
            while (enumerator.MoveNext())
            {
                NetAudioRequest ar = enumerator.Current.Value;
                if (ar.activeBundle)
                {
                    // Bundles still open by interrupted loads are unloaded without their loaded
                    // assets, because StopAllCoroutines below keeps those coroutines from reaching
                    // their own Unload call.
                    ar.activeBundle.Unload(false);
                    ar.activeBundle = null;
                }
            }
            mActiveAudioRequests.Clear();
            // Stops every coroutine on this component, including PreloadCommonSound if it is still
            // running.
            StopAllCoroutines();

            // The old occupation's cached clips are demoted to Dynamic, so LateUpdate evicts them
            // once their unloadTime passes.
            if (mCurrentOcc >= 0)
            {
                ListView<AudioClipVO> cachedClips = mPlayerCachedClips[mCurrentOcc];
                for (int i = 0; i < cachedClips.Count; ++i)
                {
                    NetAudioClip ac;
                    if (mClipCachePool.TryGetValue(cachedClips[i].Name, out ac))
                    {
                        ac.loadType = NetClipLoadType.Dynamic;
                    }
                }
            }
            // leaderOccupation indexes mPlayerCachedClips directly, so it must be 0 to 4.
            mCurrentOcc = leaderOccupation;
            ListView<AudioClipVO> newCachedClips = mPlayerCachedClips[mCurrentOcc];
            for (int i = 0; i < newCachedClips.Count; ++i)
            {
                NetAudioClip ac;
                // Cached clips of the new occupation are pinned as Player so they are never
                // evicted; missing ones are queued with their configured load type.
                if (mClipCachePool.TryGetValue(newCachedClips[i].Name, out ac))
                {
                    ac.loadType = NetClipLoadType.Player;
                }
                else
                {
                    mAudioRequestWaitList.Add(new NetAudioRequest()
                    {
                        fileName = newCachedClips[i].Name,
                        folder = newCachedClips[i].Folder,
                        loadType = newCachedClips[i].LoadType
                    });
                }
            }
        }

        /// <summary>
        /// Starts soundID as the global ambience with a 5-second delay and fade-in. A different
        /// current ambience is stopped and its clip destroyed first. With game music closed,
        /// nothing new starts, and the name stays cleared when the old one was stopped.
        /// </summary>
        public void PlayGlobalAMB(string soundID)
        {
            // Requesting the same ID again skips the stop and falls through to PlaySound.
            if (!System.String.IsNullOrEmpty(GlobalAMBName))
            {
                if (GlobalAMBName != soundID)
                {
                    StopSound(GlobalAMBName);
                    GlobalAMBName = null;
                }
            }

            if (AldaRix.GameEngine.Logic.Global.Data.SysSetting.CloseGameMusic)
            {
                return;
            }

            PlaySound(soundID, 1f, 5f, true);
            GlobalAMBName = soundID;
        }

        /// <summary>
        /// Plays a configured sound on its configured player. IDs missing from the config are still
        /// tried as a one-shot Dynamic clip on the "Role" player from the "Battle" folder.
        /// </summary>
        public void PlaySound(string soundID, float volume = 1.0f, float delay = 0.0f, bool fadein = false)
        {
            if (ConfigSounds.AudioClips == null)
                return;

            // Global audio mute blocks every sound routed through here.
            if (AldaRix.GameEngine.Logic.Global.Data.SysSetting.mCloseGameAudio)
            {
                return;
            }

            AudioClipVO clipVo;
            if (!ConfigSounds.AudioClips.TryGetValue(soundID, out clipVo))
            {
                PlaySoundClip("Role", NetClipLoadType.Dynamic, soundID, "Battle", volume, delay, false, fadein);
                return;
            }
            if (clipVo == null)
                return;
            PlaySoundClip(clipVo.Player, clipVo.LoadType, clipVo.Name, clipVo.Folder, volume, delay, clipVo.Loop, fadein);
        }

        /// <summary>
        /// Plays an NPC voice line, arbitrating between the NPC_Normal, SYSTEM and NPC_Event
        /// players. An already playing copy of the same file is left alone, and nothing plays when
        /// the clip's own player is missing.
        /// </summary>
        public void PlayNPCTalkSound(string soundFile, string folderName = "")
        {
            if (AldaRix.GameEngine.Logic.Global.Data.SysSetting.CloseGameMusic)
            {
                return;
            }

            AudioClipVO clipVo;
            if (!ConfigSounds.AudioClips.TryGetValue(soundFile, out clipVo))
            {
                return;
            }
            if (clipVo == null)
                return;

            MultiSoundAudioPlayer soundPlayer = AudioMixer.GetPlayer(clipVo.Player);
            MultiSoundAudioPlayer tempSoundPlayer1 = AudioMixer.GetPlayer("NPC_Normal");
            MultiSoundAudioPlayer systemSoundPlayer = AudioMixer.GetPlayer("SYSTEM");
            MultiSoundAudioPlayer npcAudioPlayer = AudioMixer.GetPlayer("NPC_Event");
            if (soundPlayer != null)
            {
                // 播放相同的声音

                if (soundPlayer.IsPlayingClip(soundFile))
                {
                    return;
                }

                // Ambient NPC chatter yields when an event or system line is playing, but only
                // when both of those players exist. Otherwise it replaces any chatter already
                // playing.
                if (clipVo.Player == "NPC_Normal")
                {
                    if (npcAudioPlayer != null && systemSoundPlayer != null)
                    {
                        if (npcAudioPlayer._IsPlaying || systemSoundPlayer._IsPlaying)
                        {
                            return;
                        }
                    }
                    if (tempSoundPlayer1 != null && tempSoundPlayer1._IsPlaying)
                    {
                        tempSoundPlayer1.Stop();
                    }
                }
                else if (clipVo.Player == "SYSTEM")
                {
                    if (npcAudioPlayer != null && tempSoundPlayer1 != null)
                    {
                        if (npcAudioPlayer._IsPlaying)
                        {
                            npcAudioPlayer.Stop();
                        }
                        if (tempSoundPlayer1._IsPlaying)
                        {
                            tempSoundPlayer1.Stop();
                        }
                        if (systemSoundPlayer != null && systemSoundPlayer._IsPlaying)
                        {
                            systemSoundPlayer.Stop();
                        }
                    }
                }
                else if (clipVo.Player == "NPC_Event")
                {
                    if (systemSoundPlayer != null && tempSoundPlayer1 != null)
                    {
                        if (systemSoundPlayer._IsPlaying)
                        {
                            systemSoundPlayer.Stop();
                        }
                        if (tempSoundPlayer1._IsPlaying)
                        {
                            tempSoundPlayer1.Stop();
                        }
                        if (npcAudioPlayer._IsPlaying)
                        {
                            npcAudioPlayer.Stop();
                        }
                    }
                }
                // Voice clips load as Dynamic, so they are evicted after playback. The folder
                // defaults to "Vox/NPC" when none is given.
                PlaySoundClip(clipVo.Player, NetClipLoadType.Dynamic, soundFile, 
                    string.IsNullOrEmpty(folderName) ? "Vox/NPC" : folderName, 1f, 0.0f, false, false);
            }
        }

        /// <summary>
        /// Assumes an "NPC_Event" player exists in the mixer.
        /// </summary>
        public void StopNPCTalkSound()
        {
            AudioMixer.GetPlayer("NPC_Event").Stop();
        }

        /// <summary>
        /// Stops the background music and frees its clip. The matching cache entry is removed first
        /// so nothing later plays a destroyed clip from the pool.
        /// </summary>
        public void StopBackGroundSound()
        {
            if (AudioMixer == null || AudioMixer.BackgroundPlayer == null)
                return;

            AudioClip clip = AudioMixer.BackgroundPlayer.GetCurrentClip();
            var it = mClipCachePool.GetEnumerator();
            while (it.MoveNext())
            {
                NetAudioClip ac = it.Current.Value;
                // Only the first entry holding the clip is removed; the break also ends
                // enumeration before the dictionary has changed further.
                if (ac.clip == clip)
                {
                    ac.clip = null;
                    mClipCachePool.Remove(it.Current.Key);
                    break;
                }
            }

            AudioMixer.StopBackground();

            DestroyImmediate(clip, true);
        }

        public void StopPlaySound()
        {
            AudioMixer.StopAllSound();
        }

        /// <summary>
        /// Stops every source on the clip's configured player that holds a clip named clipName,
        /// detaches the clip, then destroys the cached clip. The next play reloads it from its
        /// bundle.
        /// </summary>
        public void StopSound(string clipName)
        {
            AudioClipVO clipVo;
            if (!ConfigSounds.AudioClips.TryGetValue(clipName, out clipVo) || clipVo == null)
                return;

            MultiSoundAudioPlayer soundPlayer = AudioMixer.GetPlayer(clipVo.Player); ;

            if (soundPlayer != null)
            {
                for (int i = 0; i < soundPlayer.PlayStateList.Count; i++)
                {
                    // Matching relies on the loaded asset's name equalling the sound ID, which
                    // holds when bundle asset names equal file names, as LoadAudioClip assumes.
                    if (soundPlayer != null &&
                        soundPlayer.PlayStateList[i] != null &&
                        soundPlayer.PlayStateList[i].source != null &&
                        soundPlayer.PlayStateList[i].source.clip != null &&
                        soundPlayer.PlayStateList[i].source.clip.name == clipName)
                    {
                        soundPlayer.PlayStateList[i].source.Stop();
                        soundPlayer.PlayStateList[i].source.clip = null;
                    }
                }
            }

            DestroyAudioClip(clipName);
        }

        // 检查指定的配置声音是否正在播放中
        public bool IsPlayingClip(string clipName)
        {
            AudioClipVO clipVo;
            if (ConfigSounds.AudioClips.TryGetValue(clipName, out clipVo) && clipVo != null)
            {
                MultiSoundAudioPlayer soundPlayer = AudioMixer.GetPlayer(clipVo.Player); ;
                if (soundPlayer != null)
                {
                    for (int i = 0; i < soundPlayer.PlayStateList.Count; i++)
                    {
                        if (soundPlayer != null &&
                            soundPlayer.PlayStateList[i] != null &&
                            soundPlayer.PlayStateList[i].source != null &&
                            soundPlayer.PlayStateList[i].source.clip != null &&
                            soundPlayer.PlayStateList[i].source.clip.name == clipName)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Plays soundFile as background music from "Music/MAP". The cached clip is used if its
        /// data is loaded; otherwise playback attaches to a pending or active load, or a new
        /// Scene-type request is queued. Scene clips are not evicted by LateUpdate.
        /// </summary>
        public void PlayBackgroundSound(string soundFile)
        {
            if (string.IsNullOrEmpty(soundFile))
                return;

            NetAudioClip clip;
            if (mClipCachePool.TryGetValue(soundFile, out clip))
            {
                if (clip.clip)
                {
                    // A cached clip whose data is not loaded is destroyed and dropped, then
                    // requested again below like a cache miss.
                    if (clip.clip.loadState != AudioDataLoadState.Loaded)
                    {
                        MUDebug.LogWarning("AudioClip data not loaded : " + clip.name);
                        DestroyImmediate(clip.clip, true);
                        mClipCachePool.Remove(soundFile);
                    }
                    else
                    {
                        PlayBackgroundClip(clip.clip);
                        return;
                    }
                }
                else mClipCachePool.Remove(soundFile);
            }

            for (var i = 0; i < mAudioRequestWaitList.Count; ++i)
            {
                if (mAudioRequestWaitList[i].fileName == soundFile)
                {
                    mAudioRequestWaitList[i].onLoadCompleted += (a) =>
                    {
                        PlayBackgroundClip(a);
                    };
                    return;
                }
            }

            NetAudioRequest request;
            if (mActiveAudioRequests.TryGetValue(soundFile, out request))
            {
                request.onLoadCompleted += (a) =>
                {
                    PlayBackgroundClip(a);
                };
                return;
            }

            request = new NetAudioRequest()
            {
                fileName = soundFile,
                folder = "Music/MAP",
                loadType = NetClipLoadType.Scene
            };
            request.onLoadCompleted += (a) =>
            {
                PlayBackgroundClip(a);
            };
            mAudioRequestWaitList.Add(request);
        }

        //停止所有环境音
        public void StopAllAmbSound(bool isStop)
        {
            for (int i = 0; i < AmbAudioSource.Count; i++)
            {
                if (AmbAudioSource[i] != null)
                    AmbAudioSource[i].enabled = !isStop;
            }
        }

        /// <summary>
        /// 产生环境音
        /// </summary>
        /// <param name="mapCode"></param>
        public void GenerateAmbSound(int mapCode)
        {
            for (int i = 0; i < AmbAudioSource.Count; i++)
            {
                if (AmbAudioSource[i])
                {
                    GameObject.Destroy(AmbAudioSource[i].gameObject);
                }
            }

            AmbAudioSource.Clear();

            // Looks for the player config named "AMB_3D"; ambPlayerVo ends as null when none
            // matches, and that null is then passed to every emitter player.
            var it = ConfigSounds.AudioPlayers.GetEnumerator();
            AudioPlayerVO ambPlayerVo = null;
            while (it.MoveNext())
            {
                ambPlayerVo = it.Current.Value;
                if (ambPlayerVo.Name == "AMB_3D")
                    break;
                ambPlayerVo = null;
            }

            ListView<AMBSoundVO> soundVoList;
            if (!ConfigSounds.AmbSounds.TryGetValue(mapCode, out soundVoList) || soundVoList == null)
                return;

            // Create an gameObject and MultiSoundAudioPlayer attached.
            for (int i = 0; i < soundVoList.Count; ++i)
            {
                AudioClipVO clipVo;
                if (!ConfigSounds.AudioClips.TryGetValue(soundVoList[i].name, out clipVo) || clipVo == null)
                    continue;

                GameObject emitter = new GameObject("AMB Audio Source");
                emitter.transform.position = soundVoList[i].position;

                // Each emitter gets its own player object, registered with the mixer under the
                // shared AMB_3D config so the mixer updates it.
                MultiSoundAudioPlayer soundPlayer = new MultiSoundAudioPlayer(ambPlayerVo, emitter, MultiSoundPlayerMode.Override);
                AudioMixer.AddToPlayerDic(ambPlayerVo, soundPlayer);

                // The source is read back from the emitter after the player has been built on it,
                // then set up as fully 3D with linear falloff between the configured ranges.
                UnityEngine.AudioSource source = emitter.GetComponent<UnityEngine.AudioSource>();
                source.loop = true;
                source.spatialBlend = 1.0f;
                source.minDistance = soundVoList[i].minRange;
                source.maxDistance = soundVoList[i].maxRange;
                source.rolloffMode = UnityEngine.AudioRolloffMode.Linear;
                source.dopplerLevel = (float)soundVoList[i].Doppler;
                source.spread = (float)soundVoList[i].Spread;
                AmbAudioSource.Add(source);

                Fx3DAmbSoundPlayer fxPlayer = emitter.AddComponent<Fx3DAmbSoundPlayer>();
                fxPlayer.player = soundPlayer;
                fxPlayer.clipName = clipVo.Name;

                // Playback is attached to whichever request already exists for the clip: first an
                // active load, then a waiting one, and only then a newly queued Scene request.
                // This keeps one load per clip even when several emitters share it.
                NetAudioRequest audioRequest;
                if (mActiveAudioRequests.TryGetValue(clipVo.Name, out audioRequest))
                {
                    audioRequest.onLoadCompleted += (a) =>
                        {
                            // The music setting is checked when the load completes, not when the
                            // emitter is built.
                            if (AldaRix.GameEngine.Logic.Global.Data.SysSetting.CloseGameMusic)
                            {
                                return;
                            }

                            soundPlayer.PlayClip(a, true, 1f, 0f, false);
                        };
                    continue;
                }

                bool FoundInWaitedList = false;
                for (var j = 0; j < mAudioRequestWaitList.Count; ++j)
                {
                    if (mAudioRequestWaitList[j].fileName == clipVo.Name)
                    {
                        mAudioRequestWaitList[j].onLoadCompleted += (a) =>
                            {
                                if (AldaRix.GameEngine.Logic.Global.Data.SysSetting.CloseGameMusic)
                                {
                                    return;
                                }

                                soundPlayer.PlayClip(a, true, 1f, 0f, false);
                            };
                        FoundInWaitedList = true;
                        break;
                    }
                }
                if (FoundInWaitedList)
                    continue;

                NetAudioRequest request = new NetAudioRequest()
                {
                    fileName = clipVo.Name,
                    folder = clipVo.Folder,
                    loadType = NetClipLoadType.Scene
                };
                request.onLoadCompleted += (a) =>
                    {
                        if (AldaRix.GameEngine.Logic.Global.Data.SysSetting.CloseGameMusic)
                        {
                            return;
                        }

                        soundPlayer.PlayClip(a, true, 1f, 0f, false);
                    };
                mAudioRequestWaitList.Add(request);
            }
        }

        /// <summary>
        /// Starts or stops the footstep player. Starting sets the horse ID, gait and step interval
        /// before playing with a null clip. Global audio mute turns a start request into a stop.
        /// </summary>
        public void SetFootStepActive(bool active, FootType footType = FootType.Walk, float interval = 0.0f, int horseID = -1)
        {
            if (AudioMixer.FootStepPlayer == null)
                return;

            if (active && !AldaRix.GameEngine.Logic.Global.Data.SysSetting.mCloseGameAudio)
            {
                AudioMixer.FootStepPlayer.SetHorseID(horseID);
                AudioMixer.FootStepPlayer.footType = footType;
                AudioMixer.FootStepPlayer.Interval = interval;
                AudioMixer.FootStepPlayer.PlayClip(null, 1.0f, 0.0f);
            }
            else
            {
                AudioMixer.FootStepPlayer.Stop();
            }
        }

        /// <summary>
        /// Removes the cached clip for soundFile and destroys it with its asset data; sources still
        /// holding it are not stopped here.
        /// </summary>
        public void DestroyAudioClip(string soundFile)
        {
            if (String.IsNullOrEmpty(soundFile)) return;

            NetAudioClip ac;
            if (mClipCachePool.TryGetValue(soundFile, out ac))
            {
                mClipCachePool.Remove(soundFile);
                DestroyImmediate(ac.clip, true);
            }
        }

        /// <summary>
        /// Per-frame driver. It starts at most one queued load per frame, so a burst of requests is
        /// spread over that many frames.
        /// </summary>
        void LateUpdate()
        {
            if (mAudioRequestWaitList != null && mAudioRequestWaitList.Count > 0)
            {
                var ar = mAudioRequestWaitList[0];
                mAudioRequestWaitList.RemoveAt(0);
                // The request is registered as active before its coroutine starts, so later play
                // calls attach to it.
                mActiveAudioRequests.Add(ar.fileName, ar);
                StartCoroutine(LoadAudioClip(ar));
            }

            if (mAudioMixer != null)
            {
                mAudioMixer.Update();
            }

            // Expiry example: a 3-second Dynamic clip loaded or replayed at t = 100 gets
            // unloadTime 118 and is evicted on the first LateUpdate after t = 118. Player, Scene
            // and Common entries are never evicted here.
            var it = mClipCachePool.GetEnumerator();
            while (it.MoveNext())
            {
                NetAudioClip ac = it.Current.Value;
                if (mTempRemoveList != null && ac != null && ac.loadType == NetClipLoadType.Dynamic && ac.unloadTime < Time.time)
                {
                    mTempRemoveList.Add(ac);
                }
            }
            if (mTempRemoveList != null && mTempRemoveList.Count > 0)
            {
                for (int i = 0; i < mTempRemoveList.Count; i++)
                {
                    if (mTempRemoveList[i] != null)
                    {
                        AudioClip oldClip = mTempRemoveList[i].clip;
                        string name = mTempRemoveList[i].name;

                        DestroyImmediate(oldClip, true);
                        mClipCachePool.Remove(name);

                        // The evicted object's name and clip are cleared, so any stale reference
                        // to it holds nothing playable.
                        mTempRemoveList[i].name = String.Empty;
                        mTempRemoveList[i].clip = null;
                    }
                }

                mTempRemoveList.Clear();
            }
        }

        // Play the clip in a background audio player.
        void PlayBackgroundClip(AudioClip clip)
        {
            if (!clip)
                return;
            if (null == AudioMixer.BackgroundPlayer)
                return;
            if (0 == AudioMixer.BackgroundPlayer.PlayStateList.Count)
                return;
            if (AldaRix.GameEngine.Logic.Global.Data.SysSetting.CloseGameMusic)
            {
                return;
            }

            AudioClip clip1 = AudioMixer.BackgroundPlayer.GetCurrentClip();

            AudioMixer.BackgroundPlayer.PlayClip(clip, false, 1f, 0f, false);

            // After switching, the previous clip is destroyed and its cache entry removed, unless
            // it is the same clip being replayed.
            if (clip1)
            {
                if (clip1 != clip)
                {
                    var it = mClipCachePool.GetEnumerator();
                    while (it.MoveNext())
                    {
                        NetAudioClip ac = it.Current.Value;
                        if (ac.clip == clip1)
                        {
                            ac.clip = null;
                            mClipCachePool.Remove(it.Current.Key);
                            break;
                        }
                    }

                    DestroyImmediate(clip1, true);
                }
            }
        }

        /// <summary>
        /// Shared playback path. On a cache hit with loaded data it plays at once and pushes
        /// unloadTime to now plus clip length plus 15 s; for example, a 2 s clip played at t = 50
        /// expires at 67. Otherwise it attaches to a waiting or active request or queues a new one,
        /// so concurrent calls for one file cause one load.
        /// </summary>
        void PlaySoundClip(string playerName, NetClipLoadType loadType,
            string soundFile, string folder, float volume, float delay, bool loop, bool fadein)
        {
            if (String.IsNullOrEmpty(soundFile)) return;

            MultiSoundAudioPlayer soundPlayer = AudioMixer.GetPlayer(playerName);

            NetAudioClip ac;
            if (mClipCachePool.TryGetValue(soundFile, out ac))
            {
                if (ac.clip)
                {
                    if (ac.clip.loadState != AudioDataLoadState.Loaded)
                    {
                        MUDebug.LogWarning("AudioClip data not loaded : " + ac.name);
                        DestroyImmediate(ac.clip, true);
                        mClipCachePool.Remove(soundFile);
                        // A stale entry is reloaded with the load type it had in the cache, not
                        // the caller's.
                        loadType = ac.loadType;
                    }
                    else
                    {
                        ac.unloadTime = Time.time + ac.clip.length + 15f;
                        soundPlayer.PlayClip(ac.clip, loop, volume, delay, fadein);
                        return;
                    }
                }
                else
                    mClipCachePool.Remove(soundFile);
            }

            for (var i = 0; i < mAudioRequestWaitList.Count; ++i)
            {
                if (mAudioRequestWaitList[i].fileName == soundFile)
                {
                    mAudioRequestWaitList[i].onLoadCompleted += (a) =>
                    {
                        soundPlayer.PlayClip(a, loop, volume, delay, fadein);
                    };
                    return;
                }
            }

            NetAudioRequest request;
            if (mActiveAudioRequests.TryGetValue(soundFile, out request))
            {
                request.onLoadCompleted += (a) =>
                {
                    soundPlayer.PlayClip(a, loop, volume, delay, fadein);
                };
                return;
            }

            // Looping clips load as Scene so LateUpdate never evicts them mid-loop; one-shots keep
            // the given load type.
            request = new NetAudioRequest()
            {
                fileName = soundFile,
                folder = folder,
                loadType = loop ? NetClipLoadType.Scene : loadType
            };
            request.onLoadCompleted += (a) =>
            {
                soundPlayer.PlayClip(a, loop, volume, delay, fadein);
            };
            mAudioRequestWaitList.Add(request);
        }

        /// <summary>
        /// Loads one clip from its own asset bundle:
        /// persistentDataPath/Audio/folder/fileName.unity3d, falling back to the same path under
        /// streamingAssetsPath when the first file does not exist. On success it caches the clip
        /// and then runs the request's callbacks. On either failure it only logs and removes the
        /// active entry, so attached callbacks never run.
        /// </summary>
        IEnumerator LoadAudioClip(NetAudioRequest request)
        {
            string filePath = new System.Text.StringBuilder(Application.persistentDataPath)
                .Append("/Audio/")
                .Append(request.folder).Append('/')
                .Append(request.fileName).Append(".unity3d").ToString();

            if (!File.Exists(filePath))
            {
                filePath = new System.Text.StringBuilder(Application.streamingAssetsPath)
                    .Append("/Audio/")
                    .Append(request.folder).Append('/')
                    .Append(request.fileName).Append(".unity3d").ToString();
            }

            AssetBundleCreateRequest abc = AssetBundle.LoadFromFileAsync(filePath);
            yield return abc;

            AssetBundle ab = abc.assetBundle;
            if (ab == null)
            {
                Debug.LogError("Load Assetbundle Failed at Path " + filePath);
                mActiveAudioRequests.Remove(request.fileName);
                yield break;
            }
            request.activeBundle = ab;

            AssetBundleRequest asr = ab.LoadAssetAsync<AudioClip>(request.fileName);
            yield return asr;

            AudioClip clip = asr.asset as AudioClip;
            // The bundle is unloaded without its loaded assets, so the AudioClip stays usable
            // while the bundle's file memory is released.
            request.activeBundle.Unload(false);
            request.activeBundle = null;
            if (!clip)
            {
                MUDebug.LogError("Failed to Load Audio Asset From Bundle " + request.fileName);
                mActiveAudioRequests.Remove(request.fileName);
                yield break;
            }

            // The fresh entry gets the same length-plus-15-second expiry that PlaySoundClip
            // applies on replay.
            NetAudioClip ac = new NetAudioClip()
            {
                clip = clip,
                name = request.fileName,
                unloadTime = Time.time + clip.length + 15f,
                loadType = request.loadType
            };
            // Indexer assignment replaces any entry already cached under this name rather than
            // adding a duplicate key.
            mClipCachePool[request.fileName] = ac;

            // The active entry is removed before the callbacks run, so a callback that requests
            // the same file finds it in the cache instead of attaching to a finished request.
            mActiveAudioRequests.Remove(request.fileName);
            if (request.onLoadCompleted != null)
            {
                request.onLoadCompleted(clip);
            }
        }
    }
}
