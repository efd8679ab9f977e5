/*
 * Plain data holders for the UI engine: a head-icon record that pairs an image url with its target
 * widget and size, an empty base class for context data, and a coroutine paired with a flag.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;

namespace AldaRix.UIEngine
{
    /// <summary>
    /// 头像贴图数据
    /// </summary>
    public class HeadIconTexture
    {
        public string url;                  // 链接地址
        public UITexture texture;    // 头像贴图
        /// <summary>
        /// TMItemUIBase.SetHeadIconTex sets this to the requested size minus an offset, e.g. 80 - 5
        /// = 75.
        /// </summary>
        public int textureWidth;           // 贴图宽度
        public int textureHeight;          // 贴图高度
    }

    /// <summary>
    /// 界面context数据基类
    /// </summary>
    public class UIContextDataBase
    {
    }

    public class StartCoroutineInfo
    {
        public IEnumerator routine;
        public bool isMainGame;
    }
}
