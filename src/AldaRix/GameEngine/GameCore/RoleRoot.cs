/*
 * Groups a role's root object and its transform, collider, rigidbody and type manager, adding a
 * LeaderMove to the root on demand.
 */
namespace AldaRix.GameEngine.GameCore
{
    using UnityEngine;

    public class RoleRoot
    {
        public GameObject rootObj;
        public Transform transform;
        public BoxCollider collider;
        public Rigidbody rigidBody;
        public OwnerTypeManager typeManager;
        private LeaderMove mMoveScript;

        public LeaderMove MoveScript
        {
            get
            {
                // Also re-adds one if the cached component was destroyed.
                if (!this.mMoveScript)
                {
                    this.mMoveScript = this.rootObj.AddComponent<LeaderMove>();
                }
                return this.mMoveScript;
            }
        }
    }
}
