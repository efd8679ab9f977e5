/*
 * Builds single-line text meshes from one dynamic font and pools them by quad count. All instances
 * share the static style fields (font size, pivot, effect, colors, font), so these must be set
 * before GetInstance or GenTextMesh runs. GenTextMesh lays out one quad per glyph along a running
 * pen position and shifts the quads for the pivot. It then copies them for shadow or outline
 * layers, sets colors through UpdateColor, and finally sets shared triangle indices.
 * ReleaseTextMesh puts an object back into its size pool or destroys its mesh.
 */
using UnityEngine;

public class NHUDTextMesh
{
	private NHUDTextMesh()
	{
		mCharMesh = new Mesh();
		// The mesh is marked dynamic because each reuse rewrites its vertices, UVs and colors.
		mCharMesh.MarkDynamic();
	}

	////////////////////////////////////////////////////////////////////
	// 定长文本支持

	//! 字体大小
	static public int fontSize = 16;

	//! 文本基点位置
	static public UIWidget.Pivot pivot = UIWidget.Pivot.Center;

	//! 文本效果
	static public NHUDLabel.EffectStyle effectStyle = NHUDLabel.EffectStyle.Normal;

	//! 效果偏移
	static public Vector2 effectDistance = new Vector2(1f, 1f);

	//! 字体颜色
	static public Color32 fontColor = Color.white;

	//! 效果颜色
	static public Color32 effectColor = Color.black;

	//! 字体上方颜色
	static public Color32 gradientTop = Color.white;

	//! 字体下方颜色
	static public Color32 gradientBottom = new Color32(180, 180, 180, 255);

	//! 是否使用渐变
	static public bool applyGradient = false;

	//! 默认字体
	static public Font dynamicFont = null;

	// 停用的TextMesh池
	private static BetterList<NHUDTextMesh>[] TextMeshPool = new BetterList<NHUDTextMesh>[32];

	// Indices池
	private static int[][] TextMeshIndicesPool = new int[32][];

	// TempChar
	private static CharacterInfo mTempChar;

	// Fixed text mesh
	private Mesh mCharMesh = null;

	// Vertices
	private BetterList<Vector3> mVerts = new BetterList<Vector3>();

	// UVs
	private BetterList<Vector2> mUVs = new BetterList<Vector2>();

	// Colors
	private BetterList<Color32> mColors = new BetterList<Color32>();

	// Text
	private string mText;

	// Char counter
	private int mCharCount = 0;

	// Quad counter
	private int mQuadCount = 0;

	// Text width
	private int mWidth = 0;

	// Active flag
	private bool mActive = false;

	// BaseLines
	private static int[] baseLines = new int[256];

	/// <summary>
	/// 取得一个Instance
	/// </summary>
	/// <param name="text">要显示的文本</param>
	/// <returns>没有可用对象时返回null</returns>
	public static NHUDTextMesh GetInstance(string text)
	{
		// Null or empty text yields null, so callers must check the result before use.
		if (string.IsNullOrEmpty(text)) {
			return null;
		}

		NHUDTextMesh tm = null;

		// Each character takes one quad, two for Shadow (shadow plus text) and five for Outline4
		// (four offset copies plus text); "abc" with Outline4 needs 15.
		int quadCount = text.Length;
		if (effectStyle == NHUDLabel.EffectStyle.Shadow) {
			quadCount *= 2;
		}
		else if (effectStyle == NHUDLabel.EffectStyle.Outline4) {
			quadCount *= 5;
		}

		// Only counts 1 to 32 have pool slots, at index count minus one; larger texts always get a
		// new object.
		if (quadCount <= 32) {
			var pool = TextMeshPool[quadCount - 1];
			if (pool != null) {
				tm = pool.Pop();
			}
		}

		if (tm == null) {
			tm = new NHUDTextMesh();
		}

		// The flag has to be set first, because GenTextMesh does nothing on an inactive object.
		tm.mActive = true;
		tm.GenTextMesh(text);

		return tm;
	}

	/// <summary>
	/// 释放一个Instance
	/// </summary>
	/// <param name="tm"></param>
	public static void ReleaseTextMesh(NHUDTextMesh tm)
	{
		// Pooled objects are inactive, so releasing the same object twice cannot add it to a pool
		// twice.
		if (tm == null || tm.mActive == false) {
			return;
		}

		// Counts outside 1 to 32 have no slot, so the mesh is destroyed instead.
		if (tm.quadCount > 32 || tm.quadCount <= 0) {
			tm.Release();
			return;
		}

		var pool = TextMeshPool[tm.quadCount - 1];
		if (pool == null) {
			pool = new BetterList<NHUDTextMesh>();
			pool.buffer = new NHUDTextMesh[16];
			TextMeshPool[tm.quadCount - 1] = pool;
		}

		// Each pool holds at most 16 objects; any more are destroyed.
		if (pool.size < 16) {
			tm.mActive = false;
			pool.Add(tm);
		}
		else {
			tm.Release();
		}
	}

	/// <summary>
	/// 取得三角形indices
	/// </summary>
	/// <param name="quadCount"></param>
	/// <returns></returns>
	private static int[] GetIndicesBuffer(int quadCount)
	{
		// Index arrays are built once per quad count and shared by all meshes of that size, so
		// callers must not modify them.
		int[] indicesBuffer = null;

		if (quadCount > 0 && quadCount <= 32) {
			indicesBuffer = TextMeshIndicesPool[quadCount - 1];
		}

		if (indicesBuffer == null) {
			indicesBuffer = new int[quadCount * 6];
			int idx = 0;
			// Quad i uses vertices 4i to 4i+3 in the order GenTextMesh adds them, bottom-left,
			// bottom-right, top-left, top-right, as triangles (0,2,1) and (1,2,3); quad 1 gives
			// 4,6,5,5,6,7.
			for (int i = 0; i < quadCount; i++) {
				indicesBuffer[idx++] = i * 4;
				indicesBuffer[idx++] = i * 4 + 2;
				indicesBuffer[idx++] = i * 4 + 1;
				indicesBuffer[idx++] = i * 4 + 1;
				indicesBuffer[idx++] = i * 4 + 2;
				indicesBuffer[idx++] = i * 4 + 3;
			}

			if (quadCount > 0 && quadCount <= 32) {
				TextMeshIndicesPool[quadCount - 1] = indicesBuffer;
			}
		}
		return indicesBuffer;
	}

	/// <summary>
	/// 计算baseLine
	/// </summary>
	/// <param name="fontSize"></param>
	/// <returns></returns>
	private static int GetBaseLine(int fontSize)
	{
		// Sizes above 255 fall outside the cache and get baseline 0; dynamicFont must already be
		// set for the lookups below.
		if (fontSize > 255) {
			return 0;
		}

		// A zero entry means not yet computed, so a baseline that works out to 0 is recalculated
		// on each call.
		int baseLine = baseLines[fontSize];
		if (baseLine != 0) {
			return baseLine;
		}

		// "g"测出来的baseline偏下，用")"跟"_"中和一下
		dynamicFont.RequestCharactersInTexture(")_-", fontSize);
		// The ')' glyph is measured first, with 'A' as fallback when ')' is missing or has zero
		// height; if both fail, 0 is returned and nothing is cached.
		if (!dynamicFont.GetCharacterInfo(')', out mTempChar, fontSize, FontStyle.Normal) ||
				mTempChar.maxY == 0) {
			dynamicFont.RequestCharactersInTexture("A", fontSize);
			if (!dynamicFont.GetCharacterInfo('A', out mTempChar, fontSize, FontStyle.Normal)) {
				return 0;
			}
		}

		// 高度
		int height = mTempChar.maxY;

		// Y坐标
		int Y = mTempChar.minY;

		// Y坐标没考虑descent，所以要调整一下
		baseLine = height + ((fontSize - height + Y) >> 1);
		// For example, fontSize 16 with maxY 12 and minY -2 gives 12 + ((16 - 12 - 2) >> 1) = 13.
		baseLines[fontSize] = baseLine;
		return baseLine;
	}

	/// <summary>
	/// 定长Mesh
	/// </summary>
	public Mesh mesh
	{
		get { return mCharMesh; }
	}

	/// <summary>
	/// 显示文本
	/// </summary>
	public string text
	{
		get { return mText; }
	}

	/// <summary>
	/// Quad数
	/// </summary>
	public int quadCount
	{
		get { return mQuadCount; }
	}

	/// <summary>
	/// 文本宽度
	/// </summary>
	public int width
	{
		get { return mWidth; }
	}

	/// <summary>
	/// 生成TextMesh
	/// </summary>
	/// <param name="text">显示的文本</param>
	public void GenTextMesh(string text)
	{
		if (mActive == false) {
			return;
		}

		// Counts are recomputed here the same way as in GetInstance, so quadCount matches the pool
		// slot chosen there.
		mText = text;
		mCharCount = text.Length;
		mWidth = 0;
		mQuadCount = mCharCount;

		if (effectStyle == NHUDLabel.EffectStyle.Shadow) {
			mQuadCount *= 2;
		}
		else if (effectStyle == NHUDLabel.EffectStyle.Outline4) {
			mQuadCount *= 5;
		}

		int count = mQuadCount * 4;
		// Buffer lengths must equal exactly four vertices per quad, because the whole arrays are
		// assigned to the mesh; they are only reallocated when that size changes.
		if (mVerts.buffer == null || mVerts.buffer.Length != count) {
			mVerts.buffer = new Vector3[count];
		}
		mVerts.Clear();

		if (mUVs.buffer == null || mUVs.buffer.Length != count) {
			mUVs.buffer = new Vector2[count];
		}
		mUVs.Clear();

		if (mColors.buffer == null || mColors.buffer.Length != count) {
			mColors.buffer = new Color32[count];
		}
		mColors.Clear();

		// 取得baseline
		int baseLine = GetBaseLine(fontSize);

		// 请求字体贴图
		dynamicFont.RequestCharactersInTexture(text, fontSize);

		// 组成Mesh
		int i;
		char ch;
		for (i = 0; i < mCharCount; i++) {
			ch = text[i];
			// A glyph the font lacks still gets four zero vertices so later quads stay aligned
			// with the index pattern; it adds no width.
			if (!dynamicFont.GetCharacterInfo(ch, out mTempChar, fontSize, FontStyle.Normal)) {
				for (int j = 0; j < 4; j++) {
					mVerts.Add(Vector3.zero);
					mUVs.Add(Vector2.zero);
				}
				continue;
			}

			// 顶点坐标参照NGUI的UILabel
			mVerts.Add(new Vector3(mWidth + mTempChar.minX, mTempChar.minY - baseLine));
			mVerts.Add(new Vector3(mWidth + mTempChar.maxX, mTempChar.minY - baseLine));
			mVerts.Add(new Vector3(mWidth + mTempChar.minX, mTempChar.maxY - baseLine));
			mVerts.Add(new Vector3(mWidth + mTempChar.maxX, mTempChar.maxY - baseLine));

			mUVs.Add(mTempChar.uvBottomLeft);
			mUVs.Add(mTempChar.uvBottomRight);
			mUVs.Add(mTempChar.uvTopLeft);
			mUVs.Add(mTempChar.uvTopRight);

			// 宽度
			mWidth += mTempChar.advance;
		}

		// Offset
		Vector3 FullSize = new Vector3(mWidth, fontSize);
		// The offset moves the text by a fraction of its width and font size; Center with width 40
		// and fontSize 16 gives (-20, 8).
		if (pivot == UIWidget.Pivot.Center) {
			FullSize.Scale(new Vector3(-0.5f, 0.5f));
		}
		else if (pivot == UIWidget.Pivot.Bottom) {
			FullSize.Scale(new Vector3(-0.5f, 1f));
		}
		else if (pivot == UIWidget.Pivot.BottomLeft) {
			FullSize.Scale(new Vector3(0f, 1f));
		}
		else if (pivot == UIWidget.Pivot.BottomRight) {
			FullSize.Scale(new Vector3(-1f, 1f));
		}
		else if (pivot == UIWidget.Pivot.Left) {
			FullSize.Scale(new Vector3(0f, 0.5f));
		}
		else if (pivot == UIWidget.Pivot.Right) {
			FullSize.Scale(new Vector3(-1f, 0.5f));
		}
		else if (pivot == UIWidget.Pivot.Top) {
			FullSize.Scale(new Vector3(-0.5f, 0f));
		}
		else if (pivot == UIWidget.Pivot.TopLeft) {
			FullSize.Scale(new Vector3(0f, 0f));
		}
		else if (pivot == UIWidget.Pivot.TopRight) {
			FullSize.Scale(new Vector3(-1f, 0f));
		}

		// idx is the vertex count of one copy of the text.
		int idx = mCharCount * 4;
		// Normal
		if (effectStyle == NHUDLabel.EffectStyle.Normal) {
			for (i = 0; i < idx; i++) {
				mVerts.buffer[i] += FullSize;
			}
		}
		// Shadow
		else if (effectStyle == NHUDLabel.EffectStyle.Shadow) {
			// The first copy is duplicated into the second; the first is shifted right and down as
			// the shadow, and the second, which UpdateColor gives the font color, is the text.
			System.Array.Copy(mVerts.buffer, 0, mVerts.buffer, idx, idx);
			System.Array.Copy(mUVs.buffer, 0, mUVs.buffer, idx, idx);

			Vector3 ShadowSize = FullSize + new Vector3(effectDistance.x, -effectDistance.y);
			for (i = 0; i < idx; i++) {
				mVerts.buffer[i] += ShadowSize;
			}
			for (i = idx, idx *= 2; i < idx; i++) {
				mVerts.buffer[i] += FullSize;
			}
		}
		// Outline4
		else if (effectStyle == NHUDLabel.EffectStyle.Outline4) {
			// Block 0 is copied into block 1, blocks 0 and 1 into blocks 2 and 3, then block 0
			// into block 4, which yields five copies from one.
			System.Array.Copy(mVerts.buffer, 0, mVerts.buffer, idx, idx);
			System.Array.Copy(mVerts.buffer, 0, mVerts.buffer, idx * 2, idx * 2);
			System.Array.Copy(mVerts.buffer, 0, mVerts.buffer, idx * 4, idx);

			System.Array.Copy(mUVs.buffer, 0, mUVs.buffer, idx, idx);
			System.Array.Copy(mUVs.buffer, 0, mUVs.buffer, idx * 2, idx * 2);
			System.Array.Copy(mUVs.buffer, 0, mUVs.buffer, idx * 4, idx);

			// The first four blocks are shifted by (+x,+y), (+x,-y), (-x,-y) and (-x,+y) of
			// effectDistance as the outline; the fifth is the text.
			Vector3 FullSizeX = FullSize + new Vector3(effectDistance.x, effectDistance.y);
			int limit = idx;
			for (i = 0; i < idx; i++) {
				mVerts.buffer[i] += FullSizeX;
			}

			FullSizeX = FullSize + new Vector3(effectDistance.x, -effectDistance.y);
			for (i = limit, limit = idx * 2; i < limit; i++) {
				mVerts.buffer[i] += FullSizeX;
			}

			FullSizeX = FullSize + new Vector3(-effectDistance.x, -effectDistance.y);
			for (i = limit, limit = idx * 3; i < limit; i++) {
				mVerts.buffer[i] += FullSizeX;
			}

			FullSizeX = FullSize + new Vector3(-effectDistance.x, effectDistance.y);
			for (i = limit, limit = idx * 4; i < limit; i++) {
				mVerts.buffer[i] += FullSizeX;
			}

			for (i = limit, limit = idx * 5; i < limit; i++) {
				mVerts.buffer[i] += FullSize;
			}
		}

		// 赋值Mesh
		mCharMesh.Clear(true);
		// The mesh is cleared first so old indices cannot refer past a shorter vertex array;
		// indices are set only after the vertices.
		mCharMesh.vertices = mVerts.buffer;
		mCharMesh.uv = mUVs.buffer;
		// Effect colors are written only when there are effect copies.
		UpdateColor(true, effectStyle != NHUDLabel.EffectStyle.Normal);

		// 三角形
		mCharMesh.SetIndices(GetIndicesBuffer(mQuadCount), MeshTopology.Triangles, 0);
	}

	/// <summary>
	/// 更新颜色
	/// </summary>
	public void UpdateColor(bool updateFontColor, bool updateEffectColor)
	{
		// Font colors go to the last four entries per character, which is the unshifted text copy.
		// Effect colors fill the copies before it, four entries per character for Shadow and
		// sixteen for Outline4. The method can be called on its own to recolor after the static
		// colors change.
		if (null == mCharMesh || mCharCount == 0 || mColors.buffer == null) {
			return;
		}

		if (updateFontColor) {
			int count = mColors.buffer.Length;
			int idx = count - mCharCount * 4;
			if (idx < 0) {
				return;
			}

			if (!applyGradient) {
				for (int i = idx; i < count; i++) {
					mColors.buffer[i] = fontColor;
				}
			}
			else {
				// Quads are walked back from the end; in each quad the two top vertices get
				// gradientTop and the two bottom ones gradientBottom, so with count 8 entries 7
				// and 6 are top and 5 and 4 are bottom.
				for (int i = 0; i < mCharCount; i++) {
					mColors.buffer[count - i * 4 - 1] = gradientTop;
					mColors.buffer[count - i * 4 - 2] = gradientTop;
					mColors.buffer[count - i * 4 - 3] = gradientBottom;
					mColors.buffer[count - i * 4 - 4] = gradientBottom;
				}
			}
		}

		if (updateEffectColor) {
			if (effectStyle == NHUDLabel.EffectStyle.Shadow) {
				int count = mCharCount * 4;
				if (count > mColors.buffer.Length) {
					return;
				}
				for (int i = 0; i < count; i++) {
					mColors.buffer[i] = effectColor;
				}
			}
			else if (effectStyle == NHUDLabel.EffectStyle.Outline4) {
				int count = mCharCount * 16;
				if (count > mColors.buffer.Length) {
					return;
				}
				for (int i = 0; i < count; i++) {
					mColors.buffer[i] = effectColor;
				}
			}
		}

		mCharMesh.colors32 = mColors.buffer;
	}

	/// <summary>
	/// 释放
	/// </summary>
	private void Release()
	{
		// After this the object has no mesh and is inactive, so it must not be used again.
		mVerts.Release();
		mUVs.Release();
		mColors.Release();
		Object.Destroy(mCharMesh);
		mCharMesh = null;
		mActive = false;
	}
}
