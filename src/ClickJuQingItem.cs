/// <summary>
/// Callback that takes one JuQingFuBenItemUI item and returns nothing.
/// </summary>
public delegate void ClickJuQingItem(JuQingFuBenItemUI item);
