/*
 * Abstract skeleton state: each state gets its SkeletonStateManager on entry, every frame, every
 * physics step and on a 3D contact.
 */
using UnityEngine;

public abstract class EnemyBaseState
{
    public abstract void EnterState(SkeletonStateManager skeleton);

    public abstract void UpdateState(SkeletonStateManager skeleton);

    public abstract void FixedUpdateState(SkeletonStateManager skeleton);

    public abstract void OnCollisionEnter(SkeletonStateManager skeleton, Collision collision);
}
