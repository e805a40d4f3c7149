/*
 * Fires a single arrow on entry, requests one hover frame, and returns to idle after 0.5 seconds.
 */
using UnityEngine;

public class SoulShootState : BossBaseState
{
    private float delay = 0.5f;
    private float timer;
    public override void EnterState(SoulStateManager soul)
    {
        Debug.Log("Entered Shoot State");
        timer = Time.time;
        soul.movement.HoverPlayer(4f);
        soul.summonManager.SummonArrow(1);
    }

    public override void FixedUpdateState(SoulStateManager soul)
    {
        
    }

    public override void OnCollisionEnter(SoulStateManager soul, Collision collision)
    {
        
    }

    public override void UpdateState(SoulStateManager soul)
    {
        // The check compares against entry time, so the state lasts about half a second and at
        // least one frame.
        if(Time.time >= timer + delay) soul.SwitchState(soul.idleState);
    }

    public override void OnTriggerEnter2D(SoulStateManager soul, Collider2D collision)
    {
        
    }
}
