/*
 * Plain data records for network-loaded audio: a loaded clip with its load type and unload time,
 * and a pending request with its folder, callback and bundle.
 */
using System;
using UnityEngine;

namespace RalroTia
{
    //对象类
    internal class NetAudioClip
    {
        public string name;
        public AudioClip clip;
        public NetClipLoadType loadType;
        public float unloadTime;
    }

    internal class NetAudioRequest
    {
        public string fileName;
        public string folder;
        public NetClipLoadType loadType;
        public Action<AudioClip> onLoadCompleted;
        public AssetBundle activeBundle;
    }
}
