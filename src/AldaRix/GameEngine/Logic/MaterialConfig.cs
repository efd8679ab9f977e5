namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// A material row of Config/Shaders.xml.
    /// </summary>
    public class MaterialConfig : TableVO
    {
    }
}
