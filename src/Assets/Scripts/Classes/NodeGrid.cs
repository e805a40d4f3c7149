/*
 * Divides a rectangle centred on its object into a grid of nodes at Awake. Each node is marked
 * walkable unless a solid collider on the mask lies within nodeRadius of its centre. Pathfinding
 * code gets nodes by world point and by adjacency, and Node carries the search costs, the parent
 * link and the ordering used by the heap.
 */
using System.Collections.Generic;
using UnityEngine;

//the A* grid over the level: a node is not walkable where a collider on unwalkableMask overlaps it
public class NodeGrid : MonoBehaviour
{
    public LayerMask unwalkableMask;
    public Vector2 gridWorldSize;
    public float nodeRadius;
    Node[,] grid;
    float nodeDiameter;
    int gridSizeX, gridSizeY;

    void Awake()
    {
        // With a size of 30 and a radius of 0.5 the diameter is 1 and the grid is 30 by 30;
        // RoundToInt rounds a size that does not divide evenly.
        nodeDiameter = nodeRadius * 2;
        gridSizeX = Mathf.RoundToInt(gridWorldSize.x / nodeDiameter);
        gridSizeY = Mathf.RoundToInt(gridWorldSize.y / nodeDiameter);
        CreateGrid();
    }

    public int MaxSize
    {
        get
        {
            // This is 900 for a 30 by 30 grid.
            return gridSizeX * gridSizeY;
        }
    }

    void CreateGrid()
    {
        grid = new Node[gridSizeX, gridSizeY];
        Vector2 worldBottomLeft = (Vector2)transform.position - gridWorldSize / 2;
        for (int x = 0; x < gridSizeX; x++)
        {
            for (int y = 0; y < gridSizeY; y++)
            {
                // Each centre lies half a diameter in from its cell's corner, so x=0 gives -14.5
                // in a 30-unit grid at the origin.
                Vector2 worldPoint = worldBottomLeft + new Vector2(x * nodeDiameter + nodeRadius, y * nodeDiameter + nodeRadius);
                bool walkable = Physics2D.OverlapCircleAll(worldPoint, nodeRadius, unwalkableMask).Length == 0;
                grid[x, y] = new Node(walkable, worldPoint, x, y);
            }
        }
    }

    //the eight nodes around a node, fewer at the grid's edge
    public List<Node> GetNeighbours(Node node)
    {
        List<Node> neighbours = new List<Node>();
        for (int x = -1; x <= 1; x++)
        {
            for (int y = -1; y <= 1; y++)
            {
                int checkX = node.gridX + x;
                int checkY = node.gridY + y;
                if ((x != 0 || y != 0) && checkX >= 0 && checkX < gridSizeX && checkY >= 0 && checkY < gridSizeY)
                {
                    neighbours.Add(grid[checkX, checkY]);
                }
            }
        }
        return neighbours;
    }

    public Node NodeFromWorldPoint(Vector2 worldPosition)
    {
        Vector2 fromBottomLeft = worldPosition - (Vector2)transform.position + gridWorldSize / 2;
        // Truncation plus the clamp put points outside the grid onto its edge nodes; world (0,0)
        // in a 30-unit grid at the origin gives offset (15,15) and node (15,15).
        int x = Mathf.Clamp((int)(fromBottomLeft.x / nodeDiameter), 0, gridSizeX - 1);
        int y = Mathf.Clamp((int)(fromBottomLeft.y / nodeDiameter), 0, gridSizeY - 1);
        return grid[x, y];
    }
}

public class Node : IHeapItem<Node>
{
    public bool walkable;
    public Vector2 worldPosition;
    public int gridX;
    public int gridY;
    public int gCost;
    public int hCost;
    public Node parent;

    public Node(bool walkable, Vector2 worldPosition, int gridX, int gridY)
    {
        this.walkable = walkable;
        this.worldPosition = worldPosition;
        this.gridX = gridX;
        this.gridY = gridY;
    }

    public int fCost
    {
        get
        {
            return gCost + hCost;
        }
    }

    public int HeapIndex { get; set; }

    //the heap keeps the greatest first: the node with the lowest fCost, then hCost
    public int CompareTo(Node other)
    {
        int compare = fCost.CompareTo(other.fCost);
        if (compare == 0)
        {
            compare = hCost.CompareTo(other.hCost);
        }
        // Negating makes a lower fCost, or on a tie a lower hCost, compare as greater.
        return -compare;
    }
}
