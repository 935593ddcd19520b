// Stand-in for the Unity engine: the frame loop that a host drives, scenes and object lifetimes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameSeconds = 1f / 60f;

        internal sealed class RepeatingInvoke
        {
            internal readonly MonoBehaviour owner;
            internal readonly string method;
            internal double next;
            internal readonly float rate;

            internal RepeatingInvoke(MonoBehaviour owner, string method, double next, float rate)
            {
                this.owner = owner;
                this.method = method;
                this.next = next;
                this.rate = rate;
            }
        }

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<RepeatingInvoke> invokes = new List<RepeatingInvoke>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        private static readonly List<string> buildOrder = new List<string>();
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string activeScene;
        private static string pendingScene;
        private static bool building;
        private static double fixedAccumulator;

        // True once Application.Quit has been called; a host may clear it to go on.
        public static bool Quitted { get; set; }

        // Registers a scene builder; the order of registration is the build index.
        public static void AddScene(string name, Action build)
        {
            buildOrder.Add(name);
            builders[name] = build;
        }

        // Keeps an object and its children out of the scene, as a template for Instantiate.
        public static GameObject Prefab(GameObject template)
        {
            template.isPrefab = true;
            return template;
        }

        internal static IEnumerable<string> SceneNames => buildOrder;

        internal static bool HasScene(string name) => builders.ContainsKey(name);

        internal static void RequestScene(string name)
        {
            pendingScene = name;
        }

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(InScene).ToList();

        private static bool InScene(GameObject o)
        {
            if (o.destroyed)
            {
                return false;
            }
            Transform t = o.transform;
            while (t.parent != null)
            {
                t = t.parent;
            }
            return !t.gameObject.isPrefab;
        }

        internal static bool Live(GameObject o) => !building && InScene(o) && o.activeInHierarchy;

        internal static void AddObject(GameObject o)
        {
            objects.Add(o);
        }

        internal static void AddComponent(Component c)
        {
            switch (c)
            {
                case Behaviour b:
                    behaviours.Add(b);
                    break;
                case Collider col:
                    colliders.Add(col);
                    break;
                case Rigidbody rb:
                    bodies.Add(rb);
                    break;
            }
            Refresh(c.gameObject);
        }

        // Brings each behaviour under an object in line with its state: Awake once, then OnEnable
        // or OnDisable; coroutines end when the object leaves the scene or is deactivated.
        internal static void Refresh(GameObject o)
        {
            if (building)
            {
                return;
            }
            foreach (Behaviour b in o.components.OfType<Behaviour>().ToList())
            {
                UpdateBehaviour(b);
            }
            foreach (Transform child in o.transform.children.ToList())
            {
                Refresh(child.gameObject);
            }
        }

        private static void UpdateBehaviour(Behaviour b)
        {
            bool inHierarchy = !b.destroyed && Live(b.gameObject);
            if (inHierarchy && !b.awoken)
            {
                b.awoken = true;
                if (b is MonoBehaviour)
                {
                    Send((MonoBehaviour)b, "Awake");
                }
            }
            bool shouldLive = inHierarchy && b.enabledField;
            if (shouldLive != b.live)
            {
                b.live = shouldLive;
                b.SetLive(shouldLive);
            }
            if (!inHierarchy)
            {
                coroutines.RemoveAll(c => c.owner == b);
            }
        }

        // Calls a message by name on one behaviour, private or not, printing what it throws.
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    // Needs the exact argument count, so a collision message declared without its
                    // parameter is never called here, though Unity calls collision messages
                    // declared either way.
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                methods[(type, message)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(b, args);
                if (result is IEnumerator routine)
                {
                    b.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        private static void SendAll(string message)
        {
            foreach (MonoBehaviour b in behaviours.OfType<MonoBehaviour>().ToList())
            {
                if (b.live && b.started)
                {
                    Send(b, message);
                }
            }
        }

        private static void StartPending()
        {
            foreach (MonoBehaviour b in behaviours.OfType<MonoBehaviour>().ToList())
            {
                if (b.live && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
        }

        // Contact messages go to every live behaviour on the object.
        internal static void SendToObject(GameObject o, string message, object arg)
        {
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.live)
                {
                    Send(b, message, arg);
                }
            }
        }

        internal static T Instantiate<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject clone = CloneTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            clone.name = source.name + "(Clone)";
            if (parent != null)
            {
                clone.transform.SetParent(parent, false);
            }
            if (placed)
            {
                clone.transform.position = position;
                clone.transform.rotation = rotation;
            }
            building = wasBuilding;
            Refresh(clone);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject clone = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            clone.tag = source.tag;
            clone.active = source.active;
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                map[c] = clone.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childClone = CloneTree(child.gameObject, map);
                childClone.transform.SetParent(clone.transform, false);
            }
            return clone;
        }

        private static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        // Copies the serialized state; references into the cloned hierarchy point at the clone.
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b)
            {
                ((Behaviour)to).enabledField = b.enabledField;
            }
            for (Type t = from.GetType(); !engineBases.Contains(t); t = t.BaseType)
            {
                // Every instance field of the user's types is copied, private and non-serialized
                // ones included, and dictionaries and other plain objects go over by reference.
                // Unity's Instantiate copies only serialized fields, public or marked
                // SerializeField, and leaves the rest as the new instance's initializers set them.
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(to, Remap(field.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                // Each material reference becomes a new Material in the clone; Unity's Instantiate
                // keeps pointing at the same material asset.
                case Material material:
                    return new Material(material);
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Array array:
                    Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        arrayCopy.SetValue(Remap(array.GetValue(i), map), i);
                    }
                    return arrayCopy;
                case IList list when value.GetType().IsGenericType:
                    IList listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        listCopy.Add(Remap(item, map));
                    }
                    return listCopy;
                default:
                    return value;
            }
        }

        internal static void QueueDestroy(Object o)
        {
            if (o != null && !destroyQueue.Contains(o))
            {
                destroyQueue.Add(o);
            }
        }

        private static void DestroyNow(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components.ToList())
                {
                    DestroyComponent(c);
                }
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                DestroyComponent(c);
            }
            else
            {
                o.destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            c.destroyed = true;
            if (c is Behaviour b)
            {
                // Only OnDisable comes from here; this stub never sends OnDestroy, which Unity
                // calls on each behaviour it destroys.
                UpdateBehaviour(b);
                behaviours.Remove(b);
                invokes.RemoveAll(i => i.owner == b);
            }
            colliders.Remove(c as Collider);
            bodies.Remove(c as Rigidbody);
        }

        private static void LoadPending()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (Behaviour b in behaviours.ToList())
            {
                if (b.live)
                {
                    b.live = false;
                    b.SetLive(false);
                }
            }
            // Every object goes and no OnDestroy is sent; Unity keeps objects marked with
            // DontDestroyOnLoad across a scene load and calls OnDestroy on the rest.
            foreach (GameObject o in objects)
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            bodies.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            activeScene = name;
            building = true;
            builders[name]();
            building = false;
            Console.WriteLine("Loaded scene " + name);
            foreach (Behaviour b in behaviours.ToList())
            {
                UpdateBehaviour(b);
            }
        }

        // One frame of 1/60 s: scene load, fixed steps with physics, Update, coroutines, repeating
        // invokes, audio, LateUpdate, destroys.
        public static void Frame()
        {
            if (Quitted)
            {
                return;
            }
            Time.frameCount++;
            if (pendingScene != null)
            {
                LoadPending();
            }
            Time.unscaledDeltaTime = FrameSeconds;
            Time.unscaledTimeAsDouble += FrameSeconds;
            Time.frameDeltaTime = FrameSeconds * Time.timeScale;
            Time.deltaTime = Time.frameDeltaTime;
            Time.timeAsDouble += Time.frameDeltaTime;
            StartPending();

            fixedAccumulator += Time.frameDeltaTime;
            // Time advances a fixed 1/60 s per call, scaled by timeScale, not by the wall clock,
            // and this catch-up loop has no cap like Unity's Time.maximumDeltaTime.
            while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime - 1e-7)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                SendAll("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.deltaTime = Time.frameDeltaTime;
                StartPending();
            }

            SendAll("Update");

            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || !c.owner || !Live(c.owner.gameObject))
                {
                    coroutines.Remove(c);
                }
                else if (c.Ready())
                {
                    c.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);

            foreach (RepeatingInvoke i in invokes.ToList())
            {
                if (invokes.Contains(i) && Live(i.owner.gameObject) && Time.timeAsDouble >= i.next)
                {
                    i.next += i.rate;
                    Send(i.owner, i.method);
                }
            }

            foreach (AudioSource source in behaviours.OfType<AudioSource>().ToList())
            {
                source.Advance(FrameSeconds);
            }

            SendAll("LateUpdate");

            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count && !Quitted; i++)
            {
                Frame();
            }
        }
    }
}
