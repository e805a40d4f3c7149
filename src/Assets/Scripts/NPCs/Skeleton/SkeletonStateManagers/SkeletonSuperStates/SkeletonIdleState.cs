/*
 * Idle state: the skeleton stands still and switches to chase as soon as a ray toward the player
 * hits the player, or to wander after five seconds without sight.
 */
using UnityEngine;

public class SkeletonIdleState : EnemyBaseState
{
    

    private float min_switch = 5f;
    private float timer;
    private bool invokedWander;

    
    public override void EnterState(SkeletonStateManager skeleton)
    {
        // The timer restarts on each entry, so the five seconds count from entering idle.
        timer = 0;
        // With no player reference there is nothing to watch for, so the skeleton goes straight to
        // the death state.
        if(skeleton.player == null)
        {
            skeleton.SwitchState(skeleton.deathState);
        }
    }

    public override void UpdateState(SkeletonStateManager skeleton)
    {
        Vector2 targetPosition = skeleton.player.transform.position;
        timer += Time.deltaTime;

        //player raycast//
        RaycastHit2D hit = Physics2D.Raycast(skeleton.currentPosition, 
                                                (targetPosition - skeleton.currentPosition).normalized, 
                                                skeleton.skeletonPreset.viewRange);
            // see if hit is not null                                    
        if(hit.collider != null && hit.collider.CompareTag("Player"))
        {
            if(hit.distance <= skeleton.skeletonPreset.viewRange)
            {
                skeleton.SwitchState(skeleton.chaseState);
                return;
            }
        } else {
                // Wander starts only after min_switch (5) seconds since entry; the timer grows on
                // every update that does not see the player.
                if(timer >= min_switch){
                    skeleton.SwitchState(skeleton.wanderState); 

                 }
        }
    }

    public override void FixedUpdateState(SkeletonStateManager skeleton)
    {

    }
    public override void OnCollisionEnter(SkeletonStateManager skeleton, Collision collision)
    {
        
    }
}
