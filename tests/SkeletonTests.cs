/*
 * Checks the Level1 skeleton's state machine and the slime. The skeleton chases what it sees,
 * attacks in range, and wanders once the player is lost. A wall blocks its sight, and when idle it
 * walks between nearby points. On death it drops its key and sometimes a heart. States are read
 * through the State helper, which reflects on the manager's private currentState field, after
 * advancing the world frame by frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SkeletonTests : SceneTest
{
    [Fact]
    public void SkeletonChasesWhatItSeesAttacksInRangeAndWandersWhenItSeesNothing()
    {
        GameObject player = Player(Vector2.zero);
        var skeleton = Level1.Skeleton(new Vector2(4, 0), key, heart).GetComponent<SkeletonStateManager>();
        World.Step();
        // Four units away with nothing between, one frame is enough for the skeleton to start
        // chasing.
        Assert.Same(skeleton.chaseState, State(skeleton));

        World.Run(1);
        Assert.True(skeleton.animationHandler.isRunning);
        // Running left for 49 of the 50 frames moves it 0.98 × runningSpeed from x = 4.
        Assert.Equal(4 - 0.98f * skeleton.skeletonPreset.runningSpeed, skeleton.transform.position.x, 2);

        // Steps until it reaches attack range (at most 100 frames), then checks it is still
        // attacking 0.2 seconds on.
        for (int frame = 0; frame < 100 && State(skeleton) != skeleton.attackState; frame++)
            World.Step();
        World.Run(0.2f);
        Assert.Same(skeleton.attackState, State(skeleton));

        for (int frame = 0; frame < 500 && State(skeleton) != skeleton.chaseState; frame++)
            World.Step();
        // Once back in chase, moving the player 20 units off makes it lose sight and wander
        // instead of run.
        player.transform.position = new Vector2(20, 0);
        World.Step();
        Assert.Same(skeleton.wanderState, State(skeleton));
        Assert.False(skeleton.animationHandler.isRunning);
    }

    [Fact]
    public void SkeletonDoesNotSeeThePlayerThroughAWall()
    {
        Player(Vector2.zero);
        // A 1 × 4 wall at x = 2 sits between the player at 0 and the skeleton at 4.
        GameObject wall = Level1.Wall(new Vector2(2, 0), new Vector2(1, 4));
        var skeleton = Level1.Skeleton(new Vector2(4, 0), key, heart).GetComponent<SkeletonStateManager>();
        World.Run(1);
        Assert.Same(skeleton.idleState, State(skeleton));

        // Moving the wall away starts a chase. Putting it back leads to wandering, not idling,
        // since the player was already seen.
        wall.transform.position = new Vector2(2, 20);
        World.Step();
        Assert.Same(skeleton.chaseState, State(skeleton));
        wall.transform.position = new Vector2(2, 0);
        World.Step();
        Assert.Same(skeleton.wanderState, State(skeleton));
        World.Run(0.5f);
        Assert.Same(skeleton.wanderState, State(skeleton));
    }

    [Fact]
    public void IdleSkeletonWandersFromPointToPointNearIt()
    {
        Player(Vector2.zero);
        // At x = 40 it never sees the player, so it stays idle for 4.9 seconds before wandering.
        var skeleton = Level1.Skeleton(new Vector2(40, 0), key, heart).GetComponent<SkeletonStateManager>();
        World.Run(4.9f);
        Assert.Same(skeleton.idleState, State(skeleton));

        var positions = new List<Vector2>();
        for (int frame = 0; frame < 1000; frame++)
        {
            World.Step();
            positions.Add(skeleton.transform.position);
        }

        // it walks at walkingSpeed in a line to a point a whole number of steps within 3 of where it stood,
        // stands there one frame and walks on to the next
        float step = skeleton.skeletonPreset.walkingSpeed * Time.fixedDeltaTime;
        // Distances between consecutive positions; each is the ground covered in one frame.
        var steps = positions.Zip(positions.Skip(1), Vector2.Distance).ToList();
        Assert.All(steps, s => Assert.InRange(s, 0, step + 1e-4f));
        int walking = steps.FindIndex(s => s > 0);
        // The first stop after it starts walking marks its arrival at the first point.
        int stop = steps.FindIndex(walking, s => s == 0);
        // 6 × 1.42 units is about twice 3√2, the farthest corner of the ±3 square.
        Assert.InRange(stop - walking, 1, 6 * 1.42f / step);
        Vector2 offset = positions[stop] - new Vector2(40, 0);
        foreach (float d in new[] { offset.x, offset.y })
        {
            Assert.Equal(Mathf.RoundToInt(d), d, 3);
            Assert.InRange(d, -3, 3);
        }
        // After the stop it walks on to another point.
        Assert.Contains(steps.Skip(stop), s => s > 0);
    }

    [Fact]
    public void DeadSkeletonLeavesItsKeyAndSometimesAHeart()
    {
        Player(new Vector2(0, -50));
        // 200 skeletons, 3 units apart at y = 50, with the player 100 units below and out of their
        // reach.
        var skeletons = Enumerable.Range(0, 200)
            .Select(i => Level1.Skeleton(new Vector2(3 * i, 50), key, heart).GetComponent<SkeletonStateManager>()).ToList();
        World.Step();

        foreach (SkeletonStateManager skeleton in skeletons)
            skeleton.TakeDamage(skeleton.skeletonPreset.maxHP);
        World.Step();

        Assert.DoesNotContain(World.objects, o => o.CompareTag("Skeleton"));
        List<Vector2> keys = World.objects.Where(o => o.CompareTag("Key")).Select(o => (Vector2)o.transform.position).ToList();
        List<Vector2> hearts = World.objects.Where(o => o.CompareTag("Heart")).Select(o => (Vector2)o.transform.position).ToList();
        // One key per skeleton, at its position, in the order they were made.
        Assert.Equal(skeletons.Select(s => (Vector2)s.transform.position), keys);
        // one time in ten: 20 expected of 200
        Assert.InRange(hearts.Count, 1, 60);
        // Each heart lies one unit right of some key.
        Assert.All(hearts, h => Assert.Contains(h - new Vector2(1, 0), keys));
    }

    [Fact]
    public void SlimeMovesTowardsThePlayerAfterThreeSeconds()
    {
        Player(Vector2.zero);
        GameObject slime = Level1.Slime(new Vector2(6, 0));
        var behavior = slime.GetComponent<SlimeBehavior>();

        World.Run(2.9f);
        // The slime has not moved and does not animate before three seconds.
        Assert.True((Vector2)slime.transform.position == new Vector2(6, 0));
        Assert.False(behavior.animator.GetBool("Moving"));

        World.Run(1.1f);
        // One second past the three-second mark, it has moved speed × 1 toward the player, to one
        // decimal.
        Assert.Equal(6 - behavior.speed * 1, slime.transform.position.x, 1);
        Assert.True(behavior.animator.GetBool("Moving"));
    }
}
