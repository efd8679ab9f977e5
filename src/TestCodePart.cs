using UnityEngine;

/// <summary>
/// 用於測試的UI腳
/// </summary>
public class TestCodePart : UserControl
{
    /// <summary>
    /// Empty constructor; the class adds nothing beyond UserControl.
    /// </summary>
    public TestCodePart() 
    {
    }
}
