/*
 * Declares a callback that receives a single promoteTypeUILogic instance.
 */
namespace AldaRix.GameEngine
{
	public delegate void ChoosePromoteTypeback(promoteTypeUILogic item);
}
