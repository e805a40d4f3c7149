/*
 * Passes a soul's facing direction to its Animator while enableAnimation is set; MoveTowards sets
 * that direction.
 */
using UnityEngine;

public class SoulAnimationHandler : MonoBehaviour
{
    private Animator animator;
    private Vector2 lookAtPos;
    public bool enableAnimation;

    void Awake() 
    {
        animator = GetComponent<Animator>();
        lookAtPos = new Vector2();
    }

    void Update() 
    {
       if(enableAnimation) {
          animator.SetFloat("Horizontal", lookAtPos.x);
          animator.SetFloat("Vertical", lookAtPos.y);
          animator.SetFloat("Speed", lookAtPos.sqrMagnitude); 
       }
    
    }

    public void MoveTowards(Vector2 pos)
    {
        Vector2 direction = pos - (Vector2)transform.position;
        // Stores a unit vector, so Speed is 1 for any position away from the soul and 0 only when
        // the position sits exactly on it.
        lookAtPos = direction.normalized;
    }
}
