using AldaRix.GameEngine.Logic;

/// <summary>
/// Told by PetFollow when the pet starts to follow its target (Walk) and when it has caught up
/// (Stand).
/// </summary>
public delegate void PetItemEventHandler(GPetActions action);
