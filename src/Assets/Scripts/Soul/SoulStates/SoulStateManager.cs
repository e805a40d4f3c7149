/*
 * Runs the soul boss as a state machine. It keeps one instance of each boss state and passes
 * Update, FixedUpdate, 3D collision and 2D trigger callbacks to the current state. States move
 * between each other through SwitchState and act through the movement, summonManager and player
 * references cached in Awake. Start sets health to the preset's maxHP and enters idle. TakeDamage
 * moves to the death state at zero or below.
 */
using UnityEngine;

public class SoulStateManager : MonoBehaviour
{
  BossBaseState currentState;

  public SoulIdleState idleState = new SoulIdleState();
  public SoulSpawnState spawnState = new SoulSpawnState();
  public SoulAttackState attackState = new SoulAttackState();
  public SoulChaseState chaseState = new SoulChaseState();
  public SoulShootState shootState = new SoulShootState();
  public SoulFurySpawnState furySpawnState = new SoulFurySpawnState();
  public SoulSummonState soulSummonState = new SoulSummonState();
  public SoulDeathState deathState = new SoulDeathState();
   
    public SoulPreset soulPreset;
    public Vector2 currentPosition;
    public GameObject player;
    public float currentHealth;
    public SoulMovement movement;
    public SummonManager summonManager;

    void Awake()
    {   
        player = GameObject.FindGameObjectWithTag("Player");
        movement = GetComponent<SoulMovement>();
        summonManager = GetComponent<SummonManager>();
    }

    // Start is called before the first frame update
    void Start()
    {   
        // Health is set here rather than in Awake, so soulPreset only needs to be assigned by the
        // time Start runs.
        currentHealth = soulPreset.maxHP;
        currentState = idleState;
        currentState.EnterState(this);
    }

    private void OnCollisionEnter(Collision collision) {
      currentState.OnCollisionEnter(this, collision);
    }

    // Update is called once per frame
    void Update()
    {
      currentPosition = gameObject.transform.position;

      currentState.UpdateState(this);
    }

    private void FixedUpdate() {
      currentState.FixedUpdateState(this);
    }

    public void SwitchState(BossBaseState state){
      // Setting currentState before EnterState matters because SoulSummonState switches to idle
      // from inside its own EnterState, and the nested call's assignment then wins.
      currentState = state;
      state.EnterState(this);
    }

    public void OnTriggerEnter2D(Collider2D collision) {
      currentState.OnTriggerEnter2D(this, collision);
    }

    public void TakeDamage(float dmg){
      currentHealth -= dmg;
      Debug.Log("Current Health: " + currentHealth + ". Damage Dealt: " + dmg);
      if(currentHealth <= 0) SwitchState(deathState);
    }

    public void Regen(float amount){
      currentHealth += amount;
      // Clamps health to 0..maxHP; for example, maxHP 200, health 190 and Regen(25) gives 200.
      currentHealth = Mathf.Clamp(currentHealth, 0, soulPreset.maxHP);
    }
}
