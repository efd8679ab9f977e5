using UnityEngine;
using AldaRix.GameEngine.Interface;

namespace AldaRix.GameEngine.GameCore
{
    /// <summary>
    /// Links a scene object back to the sprite it shows, so a hit on it finds the sprite.
    /// </summary>
    public class OwnerTypeManager : MonoBehaviour
    {
        public IObject OwnerObject;
    }
}
