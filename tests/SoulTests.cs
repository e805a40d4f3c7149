/*
 * Checks the Soul boss: its idle hover over the player, and each fight state it enters. It
 * charges, shoots a homing arrow, fires a fury burst and summons skeletons. Arrows() finds live
 * projectiles, and Logged reads counts the Soul writes to the console. Most tests force a state
 * with SwitchState and follow the frames, the log and the player's health.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SoulTests : SceneTest
{
    /// <summary>
    /// Each Soul gets a skeleton and an arrow from Level1 alongside it, as its summoning and
    /// shooting tests use.
    /// </summary>
    SoulStateManager Soul(Vector2 position) =>
        Level1.Soul(position, Level1.Skeleton(Vector2.zero, key, heart, true), Level1.Arrow()).GetComponent<SoulStateManager>();

    static List<GameObject> Arrows() => World.objects.Where(o => o.GetComponent<Projectile>() != null).ToList();

    /// <summary>
    /// Returns the first captured number. int.Parse throws if the pattern is absent, since the
    /// group value is then empty.
    /// </summary>
    static int Logged(string log, string pattern) => int.Parse(Regex.Match(log, pattern).Groups[1].Value);

    [Fact]
    public void SoulIdlesOverThePlayerThenTurnsToAFightStateAndBack()
    {
        Player(Vector2.zero);
        SoulStateManager soul = Soul(new Vector2(0, 8));
        World.Step();
        Assert.Equal(soul.soulPreset.maxHP, soul.currentHealth);
        Assert.Same(soul.idleState, State(soul));

        World.Run(2);
        // After two seconds it hovers within 3 units of (0, 4), above the player.
        Assert.InRange(Vector2.Distance(soul.transform.position, new Vector2(0, 4)), 0, 3);
        World.Run(0.6f);
        Assert.Contains(State(soul), new object[] { soul.chaseState, soul.shootState, soul.furySpawnState, soul.idleState });
        var entries = new[] { "Entered Chase State", "Entered Shoot State", "Entered Bullet Hell Stage", "Entered Summoning state" };
        string log = this.log.ToString();
        // Earliest log index of any fight-state entry, or −1 when none appears.
        int fight = entries.Select(e => log.IndexOf(e)).Where(i => i >= 0).DefaultIfEmpty(-1).Min();
        Assert.True(fight > 0, log);

        World.Run(5.5f);
        // Idle must be entered again somewhere after that first fight entry.
        Assert.Contains("Entered idle state", this.log.ToString().Substring(fight));
    }

    [Fact]
    public void ChargingSoulCostsThePlayerTenOnTouchOrGivesUpAfterFiveSeconds()
    {
        GameObject player = Player(Vector2.zero);
        SoulStateManager soul = Soul(new Vector2(0, 5));
        World.Step();
        soul.SwitchState(soul.chaseState);

        // Up to 250 frames (five seconds) of charging; a hit ends it in idle and costs 10.
        for (int frame = 0; frame < 250 && State(soul) == soul.chaseState; frame++)
            World.Step();
        Assert.Same(soul.idleState, State(soul));
        Assert.Equal(90, player.GetComponent<playerHealthBar>().playerHealth);

        // With the player 200 units away the charge cannot land, so it gives up between 4.9 and
        // 5.1 seconds.
        player.transform.position = new Vector2(0, -200);
        soul.SwitchState(soul.chaseState);
        World.Run(4.9f);
        Assert.Same(soul.chaseState, State(soul));
        World.Run(0.2f);
        Assert.Same(soul.idleState, State(soul));
    }

    [Fact]
    public void ShotArrowHomesOnThePlayerAndCostsTwo()
    {
        var health = Player(Vector2.zero).GetComponent<playerHealthBar>();
        SoulStateManager soul = Soul(new Vector2(0, 4));
        World.Step();

        soul.SwitchState(soul.shootState);
        // Exactly one projectile exists right after the switch.
        GameObject arrow = Arrows().Single();
        World.Run(2);

        // Within two seconds the arrow hits for 2 and is removed.
        Assert.Equal(98, health.playerHealth);
        Assert.DoesNotContain(arrow, World.objects);
    }

    [Fact]
    public void FurySendsItsArrowsATenthOfASecondApartEachLastingThreeSeconds()
    {
        // Player and Soul far apart, so the arrows hit nothing and time out.
        Player(new Vector2(0, -100));
        SoulStateManager soul = Soul(new Vector2(0, -200));
        World.Step();

        soul.SwitchState(soul.furySpawnState);
        GameObject first = Arrows().Single();
        int count = Logged(log.ToString(), @"Summoning (\d+) arrows");
        var seen = new HashSet<GameObject>();
        for (int frame = 1; frame <= 250; frame++)
        {
            World.Step();
            seen.UnionWith(Arrows());
            // At frame 47 (0.94 seconds), arrows sent every five frames from frame 0 number 10,
            // unless fewer were summoned.
            if (frame == 47)
                Assert.Equal(System.Math.Min(count, 10), Arrows().Count);
            // The first arrow lasts 150 frames: present at 147, gone at 153, with the Soul back in
            // idle.
            if (frame == 147)
                Assert.Contains(first, World.objects);
            if (frame == 153)
            {
                Assert.DoesNotContain(first, World.objects);
                Assert.Same(soul.idleState, State(soul));
            }
        }

        Assert.InRange(count, 5, 49);
        // The set counts each arrow once, so every arrow summoned appeared.
        Assert.Equal(count, seen.Count);
        // looping round the player draws it in
        Assert.InRange(Vector2.Distance(soul.transform.position, new Vector2(0, -100)), 0, 90);
    }

    [Fact]
    public void SummonedSkeletonsWakeAtTheSoulAndChase()
    {
        Player(Vector2.zero);
        SoulStateManager soul = Soul(new Vector2(0, 5));
        World.Step();

        soul.SwitchState(soul.soulSummonState);
        int count = Logged(log.ToString(), @"Summoning (\d+) skeletons");
        // The first skeleton appears at once at the Soul's height.
        Assert.True(World.objects.Single(o => o.CompareTag("Skeleton")).transform.position.y == soul.transform.position.y);
        // Later skeletons come 0.5 seconds apart, so this waits for the last plus 0.1 seconds.
        World.Run(0.5f * (count - 1) + 0.1f);

        List<SkeletonStateManager> skeletons = World.objects.Select(o => o.GetComponent<SkeletonStateManager>()).Where(s => s != null).ToList();
        // they come out in a line from the Soul above the player, each hiding it from the next: set them apart below it
        for (int i = 0; i < skeletons.Count; i++)
        {
            skeletons[i].movement.DisableMovement(false);
            // For four skeletons this gives x = −4.5, −1.5, 1.5 and 4.5 at y = −3.
            skeletons[i].transform.position = new Vector2(3 * i - 4.5f, -3);
        }
        // 0.04 seconds is two frames, enough for each to start running.
        World.Run(0.04f);
        Assert.InRange(count, 1, 4);
        Assert.Equal(count, skeletons.Count);
        Assert.All(skeletons, s => Assert.Equal(s.skeletonPreset.maxHP, s.currentHealth));
        Assert.All(skeletons, s => Assert.True(s.animationHandler.isRunning));
    }

    [Fact]
    public void StrikesLowerTheSoulsHealthAndItsDeathPaysThePlayer()
    {
        var player = Player(Vector2.zero).GetComponent<PlayerBehavior>();
        SoulStateManager soul = Soul(new Vector2(0, 5));
        World.Step();

        soul.TakeDamage(30);
        Assert.Contains("Current Health: 70. Damage Dealt: 30", log.ToString());
        // Regenerating 50 from 70 stops at 100.
        soul.Regen(50);
        Assert.Equal(100, soul.currentHealth);
        soul.TakeDamage(100);
        World.Step();

        // Killing the Soul pays the player 100 coins and removes it from the scene.
        Assert.Equal(100, player.coins);
        Assert.Null(GameObject.FindGameObjectWithTag("Soul"));
    }
}
