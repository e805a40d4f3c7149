/*
 * Handles the player's melee attack and contact damage. Each frame, Update aims at the mouse, and
 * a left click after the 0.3 s cooldown runs Attack. Attack plays the attack animations and
 * damages each collider on the NPC layer within the preset's attack range, chosen by tag.
 * OnCollisionEnter2D applies damage through playerHealthBar when the player touches a skeleton or
 * soul, using that enemy's preset.
 */
using UnityEngine;


public class PlayerBehavior : MonoBehaviour
{
   
    public PlayerPreset playerStats;
    public Animator animatorArms;
    public Animator bodyAnimator;
    public Animator faceAnimator;
    private bool isAttacking;
    private CircleCollider2D attackRange;
    private Vector2 currentPosition;
    private LayerMask npcMask;
    private float attackCooldown = 0.3f;
    private float timer;
    public int coins;

    void Awake() 
    {
        attackRange = GetComponent<CircleCollider2D>();
    }
    void Start()
    {
        // The collider radius follows the preset, so playerStats must be assigned before Start
        // runs.
        attackRange.radius = playerStats.attackRange;
        npcMask = LayerMask.GetMask("NPC");
        // The cooldown counts from Start, so the first attack is allowed 0.3 s after it.
        timer = Time.time;
        coins = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Aims from the position saved on the previous frame, since currentPosition is refreshed
        // on the next line; on the first frame that position is the zero vector.
        Vector2 attackPos = DirectionalVector(Camera.main.ScreenToWorldPoint(Input.mousePosition), currentPosition).normalized;
        currentPosition = new Vector2(transform.position.x, transform.position.y);
        
        // The collider is switched off every frame; the hit test uses OverlapCircleAll with the
        // preset radius instead.
        attackRange.enabled = false;
        if(Input.GetMouseButtonDown(0) && Time.time >= timer + attackCooldown)
        {
            timer = Time.time;
            bodyAnimator.SetFloat("Speed",0);
            isAttacking = true;
            Attack(attackPos);

        }
        else
        {
            isAttacking = false;
        }

        animatorArms.SetFloat("MouseX", attackPos.x);
        animatorArms.SetFloat("MouseY", attackPos.y);
    }

    void Attack(Vector2 pos)
    {
        animatorArms.SetTrigger("Attack");
        bodyAnimator.SetFloat("Horizontal", pos.x);
        bodyAnimator.SetFloat("Vertical", pos.y);
        faceAnimator.SetTrigger("Attack");
        // Only colliders on the NPC layer within attackRange of the player's position are
        // returned.
        Collider2D[] enemiesInRange = Physics2D.OverlapCircleAll(currentPosition,
                                                    playerStats.attackRange,
                                                    npcMask); // (Collider2D[] attributes) PHYSICS CIRCLE OVERLAP ALL COLLIDERS!!! //

        foreach (Collider2D enemy in enemiesInRange)
        {
            // The tag picks which state manager receives the damage; colliders with neither tag
            // are ignored.
            if(enemy.CompareTag("Skeleton")){
                enemy.transform.gameObject.GetComponent<SkeletonStateManager>().TakeDamage(playerStats.damage);
            } else if(enemy.CompareTag("Soul")) {
                enemy.transform.gameObject.GetComponent<SoulStateManager>().TakeDamage(playerStats.damage);
            }
        }
    }

    void OnCollisionEnter2D (Collision2D collision)
    {
        if(collision.transform.gameObject.CompareTag("Skeleton"))
        {
            var skeletonStateManager = collision.transform.gameObject.GetComponent<SkeletonStateManager>();
            // Skeleton damage is an int in its preset and widens to float here; souls use
            // chargeDamage instead.
            float damage = skeletonStateManager.skeletonPreset.damage;
            GetComponent<playerHealthBar>().TakeDamage(damage);
        } else if (collision.transform.gameObject.CompareTag("Soul"))
        {
            var soulStateManager = collision.transform.gameObject.GetComponent<SoulStateManager>();
            float damage = soulStateManager.soulPreset.chargeDamage;
            GetComponent<playerHealthBar>().TakeDamage(damage);
        }
    }

    Vector2 DirectionalVector(Vector2 endVector, Vector2 startVector)
    {
        return (endVector - startVector);
    }
}
