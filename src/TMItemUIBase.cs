/*
 * Replaces a widget's sprite with an NGUI texture that shows an occupation placeholder, then
 * requests the player's real head image from CacheImgManager and fills it in when the callback
 * arrives. m_HeadIconTexDic maps each openid to the widgets waiting for that player's image.
 * SetHeadIconTex first removes the widget from every list, then registers it under the new openid,
 * so only the most recent request reaches a given widget. HeadIconLoadCallBack walks the list for
 * the loaded item and either assigns a still texture or starts a GIF-decoding coroutine on this
 * behaviour. OnDestroy empties the map and stops those coroutines.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;

/// <summary>
/// TM UI 基类,负责头像贴图的加载和设置
/// </summary>
public class TMItemUIBase : MonoBehaviour
{
    // openid-头像贴图的映射
    DictionaryView<string, ListView<HeadIconTexture>> m_HeadIconTexDic = new DictionaryView<string, ListView<HeadIconTexture>>();

    /// <summary>
    /// Clearing the lists and the map makes any later load callback find no entry and return.
    /// StopAllCoroutines also halts GIF decoding that SetGifTexture started on this behaviour.
    /// </summary>
    public virtual void OnDestroy()
    {
        DictionaryView<string, ListView<HeadIconTexture>>.Enumerator iter = m_HeadIconTexDic.GetEnumerator();
        while (iter.MoveNext())
        {
            KeyValuePair<string, ListView<HeadIconTexture>> kv = iter.Current;
            if (kv.Value != null)
                iter.Current.Value.Clear();
        }
        iter.Dispose();
        m_HeadIconTexDic.Clear();
        StopAllCoroutines();
    }

    /// <summary>
    /// tex是否已在某openid 对应的列表中
    /// </summary>
    private bool isInHeadIconTexList( UITexture tex, string openid, string headUrl)
    {
        // A false result means "not registered", so the caller goes on to reload.
        if (tex == null || string.IsNullOrEmpty(openid) || !m_HeadIconTexDic.ContainsKey(openid))
            return false;

        ListView<HeadIconTexture> list = null;
        if (m_HeadIconTexDic.TryGetValue(openid, out list))
        {
            if (list == null)
                return false;
            for (int i = 0; i < list.Count; i++)
            {
                HeadIconTexture temp = list[i];
                // A match needs both the same url and the same widget. The same widget with a new
                // url counts as not loaded.
                if (string.Equals(temp.url, headUrl)
                    && temp.texture == tex)
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 根据url获得头像贴图
    /// </summary>
    /// <param name="go">头像控件</param>
    /// <param name="openid">玩家id</param>
    /// <param name="headUrl">头像链接</param>
    /// <param name="hight">控件height</param>
    /// <param name="width">控件width</param>
    public void SetHeadIconTex(GameObject go, Occupation occupation, string openid, string headUrl, int hight = 80, int width = 80, int offset = 5, bool checkInList = false)
    {
        // The final image size is the requested size minus offset. With the defaults, 80 - 5 gives
        // a 75x75 texture.
        if (null == go)
        {
            MUDebug.LogError("请勿给空的GameObject设置HeadIcon");
            return;
        }

        if (checkInList)
        {
            UITexture tex = go.GetComponent<UITexture>();
            // 头像重复,不重复加载了
            if (tex != null && isInHeadIconTexList(tex, openid, headUrl))
            {
                return;
            }
        }
        
        // Any running GIF is stopped so its animation cannot keep drawing over the new image.
        UniGifTexture uniGif = go.GetComponent<UniGifTexture>();
        if (uniGif)
        {
            uniGif.Stop();
        }
        UISprite temp = go.GetComponent<UISprite>();
        //需要depth
        int depth = -1;
        // The sprite's depth and size are captured before it is destroyed, so the replacement
        // texture takes its place in the draw order. If there is no sprite, depth stays -1 and the
        // texture keeps its own values.
        int height = -1;
        int sourceWidth = -1;
        if (temp != null)
        {
            depth = temp.depth;
            height = temp.height;
            sourceWidth = temp.width;
        }
        GameObject.Destroy(temp);

        // On repeat calls this returns the UITexture that already exists, which is why the sweep
        // below can match entries by reference.
        UITexture newTex = NGUITools.AddMissingComponent<UITexture>(go) as UITexture;
        if (depth > -1)
        {
            newTex.depth = depth;
            newTex.height = height;
            newTex.width = sourceWidth;
        }
        // The occupation icon is the placeholder shown until the real head image arrives. The
        // callback disables this component when it does.
        ShowNetImage imgCmp = NGUITools.AddMissingComponent<ShowNetImage>(newTex.gameObject) as ShowNetImage;
        if (imgCmp)
        {
            imgCmp.enabled = true;
            imgCmp.OverrideTexture = true;
            imgCmp.URL = ZhuanZhiDataManager.GetOccupationHeadIcon(occupation);
        } 

        // Entries left for this widget by an earlier player or url are dropped, so their loads no longer reach it.
        DictionaryView<string, ListView<HeadIconTexture>>.Enumerator staleIter = m_HeadIconTexDic.GetEnumerator();
        while (staleIter.MoveNext())
        {
            ListView<HeadIconTexture> staleList = staleIter.Current.Value;
            if (staleList == null)
                continue;
            // The loop walks backwards so RemoveAt does not skip the element that slides into the
            // freed slot.
            for (int i = staleList.Count - 1; i >= 0; i--)
            {
                if (staleList[i] != null && staleList[i].texture == newTex)
                    staleList.RemoveAt(i);
            }
        }
        staleIter.Dispose();

        // When sharing is closed, the widget keeps the placeholder and no load is requested.
        if (!ShareManager.ShareOpen)
        {
            return;
        }
        
        if (string.IsNullOrEmpty(openid) || string.IsNullOrEmpty(headUrl))
        {
            return;
        }

        bool bGuest = false;
        // An openid with the "G_" prefix counts as a guest. Guests are neither registered nor
        // loaded, so they keep the placeholder.
        if (openid.StartsWith("G_"))
        {
            bGuest = true;
        }

        if (!bGuest)
        {
            HeadIconTexture iconTex = new HeadIconTexture() { url = headUrl, texture = newTex, textureHeight = hight - offset, textureWidth = width - offset };
            
            ListView<HeadIconTexture> list = null;
            if (m_HeadIconTexDic.TryGetValue(openid, out list))
            {
                if (list == null)
                    list = new ListView<HeadIconTexture>();
                list.Add(iconTex);
            }
            else
            {
                list = new ListView<HeadIconTexture>();
                list.Add(iconTex);
                m_HeadIconTexDic.Add(openid, list);
            }
            
            // The result arrives through HeadIconLoadCallBack, which applies it to every widget in
            // the list under the item's id.
            CacheImgManager.Instance.LoadImgItem(openid, headUrl, HeadIconLoadCallBack);
        }
	}

    private void HeadIconLoadCallBack(CacheImgManager.CacheImgItem imgItem)
    {
        // Unity's overloaded bool check is false once this component has been destroyed, so a late
        // callback does nothing.
        if (!this)
        {
            return;
        }
        if (imgItem == null)
        {
            return;
        }

        ListView<HeadIconTexture> list = null;
        // The lookup uses imgItem.id, so widgets are only found when that id matches an openid key
        // in the map.
        if (!m_HeadIconTexDic.TryGetValue(imgItem.id, out list))
            return;
        if (list == null)
            return;
        for (int i = 0; i < list.Count; i++)
        {
            // If applying an entry throws, that entry is removed. The i-- step keeps the index on
            // the element that moves into its slot.
            try
            {
                HeadIconTexture iconTexture = list[i];
                if (iconTexture != null && iconTexture.texture)
                {
                    switch (imgItem.imgType)
                    {
                        // A still image turns off the placeholder and any GIF player, then assigns
                        // the decoded texture.
                        case CacheImgManager.CacheImgItem.ImgType.JPG:
                        case CacheImgManager.CacheImgItem.ImgType.PNG:
                            ShowNetImage picImgCmp = iconTexture.texture.gameObject.GetComponent<ShowNetImage>();
                            if (picImgCmp)
                            {
                                picImgCmp.OverrideTexture = false;
                                picImgCmp.enabled = false;
                            }
                            UniGifTexture uiGifCmp = iconTexture.texture.gameObject.GetComponent<UniGifTexture>();
                            if (uiGifCmp)
                            {
                                uiGifCmp.Stop();
                            }
                            SetTexture(iconTexture, imgItem.texture);
                            break;
                        case CacheImgManager.CacheImgItem.ImgType.GIF:
                            ShowNetImage imgCmp = iconTexture.texture.gameObject.GetComponent<ShowNetImage>();
                            if (imgCmp)
                            {
                                imgCmp.OverrideTexture = false;
                                imgCmp.enabled = false;
                            }
                            // The GIF path attaches a UniGifTexture that draws into the same
                            // UITexture, applies the stored size, then starts decoding from the
                            // raw bytes.
                            UniGifTexture uniGifTex = NGUITools.AddMissingComponent<UniGifTexture>(iconTexture.texture.gameObject);
							iconTexture.texture.height = iconTexture.textureHeight;
                    		iconTexture.texture.width = iconTexture.textureWidth;
                            uniGifTex.rawImage = iconTexture.texture;
                            SetGifTexture(uniGifTex, imgItem.bytes);
                            break;
                    }
                }
            }
            catch (Exception)
            {
                list.RemoveAt(i);
                i--;
            }
        }
    }

    private void SetTexture(HeadIconTexture iconTexture, Texture2D tex, bool autoSize = true)
    {
        if (iconTexture == null || iconTexture.texture == null || tex == null)
            return;

        // After the texture is assigned, the widget is forced to the stored size, e.g. 75x75,
        // whatever the source image's size.
        iconTexture.texture.mainTexture = tex;
        iconTexture.texture.height = iconTexture.textureHeight;
        iconTexture.texture.width = iconTexture.textureWidth;
    }
    
    private void SetGifTexture(UniGifTexture uiTex, byte[] bytes)
    {
        if (uiTex == null || bytes == null)
            return;
        // The coroutine runs on this behaviour rather than on uiTex, so OnDestroy's
        // StopAllCoroutines ends it.
        StartCoroutine(uiTex.SetGifFromBytesCoroutine(bytes, true));
    }
}
