/*
 * Reads movement input every frame, drives the body, arms and face animators with it, and moves
 * the Rigidbody2D in FixedUpdate.
 */
using UnityEngine;


public class PlayerMovement : MonoBehaviour
{

    public float movementSpeed = 5f;
    public Rigidbody2D rb;
    public Animator playerBody;
    public Animator playerArms;
    public Animator playerFace;
    Vector2 movement;
    private float cooldown = 1f;
    private bool moving;
    private float timer;
    


    // Start is called before the first frame update
    void Start()
    {
        timer = Time.deltaTime;
        moving = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Raw axes skip Unity's input smoothing.
        movement.x = Input.GetAxisRaw("Horizontal");
        movement.y = Input.GetAxisRaw("Vertical");


        playerBody.SetFloat("Horizontal", movement.x);
        playerBody.SetFloat("Vertical", movement.y);
        playerBody.SetFloat("Speed", movement.sqrMagnitude);
        playerArms.SetFloat("Horizontal", movement.x);
        playerArms.SetFloat("Vertical", movement.y);
        playerArms.SetFloat("Speed", movement.sqrMagnitude);
        playerFace.SetFloat("Horizontal", movement.x);
        playerFace.SetFloat("Vertical", movement.y);
        playerFace.SetFloat("Speed", movement.sqrMagnitude);
        
    }
    
    void FixedUpdate()
    {
        // Normalising keeps diagonals as fast as straight moves: (1,1) becomes about
        // (0.707,0.707). Each fixed step then covers movementSpeed * fixedDeltaTime, e.g. 0.1
        // units at speed 5 with a 0.02 s step.
        movement = movement.normalized;
        rb.MovePosition(rb.position + movement * movementSpeed * Time.fixedDeltaTime);
    }

    public void Attack()
    {
        // The zeroing lasts only until the next Update reads input again.
        movement = new Vector2(0,0);
    }

    
}
