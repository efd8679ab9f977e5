/*
 * Plays a sprite-sheet flipbook on the renderer. Awake works out one tile's UV size and the frame
 * interval, and rescales the object to the tile's pixel aspect ratio. OnEnable shows the top-left
 * tile through a MaterialPropertyBlock and starts a coroutine. The coroutine steps columns left to
 * right and rows top to bottom at fps, then loops or stops on the last frame. UV y runs upward, so
 * row rowCount - 1 is the top of the sheet.
 */
#region 系统

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#endregion

// 序列帧动画
public class FxFrameAnimation : MonoBehaviour
{
    private Vector2 mTileSize;
    private float mInterval;
    private float mNextTime;
    private int mRow;
    private int mCol;
    private Renderer mRenderer;
    private MaterialPropertyBlock mPropertyBlock;

    public int rowCount = 1;
    public int colCount = 1;
    public int fps = 25;
    public float manualScale = 1;
    public float manualScaleX = 1;
    public float manualScaleY = 1;
    public float manualScaleZ = 1;
    public bool isLoop = true;
    public bool Is_XZ_Plane = true;
    void Awake()
    {
        mRenderer = GetComponent<Renderer>();
        if (!mRenderer)
        {
            return;
        }
        mPropertyBlock = new MaterialPropertyBlock();
        // Without a texture the tile size stays zero, which makes OnEnable disable the component.
        if (!mRenderer.sharedMaterial.mainTexture)
        {
            return;
        }

        // Four columns and two rows give tiles of 0.25 by 0.5 in UV space.
        mTileSize = new Vector2(1f / colCount, 1f / rowCount);
        mInterval = 1f / fps;

        // 根据图片大小缩放
        Texture tex = mRenderer.sharedMaterial.mainTexture;
        float pixelH = tex.height * mTileSize.y;
        float pixelW = tex.width * mTileSize.x;

        // A 512x256 sheet of 4x2 tiles gives 128x128 pixels per tile and an aspect of 1.
        float aspect = pixelW / pixelH;

        if (Is_XZ_Plane)
        {
            // On the XZ plane, z takes the tile's height, so it is divided by the aspect;
            // otherwise y is.
            transform.localScale = new Vector3(transform.localScale.x * manualScale * manualScaleX, transform.localScale.y * manualScaleY, transform.localScale.z / aspect * manualScale * manualScaleZ);
        }
        else
        {
            transform.localScale = new Vector3(transform.localScale.x * manualScale * manualScaleX, transform.localScale.y / aspect * manualScale * manualScaleY, transform.localScale.z * manualScaleZ);
        }
    }

    void OnEnable()
    {
        if (mPropertyBlock == null || mTileSize == Vector2.zero)
        {
            enabled = false;
            return;
        }
        mRenderer.GetPropertyBlock(mPropertyBlock);
        // An offset of 1 - tileY selects the top row, matching mRow = rowCount - 1.
        mPropertyBlock.SetVector("_MainTex_ST", new Vector4(mTileSize.x, mTileSize.y, 0, 1 - mTileSize.y));
        mRenderer.SetPropertyBlock(mPropertyBlock);
        mRow = rowCount - 1;
        mNextTime = Time.time + mInterval;
        StartCoroutine(Play());
    }

    IEnumerator Play()
    {
        while (enabled)
        {
            // Waits until the scheduled time, and the next time builds on that schedule rather
            // than on the current time, so timing does not drift; at 25 fps each step is 0.04 s.
            yield return new WaitForSeconds(mNextTime - Time.time);
            mNextTime += mInterval;
            ++mCol;
            if (mCol >= colCount)
            {
                mCol = 0;
                // After the last column, the next row down begins.
                --mRow;
                if (mRow < 0)
                {
                    if (!isLoop)
                    {
                        // Without looping, the coroutine stops with the bottom-right tile still
                        // shown.
                        break;
                    }
                    else
                        mRow = rowCount - 1;
                }
            }
            mRenderer.GetPropertyBlock(mPropertyBlock);
            mPropertyBlock.SetVector("_MainTex_ST", new Vector4(mTileSize.x, mTileSize.y, mCol * mTileSize.x, mRow * mTileSize.y));
            mRenderer.SetPropertyBlock(mPropertyBlock);
        }
    }
}
