/*
 * Moves a skeleton's Rigidbody2D in a straight line toward a point set by MoveTo, stops when it
 * arrives, and passes the direction to SkeletonAnimationHandler.
 */
using UnityEngine;

public class SkeletonMovement : MonoBehaviour
{
    Vector2 currentPosition;
    Vector2 targetPosition;

    private float movementSpeed = 1f;
    public float turnSpeed = 3f;
    public float turnDst = 5f;
    public float stoppingDst = 1f;
    private bool isMoving;

    private const float minPathUpdateTime = 0.2f;
    private const float pathUpdateMoveThreshold = 0.5f;
    Path path;

    private Rigidbody2D rb;
    public SkeletonAnimationHandler animationHandler;

    void Start()
    {
        targetPosition = Vector2.zero;
        
        animationHandler = GetComponent<SkeletonAnimationHandler>();
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // Cached each frame; FixedUpdate moves from this value rather than from the body's latest
        // physics position.
        currentPosition = transform.position;
    }

    void FixedUpdate()
    {
        if(isMoving) {
            // MoveTowards lands exactly on the target once within one step, so exact equality is
            // reached and ends the move.
            if(currentPosition == targetPosition){
                isMoving = false;
                return;
            }
             
            Vector2 moveDirection = (targetPosition - currentPosition).normalized;
            animationHandler.horizontal = moveDirection.x;
            animationHandler.vertical = moveDirection.y;
            animationHandler.speed = moveDirection.sqrMagnitude;
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the speed stays in
            // units per second.
            rb.MovePosition(Vector2.MoveTowards(currentPosition, targetPosition, movementSpeed * Time.deltaTime));
        }
           
        
    }

   

    public void MoveTo(Vector2 position, float speed)
    {
        targetPosition = position;
        movementSpeed = speed;
        isMoving = true;
       
    }

    /// <summary>
    /// Sets the moving flag to the argument: false pauses movement, and true resumes it toward the
    /// last target.
    /// </summary>
    public void DisableMovement(bool moving)
    {
        isMoving = moving;
    }

    
}
