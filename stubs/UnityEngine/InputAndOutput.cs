// Stand-in for Unity's input, camera, animator, UI image, scene loading, tilemap collider and
// gizmos: only what the game's scripts, the example and the tests call. Nothing is drawn or animated.
using System.Collections.Generic;

namespace UnityEngine
{
    // What the host set: the axes, the mouse position and a button pressed for one frame.
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;
        public static int buttonDown = -1;

        public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetMouseButtonDown(int button) => button == buttonDown;
    }

    public class Camera : Behaviour
    {
        // The camera tagged MainCamera.
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        // One screen unit is one world unit.
        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x, position.y, 0);
    }

    // Keeps the parameters it is given; a trigger reads back as a set bool.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetTrigger(string name) => bools[name] = true;
        public float GetFloat(string name) => floats.GetValueOrDefault(name);
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // At the end of the frame every object goes and the scene that World.scenes holds under
        // that name is built.
        public static void LoadScene(string sceneName)
        {
            World.sceneToLoad = sceneName;
        }
    }
}

namespace UnityEngine.Tilemaps
{
    // It has no shape here: physics leaves it out.
    public class TilemapCollider2D : Collider2D
    {
    }
}
