/*
 * Ends the boss on entry: it adds 100 coins to the player's PlayerBehavior and has SoulMovement
 * destroy the soul's object. All per-frame and collision hooks do nothing.
 */
using UnityEngine;

public class SoulDeathState : BossBaseState
{
    public override void EnterState(SoulStateManager soul)
    {
        Debug.Log("Entered Death State");
        soul.player.GetComponent<PlayerBehavior>().coins += 100;
        soul.movement.Die();
    }

    public override void FixedUpdateState(SoulStateManager soul)
    {
    }

    public override void OnCollisionEnter(SoulStateManager soul, Collision collision)
    {
    }

    public override void OnTriggerEnter2D(SoulStateManager soul, Collider2D collision)
    {
    }

    public override void UpdateState(SoulStateManager soul)
    {
    }
}
