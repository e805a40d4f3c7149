/*
 * Moves a unit along paths toward a target Transform. CalledStart launches UpdatePath, which
 * requests a path from PathRequestManager and then polls every 0.2 s. It asks again only when the
 * target has moved more than 0.5 units since the last request. Each successful result arrives in
 * OnPathFound, which builds a Path and restarts FollowPath, so a newer path replaces the one being
 * walked. FollowPath steps once per frame toward the current look point, advancing past turn
 * boundaries and slowing near the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
// FOR NON SPECIFIC NON LOS ENEMIES

public class SimpleUnit : MonoBehaviour
{
    public float speed = 1;
    public float turnSpeed = 3;
    public float turnDst = 5;
    public float stoppingDst = 10;
    public Transform target;
    private const float minPathUpdateTime = 0.2f;
    private const float pathUpdateMoveThreshold = 0.5f;
    public TilemapCollider2D walls;

    Path path;
    private Rigidbody2D rb;


    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }
    // Start is called before the first frame update
    void Start()
    {
    }

    public void CalledStart()
    {
       // Path updates begin only when CalledStart is invoked, since Start does nothing.
       StartCoroutine(UpdatePath()); 
    }

    public void OnPathFound(Vector2 [] waypoints, bool pathSuccessful)
    {
        if(pathSuccessful)
        {
            path = new Path(waypoints, transform.position, turnDst, stoppingDst);

            // Stopping by name works because FollowPath is always started by name here; this ends
            // the previous walk before the new one begins.
            StopCoroutine("FollowPath");
            StartCoroutine("FollowPath");
            foreach(Vector2 point in waypoints)
            {
                Debug.Log("Waypoint Position: " + point.ToString());
            }
        }
    }

    IEnumerator UpdatePath()
    {
        // A unit started within 0.3 s of level load waits 0.3 s before its first request; later
        // starts request at once.
        if(Time.timeSinceLevelLoad < .3f)
        {
            yield return new WaitForSeconds(0.3f);
        }
        PathRequestManager.RequestPath(new PathRequest(transform.position, target.position, OnPathFound));

        // Compares squared distances to avoid a square root, so the 0.5-unit threshold becomes
        // 0.25.
        float sqrMoveThreshold = pathUpdateMoveThreshold * pathUpdateMoveThreshold;
        Vector2 targetPosOld = target.position;

        while (true) 
        {
            yield return new WaitForSeconds(minPathUpdateTime);
            if(((Vector2)target.position - targetPosOld).sqrMagnitude > sqrMoveThreshold)
            {
                PathRequestManager.RequestPath(new PathRequest(transform.position, target.position, OnPathFound));
                // The reference point moves only when a new request goes out, so slow drift
                // accumulates until it passes 0.5 units.
                targetPosOld = target.position;
            }
        }

    }

    IEnumerator FollowPath()
    {
        bool followingPath = true;
        int pathIndex = 0;

        Vector2 currentPos = new Vector2(transform.position.x, transform.position.y);
        transform.Translate(DirectionalVector(path.lookPoints[0], currentPos).normalized * Time.deltaTime * speed, Space.World);
        transform.LookAt(path.lookPoints[0]);

        float speedPercent = 1;

        while (followingPath == true) 
        {
            Vector2 pos2D = new Vector2(transform.position.x, transform.position.y);
            
            Debug.Log("path index:" + pathIndex);
            // Crossing several boundaries in one frame advances the index past each of them;
            // reaching the finish line ends the walk instead.
            while (path.turnBoundaries[pathIndex].HasCrossLine(pos2D)) {
                if(pathIndex == path.finishLineIndex)
                {
                    followingPath = false;
                    break;
                } else 
                {
                    pathIndex ++;
                }
            }

            if (followingPath) 
            {
                if (pathIndex >= path.slowDownIndex && stoppingDst > 0) 
                {
                    // Speed scales with the distance to the finish line divided by stoppingDst: 5
                    // units away with stoppingDst 10 gives half speed, and below 1% the walk ends.
                    speedPercent = Mathf.Clamp01(path.turnBoundaries[path.finishLineIndex].DistanceFromPoint(pos2D) / stoppingDst);
                    if(speedPercent < 0.01f)
                        {
                            followingPath = false;
                        }
                }
                Quaternion targetRotation = Quaternion.LookRotation(path.lookPoints[pathIndex] - (Vector2)transform.position);
                transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * turnSpeed);
                var direction = DirectionalVector(path.lookPoints[pathIndex], transform.position).normalized;
               
                // World-space move of speed * speedPercent units per second toward the current
                // look point.
                transform.Translate(new Vector3(direction.x, direction.y, 0) * Time.deltaTime * speed * speedPercent, Space.World);

                
            }
            yield return null;
        }
    }
    public void OnDrawGizmos()
    {
        // Draws the current path with gizmos only when a path has been found.
        if(path != null)
            path.DrawWithGizmos();
    }

    Vector2 DirectionalVector(Vector2 endVector, Vector2 startVector)
    {
        return (endVector - startVector);
    }
}
