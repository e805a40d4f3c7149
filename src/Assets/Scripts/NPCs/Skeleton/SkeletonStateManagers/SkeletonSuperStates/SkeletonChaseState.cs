/*
 * Chase state: while a ray toward the player reaches the player first, the skeleton runs straight
 * at the player's current position through SkeletonMovement. Coming close enough switches to
 * attack, and losing sight switches to wander.
 */
using UnityEngine;

public class SkeletonChaseState : EnemyBaseState
{
    SkeletonStateManager skeletonManager;
    Vector2 targetPosition;
    public override void EnterState(SkeletonStateManager skeleton)
    {
        
    }

    public override void UpdateState(SkeletonStateManager skeleton)
    {
      targetPosition = skeleton.player.transform.position;
      RaycastHit2D hit = Physics2D.Raycast(skeleton.currentPosition, 
                                                (targetPosition - skeleton.currentPosition).normalized, 
                                                skeleton.skeletonPreset.viewRange);
      if(hit.collider != null && hit.collider.CompareTag("Player"))
      {
        // The player is within attackRange along the ray, so control passes to the attack state.
        if(hit.distance <= skeleton.skeletonPreset.attackRange)
        {
            skeleton.SwitchState(skeleton.attackState);
        } else if(hit.distance > skeleton.skeletonPreset.viewRange)
        {
            skeleton.SwitchState(skeleton.idleState);
        }
        // Runs on every update that sees the player, including one that has just switched state,
        // so the target is refreshed each frame at runningSpeed.
        skeleton.movement.MoveTo(targetPosition, skeleton.skeletonPreset.runningSpeed);
        skeleton.animationHandler.isRunning = true;
      } else 
      {
         // There is no clear line to the player within viewRange, so the skeleton goes to wander.
         skeleton.SwitchState(skeleton.wanderState);
      }  
    }

    public override void FixedUpdateState(SkeletonStateManager skeleton)
    {

    }
    public override void OnCollisionEnter(SkeletonStateManager skeleton, Collision collision)
    {

    }
}
