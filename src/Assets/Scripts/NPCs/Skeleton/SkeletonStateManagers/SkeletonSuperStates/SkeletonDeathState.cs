/*
 * Death state: on entry it passes the skeleton's key object to SkeletonAnimationHandler.Death,
 * which spawns the key, may drop a heart, and destroys the skeleton. Its other handlers do
 * nothing.
 */
using UnityEngine;

public class SkeletonDeathState : EnemyBaseState
{
    Animator animator;
    public override void EnterState(SkeletonStateManager skeleton)
    {
        animator = skeleton.GetComponentInChildren<Animator>();
        Debug.Log("Skeleton Died");
        skeleton.animationHandler.Death(skeleton.key);
    }

    public override void UpdateState(SkeletonStateManager skeleton)
    {

    }

    public override void FixedUpdateState(SkeletonStateManager skeleton)
    {

    }

    public override void OnCollisionEnter(SkeletonStateManager skeleton, Collision collision)
    {

    }

    

}
