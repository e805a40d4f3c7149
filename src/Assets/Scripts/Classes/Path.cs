using UnityEngine;

public class Path
{
    public readonly Vector2[] lookPoints;
    public readonly Line[] turnBoundaries;
    public readonly int finishLineIndex;
    public readonly int slowDownIndex;

    public Path(Vector2[] waypoints, Vector2 startPos, float turnDst, float stoppingDst)
    {
        lookPoints = waypoints;
        turnBoundaries = new Line[lookPoints.Length];
        finishLineIndex = turnBoundaries.Length - 1;

        //each boundary lies across the path, turnDst before its look point; the last one on the end point
        Vector2 previousPoint = startPos;
        for (int i = 0; i < lookPoints.Length; i++)
        {
            Vector2 direction = (lookPoints[i] - previousPoint).normalized;
            Vector2 boundaryPoint = i == finishLineIndex ? lookPoints[i] : lookPoints[i] - direction * turnDst;
            turnBoundaries[i] = new Line(boundaryPoint, direction);
            previousPoint = boundaryPoint;
        }

        //the first boundary from which the end is within stoppingDst along the path
        float dstFromEndPoint = 0;
        for (int i = lookPoints.Length - 1; i > 0; i--)
        {
            dstFromEndPoint += Vector2.Distance(lookPoints[i], lookPoints[i - 1]);
            if (dstFromEndPoint > stoppingDst)
            {
                slowDownIndex = i;
                break;
            }
        }
    }

    public void DrawWithGizmos()
    {
        foreach (Vector2 point in lookPoints)
        {
            Gizmos.DrawSphere(point, 0.1f);
        }
        foreach (Line line in turnBoundaries)
        {
            line.DrawWithGizmos(5);
        }
    }
}

public struct Line
{
    Vector2 pointOnLine;
    Vector2 direction;   //the way the path crosses the line

    public Line(Vector2 pointOnLine, Vector2 direction)
    {
        this.pointOnLine = pointOnLine;
        this.direction = direction;
    }

    //how far a point is past the line, negative on the side the path comes from
    float Side(Vector2 point)
    {
        return (point.x - pointOnLine.x) * direction.x + (point.y - pointOnLine.y) * direction.y;
    }

    public bool HasCrossLine(Vector2 point)
    {
        return Side(point) > 0;
    }

    public float DistanceFromPoint(Vector2 point)
    {
        return Mathf.Abs(Side(point));
    }

    public void DrawWithGizmos(float length)
    {
        Vector2 along = new Vector2(-direction.y, direction.x) * length / 2;
        Gizmos.DrawLine(pointOnLine - along, pointOnLine + along);
    }
}
