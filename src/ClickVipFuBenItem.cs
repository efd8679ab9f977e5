/// <summary>
/// Called when a VIP dungeon entry is clicked, with the entry.
/// </summary>
public delegate void ClickVipFuBenItem(VIPFuBenItemLogic item);
