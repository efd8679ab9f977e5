/*
 * Builds NGUI atlases at runtime from a texture file and a sprite-data text file under
 * NetImages/Atlas. Each file is looked up in persistentDataPath first and in streamingAssetsPath
 * otherwise. LoadAtlas is a coroutine, so callers must run it to completion before GetAtlas or
 * GetSkillIconAtlas return the result. Names containing "SkillIconAtlas" share one slot, replaced
 * when a different one is loaded; every other atlas stays in a name-keyed map that nothing here
 * clears.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class NetAtlasManager
{
    #region 网络图集
    /// <summary>
    /// Filled only at the end of a successful LoadAtlas.
    /// </summary>
    private static Dictionary<string, UIAtlas> NetAtlasMap = new Dictionary<string, UIAtlas>();
    private static UIAtlas SkillIconAtlas = null;

    public static IEnumerator LoadAtlas(string assetName)
    {
        // This is a substring test, so any name containing "SkillIconAtlas" uses the single slot.
        bool isSkillIconAtlas = assetName.Contains("SkillIconAtlas");
        if (isSkillIconAtlas)
        {
            if (SkillIconAtlas && SkillIconAtlas.name == assetName)
            {
                yield break;
            }
            UnloadSkillIconAtlas();
        }
        else
        {
            // The entry is only written after both downloads, so two overlapping calls for one
            // name both load, and the later one wins through the indexer.
            if (NetAtlasMap.ContainsKey(assetName))
            {
                yield break;
            }
        }

        string relativePath = new System.Text.StringBuilder("/NetImages/Atlas/").Append(assetName).Append(".png.qj").ToString();
        string assetPath = Application.persistentDataPath + relativePath;
        // The local file is used when it exists, and only that path goes through GetWWWPath when
        // IsHaiwai is set; otherwise the streaming-assets path is used.
        if (!File.Exists(assetPath))
        {
            assetPath = Application.streamingAssetsPath + relativePath;
        }
        else if (AldaRix.GameEngine.Logic.Context.IsHaiwai)
        {
            assetPath = AldaRix.GameEngine.Logic.PathUtils.GetWWWPath(assetPath);
        }

        WWW textureWWW = new WWW(assetPath);
        yield return textureWWW;
        if (!string.IsNullOrEmpty(textureWWW.error))
        {
            MUDebug.LogError("Load Net Atlas Texture Failed " + assetName + ", " + textureWWW.error);
            yield break;
        }
        // textureNonReadable keeps no CPU-side copy of the pixels.
        Texture tex = textureWWW.textureNonReadable;
        textureWWW = null;

        relativePath = new System.Text.StringBuilder("/NetImages/Atlas/").Append(assetName).Append(".txt").ToString();
        assetPath = Application.persistentDataPath + relativePath;
        if (!File.Exists(assetPath))
        {
            assetPath = Application.streamingAssetsPath + relativePath;
        }
        else if (AldaRix.GameEngine.Logic.Context.IsHaiwai)
        {
            assetPath = AldaRix.GameEngine.Logic.PathUtils.GetWWWPath(assetPath);
        }

        WWW configWWW = new WWW(assetPath);
        yield return configWWW;
        // An empty config counts as a failure too, and the loaded texture is destroyed so it is
        // not left orphaned.
        if (!string.IsNullOrEmpty(configWWW.error) || string.IsNullOrEmpty(configWWW.text))
        {
            MUDebug.LogError("Load Net Atlas Config Failed " + configWWW.error);
            Object.DestroyImmediate(tex, true);
            tex = null;
            yield break;
        }

        Material atlasMat = new Material(Shader.Find("Unlit/Transparent Colored"));
        atlasMat.mainTexture = tex;

        GameObject goAtlas = new GameObject(assetName);
        // These flags keep the atlas object alive across scene loads and unused-asset unloading.
        goAtlas.hideFlags = HideFlags.DontUnloadUnusedAsset;
        goAtlas.layer = LayerMask.NameToLayer("MUUI");
        GameObject.DontDestroyOnLoad(goAtlas);

        UIAtlas tfAtlas = goAtlas.AddComponent<UIAtlas>();
        tfAtlas.name = assetName;
        tfAtlas.spriteMaterial = atlasMat;

        // Fills the atlas's sprite list from the downloaded text.
        NGUIJson.LoadSpriteData(tfAtlas, configWWW.text);

        if (isSkillIconAtlas)
        {
            SkillIconAtlas = tfAtlas;
        }
        else
        {
            NetAtlasMap[assetName] = tfAtlas;
        }

        configWWW = null;
    }

    /// <summary>
    /// Returns null for names that are not loaded; skill icon atlases are never in this map.
    /// </summary>
    public static UIAtlas GetAtlas(string name)
    {
        UIAtlas atlas = null;
        NetAtlasMap.TryGetValue(name, out atlas);
        return atlas;
    }

    public static UIAtlas GetSkillIconAtlas()
    {
        return SkillIconAtlas;
    }
    #endregion

    #region Private
    /// <summary>
    /// Destroys the texture and material immediately, allowing asset destruction, while the
    /// GameObject is destroyed at the end of the frame. The field itself is overwritten by the next
    /// successful LoadAtlas.
    /// </summary>
    private static void UnloadSkillIconAtlas()
    {
        if (!SkillIconAtlas)
        {
            return;
        }

        var mat = SkillIconAtlas.spriteMaterial;
        if (mat)
        {
            if (mat.mainTexture)
            {
                Object.DestroyImmediate(mat.mainTexture, true);
            }
            Object.DestroyImmediate(mat, true);
        }

        Object.Destroy(SkillIconAtlas.gameObject);
    }
    #endregion
}
