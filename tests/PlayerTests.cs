/*
 * Checks the player in a Level1 scene on the shared test world. Held axes walk it and set its
 * three animators, and a click strikes the NPCs within reach once per cooldown. Touching a
 * skeleton or the Soul costs health, and a death reloads Level1. Each test builds objects,
 * advances time with World.Step or World.Run, then reads fields and animator parameters.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    [Fact]
    public void HeldAxesWalkThePlayerAndDriveItsAnimators()
    {
        var movement = Player(Vector2.zero).GetComponent<PlayerMovement>();
        Input.axes["Horizontal"] = 1;
        Input.axes["Vertical"] = 1;

        World.Run(1);

        // 49 frames of walking: the first frame's FixedUpdate comes before any input is read
        Vector2 position = movement.transform.position;
        // With one second at 50 frames, the distance walked is 49/50 of movementSpeed, to three
        // decimals.
        Assert.Equal(0.98f * movement.movementSpeed, Vector2.Distance(position, Vector2.zero), 3);
        // Equal x and y show a diagonal walk from holding both axes at 1.
        Assert.Equal(position.x, position.y, 4);
        foreach (Animator animator in new[] { movement.playerBody, movement.playerArms, movement.playerFace })
        {
            Assert.Equal(1, animator.GetFloat("Horizontal"));
            Assert.Equal(1, animator.GetFloat("Vertical"));
            Assert.Equal(2, animator.GetFloat("Speed"));
        }
    }

    [Fact]
    public void ClickStrikesTheNpcsInRangeOncePerCooldown()
    {
        var player = Player(new Vector2(10, 0)).GetComponent<PlayerBehavior>();
        // Both skeletons get the key and heart loot prefabs from SceneTest.
        var near = Level1.Skeleton(new Vector2(11, 0), key, heart).GetComponent<SkeletonStateManager>();
        var far = Level1.Skeleton(new Vector2(15, 0), key, heart).GetComponent<SkeletonStateManager>();
        var soul = Level1.Soul(new Vector2(9, 0), null, null).GetComponent<SoulStateManager>();
        World.Run(0.4f);
        // The 0.4 seconds of warm-up may have moved the NPCs, so they are put back at distances 1,
        // 5 and 1 from the player.
        near.transform.position = new Vector2(11, 0);
        far.transform.position = new Vector2(15, 0);
        soul.transform.position = new Vector2(9, 0);

        // Two clicks in consecutive frames: the second falls within the cooldown and must not
        // strike again.
        for (int click = 0; click < 2; click++)
        {
            Input.mousePosition = new Vector3(11, 0, 0);
            Input.buttonDown = 0;
            World.Step();
            // The mouse at (11, 0) lies right of the player at (10, 0), so the strike faces (1,
            // 0).
            if (click == 0) // struck towards the mouse, seen from the player
                Assert.Equal((1f, 0f), (player.bodyAnimator.GetFloat("Horizontal"), player.bodyAnimator.GetFloat("Vertical")));
        }

        // The skeleton and the Soul, both one unit away, lose one hit's damage; the skeleton four
        // units further off keeps its full 30.
        Assert.Equal(30 - player.playerStats.damage, near.currentHealth);
        Assert.Equal(100 - player.playerStats.damage, soul.currentHealth);
        Assert.Equal(30, far.currentHealth);
        Assert.True(player.animatorArms.GetBool("Attack"));
        Assert.True(player.faceAnimator.GetBool("Attack"));
    }

    [Fact]
    public void TouchingASkeletonOrTheSoulCostsItsDamage()
    {
        var health = Player(Vector2.zero).GetComponent<playerHealthBar>();
        // The skeleton and the Soul start 20 units away and settle for a frame before being placed
        // in contact.
        GameObject skeleton = Level1.Skeleton(new Vector2(0, 20), key, heart);
        GameObject soul = Level1.Soul(new Vector2(0, -20), null, null);
        World.Step();
        skeleton.transform.position = new Vector2(0.5f, 0);
        World.Step();
        // A skeleton touch costs 10 of the player's 100.
        Assert.Equal(100 - 10, health.playerHealth);

        soul.transform.position = new Vector2(-0.3f, 0);
        World.Step();

        Assert.Equal(100 - 10 - soul.GetComponent<SoulStateManager>().soulPreset.chargeDamage, health.playerHealth);
    }

    [Fact]
    public void HealthBarFollowsDamageAndDeathReloadsLevel1()
    {
        // The death path rebuilds the scene through this registered builder.
        World.scenes["Level1"] = Level1.Build;
        var health = Player(Vector2.zero).GetComponent<playerHealthBar>();
        World.Step();

        health.TakeDamage(30);
        World.Step();
        // 70 of 100 health shows as a fill of 0.7.
        Assert.Equal(0.7f, health.HPBar.fillAmount, 4);
        // Restoring 50 from 70 stops at the maximum of 100.
        health.RestoreHP(50);
        Assert.Equal(100, health.playerHealth);
        health.TakeDamage(100);
        World.Step();
        World.Step();

        // Two frames pass after the lethal hit, yet the death is logged once.
        Assert.Single(Regex.Matches(log.ToString(), "Player has died"));
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // The rebuilt level has a new player object at full health, and a Soul.
        Assert.NotSame(health.gameObject, player);
        Assert.Equal(100, player.GetComponent<playerHealthBar>().playerHealth);
        Assert.Contains(World.objects, o => o.CompareTag("Soul"));
    }
}
