// Stand-in for Unity's objects, components and coroutines: only what the game's scripts, the
// example and the tests call. The frames that drive them are run by World.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // A clone of a GameObject with its components: field initialisers run, public and
        // [SerializeField] fields of value, string and engine-object types are copied, and
        // references to the original's own object and components point at the clone's.
        // The clone wakes at once and starts next frame.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            foreach (Component c in original.components.Skip(1))
                clone.Add((Component)Activator.CreateInstance(c.GetType(), true));
            for (int i = 1; i < original.components.Count; i++)
            {
                for (Type t = original.components[i].GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField));
                        Type ft = f.FieldType;
                        if (!serialized || !(ft.IsValueType || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft))) continue;
                        object value = f.GetValue(original.components[i]);
                        if (value == original) value = clone;
                        else if (value is Component own && own.gameObject == original)
                            value = clone.components[original.components.IndexOf(own)];
                        f.SetValue(clone.components[i], value);
                    }
                }
            }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (MonoBehaviour b in clone.components.OfType<MonoBehaviour>()) World.Awake(b);
            return clone;
        }

        // The object goes at the end of the frame.
        public static void Destroy(GameObject obj)
        {
            obj.destroyed = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        // A prefab takes no part in frames, physics or FindGameObjectWithTag; Instantiate clones it.
        public GameObject(string name, bool prefab = false)
        {
            this.name = name;
            Add(new Transform());
            if (!prefab) World.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool CompareTag(string tag) => this.tag == tag;

        public static GameObject FindGameObjectWithTag(string tag) =>
            World.objects.FirstOrDefault(o => !o.destroyed && o.CompareTag(tag));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        // The stand-in has no hierarchy: this finds the object's own component, as Unity's does first.
        public T GetComponentInChildren<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position = position + translation;
        }

        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition + position * -1);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => World.Start(new Coroutine(this, routine, null));

        // Finds the method by name, private ones too, as Unity does.
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return World.Start(new Coroutine(this, (IEnumerator)m.Invoke(this, null), methodName));
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in World.coroutines.Where(c => c.owner == this && c.name == methodName)) c.done = true;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.done = true;
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string name;
        internal int frame;
        internal float resumeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            this.owner = owner;
            this.routine = routine;
            this.name = name;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }
}
