// Stand-in for the Unity engine, not Unity's code: the objects, components and frame loop that the
// scripts in src/ call, with Unity's order of calls, and Engine, the one entry for a host that runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>Destroys a GameObject at the end of the frame (src/ destroys no other kind).</summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) Engine.doomed.Add(go);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj is GameObject go) Engine.Kill(go);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool self = true, kept, destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => self;
        public bool activeInHierarchy => self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            self = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            Engine.Refresh(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        /// <summary>Calls the method of that name, public or not, on every component that has one.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var component in components.ToArray())
                Engine.Invoke(component, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        private readonly List<Transform> children = new();
        private Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                Engine.Refresh(gameObject);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>The child at a path such as "a/b", active or not.</summary>
        public Transform Find(string path)
        {
            var found = this;
            foreach (var name in path.Split('/'))
                found = found?.children.FirstOrDefault(child => child.gameObject.name == name);
            return found;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, enabledNow, started;

        /// <summary>Runs the routine to its first yield now, then a step each frame after Update.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            if (coroutine.Step()) Engine.coroutines.Add(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => Engine.coroutines.Remove(routine);
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        private float resumeAt;
        internal int frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        /// <summary>False once the routine has ended.</summary>
        internal bool Step()
        {
            frame = Engine.frameCount;
            if (Time.time < resumeAt) return true;
            if (!routine.MoveNext()) return false;
            resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            return true;
        }
    }

    /// <summary>Waits in scaled time, so a time scale of 0 holds it.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>The host's entry: runs frames as the player loop does.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Coroutine> coroutines = new();
        internal static readonly List<GameObject> doomed = new();
        internal static KeyCode key;
        internal static int frameCount;

        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>
        /// One frame of step seconds (times Time.timeScale) with the key pressed: Start, Update, the
        /// coroutines, then destroys and a scene load. True when the frame loaded a scene.
        /// </summary>
        public static bool Frame(float step, KeyCode pressed = KeyCode.None)
        {
            frameCount++;
            key = pressed;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            var behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
            foreach (var behaviour in behaviours.Where(b => b.enabledNow && !b.started))
            {
                behaviour.started = true;
                Invoke(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.Where(b => b.enabledNow))
                Invoke(behaviour, "Update");
            foreach (var coroutine in coroutines.ToArray())
                if (coroutines.Contains(coroutine) && coroutine.frame != frameCount && !coroutine.Step())
                    coroutines.Remove(coroutine);
            key = KeyCode.None;
            foreach (var go in doomed.ToArray()) Kill(go);
            doomed.Clear();
            return SceneManager.LoadPending();
        }

        /// <summary>Destroys every object, kept ones too, and clears time, PlayerPrefs and the activity's answers.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray()) Kill(go);
            coroutines.Clear();
            doomed.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            PlayerPrefs.DeleteAll();
            AndroidActivity.Reset();
            SceneManager.Reset();
        }

        /// <summary>Awake and OnEnable for what became active, OnDisable for what did not stay so.</summary>
        internal static void Refresh(GameObject go)
        {
            var active = go.activeInHierarchy;
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (active && !behaviour.enabledNow)
                {
                    behaviour.enabledNow = true;
                    if (!behaviour.awoken)
                    {
                        behaviour.awoken = true;
                        Invoke(behaviour, "Awake");
                    }
                    Invoke(behaviour, "OnEnable");
                }
                else if (!active && behaviour.enabledNow)
                {
                    behaviour.enabledNow = false;
                    coroutines.RemoveAll(c => c.owner == behaviour);
                    Invoke(behaviour, "OnDisable");
                }
            }
            for (var i = 0; i < go.transform.childCount; i++) Refresh(go.transform.GetChild(i).gameObject);
        }

        internal static void Kill(GameObject go)
        {
            if (go.destroyed) return;
            while (go.transform.childCount > 0) Kill(go.transform.GetChild(0).gameObject);
            go.destroyed = true;
            Refresh(go);
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().Where(b => b.awoken))
                Invoke(behaviour, "OnDestroy");
            go.transform.parent = null;
            objects.Remove(go);
        }

        internal static void Invoke(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
