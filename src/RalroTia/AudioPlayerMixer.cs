/*
 * Sorts every configured audio player into one of seven category lists and pushes each category's
 * volume into its players' ParentVolume. A separate non-UI factor is written into each
 * multi-channel player's own Volume. InitializeConfigSettings builds the players from
 * ConfigSounds.AudioPlayers, so PreloadConfig has to fill that table first. Update, called each
 * frame, ticks the players and then ducks categories in the order CG, VOX, UI: it saves the
 * category volumes once in the Copy fields and writes them back when nothing triggers ducking.
 * muteAll and UnmuteAll keep their own snapshot in the Mute fields, and ducking is held off while
 * muted.
 */
using UnityEngine;
using System.Collections.Generic;
using AldaRix.Common;
using Mellalia.Contract;

namespace RalroTia
{
    public class AudioPlayerMixer
    {
        /// <summary>
        /// Holds only the multi-channel players, keyed by config name. Update, StopAllSound,
        /// GetPlayer and the non-UI factor reach players only through this table, not through the
        /// category lists.
        /// </summary>
        private DictionaryView<string, MultiSoundAudioPlayer> mMultiPlayers = new DictionaryView<string, MultiSoundAudioPlayer>();
        public DictionaryView<string, MultiSoundAudioPlayer>.Enumerator PlayerEnumerator
        {
            get
            {
                return mMultiPlayers.GetEnumerator();
            }
        }
        // 音效策略
        /////////////////////////////////////////////////////////////////////////////
        //CG音量
        public ListView<AudioPlayerBase> Game_CGPlayers = new ListView<AudioPlayerBase>();
        private float mGame_CGVolume = 1;

        /// <summary>
        /// Each category setter stores the value and forwards it to every listed player's
        /// ParentVolume with no equality check; the players themselves skip the work when the value
        /// is unchanged.
        /// </summary>
        public float Game_CGVolume
        {
            get { return mGame_CGVolume; }
            set
            {
                mGame_CGVolume = value;
                for (int i = 0; i < Game_CGPlayers.Count; i++)
                {
                    Game_CGPlayers[i].ParentVolume = mGame_CGVolume;
                }
            }
        }
        // VOX音量
        public ListView<AudioPlayerBase> Game_VOXPlayers = new ListView<AudioPlayerBase>();
        private float mGame_VOXVolume = 1;

        public float Game_VOXVolume
        {
            get { return mGame_VOXVolume; }
            set
            {
                mGame_VOXVolume = value;
                for (int i = 0; i < Game_VOXPlayers.Count; i++)
                {
                    Game_VOXPlayers[i].ParentVolume = mGame_VOXVolume;
                }
            }
        }
        //场景音量
        public ListView<AudioPlayerBase> Game_MAPPlayers = new ListView<AudioPlayerBase>();
        private float mGame_MAPVolume = 1;

        public float Game_MAPVolume
        {
            get { return mGame_MAPVolume; }
            set
            {
                mGame_MAPVolume = value;
                for (int i = 0; i < Game_MAPPlayers.Count; i++)
                {
                    if (Game_MAPPlayers[i] as BackgroundAudioPlayer != null)
                    {
                        (Game_MAPPlayers[i] as BackgroundAudioPlayer).ParentVolume = mGame_MAPVolume;
                    }
                    else
                    { 
                        Game_MAPPlayers[i].ParentVolume = mGame_MAPVolume;
                    }
                }
            }
        }
        //UI音量
        public ListView<AudioPlayerBase> Game_UIPlayers = new ListView<AudioPlayerBase>();
        private float mGame_UIVolume = 1;

        public float Game_UIVolume
        {
            get { return mGame_UIVolume; }
            set
            {
                mGame_UIVolume = value;
                for (int i = 0; i < Game_UIPlayers.Count; i++)
                {
                    Game_UIPlayers[i].ParentVolume = mGame_UIVolume;
                }
            }
        }

        //按键音音量
        public ListView<AudioPlayerBase> Game_ButtonPlayers = new ListView<AudioPlayerBase>();
        private float mGame_ButtonVolume = 1;

        public float Game_ButtonVolume
        {
            get { return mGame_ButtonVolume; }
            set
            {
                mGame_ButtonVolume = value;
                for (int i = 0; i < Game_ButtonPlayers.Count; i++)
                {
                    Game_ButtonPlayers[i].ParentVolume = mGame_ButtonVolume;
                }
            }
        }
        //玩法音量
        public ListView<AudioPlayerBase> Game_PlayPlayers = new ListView<AudioPlayerBase>();
        private float mGame_PlayVolume = 1;

        public float Game_PlayVolume
        {
            get { return mGame_PlayVolume; }
            set
            {
                mGame_PlayVolume = value;
                for (int i = 0; i < Game_PlayPlayers.Count; i++)
                {
                    Game_PlayPlayers[i].ParentVolume = mGame_PlayVolume;
                }
            }
        }
        //环境音量
        public ListView<AudioPlayerBase> Game_AMBPlayers = new ListView<AudioPlayerBase>();
        private float mGame_AMBVolume = 1;

        public float Game_AMBVolume
        {
            get { return mGame_AMBVolume; }
            set
            {
                mGame_AMBVolume = value;
                for (int i = 0; i < Game_AMBPlayers.Count; i++)
                {
                    Game_AMBPlayers[i].ParentVolume = mGame_AMBVolume;
                }
            }
        }
        // 音效策略
        /////////////////////////////////////////////////////////////////////////////
        

        private BackgroundAudioPlayer mBGPlayer;
        private FootStepAudioPlayer mFootStepPlayer;

        private bool mBackgroundMusicMute = false;

        private bool mBattleSoundMute = false;

        /// <summary>
        /// Only a real change recomputes the non-UI factor. There is no getter, so the flag is
        /// visible only through its effect on volumes.
        /// </summary>
        public bool BattleSoundMute
        {
            set
            {
                if (mBattleSoundMute == value)
                {
                    return;
                }
                mBattleSoundMute = value;
                UpdateNoneUISoundVolume();
            }
        }

        public bool BackgroundMusicMute
        {
            set
            {
                // Muting forces the background player's Volume to 0. Setting false stores the flag
                // but leaves that volume as it is.
                mBackgroundMusicMute = value;
                if (mBackgroundMusicMute)
                {
                    mBGPlayer.Volume = 0;
                }
            }
        }

        // 按声道音量控制, 战斗状态下背景音为0  ui状态下背景音为0.3333f，其他为1
        private bool mUIWindowOpen = false;
        /// <summary>
        /// An open UI window lowers the non-UI factor to 0.3333, unless battle mute or voice talk
        /// already force it to 0.
        /// </summary>
        public bool UIWindowOpen
        {
            set
            {
                if (value == mUIWindowOpen)
                    return;

                mUIWindowOpen = value;
                UpdateNoneUISoundVolume();
            }
        }
        private bool mIsVoiceTalking = false;
        public bool IsVoiceTalking
        {
            set
            {
                if (mIsVoiceTalking == value)
                    return;

                mIsVoiceTalking = value;
                // Recomputes the factor first, then zeroes the background player, which is not in
                // mMultiPlayers and so never receives the factor. Ending the talk does not restore
                // it here.
                UpdateNoneUISoundVolume();
                if(mIsVoiceTalking)// 聊天的时候暂时静音大地音
                {
                    mBGPlayer.Volume = 0;
                }
            }
        }
        public BackgroundAudioPlayer BackgroundPlayer
        {
            get { return mBGPlayer; }
        }
        public FootStepAudioPlayer FootStepPlayer
        {
            get
            {
                return mFootStepPlayer;
            }
        }


        /// <summary>根据PalyVO设置MultiAudioPlayer的时候添加到类变量当中</summary>
        public void AddToPlayerDic(AudioPlayerVO playerVO, MultiSoundAudioPlayer MultiPlayer)
        {
            // Adds the player to a category list only. It is not put into mMultiPlayers, so Update
            // neither ticks it nor writes the non-UI factor into it, but category volume changes
            // do reach it. Any PlayerType not matched here lands in the VOX list.
            if (playerVO.PlayerType == (int)AudioPlayerType.Game_AMB)
            {
                Game_AMBPlayers.Add(MultiPlayer);
            }
            else if (playerVO.PlayerType == (int)AudioPlayerType.Game_BUTTON)
            {
                Game_ButtonPlayers.Add(MultiPlayer);
            }
            else if (playerVO.PlayerType == (int)AudioPlayerType.Game_CG)
            {
                Game_CGPlayers.Add(MultiPlayer);
            }
            else if (playerVO.PlayerType == (int)AudioPlayerType.Game_MAP)
            {
                Game_MAPPlayers.Add(MultiPlayer);
            }
            else if (playerVO.PlayerType == (int)AudioPlayerType.Game_PLAY)
            {
                Game_PlayPlayers.Add(MultiPlayer);
            }
            else if (playerVO.PlayerType == (int)AudioPlayerType.Game_UI)
            {
                Game_UIPlayers.Add(MultiPlayer);
            }
            else
            {
                Game_VOXPlayers.Add(MultiPlayer);
            }
        }
        public void Remove3DAMBPlayer(MultiSoundAudioPlayer player)
        {
            // Only detaches the player from AMB category volume changes; its sources are neither
            // stopped nor destroyed.
            Game_AMBPlayers.Remove(player);
        }
        
        
        /// <summary>初始化时，根据声音配置初始化音效播放器</summary>
        internal void InitializeConfigSettings(GameObject asObject)
        {
            // Each config entry becomes one player whose AudioSources are created on asObject. The
            // MAP entry becomes the background player and MISC_Footstep the footstep player; both
            // are kept outside mMultiPlayers.
            DictionaryView<string, AudioPlayerVO>.Enumerator itor = ConfigSounds.AudioPlayers.GetEnumerator();
            while (itor.MoveNext())
            {
                AudioPlayerVO vo = itor.Current.Value;

                AudioPlayerBase playerType = null;
                // 背景音乐
                if (vo.Name == AudioPlayerName.MAP.ToString())
                {
                    mBGPlayer = new BackgroundAudioPlayer(vo, asObject);
                    playerType = mBGPlayer;
                }
                // Footstep音乐
                else if (vo.Name == AudioPlayerName.MISC_Footstep.ToString())
                {
                    mFootStepPlayer = new FootStepAudioPlayer(vo, asObject);
                    playerType = mFootStepPlayer;
                }
                else if( vo.Name == AudioPlayerName.AMB_3D.ToString())
                {
                    // AMB_3D gets no player here and joins no category list, since continue skips
                    // the category step below.
                    continue;
                }
                // 多通道播放器
                else
                {
                    // Every other entry becomes a multi-channel player in Override mode, reachable
                    // by name through GetPlayer.
                    MultiSoundAudioPlayer MultiPlayer = new MultiSoundAudioPlayer(vo, asObject, MultiSoundPlayerMode.Override);
                    playerType = MultiPlayer;
                    mMultiPlayers.Add(vo.Name, MultiPlayer);
                    
                }
                
                
                // Same type-to-list mapping as AddToPlayerDic, with unmatched types going to VOX,
                // but applied to all three kinds of player.
                if (vo.PlayerType == (int)AudioPlayerType.Game_AMB)
                {
                    Game_AMBPlayers.Add(playerType);
                }
                else if (vo.PlayerType == (int)AudioPlayerType.Game_BUTTON)
                {
                    Game_ButtonPlayers.Add(playerType);
                }
                else if (vo.PlayerType == (int)AudioPlayerType.Game_CG)
                {
                    Game_CGPlayers.Add(playerType);
                }
                else if (vo.PlayerType == (int)AudioPlayerType.Game_MAP)
                {
                    Game_MAPPlayers.Add(playerType);
                }
                else if (vo.PlayerType == (int)AudioPlayerType.Game_PLAY)
                {
                    Game_PlayPlayers.Add(playerType);
                }
                else if (vo.PlayerType == (int)AudioPlayerType.Game_UI)
                {
                    Game_UIPlayers.Add(playerType);
                }
                else
                {
                    Game_VOXPlayers.Add(playerType);
                }
            }
        }

        public MultiSoundAudioPlayer GetPlayer(string playerName)
        {
            MultiSoundAudioPlayer mPlayer;
            // Background, footstep and AMB_3D names are not in this table.
            mMultiPlayers.TryGetValue(playerName, out mPlayer);
            return mPlayer;            
        }
        public void StopAllSound()
        {
            var e = mMultiPlayers.GetEnumerator();


            while (e.MoveNext())
            {
                // Stops only the multi-channel players; the background and footstep players keep
                // playing.
                e.Current.Value.Stop();
            }
        }

        /// <summary>
        /// True between muteAll and UnmuteAll. While it is set, Update skips all ducking.
        /// </summary>
        private bool ChangeMute = false;
        /// <summary>
        /// Snapshot taken by muteAll and written back by UnmuteAll. The Button category has no slot
        /// and is not muted.
        /// </summary>
        private float MuteGame_CGVolume;
        private float MuteGame_VOXVolume;
        private float MuteGame_MAPVolume;
        private float MuteGame_UIVolume;
        private float MuteGame_PlayVolume;
        private float MuteGame_AMBVolume;
        
        public void muteAll()
        {
            // The snapshot is taken only on the first call, so a second muteAll does not save the
            // zeros written by the first. While ducking is active, VOX, MAP, UI, Play and AMB are
            // taken from the pre-duck Copy fields; CG is never ducked, so its current value is
            // used. Example: with VOX playing and MAP ducked to 0.6 from 0.9, the saved MAP value
            // is 0.9.
            if(!ChangeMute)
            {
                MuteGame_CGVolume = Game_CGVolume;
                MuteGame_VOXVolume = ChangeVolume ? CopyGame_VOXVolume : Game_VOXVolume;
                MuteGame_MAPVolume = ChangeVolume ? CopyGame_MAPVolume : Game_MAPVolume;
                MuteGame_UIVolume  = ChangeVolume ? CopyGame_UIVolume : Game_UIVolume;
                MuteGame_PlayVolume = ChangeVolume ? CopyGame_PlayVolume : Game_PlayVolume;
                MuteGame_AMBVolume = ChangeVolume ? CopyGame_AMBVolume : Game_AMBVolume;
            }
            
            ChangeMute = true;
            // Clearing ChangeVolume stops Update from writing the Copy values back over the mute.
            // After UnmuteAll, Update takes a fresh copy from the restored values if ducking is
            // still needed.
            ChangeVolume = false;
            Game_CGVolume = 0;
            Game_VOXVolume = 0;
            Game_MAPVolume = 0;
            Game_UIVolume = 0;
            Game_PlayVolume = 0;
            Game_AMBVolume = 0;
        }
        
        public void UnmuteAll()
        {
            if (ChangeMute)
            {
                // Without a preceding muteAll this does nothing, so the zero-initialized Mute
                // fields are never applied.
                ChangeMute = false;
                Game_CGVolume = MuteGame_CGVolume;
                Game_VOXVolume = MuteGame_VOXVolume;
                Game_MAPVolume = MuteGame_MAPVolume;
                Game_UIVolume = MuteGame_UIVolume;
                Game_PlayVolume = MuteGame_PlayVolume;
                Game_AMBVolume = MuteGame_AMBVolume;
            }
        }

        // 停止背景音乐播放
        public void StopBackground()
        {
            // mBGPlayer is set only when the config has a MAP entry.
            mBGPlayer.Stop();
        }

        /// <summary>
        /// True while Update holds the category volumes in a ducked state; the Copy fields hold the
        /// values to restore. CG has no slot because ducking never changes it.
        /// </summary>
        private bool ChangeVolume = false;        
        private float CopyGame_VOXVolume;
        private float CopyGame_MAPVolume;        
        private float CopyGame_UIVolume;
        private float CopyGame_PlayVolume;
        private float CopyGame_AMBVolume;

        private bool mIsPlayingBattleSound;
        private bool mIsPlayingGameCGSound = false;
        private bool mIsPlayingGameVOXSound = false;
        /// <summary>
        /// Public and not reset by Update, unlike the CG and VOX flags, so whoever sets it must
        /// also clear it to end UI ducking.
        /// </summary>
        public bool mIsPlayingGameUISound = false;
        public void Update()
        {
            // The CG and VOX flags are rebuilt from scratch every frame from the players' Update
            // results.
            mIsPlayingBattleSound = false;
            mIsPlayingGameCGSound = false;
            mIsPlayingGameVOXSound = false;
            var e = mMultiPlayers.GetEnumerator();
            while (e.MoveNext())
            {
                var player = e.Current.Value;
                // Writes the current non-UI factor onto every multi player each frame; the player
                // named "UI" keeps its case from UpdateNoneUISoundVolume, muted but never dimmed.
                player.Volume = player.Name != "UI" ? mOtherSoundVolume : (mBattleSoundMute || mIsVoiceTalking) ? 0 : 1;

                if (player.PlayerType == AudioPlayerType.Game_CG)
                {
                    // Any CG or VOX player reporting activity marks its category for ducking; the
                    // OR keeps earlier results within the same frame.
                    mIsPlayingGameCGSound |= e.Current.Value.Update();
                }
                else if(player.PlayerType == AudioPlayerType.Game_VOX)
                {
                    mIsPlayingGameVOXSound |= e.Current.Value.Update();
                }
                else
                {
                    e.Current.Value.Update();
                }               
            }

            // The background and footstep players are ticked after the multi-channel players, but
            // their results do not feed ducking.
            if (mBGPlayer != null)
                mBGPlayer.Update();

            if (mFootStepPlayer != null)
                mFootStepPlayer.Update();


            if (ChangeMute)
            {
                // Ducking is suspended while everything is muted.
            }
            else if (mIsPlayingGameCGSound)
            {
                // The snapshot is taken only on the first ducked frame, so later frames do not
                // copy values that are already ducked. Cutscene sound silences every category
                // except CG itself and Button.
                if (!ChangeVolume)
                {
                    CopyGame_VOXVolume = Game_VOXVolume;
                    CopyGame_MAPVolume = Game_MAPVolume;
                    CopyGame_UIVolume  = Game_UIVolume;
                    CopyGame_PlayVolume = Game_PlayVolume;
                    CopyGame_AMBVolume = Game_AMBVolume;
                }
                ChangeVolume = true;
                Game_VOXVolume = 0;
                Game_MAPVolume = 0;
                Game_UIVolume = 0;
                Game_PlayVolume = 0;
                Game_AMBVolume = 0;
            }
            else if (mIsPlayingGameVOXSound)
            {
                // VOX ducks the rest to 0.6 and restores VOX itself from the copy. This matters
                // when CG ducking, which zeroed VOX, hands over directly to VOX. Example: copies
                // of MAP 1 and VOX 0.8 give MAP 0.6 and VOX 0.8.
                if (!ChangeVolume)
                {
                    CopyGame_VOXVolume = Game_VOXVolume;
                    CopyGame_MAPVolume = Game_MAPVolume;
                    CopyGame_UIVolume = Game_UIVolume;
                    CopyGame_PlayVolume = Game_PlayVolume;
                    CopyGame_AMBVolume = Game_AMBVolume;
                }
                ChangeVolume = true;
                Game_VOXVolume = CopyGame_VOXVolume;
                Game_MAPVolume = 0.6f;
                Game_UIVolume = 0.6f;
                Game_PlayVolume = 0.6f;
                Game_AMBVolume = 0.6f;
            }
            else if (mIsPlayingGameUISound)
            {
                // UI ducking halves MAP, Play and AMB only. VOX and UI keep whatever they held,
                // including zeros left by an earlier CG frame.
                if (!ChangeVolume)
                {                    
                    CopyGame_VOXVolume = Game_VOXVolume;
                    CopyGame_MAPVolume = Game_MAPVolume;
                    CopyGame_UIVolume = Game_UIVolume;
                    CopyGame_PlayVolume = Game_PlayVolume;
                    CopyGame_AMBVolume = Game_AMBVolume;
                }
                ChangeVolume = true;
                Game_MAPVolume = 0.5f;
                Game_PlayVolume = 0.5f;
                Game_AMBVolume = 0.5f;
            }
            else
            {
                // With no trigger, the saved values are written back once and the flag is cleared,
                // so changes made after that point are not overwritten.
                if(ChangeVolume)
                {
                    Game_VOXVolume = CopyGame_VOXVolume;
                    Game_MAPVolume = CopyGame_MAPVolume;
                    Game_UIVolume = CopyGame_UIVolume;
                    Game_PlayVolume = CopyGame_PlayVolume;
                    Game_AMBVolume = CopyGame_AMBVolume;
                    ChangeVolume = false;
                }
                
            }
            
        }

        /// <summary>
        /// Last factor applied. UpdateNoneUISoundVolume compares against it to skip the player walk
        /// when the flags change but the result does not.
        /// </summary>
        private float mCurrentSoundVolume = 1f;
        // 背景墙的音量为背景音量
        private float mTargetBGMusicVolume = 0.3f;
        /// <summary>
        /// Read by Update every frame, so the factor is reapplied even to players whose Volume was
        /// changed elsewhere.
        /// </summary>
        private float mOtherSoundVolume = 1f;
        // 更新背景墙音量
        private void UpdateNoneUISoundVolume()
        {
            // Priority order: battle mute or voice talk give 0, otherwise an open UI window gives
            // 0.3333, otherwise 1. Example: UI open while voice talking gives 0.
            float volume = 1f;
            if (mBattleSoundMute || mIsVoiceTalking)
            {
                volume = 0f;
            }
            else if (mUIWindowOpen)
            {
                volume = 0.3333f;
            }

            if (mCurrentSoundVolume == volume)
                return;

            mCurrentSoundVolume = volume;
            mOtherSoundVolume = volume;

            var e = mMultiPlayers.GetEnumerator();
            while (e.MoveNext())
            {
                var player = e.Current.Value;
                // The player named "UI" is never dimmed by an open window, only silenced by battle
                // mute or voice talk.
                if (player.Name != "UI")
                {
                    player.Volume = mCurrentSoundVolume;
                }
                else
                {
                    player.Volume = (mBattleSoundMute || mIsVoiceTalking) ? 0 : 1;
                }
            }

            if (mFootStepPlayer != null)
            {
                // The footstep player is outside mMultiPlayers, so it gets the factor only here,
                // not from Update.
                mFootStepPlayer.Volume = mCurrentSoundVolume;
            }
        }
    }
}
