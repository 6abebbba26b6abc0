// Stand-in for the Unity engine's player loop, for the player (player/) and the tests: one frame
// (Start, Update, coroutines, animators, end of frame), the scenes registered by name, the root
// objects, the lines that the stand-ins print, and a reset that destroys every object. It also
// does the engine's copying of serialised fields for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Scene builders by name, as SceneManager loads them.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        /// <summary>Every line the stand-ins printed since the last reset.</summary>
        public static readonly List<string> Lines = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static List<Coroutine> nextFrame = new List<Coroutine>();
        static readonly List<(Object target, float due)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        internal static readonly List<string> screenshots = new List<string>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static float time;

        public static IEnumerable<GameObject> Roots => objects.Where(o => o.transform.parent is null).ToArray();

        public static void Print(string line)
        {
            Lines.Add(line);
            Console.WriteLine(line);
        }

        public static void Frame()
        {
            foreach (var mb in Behaviours())
                if (!mb.started && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            foreach (var mb in Behaviours())
                if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "Update");
            var resume = nextFrame;
            nextFrame = new List<Coroutine>();
            foreach (var c in resume) Step(c);
            foreach (var animator in Components().OfType<Animator>().ToArray())
                if (animator.enabled && animator.gameObject.activeInHierarchy) animator.Tick();

            foreach (var path in screenshots) File.WriteAllBytes(Path.Combine(Application.persistentDataPath, path), Application.BlankPng);
            screenshots.Clear();
            foreach (var op in loading) op.isDone = true;
            loading.Clear();
            foreach (var item in destroyQueue.Where(d => d.due <= time + 1e-4f).ToArray())
            {
                destroyQueue.Remove(item);
                DestroyNow(item.target);
            }
            time += Time.deltaTime;
        }

        /// <summary>Runs frames for that much game time.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Ceiling(seconds / Time.deltaTime - 1e-4); i > 0; i--) Frame();
        }

        public static void Reset()
        {
            foreach (var root in Roots) DestroyNow(root);
            components.Clear();
            nextFrame.Clear();
            destroyQueue.Clear();
            loading.Clear();
            screenshots.Clear();
            Lines.Clear();
            PlayerPrefs.Unload();
            time = 0;
        }

        internal static IEnumerable<Component> Components()
        {
            components.RemoveAll(c => c.destroyed);
            return components.ToArray();
        }

        static IEnumerable<MonoBehaviour> Behaviours() => Components().OfType<MonoBehaviour>();

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform.children.ToArray())
                foreach (var go in Tree(child.gameObject)) yield return go;
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.owner = go;
            go.components.Add(c);
            components.Add(c);
        }

        internal static Component Add(GameObject go, Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!go.components.Any(c => required.type.IsInstanceOfType(c))) Add(go, required.type);
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(go, component);
            if (go.activeInHierarchy) Wake(component);
            return component;
        }

        static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        /// <summary>Sends Awake/OnEnable or OnDisable where a change of active state or parent
        /// changed whether objects are active in the hierarchy.</summary>
        internal static void Changed(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now) return;
            foreach (var o in Affected(go).ToArray())
            {
                if (o.activeInHierarchy != now) continue;
                foreach (var c in o.components.ToArray())
                {
                    if (now) Wake(c);
                    else if (c is MonoBehaviour mb && mb.awoken && mb.enabled && !mb.destroyed) Call(mb, "OnDisable");
                }
            }
        }

        static IEnumerable<GameObject> Affected(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.active)
                    foreach (var o in Affected(child.gameObject)) yield return o;
        }

        static MethodInfo Message(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out var found)) return found;
            for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name);
            return messages[(type, name)] = found;
        }

        /// <summary>Calls a message by name at any access level; an exception is logged and ends only this call.</summary>
        public static void Call(MonoBehaviour mb, string name, object arg = null)
        {
            var method = Message(mb.GetType(), name);
            if (method == null) return;
            try
            {
                method.Invoke(mb, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = owner };
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (c.done) return;
            if (c.owner == null)
            {
                c.done = true;
                return;
            }
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (c.done) return;
            if (!more)
            {
                c.done = true;
                var waiters = c.waiters.ToArray();
                c.waiters.Clear();
                foreach (var w in waiters) Step(w);
                return;
            }
            var wait = c.routine.Current as Coroutine;
            if (c.routine.Current is IEnumerator nested) wait = StartCoroutine(c.owner, nested);
            if (wait != null && !wait.done) wait.waiters.Add(c);
            else nextFrame.Add(c);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is object) destroyQueue.Add((obj, time + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                go.SetActive(false);
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components)
                {
                    if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                    c.destroyed = true;
                }
                go.transform.parentTransform?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        // ---- Instantiate: the fields the engine serialises, copied ----

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        yield return f;
        }

        internal static Object Copy(Object original)
        {
            if (original is GameObject go) return CopyTree(go);
            if (original is Component c)
            {
                var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                CopyTree(c.gameObject, map);
                return (Object)map[c];
            }
            var clone = original.Clone();
            clone.name = original.name + "(Clone)";
            return clone;
        }

        static GameObject CopyTree(GameObject original, Dictionary<object, object> map = null)
        {
            map = map ?? new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = Shell(original, null, map);
            root.name = original.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from) CopyFields(from, pair.Value, map);
            Changed(root, false);
            return root;
        }

        static GameObject Shell(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(original.name) { active = original.active };
            copy.transform.parentTransform = parent;
            parent?.children.Add(copy.transform);
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var c in original.components.Skip(1))
            {
                var component = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(copy, component);
                map[c] = component;
            }
            foreach (var child in original.transform.children) Shell(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var copy) ? copy : o;
                case Delegate d:
                    return d.Target is Object target && map.TryGetValue(target, out var to) ? Delegate.CreateDelegate(d.GetType(), to, d.Method) : d;
                case string _:
                case ValueType _:
                    return value;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list) newList.Add(CopyValue(item, map));
                    return newList;
            }
            if ((value.GetType().Attributes & TypeAttributes.Serializable) == 0) return null;
            var instance = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, instance, map);
            return instance;
        }
    }
}
