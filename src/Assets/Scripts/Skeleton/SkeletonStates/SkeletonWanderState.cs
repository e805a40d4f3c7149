/*
 * Makes a skeleton walk between random nearby points until it sees the player, then switch to the
 * chase state. EnterState picks the first target. Each frame, UpdateState checks for death, casts
 * a ray toward the player, and then either moves or picks a new target.
 */
using UnityEngine;

public class SkeletonWanderState : EnemyBaseState
{   
    private Vector2 targetPosition;
    public override void EnterState(SkeletonStateManager skeleton)
    {
        targetPosition = GetRandomPosition(skeleton);
    }

    public override void UpdateState(SkeletonStateManager skeleton)
    {
        //idea is to wander forever
        Vector2 playerPos = skeleton.player.transform.position;
        
        // The health check runs first, so a dead skeleton leaves wander before any vision or
        // movement.
        if(skeleton.currentHealth <= 0) { skeleton.SwitchState(skeleton.deathState); return; }
        
        //Check if player can be seen
        RaycastHit2D hit = Physics2D.Raycast(skeleton.currentPosition, (playerPos - skeleton.currentPosition).normalized, skeleton.skeletonPreset.viewRange);
        // The ray is limited to viewRange and stops at the first collider, so anything hit before
        // the player blocks the sighting.
        if(hit.collider != null && hit.collider.CompareTag("Player") && hit.distance <= skeleton.skeletonPreset.viewRange){
            skeleton.SwitchState(skeleton.chaseState);
        }

        // Unity's Vector2 == is approximate, so the target counts as reached once the position is
        // within a tiny epsilon of it. On arrival, a new target is picked instead of moving that
        // frame.
        if(skeleton.currentPosition == targetPosition){
            targetPosition = GetRandomPosition(skeleton); //find random position
        }
        else{
            skeleton.animationHandler.isRunning = false;
            skeleton.movement.MoveTo(targetPosition, skeleton.skeletonPreset.walkingSpeed);
        }

    }

    public override void FixedUpdateState(SkeletonStateManager skeleton)
    {
      
    }

    public override void OnCollisionEnter(SkeletonStateManager skeleton, Collision collision)
    {

    }

    private Vector2 GetRandomPosition(SkeletonStateManager skeleton){ //will return a random position for skeleton to move towards
        // Integer Random.Range excludes the max, so each axis shifts by -3 to 3 whole units. An
        // offset of (0,0) is possible, and the next frame then picks again.
        return skeleton.currentPosition + new Vector2(Random.Range(-3, 4), Random.Range(-3, 4));
    }
}
