/*
 * Summons one to four skeletons (Random.Range(1,5) excludes 5), requests a hover frame and returns
 * to idle, all inside EnterState. Its update and trigger hooks therefore never run.
 */
using UnityEngine;

public class SoulSummonState : BossBaseState
{
    public override void EnterState(SoulStateManager soul)
    {
       int count = Random.Range(1,5); 
       soul.movement.HoverPlayer(5f);
       soul.summonManager.SummonSkeleton(count);
       Debug.Log("Entered Summoning state");
       soul.SwitchState(soul.idleState);
    }

    public override void FixedUpdateState(SoulStateManager soul)
    {
        
    }

    public override void OnCollisionEnter(SoulStateManager soul, Collision collision)
    {
        
    }

    public override void UpdateState(SoulStateManager soul)
    {
       
    }

    public override void OnTriggerEnter2D(SoulStateManager soul, Collider2D collision)
    {
       
    }
}
