/*
 * Builds the Level1 scene from code and then drives it one command line at a time. Move sets the
 * movement axes, click presses the mouse for a single frame, and wait runs frames and then prints
 * one status line. The builders share prefab objects that sit outside the world: key and heart
 * loot, a skeleton template and an arrow, which the soul's summoner gets. Status reads the live
 * objects in World.objects between frames.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Does the engine's part: builds Level1 in code with the game's real components, as its scene
// would hold them, and runs the stand-in's frames from typed commands.
public static class Level1
{
    /// <summary>
    /// Printed for a line that fits none of the three forms, has the wrong count of numbers or has
    /// an argument that fails to parse.
    /// </summary>
    const string Usage = "usage: move X Y | click X Y | wait SECONDS";

    public static void Play(TextReader input)
    {
        // Registered first so that SceneManager.LoadScene("Level1") rebuilds this level at the end
        // of that frame, after World.Clear.
        World.scenes["Level1"] = Build;
        // This first build runs without World.Clear, and the objects only wake at the first frame
        // a command runs.
        Build();
        string line;
        while ((line = input.ReadLine()) != null)
        {
            // Runs of spaces give no empty entries, and a blank line gives no words and is
            // skipped.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            float[] numbers = words.Skip(1).Select(Number).ToArray();
            // Contains finds NaN because it compares with float.Equals, which treats NaN as equal
            // to itself, unlike ==.
            if (numbers.Contains(float.NaN))
                Console.WriteLine(Usage);
            else if (words[0] == "move" && numbers.Length == 2)
            {
                // The axes stay set for every later frame until the next move, and "move 0 0"
                // clears them.
                Input.axes["Horizontal"] = numbers[0];
                Input.axes["Vertical"] = numbers[1];
            }
            else if (words[0] == "click" && numbers.Length == 2)
            {
                // Camera.ScreenToWorldPoint maps screen units one to one onto world units, so X Y
                // are world coordinates.
                Input.mousePosition = new Vector3(numbers[0], numbers[1], 0);
                Input.buttonDown = 0;
                // Exactly one frame runs, and World.Step sets buttonDown back to -1 at its end, so
                // GetMouseButtonDown(0) is true for that frame only.
                World.Step();
            }
            else if (words[0] == "wait" && numbers.Length == 1)
            {
                // Frames are Time.fixedDeltaTime long, and the status is printed once, after the
                // last of them.
                World.Run(numbers[0]);
                Console.WriteLine(Status());
            }
            else
                Console.WriteLine(Usage);
        }
    }

    /// <summary>
    /// Invariant culture makes "1.5" parse the same in every locale, and anything unparseable
    /// becomes NaN for the check in Play.
    /// </summary>
    static float Number(string word) =>
        float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN;

    static string Status()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        GameObject soul = GameObject.FindGameObjectWithTag("Soul");
        // Summoned clones are listed too, since Instantiate puts each clone into World.objects,
        // while the prefab template is not in that list.
        var skeletons = World.objects.Select(o => o.GetComponent<SkeletonStateManager>()).Where(s => s != null)
            .Select(s => (Vector2)s.transform.position + " hp " + s.currentHealth);
        // The Key and Heart prefabs are not in World.objects, so these counts cover only
        // instantiated copies; destroyed objects have already been removed at the end of each
        // frame.
        Func<string, int> count = tag => World.objects.Count(o => o.CompareTag(tag));
        return string.Format(CultureInfo.InvariantCulture,
            "t={0:F2} player {1} hp {2} coins {3} | skeletons {4} | soul {5} | slime {6} | unit {7} | arrows {8} keys {9} hearts {10}",
            Time.time, (Vector2)player.transform.position, player.GetComponent<playerHealthBar>().playerHealth,
            player.GetComponent<PlayerBehavior>().coins, string.Join(", ", skeletons),
            soul == null ? "gone" : "hp " + soul.GetComponent<SoulStateManager>().currentHealth,
            (Vector2)World.objects.First(o => o.GetComponent<SlimeBehavior>() != null).transform.position,
            (Vector2)World.objects.First(o => o.GetComponent<TestFile>() != null).transform.position,
            World.objects.Count(o => o.GetComponent<Projectile>() != null), count("Key"), count("Heart"));
    }

    public static void Build()
    {
        MainCamera();
        GameObject player = Player(new Vector2(0, 0));
        GameObject key = Loot("Key"), heart = Loot("Heart");
        Skeleton(new Vector2(4, 0), key, heart);
        // The skeleton built inside this call is a prefab at the origin, outside the world, and
        // the summoner is given it and the arrow prefab as templates.
        Soul(new Vector2(0, 8), Skeleton(Vector2.zero, key, heart, true), Arrow());
        Slime(new Vector2(6, -4));
        Wall(new Vector2(-5, 0), new Vector2(1, 8));
        // A 30 by 30 size with radius 0.5 gives 30×30 one-unit nodes from -15 to 15. The wall
        // covers x -5.5..-4.5 and y -4..4, so the nodes centred at x -5.5 and -4.5 with y from
        // -3.5 to 3.5 are unwalkable, 16 in all.
        Grid(Vector2.zero, new Vector2(30, 30));
        // The unit starts on the far side of the wall from the player, whose transform it gets as
        // its target.
        Unit(new Vector2(-9, 0), player.transform);
    }

    static GameObject Place(string name, string tag, Vector2 position, bool prefab = false)
    {
        // A prefab object stays out of World.objects, so it gets no frames, physics or tag
        // lookups.
        var gameObject = new GameObject(name, prefab) { tag = tag };
        gameObject.transform.position = position;
        return gameObject;
    }

    public static void MainCamera()
    {
        Place("Main Camera", "MainCamera", Vector2.zero).AddComponent<Camera>();
    }

    public static GameObject Player(Vector2 position)
    {
        GameObject player = Place("Player", "Player", position);
        var rb = player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<CircleCollider2D>();
        var preset = new PlayerPreset { maxHP = 100, walkSpeed = 5, attackRange = 2, damage = 10 };
        var movement = player.AddComponent<PlayerMovement>();
        movement.rb = rb;
        movement.movementSpeed = preset.walkSpeed;
        // With three Animators on one object, GetComponent<Animator>() finds only the first, so
        // the scripts get each one through these fields.
        movement.playerBody = player.AddComponent<Animator>();
        movement.playerArms = player.AddComponent<Animator>();
        movement.playerFace = player.AddComponent<Animator>();
        var behavior = player.AddComponent<PlayerBehavior>();
        // One preset object is shared by the behaviour and the health bar, and its walkSpeed also
        // seeds movementSpeed.
        behavior.playerStats = preset;
        behavior.bodyAnimator = movement.playerBody;
        behavior.animatorArms = movement.playerArms;
        behavior.faceAnimator = movement.playerFace;
        var health = player.AddComponent<playerHealthBar>();
        health.HPBar = player.AddComponent<Image>();
        health.preset = preset;
        return player;
    }

    public static GameObject Skeleton(Vector2 position, GameObject key, GameObject heart, bool prefab = false)
    {
        GameObject skeleton = Place("Skeleton", "Skeleton", position, prefab);
        // NameToLayer gives "NPC" a layer on first use and returns the same number on every later
        // call.
        skeleton.layer = LayerMask.NameToLayer("NPC");
        skeleton.AddComponent<Rigidbody2D>();
        skeleton.AddComponent<BoxCollider2D>();
        var handler = skeleton.AddComponent<SkeletonAnimationHandler>();
        handler.animator = skeleton.AddComponent<Animator>();
        handler.heart = heart;
        skeleton.AddComponent<SkeletonMovement>();
        var manager = skeleton.AddComponent<SkeletonStateManager>();
        manager.skeletonPreset = new SkeletonPresets { maxHP = 30, damage = 10, attackRange = 1, runningSpeed = 1.5f, viewRange = 6 };
        manager.key = key;
        return skeleton;
    }

    public static GameObject Soul(Vector2 position, GameObject skeletonPrefab, GameObject arrowPrefab)
    {
        GameObject soul = Place("Soul", "Soul", position);
        soul.layer = LayerMask.NameToLayer("NPC");
        soul.AddComponent<Rigidbody2D>().drag = 5;
        soul.AddComponent<CircleCollider2D>();
        // The first circle is the solid body at the default radius of 0.5. This trigger of radius
        // 1 reports overlaps as OnTriggerEnter2D, and raycasts and overlap queries pass over it.
        var reach = soul.AddComponent<CircleCollider2D>();
        reach.isTrigger = true;
        reach.radius = 1;
        soul.AddComponent<Animator>();
        soul.AddComponent<SoulAnimationHandler>().enableAnimation = true;
        soul.AddComponent<SoulMovement>();
        var summoner = soul.AddComponent<SummonManager>();
        summoner.skeleton = skeletonPrefab;
        summoner.arrow = arrowPrefab;
        soul.AddComponent<SoulStateManager>().soulPreset = new SoulPreset { maxHP = 100, chargeDamage = 20, projectileDamage = 2 };
        return soul;
    }

    public static GameObject Arrow()
    {
        GameObject arrow = Place("Arrow", "Untagged", Vector2.zero, true);
        arrow.AddComponent<Projectile>();
        var tip = arrow.AddComponent<CircleCollider2D>();
        tip.isTrigger = true;
        tip.radius = 0.2f;
        arrow.AddComponent<Rigidbody2D>().drag = 10;
        return arrow;
    }

    public static GameObject Loot(string tag) => Place(tag, tag, Vector2.zero, true);

    public static GameObject Slime(Vector2 position)
    {
        GameObject slime = Place("Slime", "Untagged", position);
        var behavior = slime.AddComponent<SlimeBehavior>();
        behavior.animator = slime.AddComponent<Animator>();
        behavior.speed = 1;
        return slime;
    }

    public static GameObject Wall(Vector2 position, Vector2 size)
    {
        GameObject wall = Place("Wall", "Untagged", position);
        // This must match the mask name in Grid, since NodeGrid marks nodes unwalkable only for
        // colliders on that layer.
        wall.layer = LayerMask.NameToLayer("Unwalkable");
        wall.AddComponent<BoxCollider2D>().size = size;
        return wall;
    }

    // The A* grid, with the PathRequestManager that answers on it.
    public static GameObject Grid(Vector2 position, Vector2 size)
    {
        GameObject grid = Place("A*", "Untagged", position);
        var nodes = grid.AddComponent<NodeGrid>();
        nodes.gridWorldSize = size;
        nodes.nodeRadius = 0.5f;
        // Since "NPC" is named first in Build (layer 8), "Unwalkable" is layer 9 and the mask is
        // 1<<9 = 512.
        nodes.unwalkableMask = LayerMask.GetMask("Unwalkable");
        grid.AddComponent<PathRequestManager>();
        return grid;
    }

    public static GameObject Unit(Vector2 position, Transform target)
    {
        GameObject unit = Place("Unit", "Untagged", position);
        unit.AddComponent<Rigidbody2D>().drag = 10;
        unit.AddComponent<TestFile>().target = target;
        return unit;
    }
}
