/*
 * Requests a path to target, then pushes the Rigidbody2D along it with impulses each frame.
 * UpdatePath asks PathRequestManager for a path and asks again whenever the target has moved far
 * enough. Each successful answer in OnPathFound builds a new Path and restarts FollowPath.
 * FollowPath advances through the path's turn boundaries and stops at the finish line.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class TestFile : MonoBehaviour
{
    public Transform targetTransform;
    public float speed = 1f;
    public float turnSpeed = 1.5f;
    public float turnDst = 0.5f;
    public float stoppingDst = 0.1f;
    private Rigidbody2D rb;
    private const float minPathUpdateTime = 0.2f;
	private const float pathUpdateMoveThreshold = 0.5f;
	
	public Transform target;
	public TilemapCollider2D walls;

  Path path;
  private void Awake() {
    rb = GetComponent<Rigidbody2D>();
  }


	void Start() {
		StartCoroutine(UpdatePath());
	}

    private void Update() {
     
    }

    private void FixedUpdate() {
      
    }

    public void OnPathFound(Vector2[] waypoints, bool pathSuccessful) {
		if (pathSuccessful) {
      path = new Path(waypoints, transform.position, turnDst, stoppingDst);
      // Both the stop and the start use the name, so a running FollowPath is replaced rather than
      // run twice.
      StopCoroutine("FollowPath");
      StartCoroutine("FollowPath");

      foreach(Vector2 node in waypoints){
          Debug.Log("Waypoint Position: " + node);
      }
    }
  }

  IEnumerator UpdatePath() {
  		// Waits 0.3 s right after level load before the first request.
  		if (Time.timeSinceLevelLoad < .3f) {
  			yield return new WaitForSeconds (.3f);
  	}
  		PathRequestManager.RequestPath (new PathRequest(transform.position,target.position, OnPathFound));

  		// Lengths are compared squared: 0.5 units becomes 0.25, so a target move of more than half
  		// a unit, checked every 0.2 s, triggers a new request.
  		float sqrMoveThreshold = pathUpdateMoveThreshold * pathUpdateMoveThreshold;
  		Vector2 targetPosOld = target.position;
      
  		while (true) {
  			yield return new WaitForSeconds (minPathUpdateTime);
        if (((Vector2)target.position - targetPosOld).sqrMagnitude > sqrMoveThreshold) {
        PathRequestManager.RequestPath (new PathRequest(transform.position,target.position, OnPathFound));
        targetPosOld = target.position;
  			}
      }
  }

  IEnumerator FollowPath(){
    bool followingPath = true;
    int pathIndex = 0;
    rb.AddForce(GetForce(path.lookPoints[0]), ForceMode2D.Impulse);

    while(followingPath){
      Vector2 pos = new Vector2(transform.position.x, transform.position.y);
      

      Debug.Log("path index:" + pathIndex);
      // Skips every boundary already crossed in the same frame, stopping early at the finish line.
      while(path.turnBoundaries[pathIndex].HasCrossLine(pos)){
        if(pathIndex == path.finishLineIndex){
          followingPath = false;
          break;
        }
        pathIndex++;
      }

      if(followingPath){
          if(pathIndex >= path.slowDownIndex && stoppingDst > 0){
            // Divides the distance to the finish line by stoppingDst; with 0.1, following ends
            // once the object is within 0.001 units.
            if(Mathf.Clamp01(path.turnBoundaries[path.finishLineIndex].DistanceFromPoint(pos) / stoppingDst) < 0.01f){
              followingPath = false;
            }
          }

          rb.AddForce(GetForce(path.lookPoints[pathIndex]), ForceMode2D.Impulse);
        
      }
      yield return null;
    }
  }

  private Vector2 GetForce(Vector2 pos){
    // Applies a fixed 0.5 impulse toward the look point, whatever the distance.
    return (pos - (Vector2)transform.position).normalized * 0.5f;
  }

  public void OnDrawGizmos() {
    if(path != null){
    path.DrawWithGizmos();
    }
	}

}
