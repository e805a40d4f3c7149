/*
 * Keeps the soul from taking damage for delay seconds after entry, then allows damage and starts a
 * chase.
 */
using UnityEngine;

public class SoulSpawnState : BossBaseState
{   
    private float delay;
    private float timer;
    public override void EnterState(SoulStateManager soul)
    {
      soul.soulPreset.canTakeDamage = false;
      timer = Time.time;
      Debug.Log("Entered spawn state");
    }

    public override void FixedUpdateState(SoulStateManager soul)
    {
      
    }

    public override void OnCollisionEnter(SoulStateManager soul, Collision collision)
    {
      
    }

    public override void UpdateState(SoulStateManager soul)
    {
      // With delay at its default of 0, the first UpdateState call after entry already passes this
      // check.
      if(Time.time >= timer + delay){
        soul.soulPreset.canTakeDamage = true;
        soul.SwitchState(soul.chaseState);
      }
    }

    public override void OnTriggerEnter2D(SoulStateManager soul, Collider2D collision)
    {
      //block function call.
    }
}
