/*
 * Hovers above the player for 2.5 seconds, then picks the next combat state at random.
 */
using UnityEngine;

public class SoulIdleState : BossBaseState
{
    private float spawntime;
    private float timeBeforeSwap = 2.5f;
    public override void EnterState(SoulStateManager soul)
    {
        spawntime = Time.time;
        Debug.Log("Entered idle state");
    }

    public override void FixedUpdateState(SoulStateManager soul)
    {
        
    }

    public override void OnCollisionEnter(SoulStateManager soul, Collision collision)
    {
      
    }

    public override void UpdateState(SoulStateManager soul)
    {
        if(Time.time >= spawntime + timeBeforeSwap){
            CombatState(soul);
            return; 
        }
        
        // Called every frame because a hover request lasts only one movement update.
        soul.movement.HoverPlayer(4f);
    }

    public override void OnTriggerEnter2D(SoulStateManager soul, Collider2D collision)
    {
      
    }

    private void CombatState(SoulStateManager soul){
        // Random.Range(0,5) gives 0 to 4. Shoot owns cases 1 and 2, so it is picked 40% of the
        // time, and chase, fury spawn and summon 20% each.
        int rn = Random.Range(0,5);
       
       switch(rn){
        case 0:
        soul.SwitchState(soul.chaseState);
        break;

        case 1:
        soul.SwitchState(soul.shootState);
        break;

        case 2:
        soul.SwitchState(soul.shootState);
        break;

        case 3:
        soul.SwitchState(soul.furySpawnState);
        break;

        case 4:
        soul.SwitchState(soul.soulSummonState);
        break;
       }
    }
}
