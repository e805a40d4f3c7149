/*
 * Slides the slime toward the object tagged Player. Update starts a new MoveTowardsPlayer
 * coroutine every frame. Each one waits three seconds, then sets isMoving and moves one step of
 * speed * deltaTime. As a result, steady movement begins three seconds after the first frame, and
 * the Moving animator flag turns on with it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlimeBehavior : MonoBehaviour
{
    [SerializeField] 
    private int health;
    [SerializeField]
    private int damage;

    public float speed;
    public Animator animator;

    private Transform target;
    private bool isMoving;

    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        isMoving = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(isMoving){
            animator.SetBool("Moving", true);
        } else {
            animator.SetBool("Moving", false);
        }
        StartCoroutine(MoveTowardsPlayer());   
    }

    IEnumerator MoveTowardsPlayer(){
        yield return new WaitForSeconds(3f);
        isMoving = true;
        transform.position = Vector2.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
    }

}
