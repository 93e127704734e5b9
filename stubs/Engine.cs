// Stand-in of the Unity engine, not Unity itself: objects, components, the frame loop, coroutines,
// transforms and scene loading, plainly, as the game's scripts call them. A host registers the
// scenes, sets the input and calls Engine.frame. No rendering, no sound output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name;
        public virtual string name { get { return _name; } set { _name = value; } }

        public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return !a || !b ? !a && !b : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object o) { if (o) Engine.destroyQueue.Add(o); }
        public static void DontDestroyOnLoad(Object o) { Engine.kept.Add(o as GameObject ?? ((Component)o).gameObject); }
        public static T Instantiate<T>(T original) where T : Object { return Engine.instantiate(original); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Engine.objects.Add(this);
            Type transformType = Array.Find(types, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            transform = (Transform)attach((Component)Activator.CreateInstance(transformType));
            foreach (Type t in types)
                if (t != transformType)
                    AddComponent(t);
        }

        internal Component attach(Component c) { c.gameObject = this; components.Add(c); return c; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = attach((Component)Activator.CreateInstance(type));
            if (c is MonoBehaviour b && activeInHierarchy)
                Engine.awake(b);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed)
                    return t;
            return default(T);
        }
        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (c is T t && !c.destroyed)
                    list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>() { T[] all = GetComponentsInChildren<T>(); return all.Length > 0 ? all[0] : default(T); }
        public T[] GetComponentsInChildren<T>() { List<T> list = new List<T>(); collect(list); return list.ToArray(); }
        void collect<T>(List<T> list)
        {
            list.AddRange(GetComponents<T>());
            foreach (Transform child in transform)
                if (child.gameObject.active)
                    child.gameObject.collect(list);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            Engine.activeChanged(this, was);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject g in Engine.objects)
                if (g.name == name && g.activeInHierarchy)
                    return g;
            return null;
        }

        /// <summary>
        /// A message that no behaviour defines is silently dropped here. Unity's SendMessage by
        /// default logs an error when there is no receiver.
        /// </summary>
        public void SendMessage(string method, object value = null)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour)
                    Engine.call(c, method, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here. Neither changing it nor activating or deactivating objects ever
        /// sends OnEnable or OnDisable, which Unity does send.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal Action update;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because " + name + " is inactive");
                return null;
            }
            Coroutine c = new Coroutine(routine, this);
            coroutines.Add(c);
            c.step();
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines)
                c.done = true;
            coroutines.Clear();
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    public class YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Runs on its behaviour's frames: null and WaitForFixedUpdate wait a frame,
    /// WaitForSeconds game time, a Coroutine or an IEnumerator until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        readonly IEnumerator routine;
        readonly MonoBehaviour owner;
        internal bool done;
        object waitFor;
        float resumeAt;
        int frame;

        internal Coroutine(IEnumerator routine, MonoBehaviour owner) { this.routine = routine; this.owner = owner; }

        internal bool ready
        {
            get { return Time.frameCount > frame && (waitFor is Coroutine c ? c.done : Time.time >= resumeAt); }
        }

        internal void step()
        {
            frame = Time.frameCount;
            try
            {
                if (!routine.MoveNext()) { done = true; return; }
            }
            catch (Exception e) { done = true; Debug.LogException(e); return; }
            waitFor = routine.Current;
            resumeAt = waitFor is WaitForSeconds w ? Time.time + w.seconds : 0;
            if (waitFor is IEnumerator nested)
                waitFor = owner.StartCoroutine(nested);
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        [SerializeField] float angle;
        Transform _parent;
        readonly List<Transform> children = new List<Transform>();

        public Transform parent { get { return _parent; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
        public Transform FindChild(string name)
        {
            foreach (Transform child in children)
                if (child.name == name)
                    return child;
            return null;
        }
        public void SetAsLastSibling()
        {
            if (_parent == null) return;
            _parent.children.Remove(this);
            _parent.children.Add(this);
        }

        float worldAngle { get { return angle + (_parent != null ? _parent.worldAngle : 0); } }
        public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }
        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + turn(Vector3.Scale(_parent.lossyScale, localPosition), _parent.worldAngle); }
            set { localPosition = _parent == null ? value : Vector3.Scale(turn(value - _parent.position, -_parent.worldAngle), inverse(_parent.lossyScale)); }
        }
        public Vector3 eulerAngles
        {
            get { return new Vector3(0, 0, normalized(worldAngle)); }
            // Only z is kept here and x and y are dropped, while Unity's transforms rotate on all
            // three axes.
            set { angle = value.z - (_parent != null ? _parent.worldAngle : 0); }
        }
        public Vector3 localEulerAngles
        {
            get { return new Vector3(0, 0, normalized(angle)); }
            set { angle = value.z; }
        }
        public Quaternion rotation
        {
            get { return new Quaternion { angle = worldAngle }; }
            set { eulerAngles = new Vector3(0, 0, value.angle); }
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            float a = worldAngle;
            bool was = gameObject.activeInHierarchy;
            if (_parent != null) _parent.children.Remove(this);
            _parent = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                eulerAngles = new Vector3(0, 0, a);
                localScale = p == null ? scale : Vector3.Scale(scale, inverse(p.lossyScale));
            }
            Engine.activeChanged(gameObject, was);
        }

        static float normalized(float a) { return (a % 360 + 360) % 360; }
        static Vector3 inverse(Vector3 s) { return new Vector3(1 / s.x, 1 / s.y, 1 / s.z); }
        static Vector3 turn(Vector3 v, float degrees)
        {
            float r = degrees * Mathf.Deg2Rad, c = (float)Math.Cos(r), s = (float)Math.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    /// <summary>The host's side of the stand-in: scenes, the frame loop and the objects alive.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        static readonly Dictionary<object, Action> scenes = new Dictionary<object, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static object pendingScene;
        static int building;

        public static void addScene(object key, Action build) { scenes[key] = build; }

        /// <summary>Replaces the scene now: every root not kept by DontDestroyOnLoad is destroyed,
        /// then the scene's builder runs and what it made awakes.</summary>
        public static void loadScene(object key)
        {
            destroyScene();
            building++;
            try { scenes[key](); }
            finally { building--; }
            foreach (GameObject g in objects.ToArray())
                if (g.transform.parent == null)
                    awakeTree(g);
        }

        /// <summary>Destroys every object and clears the time, the input and the pending work.</summary>
        public static void reset()
        {
            kept.Clear();
            destroyScene();
            destroyQueue.Clear();
            touching.Clear();
            pendingScene = null;
            Time.time = Time.deltaTime = 0;
            Time.frameCount = 0;
            Input.clear();
            Application.quitRequested = false;
        }

        static void destroyScene()
        {
            foreach (GameObject g in objects.ToArray())
                if (g.transform.parent == null && !kept.Contains(g))
                    destroyNow(g);
        }

        public static void frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            Input.beginFrame();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.started && !b.destroyed && b.isActiveAndEnabled)
                {
                    b.started = true;
                    call(b, "Start");
                }
            triggers();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && !b.destroyed && b.update != null && b.isActiveAndEnabled)
                    run(b.update);
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                foreach (Coroutine c in b.coroutines.ToArray())
                    if (!c.done && c.ready)
                        c.step();
                b.coroutines.RemoveAll(c => c.done);
            }
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                destroyNow(o);
            }
            if (pendingScene != null)
            {
                object key = pendingScene;
                pendingScene = null;
                loadScene(key);
            }
        }

        internal static void activeChanged(GameObject g, bool was)
        {
            if (was && !g.activeInHierarchy)
                foreach (MonoBehaviour b in g.GetComponentsInChildren<MonoBehaviour>())
                    b.StopAllCoroutines();
            else if (!was && g.activeInHierarchy)
                awakeTree(g);
        }

        static void awakeTree(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour b)
                    awake(b);
            foreach (Transform child in g.transform)
                awakeTree(child.gameObject);
        }

        internal static void awake(MonoBehaviour b)
        {
            if (building > 0 || b.awoken || b.destroyed) return;
            b.awoken = true;
            behaviours.Add(b);
            MethodInfo update = method(b.GetType(), "Update");
            if (update != null)
                b.update = (Action)Delegate.CreateDelegate(typeof(Action), b, update);
            call(b, "Awake");
        }

        static MethodInfo method(Type type, string name)
        {
            MethodInfo m;
            if (!methods.TryGetValue((type, name), out m))
                methods[(type, name)] = m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m;
        }

        internal static void call(object target, string name, params object[] args)
        {
            MethodInfo m = method(target.GetType(), name);
            if (m != null)
                run(() => m.Invoke(target, m.GetParameters().Length == 0 ? null : args));
        }

        static void run(Action action)
        {
            try { action(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) { Debug.LogException(e); }
        }

        static void destroyNow(Object o)
        {
            if (o.destroyed) return;
            Component component = o as Component;
            // Destroying a Transform here removes its whole GameObject. Unity refuses to destroy a
            // Transform and logs an error instead.
            if (component != null && !(component is Transform))
            {
                component.gameObject.components.Remove(component);
                kill(component);
                return;
            }
            GameObject g = component != null ? component.gameObject : (GameObject)o;
            foreach (Transform child in g.transform)
                destroyNow(child.gameObject);
            foreach (Component c in g.components.ToArray())
                kill(c);
            g.destroyed = true;
            if (g.transform.parent != null)
                g.transform.SetParent(null, false);
            objects.Remove(g);
            kept.Remove(g);
        }

        static void kill(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.awoken)
                    call(b, "OnDestroy");
                b.StopAllCoroutines();
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        /// <summary>
        /// Unlike Unity, any overlapping pair that includes a trigger fires here even when neither
        /// object has a Rigidbody2D. Only OnTriggerEnter2D is sent: staying in contact sends no
        /// OnTriggerStay2D and leaving sends no OnTriggerExit2D.
        /// </summary>
        static void triggers()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject g in objects)
                if (g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is Collider2D col && col.enabled)
                            colliders.Add(col);
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !a.overlaps(b))
                        continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                        continue;
                    a.gameObject.SendMessage("OnTriggerEnter2D", b);
                    b.gameObject.SendMessage("OnTriggerEnter2D", a);
                }
            touching = now;
        }

        /// <summary>Clones the whole hierarchy: public and [SerializeField] fields are copied, and
        /// references into the cloned hierarchy point at the clones.</summary>
        internal static T instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            building++;
            GameObject copy;
            try
            {
                copy = cloneTree(source, null, map);
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component)
                        copyFields(pair.Key, pair.Value, map);
            }
            finally { building--; }
            copy.name = source.name + "(Clone)";
            awakeTree(copy);
            return (T)map[original];
        }

        static GameObject cloneTree(GameObject g, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(g.name, g.transform.GetType()) { tag = g.tag, layer = g.layer, active = g.active };
            map[g] = copy;
            map[g.transform] = copy.transform;
            if (parent != null)
                copy.transform.SetParent(parent, false);
            foreach (Component c in g.components)
                if (!(c is Transform))
                    map[c] = copy.attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in g.transform)
                cloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void copyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(target, copy(f.GetValue(source), map));
        }

        static object copy(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value == null)
                return null;
            if (map.TryGetValue(value, out mapped))
                return mapped;
            Type type = value.GetType();
            if (value is Object || value is string || type.IsValueType)
                return value;
            // Every listener is copied here, including those added with AddListener. Unity's
            // Instantiate copies only the persistent listeners.
            if (value is UnityEvent e)
            {
                UnityEvent events = (UnityEvent)Activator.CreateInstance(type);
                foreach (UnityAction call in e.calls)
                    events.AddListener(rebind(call, map));
                return events;
            }
            if (value is Array array)
            {
                Array items = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = items;
                for (int i = 0; i < array.Length; i++)
                    items.SetValue(copy(array.GetValue(i), map), i);
                return items;
            }
            if (value is IList list)
            {
                IList items = (IList)Activator.CreateInstance(type);
                map[value] = items;
                foreach (object item in list)
                    items.Add(copy(item, map));
                return items;
            }
            // Instances of non-serializable classes are shared with the original here. Unity does
            // not serialize such fields, so its clone does not receive the original's value.
            if (!type.IsSerializable)
                return value;
            object clone = memberwiseClone(value);
            map[value] = clone;
            copyFields(value, clone, map);
            return clone;
        }

        /// <summary>A listener set in the scene on an object of the cloned hierarchy, directly or
        /// through a lambda's captured variables, calls the clone.</summary>
        static UnityAction rebind(UnityAction call, Dictionary<object, object> map)
        {
            object target = call.Target, mapped;
            if (target == null)
                return call;
            if (!map.TryGetValue(target, out mapped))
            {
                if (target is Object || !target.GetType().IsDefined(typeof(CompilerGeneratedAttribute)))
                    return call;
                mapped = memberwiseClone(target);
                foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    object captured = f.GetValue(target), clone;
                    if (captured != null && map.TryGetValue(captured, out clone))
                        f.SetValue(mapped, clone);
                }
            }
            return (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), mapped, call.Method);
        }

        static object memberwiseClone(object o)
        {
            return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
        }
    }
}
