/*
 * Soul attack state in which every BossBaseState handler has an empty body, so entering it gives
 * the soul no behaviour from its state.
 */
using UnityEngine;

public class SoulAttackState : BossBaseState
{
    public override void EnterState(SoulStateManager soul)
    {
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
