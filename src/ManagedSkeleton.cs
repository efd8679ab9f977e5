/*
 * Gives back a role's shared part, mesh and skeleton references once, on recycle or on destroy.
 * Both paths remove each non-empty part reference, then the mesh reference and the skeleton slot,
 * then set skeletonRelease so the other path does nothing.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;

public class ManagedSkeleton : MonoBehaviour
{
    public int skeletonOcc = 0;
    public long meshID = 0;
    /// <summary>
    /// Once true, both ManualRelease and OnDestroy skip all release work.
    /// </summary>
    public bool skeletonRelease = false;
    /// <summary>
    /// The loops always read five slots; null or empty entries are skipped.
    /// </summary>
    public string[] partRefs = new string[5];
    public SkinnedMeshRenderer smr;
    public Animator animator;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// 执行回收操作时执行
    /// </summary>
    public void ManualRelease()
    {
        // Unparenting means destroying the old parent no longer destroys this object.
        transform.parent = null;

        if (!skeletonRelease)
        {
            for (int i = 0; i < 5; i++)
            {
                if (string.IsNullOrEmpty(partRefs[i]))
                    continue;
                RoleModelMergeHelper.RemoveRolePartRef(partRefs[i], this.gameObject);
                partRefs[i] = null;
            }

            RoleModelMergeHelper.RemoveRoleMeshRef(meshID);
            RoleSkeletonManager.ManualReleaseSkeleton(skeletonOcc, this);
            skeletonRelease = true;
            // Only the manual path disables the animator.
            animator.enabled = false;
            RoleModelMergeHelper.ClearPartInstanceCache(false);
        }
    }

    void OnDestroy()
    {
        if (!skeletonRelease)
        {
            for (int i = 0; i < 5; i++)
            {
                if (string.IsNullOrEmpty(partRefs[i]))
                    continue;
                RoleModelMergeHelper.RemoveRolePartRef(partRefs[i], this.gameObject);
                partRefs[i] = null;
            }

            RoleModelMergeHelper.RemoveRoleMeshRef(meshID);
            RoleSkeletonManager.ManualReleaseSkeleton(skeletonOcc, this);
            skeletonRelease = true;
            RoleModelMergeHelper.ClearPartInstanceCache(false);
        }
    }
}
