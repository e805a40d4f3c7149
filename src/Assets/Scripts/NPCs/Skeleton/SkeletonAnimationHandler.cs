/*
 * Feeds a skeleton's movement direction and running flag to its Animator every frame, and spawns
 * its drops on death. Other scripts write horizontal, vertical and isRunning; the Speed parameter
 * is the squared length of the direction, e.g. 1 for a normalised one.
 */
using UnityEngine;


public class SkeletonAnimationHandler : MonoBehaviour
{
    public Animator animator;
    public GameObject heart;
    public float horizontal;
    public float vertical;
    public float speed;
    public bool isRunning;
    

    // Start is called before the first frame update
    void Start()
    {
        horizontal = 0;
        vertical = 0;
        speed = 0;
        isRunning = false;
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 movement = new Vector2(horizontal, vertical);
        animator.SetFloat("Horizontal", horizontal);
        animator.SetFloat("Vertical", vertical);
        animator.SetFloat("Speed", movement.sqrMagnitude);
        animator.SetBool("Run", isRunning);

    }

    public void Death(GameObject key)
    {
        GameObject.Instantiate(key, transform.position, transform.rotation);
        // Range with int bounds excludes the upper bound, giving 1 to 10 and a one-in-ten chance
        // of dropping a heart one unit to the right.
        int randNum = Random.Range(1, 11);
        if(randNum == 1)
        {
            GameObject.Instantiate(heart, transform.position + Vector3.right, transform.rotation);
        }
        Destroy(gameObject); 
    }
    
}
