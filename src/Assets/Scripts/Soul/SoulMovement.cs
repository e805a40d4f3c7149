/*
 * Moves the soul by applying a Rigidbody2D impulse each frame toward a target chosen by one of
 * several modes, and sends each target to the animation handler. Other scripts turn a mode on
 * through HoverPlayer, LoopPlayer, ChargeAttack, FollowPlayer or MoveTo. Update checks the modes
 * in a fixed order (hover, circle, charge, chase, then queued waypoints) and runs only the first
 * one that is set. Hover lasts one frame, and circle and charge clear themselves when finished.
 * Chase stays on until ResetMovement, which also runs once the waypoint list is used up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoulMovement : MonoBehaviour
{   
    private float speed = 8f;

    private Vector2 currentPos;
    private GameObject player;
    private Vector2 playerPos;
    private List<Vector2> waypoints = new List<Vector2>();
    private int pathIndex;
    private SoulAnimationHandler handler;
    private Rigidbody2D rb;
    /// <summary>
    /// Marks "wherever the player is now": a stored (999,999) is replaced by the live player
    /// position, so a real target at exactly that point would be read the same way.
    /// </summary>
    private Vector2 playerPosPlaceholder = new Vector2(999, 999);
    
    //fields for charge attack
    private float chargeDst = 5f;
    private float chargeSpeed = 16f;
    /// <summary>
    /// Number of out-and-back passes queued per charge.
    /// </summary>
    private float chargeCount = 3f;
    private bool charge;
    private float chargeCurrentCount;
    private Queue<Vector2> waypointsQueue = new Queue<Vector2>();   //used to convert all current positions when charging into a queue.

    //fields for hover
    private float hoverDst = 4f;
    private bool hover;
    
    //fields for circle rotation
    private float circleRes = 15f;
    private bool circle;
    /// <summary>
    /// Counts circle frames; the loop ends when this reaches circleRes.
    /// </summary>
    private float currentPointCircle;
    private float angle;
    private float radius = 4f;

    //fields for chasePlayer

    private bool chasePlayer;


    private void Awake() {
        player = GameObject.FindGameObjectWithTag("Player");
        handler = GetComponent<SoulAnimationHandler>();
        rb = GetComponent<Rigidbody2D>();
        hover = false;
        circle = false;
        charge = false;
        chasePlayer = false;
    }

    private void Update() {
        // Both positions are refreshed first because RemapVectorForRB and the targets below read
        // them.
        currentPos = transform.position;
        playerPos = player.transform.position;

        if(hover){ 
            // The target is hoverDst (4) units straight above the player. The flag clears after
            // one impulse, so a caller must set it every frame to keep hovering.
            Vector2 hoverPos = new Vector2(playerPos.x,playerPos.y + hoverDst);
            handler.MoveTowards(hoverPos);
            rb.AddForce(RemapVectorForRB(hoverPos), ForceMode2D.Impulse);
            hover = false;
            return;
        }

        if(circle){
            // The angle grows by speed (8) radians per frame, so successive points are 8 radians
            // apart on the radius-4 circle. After 15 frames the circle ends.
            angle += speed; 
            float x = playerPos.x + Mathf.Cos(angle) * radius;
            float y = playerPos.y + Mathf.Sin(angle) * radius;
            Vector2 pos = new Vector2(x, y);

            handler.MoveTowards(pos);
            rb.AddForce(RemapVectorForRB(pos), ForceMode2D.Impulse);

            currentPointCircle++;
            if(currentPointCircle >= circleRes){
                circle = false;
                ResetCircle();
                return;
            }

            return;
        }

        if(charge){
            // The queue is filled only on the first charge frame; chargeCurrentCount marks that it
            // has been built.
            if(chargeCurrentCount == 0){
                for(int i = 0; i < chargeCount; i++){
                       Vector2 rd = GetRandomDirection();
                       rd *= chargeDst;
                       waypointsQueue.Enqueue(playerPosPlaceholder);
                       // Each pass is player, then player + rd, then player - rd. With rd = (1,-1)
                       // scaled by 5, that is player, player+(5,-5), player+(-5,5), giving 9
                       // targets for 3 passes.
                       waypointsQueue.Enqueue(rd);
                       waypointsQueue.Enqueue(-rd); 
                }

                chargeCurrentCount++;
            }

            if(waypointsQueue.Count <= 0){
                ResetCharge();
                return;
            }

            // One target is consumed per frame, whether or not the soul has reached it.
            Vector2 pos = waypointsQueue.Dequeue();
            pos = pos == playerPosPlaceholder ? playerPos : playerPos + pos;   //offsets are from the player

            handler.MoveTowards(pos);
            rb.AddForce(RemapVectorForRB(pos), ForceMode2D.Impulse);
            return;
        }

        if(chasePlayer){
            handler.MoveTowards(playerPos); 
            rb.AddForce(RemapVectorForRB(playerPos), ForceMode2D.Impulse);
            return;
        }

        // The index advances only when the position equals the target under Unity's approximate
        // Vector2 equality.
        if (pathIndex <= waypoints.Count - 1)
        {
            if(waypoints[pathIndex] == playerPosPlaceholder){   //placeholder for player position
                handler.MoveTowards(playerPos);
                rb.AddForce(RemapVectorForRB(playerPos), ForceMode2D.Impulse);

                if(currentPos == playerPos){
                    pathIndex++;
                }
            }
            else{
                handler.MoveTowards(waypoints[pathIndex]);
                rb.AddForce(RemapVectorForRB(waypoints[pathIndex]), ForceMode2D.Impulse);

                if(currentPos == waypoints[pathIndex]){
                    pathIndex++;
                }
            }
        }
        else{
            // This runs whenever the list is empty or finished, resetting the index and all mode
            // flags.
            ResetMovement();
        }
    }

    public void ResetMovement(){
        pathIndex = 0;
        waypoints.Clear();
        ResetCircle();
        ResetCharge();
        ResetChase();
    }

    private void ResetCircle(){
        circle = false;
        currentPointCircle = 0;
        angle = 0;
    }

    private void ResetCharge(){
        charge = false;
        chargeCurrentCount = 0;
        waypointsQueue.Clear();
    }

    private void ResetChase(){
        chasePlayer = false;
    }

    //charge attack
    public void ChargeAttack(int count){
        charge = true;
    }

    /// <summary>
    /// Hovers above the player with a vertical offset.
    /// </summary>
    public void HoverPlayer(float dst){
        hover = true;
    }
    
    /// <summary>
    /// Soul will loop around the player transform in a circle.
    /// </summary>
    public void LoopPlayer(){
        circle = true;
    }

    public void FollowPlayer(){
        chasePlayer = true;
    }


    public void MoveTo(Vector2 pos){
        waypoints.Add(pos);
    }

    public void Die(){
       Destroy(gameObject);
    }

    private Vector2 RemapVectorForRB(Vector2 point){
        // Returns the unit direction from the current position scaled to 0.5; for example, from
        // (0,0) toward (3,4) it gives (0.3,0.4). The impulse size never depends on distance, and a
        // point at the current position gives zero force.
        return (point - currentPos).normalized * 0.5f;
    }

    //util methods

        private Vector2 GetRandomDirection(){
        Vector2[] values = {    new Vector2(1,0),
                                new Vector2(1,-1),
                                new Vector2(0,-1),
                                new Vector2(-1,-1),
                                new Vector2(-1,0),
                                new Vector2(-1,1),
                                new Vector2(0,1),
                                new Vector2(1,1)
                            };
        // Integer Random.Range excludes the max, so any of the 8 entries can be picked. Diagonals
        // have length √2, so after scaling they reach farther than straight directions.
        return values[Random.Range(0, values.Length)];
    }
}
