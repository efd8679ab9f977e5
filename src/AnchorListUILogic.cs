/*
 * Window logic that shows a grid of anchor rows drawn from a pool that grows on demand. Open loads
 * the window's UI by path and opens the form. When loading finishes, OnUILoadFinish looks up the
 * close button, the row template and the grid, and wires the close click. Refresh hides every
 * pooled row and then fills rows through GetAnchorItemUI, which reuses an inactive row or clones
 * the template. Each filled row asks the image cache for a picture, and the cache callback applies
 * either a still texture or a GIF coroutine on the panel.
 */
using Server.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnchorListUILogic : AldaRix.UIEngine.SelroRel
{
    //<editor-fold desc="Const">
    protected const string n_CloseBtn = "CloseBtn";
    protected const string n_AnchorItem = "AnchorItem";
    protected const string n_GridObj = "GridObj";
    //</editor-fold>
    //<editor-fold desc="Var">
    protected TMButton m_CloseBtn;
    protected GameObject m_AnchorItem;
    protected UIGrid m_GridObj;
    //</editor-fold>

    //<editor-fold desc="OnClickListeners">
    private void OnCloseBtnClick(GameObject go)
    {
        Close();
    }
    //</editor-fold>

    #region 基类及必须重写方法
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_AnchorListUI;
    }

    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        // An already open window is closed first, so the open sequence below always starts from a
        // closed state.
        if (this.isOpen()) { this.Close(); }
        base.Open();
        LoadUIByPath(UIConst.UI_AnchorListUI_PATH);
        OpenForm();
    }

    public override void Close()
    {
        if (aTmUIPanel != null)
        {
            // Stops the GIF coroutines that SetGifTexture started on this panel; the null check
            // covers a window whose panel was never created.
            aTmUIPanel.StopAllCoroutines();
        }
        base.Close();
    }

    /// <summary>
    /// A failed load closes the window; on success nothing is done here, because the widgets are
    /// looked up in OnUILoadFinish.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            this.Close();
            return;
        }
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // m_AnchorItem is the template that GetAnchorItemUI clones, so Refresh must not run before
        // these lookups have completed.
        m_CloseBtn = GetTMButton(n_CloseBtn);
        m_AnchorItem = GetGameObject(n_AnchorItem);
        m_GridObj = GetGrid(n_GridObj);
        m_CloseBtn.MouseLeftButtonUp = OnCloseBtnClick;
    }
    #endregion

    public void Refresh()
    {
        // Hiding every row first lets GetAnchorItemUI hand them back out, so repeated refreshes
        // reuse rows instead of adding new ones.
        _items.ForEach((AnchorItemUI ui) => { ui.gameObject.SetActive(false); });
        // length is fixed at 1, so each refresh activates exactly one row.
        for (int i = 0, length = 1; i < length; i++)
        {
            AnchorItemUI uiItem = GetAnchorItemUI(m_GridObj.gameObject);
            SetAnchorItemInfo(uiItem, null);
        }
    }


    //<editor-fold desc="private methods">
    private void SetAnchorItemInfo(AnchorItemUI uiItem, object data)
    {
        uiItem.nameLb.text = string.Empty;
        // The loaded image comes back through OnHeadImgLoadCallBack, which finds its row by
        // comparing each row's data with the image id.
        CacheImgManager.Instance.LoadImgItem(string.Empty, string.Empty, OnHeadImgLoadCallBack);
        uiItem.data = string.Empty;
        // Empty handlers replace any click handler left over from an earlier use of this pooled
        // row.
        uiItem.playBtn.MouseLeftButtonUp = (e) => { };
        uiItem.stopBtn.MouseLeftButtonUp = (e) => { };
        string roomId = MUVoiceManager.GetInstance().RoomId;
        uiItem.playingObj.SetActive(false);
        uiItem.listenningObj.SetActive(false);
    }

    private void OnHeadImgLoadCallBack(CacheImgManager.CacheImgItem imgItem)
    {
        // Every row whose data equals the image id receives the picture, so two rows with the same
        // data are both updated.
        for (int i = 0; i < _items.Count; i++)
        {
            if (Equals(_items[i].data, imgItem.id))
            {
                UITexture tex = _items[i].pic;
                try
                {
                    // JPG and PNG share the still-texture path; any other type leaves the texture
                    // unchanged.
                    switch (imgItem.imgType)
                    {
                        case CacheImgManager.CacheImgItem.ImgType.JPG:
                        case CacheImgManager.CacheImgItem.ImgType.PNG:
                            SetTexture(tex, imgItem.texture);
                            break;
                        case CacheImgManager.CacheImgItem.ImgType.GIF:
                            // AddMissingComponent keeps at most one UniGifTexture on the row's
                            // picture object, even when the row is reused.
                            UniGifTexture gifTex = NGUITools.AddMissingComponent<UniGifTexture>(tex.gameObject);
                            gifTex.rawImage = tex;
                            SetGifTexture(gifTex, imgItem.bytes);
                            break;
                    }
                }
                catch (Exception e)
                {
                    // The exception is logged and the loop continues with the remaining rows.
                    MUDebug.LogException(e);
                }
            }
        }
    }

    private void SetTexture(UITexture uiTex, Texture2D tex, bool autoSize = true)
    {
        if (uiTex == null || tex == null)
        {
            return;
        }
        uiTex.mainTexture = tex;
        if (autoSize)
        {
            // With autoSize, the widget is forced to 80×80 whatever the texture's own size.
            uiTex.height = 80;
            uiTex.width = 80;
        }
    }

    private void SetGifTexture(UniGifTexture uiTex, byte[] bytes)
    {
        if (uiTex == null || bytes == null)
        {
            return;
        }
        // The coroutine runs on the panel so that Close can stop it; if there is no panel, the GIF
        // is never started.
        if (aTmUIPanel)
        {
            aTmUIPanel.StartCoroutine(uiTex.SetGifFromBytesCoroutine(bytes));
        }
    }

    /// <summary>
    /// Holds every row ever created; rows are only deactivated, never removed.
    /// </summary>
    private List<AnchorItemUI> _items = new List<AnchorItemUI>();
    private AnchorItemUI GetAnchorItemUI(GameObject parent)
    {
        for (int i = 0; i < _items.Count; i++)
        {
            if (!_items[i].gameObject.activeSelf)
            {
                // A reused row is reparented and reset to an identity local transform and the
                // parent's layer before it is shown again.
                Transform itemTran = _items[i].transform;
                itemTran.parent = parent.transform;
                itemTran.localPosition = Vector3.zero;
                itemTran.localRotation = Quaternion.identity;
                itemTran.localScale = Vector3.one;
                _items[i].gameObject.layer = parent.layer;
                _items[i].gameObject.SetActive(true);
                return _items[i];
            }
        }
        // No inactive row was found, so the template is cloned under parent; the template must
        // carry an AnchorItemUI component.
        GameObject go = NGUITools.AddChild(parent, m_AnchorItem);
        AnchorItemUI itemUi = go.GetComponent<AnchorItemUI>();
        itemUi.gameObject.SetActive(true);
        _items.Add(itemUi);
        return itemUi;
    }
    //</editor-fold>
}
