using UnityEngine;

/// <summary>
/// The materials of a shader id (a mount decoration's or a part's look). The shader table
/// (Config/Shaders.xml, MaterialConfig) holds no material per id in the project, like
/// U3DUtils.ReplaceMaterials: a material is left as it is and none replaces it.
/// </summary>
public static class MaterialManager
{
    public static void ModifyMaterial(Material material, int shaderID)
    {
    }

    public static bool GetReplacedMaterial(Material oldMaterial, int shaderID, out Material newMaterial)
    {
        newMaterial = null;
        return false;
    }
}
