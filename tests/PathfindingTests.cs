/*
 * Builds small levels with Level1's helpers and checks path following, path requests, Path's
 * boundaries and Heap. Level puts a wall between (-9, 0) and a target at the origin; each of three
 * followers then runs 1000 frames, must never be inside the wall and must end within 1 of the
 * target. Path requests are answered one frame after they are made, and both found and failed
 * paths are checked. The last two tests use Path and Heap alone, with no frames.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PathfindingTests : SceneTest
{
    /// <summary>
    /// The wall Level puts at (-5, 0) with size (1, 8) covers x from -5.5 to -4.5 and y from -4 to
    /// 4, so this is true just inside it.
    /// </summary>
    static bool InWall(Vector2 p) => Mathf.Abs(p.x + 5) < 0.5f && Mathf.Abs(p.y) < 4;

    // A wall between the follower at (-9, 0) and its target at the origin, and the A* grid.
    static Transform Level()
    {
        Level1.Wall(new Vector2(-5, 0), new Vector2(1, 8));
        Level1.Grid(Vector2.zero, new Vector2(30, 30));
        return new GameObject("Target").transform;
    }

    [Theory]
    [InlineData("TestFile")]
    [InlineData("SimpleUnit")]
    [InlineData("SkeletonCoroutines")]
    public void FollowerGoesRoundTheWallToItsTarget(string follower)
    {
        Transform target = Level();
        var start = new Vector2(-9, 0);
        // TestFile comes ready from Level1.Unit; the other two get a bare object whose component
        // is set up and started by hand below.
        Transform unit = follower == "TestFile" ? Level1.Unit(start, target).transform : new GameObject(follower).transform;
        unit.position = start;
        if (follower == "SimpleUnit")
        {
            var simple = unit.gameObject.AddComponent<SimpleUnit>();
            (simple.target, simple.speed, simple.turnDst, simple.stoppingDst) = (target, 3, 0.2f, 1);
            simple.CalledStart();
        }
        if (follower == "SkeletonCoroutines")
        {
            var skeleton = unit.gameObject.AddComponent<SkeletonCoroutines>();
            (skeleton.speed, skeleton.turnDst, skeleton.stoppingDst) = (4, 0.5f, 1);
            skeleton.StartPathFinding(target);
        }

        // Last direction of travel; frames where the tolerant == finds no move leave it as it was,
        // so it still holds once the follower stops.
        Vector2 heading = Vector2.zero;
        for (int frame = 0; frame < 1000; frame++)
        {
            Vector2 before = unit.position;
            World.Step();
            Assert.False(InWall(unit.position), "in the wall at " + (Vector2)unit.position);
            if (before != (Vector2)unit.position)
                heading = ((Vector2)unit.position - before).normalized;
            // SimpleUnit keeps to its speed (a new path steps once before its loop and once in it)
            if (follower == "SimpleUnit")
                Assert.InRange(Vector2.Distance(before, unit.position), 0, 2 * 3 * Time.deltaTime + 1e-4f);
        }
        Assert.InRange(Vector2.Distance(unit.position, target.position), 0, 1);
        if (follower == "SimpleUnit")
        {
            // and has turned to face the way it went last
            var rotation = (System.Numerics.Quaternion)typeof(Quaternion).GetField("q", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(unit.rotation);
            System.Numerics.Vector3 facing = System.Numerics.Vector3.Transform(System.Numerics.Vector3.UnitZ, rotation);
            // A dot product of at least 0.9 keeps the facing within about 26 degrees of the
            // heading.
            Assert.InRange(facing.X * heading.x + facing.Y * heading.y, 0.9f, 1.01f);
        }
    }

    [Fact]
    public void StopPathFindingStopsTheSkeletonsRequests()
    {
        Transform target = Level();
        var skeleton = new GameObject("Skeleton").AddComponent<SkeletonCoroutines>();
        skeleton.transform.position = new Vector2(-9, 0);
        skeleton.StartPathFinding(target);
        skeleton.StopPathFinding();

        World.Run(2);

        // Two seconds are 100 frames of 0.02; the skeleton must not have moved, and no Waypoint
        // may be logged.
        Assert.True((Vector2)skeleton.transform.position == new Vector2(-9, 0));
        Assert.DoesNotContain("Waypoint", log.ToString());
    }

    [Fact]
    public void PathAvoidsTheWallAndAnUnreachableTargetAnswersFalse()
    {
        Level();
        // a pocket closed by walls round (10, 10)
        Level1.Wall(new Vector2(10, 12), new Vector2(5, 1));
        Level1.Wall(new Vector2(10, 8), new Vector2(5, 1));
        Level1.Wall(new Vector2(8, 10), new Vector2(1, 5));
        Level1.Wall(new Vector2(12, 10), new Vector2(1, 5));
        // Objects made in code wake and start only inside a frame, so one runs before any request.
        World.Step();
        var answers = new List<(Vector2[] waypoints, bool success)>();
        foreach (Vector2 end in new[] { Vector2.zero, new Vector2(-5, 0), new Vector2(10, 10) })
            PathRequestManager.RequestPath(new PathRequest(new Vector2(-9, 0), end, (w, ok) => answers.Add((w, ok))));
        Assert.Empty(answers);

        World.Step();

        Assert.Equal(3, answers.Count);
        (Vector2[] waypoints, bool success) = answers[0];
        Assert.True(success);
        Assert.True(waypoints[waypoints.Length - 1] == new Vector2(0.5f, 0.5f));
        Vector2 from = new Vector2(-9, 0);
        foreach (Vector2 to in waypoints)
        {
            for (float t = 0; t <= 1; t += 0.01f)
                Assert.False(InWall(from + (to - from) * t));
            from = to;
        }
        // (-5, 0) is inside the wall, and (10, 10) is shut in: the walls at y 8 and 12 span x 7.5
        // to 12.5, those at x 8 and 12 span y 7.5 to 12.5.
        Assert.False(answers[1].success);
        Assert.False(answers[2].success);
    }

    [Fact]
    public void PathBoundariesLieTurnDstBeforeEachLookPoint()
    {
        // Boundary 0 faces (1, 0) through (3, 0), 1 before (4, 0); the finish line faces (1,
        // 4)/√17, from (3, 0) to (4, 4), through (4, 4). Counting back, the last leg is 4 long,
        // more than stoppingDst 2, so slowDownIndex is 1.
        var path = new Path(new[] { new Vector2(4, 0), new Vector2(4, 4) }, Vector2.zero, 1, 2);

        // Only x counts for boundary 0: (2.9, 5) is 0.1 short of it and (3.1, -5) 0.1 past.
        Assert.False(path.turnBoundaries[0].HasCrossLine(new Vector2(2.9f, 5)));
        Assert.True(path.turnBoundaries[0].HasCrossLine(new Vector2(3.1f, -5)));
        Assert.Equal(1, path.finishLineIndex);
        // the finish line lies across the way from the last turn, at (3, 0), to the end
        Assert.False(path.turnBoundaries[1].HasCrossLine(new Vector2(4, 3.9f)));
        Assert.True(path.turnBoundaries[1].HasCrossLine(new Vector2(4, 4.1f)));
        // (3, 0) gives ((3 - 4)·1 + (0 - 4)·4)/√17 = -√17 against the finish line.
        Assert.Equal(System.MathF.Sqrt(17), path.turnBoundaries[1].DistanceFromPoint(new Vector2(3, 0)), 4);
        Assert.Equal(1, path.slowDownIndex);
        // With stoppingDst 10 the 4-long leg never exceeds it, so slowDownIndex keeps its default
        // 0.
        Assert.Equal(0, new Path(path.lookPoints, Vector2.zero, 1, 10).slowDownIndex);
    }

    [Fact]
    public void HeapGivesTheLowestCostNodeFirst()
    {
        var heap = new Heap<Node>(10);
        var nodes = new List<Node>();
        foreach (int cost in new[] { 5, 3, 9, 1, 7, 4 })
        {
            nodes.Add(new Node(true, Vector2.zero, 0, 0) { gCost = cost });
            heap.Add(nodes[nodes.Count - 1]);
        }
        nodes[2].gCost = 0;
        // Node 2 drops from 9 to 0 while in the heap; UpdateItem must bring it to the front, as
        // the order then shows.
        heap.UpdateItem(nodes[2]);

        var order = new List<int>();
        while (heap.Count > 0)
            order.Add(heap.RemoveFirst().gCost);

        Assert.Equal(new[] { 0, 1, 3, 4, 5, 7 }, order);
        Assert.False(heap.Contains(nodes[0]));
    }
}
