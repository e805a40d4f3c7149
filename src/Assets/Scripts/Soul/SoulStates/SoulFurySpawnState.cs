/*
 * Fires a burst of arrows and circles the player for 3 seconds, then returns to idle.
 */
using UnityEngine;

public class SoulFurySpawnState : BossBaseState
{   
    private int minSpawn = 5;
    private int maxSpawn = 50;
    private int currentCount;
    private int numToSpawn;
    private float delay = 3f;
    private float timer;
    public override void EnterState(SoulStateManager soul)
    {
        currentCount = 0;
        // Integer Random.Range excludes the max, so this gives 5 to 49 arrows. At one arrow per
        // 0.1 s, the SummonManager coroutine can keep spawning after this state has left.
        numToSpawn = Random.Range(minSpawn, maxSpawn);
        soul.summonManager.SummonArrow(numToSpawn);
        timer = Time.time;
        Debug.Log("Entered Bullet Hell Stage");
    }

    public override void FixedUpdateState(SoulStateManager soul)
    {
       
    }

    public override void OnCollisionEnter(SoulStateManager soul, Collision collision)
    {
       
    }

    public override void UpdateState(SoulStateManager soul)
    {
        // LoopPlayer is set again every frame until the delay passes.
        if(Time.time < timer + delay){
            soul.movement.LoopPlayer();
            return;
        }
        else{
            soul.SwitchState(soul.idleState);
        }
    }

    public override void OnTriggerEnter2D(SoulStateManager soul, Collider2D collision)
    {
        
    }
}
