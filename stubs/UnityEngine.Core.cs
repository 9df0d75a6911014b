// Stand-in for the game engine's scripting API (namespace UnityEngine); the engine itself is not here.
// This part: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, messages found by
// reflection, Invoke, coroutines, Instantiate/Destroy, and the host-side frame loop (EngineHost).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    string objectName = "";
    internal bool destroyed, dying;

    public virtual string name { get => objectName; set => objectName = value; }

    // A destroyed object compares equal to null, as in the engine.
    public static bool operator ==(Object a, Object b)
    {
        if ((object)a == null) return (object)b == null || b.destroyed;
        if ((object)b == null) return a.destroyed;
        return ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;
    public override bool Equals(object other) => other == null ? destroyed : ReferenceEquals(this, other);
    public override int GetHashCode() => base.GetHashCode();
    internal Object ShallowCopy() => (Object)MemberwiseClone();

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => SceneState.Clone(original, position, rotation);
    public static void Destroy(Object obj)
    {
        if (obj) SceneState.destroys.Add(obj);
    }
    public static void DestroyImmediate(Object obj) => SceneState.DestroyNow(obj);
    /// <summary>
    /// The body is empty, so the call changes nothing here; in the engine it keeps the object alive
    /// when a new scene is loaded.
    /// </summary>
    public static void DontDestroyOnLoad(Object target) { }
    public static T FindObjectOfType<T>() where T : Object
    {
        return SceneState.LiveObjects().SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().FirstOrDefault();
    }
}

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new();
    internal bool isPrefab, isActive = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        components.Add(transform);
        SceneState.all.Add(this);
    }

    public string tag { get; set; } = "Untagged";
    public Transform transform { get; private set; }
    public Renderer renderer => GetComponent<Renderer>();
    public bool activeSelf => isActive;
    public bool activeInHierarchy { get { var p = transform.parentT; return isActive && (p == null || p.gameObject.activeInHierarchy); } }
    internal bool InScene
    {
        get { var t = transform; while (t.parentT != null) t = t.parentT; return !destroyed && !t.gameObject.isPrefab; }
    }
    internal bool Live => activeInHierarchy && InScene;

    public void SetActive(bool value)
    {
        if (destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
        if (isActive == value) return;
        isActive = value;
        SceneState.SyncTree(this);
    }

    public T AddComponent<T>() where T : Component
    {
        var c = (T)Activator.CreateInstance(typeof(T), true);
        c.gameObject = this;
        components.Add(c);
        SceneState.Sync(c);
        return c;
    }

    public T GetComponent<T>()
    {
        foreach (var c in components) if (c is T t) return t;
        return default(T);
    }
    public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        var list = new List<T>();
        Collect(this, includeInactive, list);
        return list.ToArray();
    }
    static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
    {
        if (!includeInactive && !go.activeInHierarchy) return;
        foreach (var c in go.components) if (c is T t) list.Add(t);
        foreach (var child in go.transform.children) Collect(child.gameObject, includeInactive, list);
    }

    public void SendMessage(string methodName) => SceneState.SendMessage(this, methodName, null, false);
    public void SendMessage(string methodName, object value) => SceneState.SendMessage(this, methodName, value, true);

    /// <summary>
    /// Neither this method nor the next checks the tag against a list of defined tags, so an
    /// undefined tag gives null or an empty array here, where the engine throws for a tag that is
    /// not defined.
    /// </summary>
    public static GameObject FindWithTag(string tag) => SceneState.LiveObjects().FirstOrDefault(g => g.tag == tag);
    public static GameObject[] FindGameObjectsWithTag(string tag) => SceneState.LiveObjects().Where(g => g.tag == tag).ToArray();
}

public class MissingReferenceException : Exception
{
    public MissingReferenceException(string message) : base(message) { }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag { get => gameObject.tag; set => gameObject.tag = value; }
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public Renderer renderer => gameObject.renderer;
    public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();

    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
}

public class Behaviour : Component
{
    bool isEnabled = true;
    public bool enabled { get => isEnabled; set { if (isEnabled != value) { isEnabled = value; SceneState.Sync(this); } } }
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started, running;

    public void Invoke(string methodName, float time)
    {
        SceneState.invokes.Add(new SceneState.Timed { target = this, method = methodName, due = Time.now + (double)(decimal)time, seq = SceneState.seq++ });
    }

    public void CancelInvoke(string methodName)
    {
        SceneState.invokes.RemoveAll(p => ReferenceEquals(p.target, this) && p.method == methodName);
    }

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (!gameObject.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
            return null;
        }
        var co = new Coroutine { owner = this, routine = routine };
        SceneState.coroutines.Add(co);
        SceneState.Step(co);
        return co;
    }
    public Coroutine StartCoroutine(string methodName)
    {
        var mi = SceneState.FindMethod(GetType(), methodName, 0);
        if (mi == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
        return StartCoroutine((IEnumerator)mi.Invoke(this, null));
    }
}

public class YieldInstruction { }
public sealed class WaitForEndOfFrame : YieldInstruction { }
public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal bool done, endOfFrame;
    internal int readyFrame;
}

// Position composes by parent offset only (no rotation or scale composition).
public class Transform : Component
{
    internal Transform parentT;
    internal readonly List<Transform> children = new();

    internal Transform() { }
    public Vector3 localPosition { get; set; }
    public Vector3 localScale { get; set; } = Vector3.one;
    public Quaternion rotation { get; set; } = Quaternion.identity;
    public Vector3 position
    {
        get => parentT == null ? localPosition : parentT.position + localPosition;
        set => localPosition = parentT == null ? value : value - parentT.position;
    }
    public Transform parent { get => parentT; set => SetParent(value); }

    // Keeps the world position, as the engine does by default.
    public void SetParent(Transform p)
    {
        if (ReferenceEquals(p, parentT)) return;
        var world = position;
        if (parentT != null) parentT.children.Remove(this);
        parentT = p;
        if (p != null) p.children.Add(this);
        position = world;
        SceneState.SyncTree(gameObject);
    }
}

// The scene, the pending invokes, coroutines and destroys, and the message dispatch.
internal static class SceneState
{
    internal sealed class Timed { public MonoBehaviour target; public string method; public double due; public long seq; }

    internal const double Eps = 1e-5;
    internal static readonly List<GameObject> all = new();
    internal static readonly List<Timed> invokes = new();
    internal static readonly List<Object> destroys = new();
    internal static readonly List<Coroutine> coroutines = new();
    internal static HashSet<(Collider2D, Collider2D)> overlaps = new();
    internal static long seq;
    static bool inEndOfFrame;
    const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    static readonly Dictionary<(Type, string, int), MethodInfo> methods = new();
    static readonly Dictionary<Type, FieldInfo[]> fields = new();

    internal static GameObject[] LiveObjects() => all.Where(g => g.Live).ToArray();
    internal static MonoBehaviour[] Running() => LiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => m.running).ToArray();
    static List<GameObject> Subtree(GameObject go)
    {
        var list = new List<GameObject> { go };
        for (int i = 0; i < list.Count; i++) list.AddRange(list[i].transform.children.Select(t => t.gameObject));
        return list;
    }

    // Most derived declaration first, private ones included.
    internal static MethodInfo FindMethod(Type type, string name, int argc)
    {
        var key = (type, name, argc);
        if (methods.TryGetValue(key, out var mi)) return mi;
        for (var t = type; mi == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            mi = t.GetMethods(Declared).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
        return methods[key] = mi;
    }

    internal static void Call(MonoBehaviour target, MethodInfo mi, object[] args)
    {
        try
        {
            if (mi.Invoke(target, args) is IEnumerator e) target.StartCoroutine(e);
        }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        catch (Exception e) { Debug.LogException(e); }
    }

    internal static void Send(MonoBehaviour m, string message, params object[] args)
    {
        var mi = FindMethod(m.GetType(), message, args.Length);
        if (mi != null) Call(m, mi, args.Length == 0 ? null : args);
    }

    internal static void SendToAll(GameObject go, string message, object arg)
    {
        foreach (var m in go.components.OfType<MonoBehaviour>().ToArray())
            if (!m.destroyed) Send(m, message, arg);
    }

    internal static void SendMessage(GameObject go, string name, object value, bool hasValue)
    {
        bool received = false;
        if (go.activeInHierarchy)
        {
            foreach (var m in go.components.OfType<MonoBehaviour>().ToArray())
            {
                MethodInfo mi = null;
                for (var t = m.GetType(); mi == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    mi = t.GetMethods(Declared).FirstOrDefault(x => x.Name == name && x.GetParameters().Skip(1).All(p => p.IsOptional));
                if (mi == null || m.destroyed) continue;
                received = true;
                var ps = mi.GetParameters();
                var args = ps.Select((p, i) => i > 0 ? p.DefaultValue : Arg(p.ParameterType, hasValue ? value : null)).ToArray();
                Call(m, mi, args.Length == 0 ? null : args);
            }
        }
        if (!received) Debug.LogWarning("SendMessage " + name + " has no receiver!");
    }

    static object Arg(Type type, object value)
    {
        if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
        if (type.IsInstanceOfType(value) || !type.IsPrimitive || !(value is IConvertible)) return value;
        return Convert.ChangeType(value, type);
    }

    // Brings a component's Awake/OnEnable/OnDisable in line with its object's state.
    internal static void Sync(Component c)
    {
        var m = c as MonoBehaviour;
        if (m == null || m.destroyed) return;
        if (!m.awoken)
        {
            if (!m.gameObject.Live) return;
            m.awoken = true;
            Send(m, "Awake");
        }
        bool want = !m.destroyed && m.enabled && m.gameObject.Live;
        if (want == m.running) return;
        m.running = want;
        if (want) { Send(m, "OnEnable"); return; }
        if (!m.gameObject.Live) StopCoroutines(m);
        Send(m, "OnDisable");
    }

    internal static void SyncTree(GameObject go)
    {
        foreach (var g in Subtree(go))
            foreach (var c in g.components.ToArray()) Sync(c);
    }

    internal static void DestroyNow(Object obj)
    {
        if (!obj || obj.dying) return;
        if (obj is Transform) { Debug.LogError("Destroying a Transform is not allowed."); return; }
        var go = obj as GameObject;
        var tree = go != null ? Subtree(go) : new List<GameObject>();
        var comps = go != null ? tree.SelectMany(g => g.components).ToList() : new List<Component> { (Component)obj };
        foreach (var o in comps.Concat<Object>(tree)) o.dying = true;
        var monos = comps.OfType<MonoBehaviour>().ToList();
        foreach (var m in monos)
            if (m.running) { m.running = false; Send(m, "OnDisable"); }
        foreach (var m in monos)
            if (m.awoken) Send(m, "OnDestroy");
        foreach (var c in comps) { c.destroyed = true; c.gameObject.components.Remove(c); }
        foreach (var g in tree) { g.destroyed = true; all.Remove(g); }
        if (go != null && go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
        foreach (var m in monos) StopCoroutines(m);
    }

    internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
    {
        var src = original as GameObject ?? (original as Component)?.gameObject;
        if (!original || src == null) throw new ArgumentException("The Object you want to instantiate is null.");
        var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
        var copies = new List<Component>();
        var root = CopyTree(src, null, map, copies);
        foreach (var c in copies)
            foreach (var f in Fields(c.GetType())) f.SetValue(c, Remap(f.GetValue(c), map));
        root.name = src.name + "(Clone)";
        if (position.HasValue) { root.transform.localPosition = position.Value; root.transform.rotation = rotation.Value; }
        SyncTree(root);
        return map[original];
    }

    static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> copies)
    {
        var go = new GameObject(src.name) { tag = src.tag, isActive = src.isActive };
        Transform t = go.transform, st = src.transform;
        (t.localPosition, t.localScale, t.rotation) = (st.localPosition, st.localScale, st.rotation);
        if (parent != null) { t.parentT = parent; parent.children.Add(t); }
        map[src] = go;
        map[st] = t;
        foreach (var c in src.components)
        {
            if (c is Transform) continue;
            // MemberwiseClone copies every instance field, private and non-serialized ones too.
            // Remap then redirects only engine objects, arrays and List<T> values, so any other
            // reference field, such as a dictionary, stays shared with the original. The engine's
            // Instantiate copies only serialized fields and leaves the others at their initial
            // values.
            var k = (Component)c.ShallowCopy();
            k.gameObject = go;
            k.destroyed = k.dying = false;
            if (k is MonoBehaviour m) m.awoken = m.started = m.running = false;
            go.components.Add(k);
            map[c] = k;
            copies.Add(k);
        }
        foreach (var child in st.children.ToArray()) CopyTree(child.gameObject, t, map, copies);
        return go;
    }

    static FieldInfo[] Fields(Type type)
    {
        if (fields.TryGetValue(type, out var fs)) return fs;
        var list = new List<FieldInfo>();
        for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            list.AddRange(t.GetFields(Declared));
        return fields[type] = list.ToArray();
    }

    // References into the original hierarchy point into the clone; arrays and lists are copied.
    static object Remap(object v, Dictionary<Object, Object> map)
    {
        if (v is Object o) return map.TryGetValue(o, out var r) ? r : o;
        if (v is Array a && a.Rank == 1)
        {
            var b = (Array)a.Clone();
            if (!b.GetType().GetElementType().IsValueType)
                for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i), map), i);
            return b;
        }
        if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
        {
            var n = (IList)Activator.CreateInstance(v.GetType());
            foreach (var e in l) n.Add(e is Object eo && map.TryGetValue(eo, out var r2) ? r2 : e);
            return n;
        }
        return v;
    }

    // Runs a coroutine to its next yield and notes what it waits for.
    internal static void Step(Coroutine co)
    {
        if (co.done) return;
        if (co.owner.destroyed) { co.done = true; return; }
        bool more;
        try { more = co.routine.MoveNext(); }
        catch (Exception e) { Debug.LogException(e); more = false; }
        if (!more) { co.done = true; return; }
        object y = co.routine.Current;
        // Only WaitForEndOfFrame is told apart from other yielded values. Anything else, a nested
        // Coroutine included, resumes the routine on the next frame, whereas the engine waits for
        // a nested coroutine to finish.
        co.endOfFrame = y is WaitForEndOfFrame;
        co.readyFrame = co.endOfFrame && !inEndOfFrame ? Time.frameCount : Time.frameCount + 1;
    }

    internal static void StopCoroutines(MonoBehaviour m)
    {
        foreach (var co in coroutines) if (ReferenceEquals(co.owner, m)) co.done = true;
    }

    internal static void ResumeCoroutines(bool endOfFrame)
    {
        inEndOfFrame = endOfFrame;
        foreach (var co in coroutines.ToArray())
            if (!co.done && co.endOfFrame == endOfFrame && co.readyFrame <= Time.frameCount) Step(co);
        inEndOfFrame = false;
        coroutines.RemoveAll(c => c.done);
    }

    internal static void RunInvokes()
    {
        long limit = seq;
        for (;;)
        {
            Timed next = null;
            foreach (var p in invokes)
                if (p.seq < limit && p.due <= Time.now + Eps && (next == null || p.due < next.due || (p.due == next.due && p.seq < next.seq)))
                    next = p;
            if (next == null) break;
            invokes.Remove(next);
            if (next.target.destroyed) continue;
            var mi = FindMethod(next.target.GetType(), next.method, 0);
            if (mi == null) Debug.LogError("Trying to Invoke method: " + next.target.GetType().Name + "." + next.method + " couldn't be called.");
            else Call(next.target, mi, null);
        }
        invokes.RemoveAll(p => p.target.destroyed);
    }

    internal static void EnsureStarted(MonoBehaviour m)
    {
        if (m.started || !m.running || m.destroyed) return;
        m.started = true;
        Send(m, "Start");
    }

    internal static void Broadcast(string message, params object[] args)
    {
        foreach (var m in Running())
        {
            EnsureStarted(m);
            if (m.running && !m.destroyed) Send(m, message, args);
        }
    }

    internal static void EndOfFrameDestroys()
    {
        while (destroys.Count > 0)
        {
            var due = destroys.ToArray();
            destroys.Clear();
            foreach (var d in due) DestroyNow(d);
        }
    }

    internal static void Forget()
    {
        foreach (var g in all)
            foreach (var o in g.components.Append<Object>(g)) o.destroyed = true;
        all.Clear(); invokes.Clear(); destroys.Clear(); coroutines.Clear(); overlaps.Clear();
    }
}

// Host side (not engine API): the frame loop, the reset between runs, and prefabs.
public static class EngineHost
{
    public static void Reset()
    {
        SceneState.Forget();
        posted.Clear();
        PlayerPrefs.DeleteAll();
        Input.Reset();
        GUI.Reset();
        Time.Reset();
        Application.RegisterLogCallback(null);
        Application.lastOpenedURL = null;
        (Screen.width, Screen.height) = (1080, 1920);
    }

    // A GameObject kept out of the scene; children parented under it stay out too.
    public static GameObject Prefab(string name) => new GameObject(name) { isPrefab = true };

    public static void Frame(float deltaTime = 0.02f)
    {
        Time.Advance((double)(decimal)deltaTime);
        foreach (var m in SceneState.Running()) SceneState.EnsureStarted(m);
        if (Time.timeScale > 0)
        {
            // FixedUpdate and the physics step run exactly once per frame, using the frame's own
            // delta. The engine runs them on a fixed timestep, which it may repeat several times
            // or skip within a single frame.
            SceneState.Broadcast("FixedUpdate");
            Physics2D.Step(Time.deltaTime);
        }
        SceneState.Broadcast("Update");
        RunPosted();
        if (Time.timeScale > 0) SceneState.RunInvokes();
        SceneState.ResumeCoroutines(false);
        GUI.BeginFrame();
        // OnGUI is sent once per frame here. The engine calls it several times per frame, once for
        // each GUI event such as layout and repaint.
        SceneState.Broadcast("OnGUI");
        SceneState.ResumeCoroutines(true);
        SceneState.EndOfFrameDestroys();
    }

    static readonly List<Action> posted = new List<Action>();

    // An outside SDK's answer, delivered on the next frame as the device's SDKs deliver theirs.
    public static void Post(Action callback) => posted.Add(callback);

    static void RunPosted()
    {
        Action[] due = posted.ToArray();
        posted.Clear();
        foreach (Action callback in due)
        {
            try { callback(); } catch (Exception e) { Debug.LogException(e); }
        }
    }

    public static void Run(float seconds, float deltaTime = 0.02f)
    {
        int frames = (int)Math.Ceiling((double)((decimal)seconds / (decimal)deltaTime) - 1e-4);
        for (int i = 0; i < frames; i++) Frame(deltaTime);
    }
}
