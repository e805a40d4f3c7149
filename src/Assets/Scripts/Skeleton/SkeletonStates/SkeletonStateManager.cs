/*
 * Runs one skeleton enemy as a state machine. It holds one instance of each skeleton state and
 * passes Unity's Update, FixedUpdate and 3D collision callbacks to whichever state is current.
 * States move between each other through SwitchState. Health lives here: it starts at the preset's
 * maxHP, TakeDamage lowers it and Regen raises it. currentState stays null until Start enters the
 * idle state.
 */
using UnityEngine;

public class SkeletonStateManager : MonoBehaviour
{
    public SkeletonWanderState wanderState = new SkeletonWanderState();
    public SkeletonChaseState chaseState = new SkeletonChaseState();
    public SkeletonAttackState attackState = new SkeletonAttackState();
    public SkeletonDeathState deathState = new SkeletonDeathState();
    public SkeletonIdleState idleState = new SkeletonIdleState();

    EnemyBaseState currentState;
    public SkeletonPresets skeletonPreset;
    public Vector2 currentPosition;
    public GameObject player;
    public float currentHealth;
    public SkeletonMovement movement;
    public SkeletonAnimationHandler animationHandler;
    public GameObject key;

    private void Awake() {
        player = GameObject.FindGameObjectWithTag("Player");
        // skeletonPreset must already be assigned when Awake runs, because its maxHP is read here.
        currentHealth = skeletonPreset.maxHP;
        movement = GetComponent<SkeletonMovement>();
        animationHandler = GetComponent<SkeletonAnimationHandler>();
    }

    // Start is called before the first frame update
    void Start()
    {
        currentState = idleState;
        currentState.EnterState(this);
    }

    private void OnCollisionEnter(Collision collision) {
        currentState.OnCollisionEnter(this, collision);
    }

    // Update is called once per frame
    void Update()
    {
        // The position is cached before the state update so that states can read it without
        // touching the transform.
        currentPosition = gameObject.transform.position;

        currentState.UpdateState(this);
    }

    private void FixedUpdate() {
        currentState.FixedUpdateState(this);
    }

    public void SwitchState(EnemyBaseState state){
        currentState = state;
        // currentState is set before EnterState, so if an EnterState switches state itself, the
        // newer state stays current.
        state.EnterState(this);
    }

    public void TakeDamage(float dmg){
        currentHealth -= dmg;
        // Any hit that leaves health at or below zero enters deathState; for example, 5 health and
        // 5 damage gives 0.
        if(currentHealth <= 0) SwitchState(deathState);
    }

    public void Regen(float amount){
        currentHealth +=amount;
        // Keeps health within 0 to maxHP: with maxHP 100, health 95 and Regen(10) gives 100.
        currentHealth = Mathf.Clamp(currentHealth, 0, skeletonPreset.maxHP);
    }

}
