/*
 * Contract for soul states: each state implements entry, per-frame, fixed-step, collision and 2D
 * trigger handlers, and receives the owning SoulStateManager.
 */
using UnityEngine;

public abstract class BossBaseState
{
    public abstract void EnterState(SoulStateManager soul);

    public abstract void UpdateState(SoulStateManager soul);

    public abstract void FixedUpdateState(SoulStateManager soul);

    public abstract void OnCollisionEnter(SoulStateManager soul, Collision collision);

    public abstract void OnTriggerEnter2D (SoulStateManager soul, Collider2D collision);
}
