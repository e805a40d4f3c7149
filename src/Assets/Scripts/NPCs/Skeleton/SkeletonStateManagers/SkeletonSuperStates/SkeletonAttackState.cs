/*
 * Attack state for a skeleton: each update it checks health, then casts a ray toward the player to
 * decide whether to stay or leave. It never moves the skeleton itself.
 */
using UnityEngine;

public class SkeletonAttackState : EnemyBaseState
{
    SkeletonPresets skeletonParameters;
    public override void EnterState(SkeletonStateManager skeleton)
    {
        
    }

    public override void UpdateState(SkeletonStateManager skeleton)
    {
        Vector2 targetPosition = skeleton.player.transform.position;
        // Death takes priority, and returning here avoids further switches after the death state
        // is entered.
        if(skeleton.currentHealth <= 0)
        {
            skeleton.SwitchState(skeleton.deathState);
            return;
        }

        // The ray reaches only viewRange units, and the first collider it meets decides
        // visibility, so walls or other bodies hide the player.
        RaycastHit2D hit = Physics2D.Raycast(skeleton.currentPosition, 
                                                (targetPosition - skeleton.currentPosition).normalized, 
                                                skeleton.skeletonPreset.viewRange);
        if(hit.collider != null && hit.collider.CompareTag("Player"))
        {
            if(hit.distance > skeleton.skeletonPreset.attackRange)
            {
                // The player is seen but beyond attackRange, so the skeleton resumes chasing.
                skeleton.SwitchState(skeleton.chaseState);
            } 
           
        } else {
            skeleton.SwitchState(skeleton.wanderState);
        }

        // Checked after the ray test, so one update can call SwitchState twice, e.g. wander and
        // then idle when the player is beyond viewRange.
        if(Vector2.Distance(skeleton.currentPosition, targetPosition) > skeleton.skeletonPreset.viewRange)
        {
            skeleton.SwitchState(skeleton.idleState);
        }

    }

    public override void FixedUpdateState(SkeletonStateManager skeleton)
    {

    }
    public override void OnCollisionEnter(SkeletonStateManager skeleton, Collision collision)
    {
        
    }
}
