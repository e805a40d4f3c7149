/*
 * Chases the player for up to 5 seconds, then returns to idle. Touching the player first deals 10
 * damage to its playerHealthBar and also returns to idle.
 */
using UnityEngine;

public class SoulChaseState : BossBaseState
{
    private float timer;
    private float chaseTime = 5f;
    public override void EnterState(SoulStateManager soul)
    {
        timer = Time.time;
        Debug.Log("Entered Chase State");
    }

    public override void FixedUpdateState(SoulStateManager soul)
    {

    }

    public override void OnCollisionEnter(SoulStateManager soul, Collision collision)
    {

    }

    public override void UpdateState(SoulStateManager soul)
    {
       // timer holds Time.time at entry, so the switch fires once 5 seconds have passed;
       // FollowPlayer still runs on that same frame.
       if(Time.time >= timer + chaseTime)
            soul.SwitchState(soul.idleState);

       soul.movement.FollowPlayer();
    }

    public override void OnTriggerEnter2D(SoulStateManager soul, Collider2D collision)
    {
        if(collision.CompareTag("Player")){
            soul.player.GetComponent<playerHealthBar>().TakeDamage(10f);
            soul.SwitchState(soul.idleState);
        }
    }
}
