using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The tests share the stand-in's one world: one at a time, each on a cleared scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
    protected readonly StringWriter log = new StringWriter();
    /// <summary>
    /// Field initialisers run before the constructor body, so these are made before World.Clear.
    /// </summary>
    protected readonly GameObject key = Level1.Loot("Key");
    protected readonly GameObject heart = Level1.Loot("Heart");

    protected SceneTest()
    {
        World.Clear();
        Input.axes.Clear();
        Input.buttonDown = -1;
        // Debug.Log goes to Console, so the tests read everything logged from here.
        Console.SetOut(log);
    }

    // The camera and the player, as Level1 has them.
    protected static GameObject Player(Vector2 position)
    {
        Level1.MainCamera();
        return Level1.Player(position);
    }

    // The state a state manager is in.
    protected static object State(MonoBehaviour manager) =>
        manager.GetType().GetField("currentState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager);
}
