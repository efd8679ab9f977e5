using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

/// <summary>
/// The guardian pet's animations, as PetAnimController plays them, driven also by its PetFollow:
/// it walks while following and stands when it has caught up.
/// </summary>
public class ShouHuChongController : PetAnimController
{
    public void HandlePetItemEvent(object sender, PetEventArgs args)
    {
        Action = (GPetActions)args.StepType;
    }
}
