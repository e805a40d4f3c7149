/*
 * Runs A* searches over a NodeGrid and hands the results back through a queue. RequestPath is a
 * static entry point that reaches the grid and queue through the instance set in Awake. It
 * searches at once with FindPath and enqueues the waypoints together with the caller's callback.
 * Update then drains that queue, so callbacks run inside this component's Update rather than
 * inside the request. FindPath expands nodes from a Heap open set and a HashSet closed set, and
 * RetracePath walks parent links back from the target and keeps only the turning points.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One search's start and end in world space, plus the callback that receives the waypoints and a
/// success flag.
/// </summary>
public struct PathRequest
{
    public Vector2 pathStart;
    public Vector2 pathEnd;
    public Action<Vector2[], bool> callback;

    public PathRequest(Vector2 start, Vector2 end, Action<Vector2 [], bool> call)
    {
        pathStart = start;
        pathEnd = end;
        callback = call;
    }
}

/// <summary>
/// A finished search that waits in the results queue until Update delivers it to its callback.
/// </summary>
public struct PathResult
{
    public Vector2[] path;
    public bool success;
    public Action<Vector2[], bool> callback;

    public PathResult(Vector2[] path, bool success, Action<Vector2[], bool> callback)
    {
        this.path = path;
        this.success = success;
        this.callback = callback;
    }
}

//on the grid's object: finds each requested path with A* and hands the results back on the game's loop
public class PathRequestManager : MonoBehaviour
{
    /// <summary>
    /// Set by the most recent Awake; the static RequestPath reaches the grid and the queue only
    /// through it.
    /// </summary>
    static PathRequestManager instance;
    Queue<PathResult> results = new Queue<PathResult>();
    NodeGrid grid;

    void Awake()
    {
        instance = this;
        grid = GetComponent<NodeGrid>();
    }

    void Update()
    {
        // Delivers every result queued since the last Update, in the order the requests were made.
        while (results.Count > 0)
        {
            PathResult result = results.Dequeue();
            result.callback(result.path, result.success);
        }
    }

    public static void RequestPath(PathRequest request)
    {
        Vector2[] waypoints = instance.FindPath(request.pathStart, request.pathEnd);
        // Success means only that the array is not empty; when start and target fall in the same
        // node, RetracePath yields no waypoints, so that request is also reported as failed.
        instance.results.Enqueue(new PathResult(waypoints, waypoints.Length > 0, request.callback));
    }

    Vector2[] FindPath(Vector2 startPos, Vector2 targetPos)
    {
        Node startNode = grid.NodeFromWorldPoint(startPos);
        Node targetNode = grid.NodeFromWorldPoint(targetPos);
        // An unwalkable start or target ends the search at once with an empty array, which
        // RequestPath turns into a failure.
        if (!startNode.walkable || !targetNode.walkable)
        {
            return new Vector2[0];
        }

        Heap<Node> openSet = new Heap<Node>(grid.MaxSize);
        HashSet<Node> closedSet = new HashSet<Node>();
        // Only the start node's gCost is reset here; for other nodes, the open-set check below
        // makes the first visit overwrite whatever cost they still hold.
        startNode.gCost = 0;
        openSet.Add(startNode);
        while (openSet.Count > 0)
        {
            Node currentNode = openSet.RemoveFirst();
            closedSet.Add(currentNode);
            if (currentNode == targetNode)
            {
                return RetracePath(startNode, targetNode);
            }

            foreach (Node neighbour in grid.GetNeighbours(currentNode))
            {
                if (!neighbour.walkable || closedSet.Contains(neighbour))
                {
                    continue;
                }

                int newCost = currentNode.gCost + GetDistance(currentNode, neighbour);
                // A neighbour is updated when the new route is cheaper or when it is not yet open;
                // an already open node is re-sorted with UpdateItem instead of being added twice.
                if (newCost < neighbour.gCost || !openSet.Contains(neighbour))
                {
                    neighbour.gCost = newCost;
                    neighbour.hCost = GetDistance(neighbour, targetNode);
                    neighbour.parent = currentNode;
                    if (!openSet.Contains(neighbour))
                        openSet.Add(neighbour);
                    else
                        openSet.UpdateItem(neighbour);
                }
            }
        }
        // The open set is exhausted without reaching the target, so no route exists through
        // walkable nodes.
        return new Vector2[0];
    }

    //the waypoints are the nodes where the path turns, and the target's node
    Vector2[] RetracePath(Node startNode, Node endNode)
    {
        List<Node> path = new List<Node>();
        // Follows parent links from the target back to the start, then reverses the list into
        // start-to-target order.
        for (Node node = endNode; node != startNode; node = node.parent)
        {
            path.Add(node);
        }
        path.Add(startNode);
        path.Reverse();

        List<Vector2> waypoints = new List<Vector2>();
        // A middle node is kept when the step into it and the step out of it differ: steps (1,0)
        // then (1,1) keep it, (1,0) then (1,0) drop it. The start node is never a waypoint.
        for (int i = 1; i < path.Count - 1; i++)
        {
            if (Direction(path[i - 1], path[i]) != Direction(path[i], path[i + 1]))
            {
                waypoints.Add(path[i].worldPosition);
            }
        }
        if (path.Count > 1)
        {
            waypoints.Add(endNode.worldPosition);
        }
        return waypoints.ToArray();
    }

    Vector2 Direction(Node from, Node to)
    {
        // Grid step between two nodes, e.g. (1,-1) for a diagonal move; the steps are compared as
        // raw vectors, not normalised.
        return new Vector2(to.gridX - from.gridX, to.gridY - from.gridY);
    }

    //14 for a diagonal step, 10 for a straight one
    int GetDistance(Node nodeA, Node nodeB)
    {
        // The move goes diagonally over the shorter axis, then straight: dX 3 and dY 1 give 14*1 +
        // 10*2 = 34.
        int dstX = Mathf.Abs(nodeA.gridX - nodeB.gridX);
        int dstY = Mathf.Abs(nodeA.gridY - nodeB.gridY);
        if (dstX > dstY)
            return 14 * dstY + 10 * (dstX - dstY);
        return 14 * dstX + 10 * (dstY - dstX);
    }
}
