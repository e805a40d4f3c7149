/*
 * Homing projectile aimed at the object tagged Player. Each frame it turns to face the player and
 * adds a unit impulse toward them, so its speed keeps building. It destroys itself three seconds
 * after Awake, or on touching the player's collider after dealing 2 damage through
 * playerHealthBar.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    private GameObject player;
    
    private Rigidbody2D rb;
    private Vector2 playerPos = new Vector2();
    private float speed = 3f;
    private float lifetime = 3f;
    private float timer;


    void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
       
        rb = GetComponent<Rigidbody2D>();
        timer = Time.time;

    }
    void Update()
    {
        playerPos = player.transform.position;
        Vector2 direction = playerPos - (Vector2)transform.position;
        // Atan2 gives the angle from the +x axis in radians, converted to degrees for a rotation
        // about z.
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

        if(Time.time >= (timer + lifetime))
        {
            // Destroy defers removal to the end of the frame, so the impulse below still applies
            // this frame.
            Destroy(gameObject);
        }
        rb.AddForce(RemapVectorForRB(playerPos), ForceMode2D.Impulse);
    }


    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == player.tag)
        {
            player.GetComponent<playerHealthBar>().TakeDamage(2);

            Destroy(gameObject);
        }
    }

    private Vector2 RemapVectorForRB(Vector2 pos)
    {
        
        return (pos - (Vector2)transform.position).normalized;
    }
}
