// Stand-in for the Unity engine's game loop: the 0.02 s step, messages, Invoke, coroutines, physics and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine {

    public class Routine {
        public MonoBehaviour owner;
        public IEnumerator steps;
        public float due;
    }

    public static List<GameObject> objects = new List<GameObject>();
    internal static float now;
    internal static List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
    internal static List<Routine> routines = new List<Routine>();
    static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
    static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
    static bool stepping;
    static int pending = -1;

    public static void Reset() {
        foreach (GameObject o in objects.ToArray()) {
            Remove(o);
        }
        invokes.Clear();
        routines.Clear();
        touching.Clear();
        now = 0;
        pending = -1;
        Time.timeScale = 1;
        AudioListener.volume = 1;
        Random.random = new System.Random(1);
        ETCInput.axes.Clear();
    }

    /// <summary>
    /// Each step is one fixed 0.02 s frame: Start for new behaviours, then one FixedUpdate and
    /// physics unless the time scale is 0, then Update, Invoke calls, coroutines and animators.
    /// Unlike Unity, there is no LateUpdate and frame length never varies.
    /// </summary>
    public static void Step() {
        stepping = true;
        foreach (MonoBehaviour b in Live<MonoBehaviour>()) {
            if (!b.started && Live(b)) {
                b.started = true;
                Call(b, "Start");
            }
        }
        if (Time.timeScale > 0) {
            Time.deltaTime = 0.02f;
            Send("FixedUpdate");
            Physics();
        }
        Time.deltaTime = 0.02f * Time.timeScale;
        Send("Update");
        now += Time.deltaTime;
        RunDue();
        Input.pressed = null;
        stepping = false;
        if (pending >= 0) {
            int index = pending;
            pending = -1;
            Load(index);
        }
    }

    public static object Call(object target, string name, object arg = null) {
        Type type = target.GetType();
        MethodInfo m;
        if (!methods.TryGetValue((type, name), out m)) {
            m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == name);
            methods[(type, name)] = m;
        }
        if (m == null) {
            return null;
        }
        object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
        return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    internal static void Load(int index) {
        if (stepping) {
            pending = index;
            return;
        }
        foreach (GameObject o in objects.ToArray()) {
            if (!Root(o).kept) {
                Remove(o);
            }
        }
        int old = objects.Count;
        Application.loadedLevel = index;
        Console.WriteLine("scene " + Application.levels[index]);
        Application.builder(Application.levels[index]);
        foreach (GameObject o in objects.Skip(old).ToArray()) {
            if (o.transform.parent is null && o.activeSelf && !o.destroyed) {
                Wake(o);
            }
        }
        foreach (GameObject o in objects.ToArray()) {
            if (!o.destroyed) {
                o.SendMessage("OnLevelWasLoaded", index);
            }
        }
    }

    internal static void Wake(GameObject o) {
        foreach (Component c in o.components.ToArray()) {
            if (!c.awoken && !c.destroyed) {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (!c.destroyed) {
                Call(c, "OnEnable");
            }
        }
        foreach (GameObject child in Children(o)) {
            if (child.activeSelf) {
                Wake(child);
            }
        }
    }

    internal static void Remove(GameObject o) {
        foreach (GameObject child in Children(o)) {
            Remove(child);
        }
        objects.Remove(o);
        o.destroyed = true;
        foreach (Component c in o.components) {
            c.destroyed = true;
        }
    }

    internal static GameObject Clone(GameObject original) {
        Dictionary<Object, Object> map = new Dictionary<Object, Object>();
        GameObject root = Copy(original, map);
        root.name += "(Clone)";
        foreach (KeyValuePair<Object, Object> pair in map) {
            if (pair.Key is Component) {
                CopyFields(pair.Key, pair.Value, map);
            }
        }
        root.transform.parent = null;
        root.transform.localPosition = original.transform.position;
        return root;
    }

    static GameObject Copy(GameObject original, Dictionary<Object, Object> map) {
        GameObject go = new GameObject(original.name) { tag = original.tag, active = original.active };
        map[original] = go;
        map[original.transform] = go.transform;
        foreach (Component c in original.components.Skip(1)) {
            Component copy = (Component)Activator.CreateInstance(c.GetType());
            copy.gameObject = go;
            go.components.Add(copy);
            map[c] = copy;
        }
        foreach (GameObject child in Children(original)) {
            Copy(child, map);
        }
        return go;
    }

    static void CopyFields(Object from, Object to, Dictionary<Object, Object> map) {
        for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType) {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                object value = f.GetValue(from);
                Object mapped;
                if (value is Object o && map.TryGetValue(o, out mapped)) {
                    value = mapped;
                }
                f.SetValue(to, value);
            }
        }
    }

    internal static void Advance(Routine r) {
        routines.Remove(r);
        if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy || !r.steps.MoveNext()) {
            return;
        }
        WaitForSeconds wait = r.steps.Current as WaitForSeconds;
        r.due = now + (wait == null ? 0 : wait.seconds);
        routines.Add(r);
    }

    internal static T Find<T>() where T : Component {
        return Live<T>().FirstOrDefault(c => c.gameObject.activeInHierarchy);
    }

    static IEnumerable<GameObject> Children(GameObject o) {
        return objects.Where(x => ReferenceEquals(x.transform.parent, o.transform)).ToArray();
    }

    static GameObject Root(GameObject o) {
        return o.transform.parent is null ? o : Root(o.transform.parent.gameObject);
    }

    static T[] Live<T>() where T : Component {
        return objects.SelectMany(o => o.components).OfType<T>().ToArray();
    }

    static bool Live(Behaviour b) {
        return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
    }

    static void Send(string message) {
        foreach (MonoBehaviour b in Live<MonoBehaviour>()) {
            if (Live(b)) {
                Call(b, message);
            }
        }
    }

    /// <summary>
    /// Moves bodies by velocity with no gravity or collision response, unlike Unity. Any two
    /// overlapping enabled colliders act as triggers without needing a rigidbody, and only
    /// OnTriggerEnter2D is sent, never Stay or Exit.
    /// </summary>
    static void Physics() {
        foreach (Rigidbody2D r in Live<Rigidbody2D>()) {
            if (r.gameObject.activeInHierarchy) {
                r.transform.position += (Vector3)(r.velocity * 0.02f);
            }
        }
        Collider2D[] colliders = Live<Collider2D>().Where(Live).ToArray();
        HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();
        List<(Collider2D, Collider2D)> enters = new List<(Collider2D, Collider2D)>();
        for (int i = 0; i < colliders.Length; i++) {
            for (int j = i + 1; j < colliders.Length; j++) {
                Vector2 d = colliders[i].transform.position - colliders[j].transform.position;
                float reach = colliders[i].radius + colliders[j].radius;
                if (d.x * d.x + d.y * d.y < reach * reach) {
                    overlaps.Add((colliders[i], colliders[j]));
                    if (!touching.Contains((colliders[i], colliders[j]))) {
                        enters.Add((colliders[i], colliders[j]));
                    }
                }
            }
        }
        touching = overlaps;
        foreach ((Collider2D a, Collider2D b) in enters) {
            a.gameObject.SendMessage("OnTriggerEnter2D", b);
            b.gameObject.SendMessage("OnTriggerEnter2D", a);
        }
    }

    static void RunDue() {
        Routine[] due = routines.ToArray();
        foreach ((MonoBehaviour owner, string method, float time) invoke in invokes.ToArray()) {
            if (invoke.time <= now + 0.001f) {
                invokes.Remove(invoke);
                if (!invoke.owner.destroyed) {
                    Call(invoke.owner, invoke.method);
                }
            }
        }
        foreach (Routine r in due) {
            if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) {
                routines.Remove(r);
            } else if (r.due <= now + 0.001f) {
                Advance(r);
            }
        }
        foreach (Animator a in Live<Animator>()) {
            if (Live(a)) {
                a.Tick();
            }
        }
    }

}

public static class Application {

    public static string[] levels;
    public static Action<string> builder;
    public static int loadedLevel;
    public static event Action quitting;

    public static void LoadLevel(string name) {
        Engine.Load(Array.IndexOf(levels, name));
    }

    public static void LoadLevel(int index) {
        Engine.Load(index);
    }

    /// <summary>
    /// Prints the address instead of opening it.
    /// </summary>
    public static void OpenURL(string url) {
        Console.WriteLine("open " + url);
    }

    /// <summary>
    /// Prints quit and raises quitting instead of closing the process.
    /// </summary>
    public static void Quit() {
        Console.WriteLine("quit");
        quitting?.Invoke();
    }

}

public static class Time {
    public static float deltaTime = 0.02f;
    public static float timeScale = 1;
}

public enum KeyCode {
    /// <summary>
    /// Only Escape is defined here, unlike Unity's full key list.
    /// </summary>
    Escape = 27
}

public static class Input {

    /// <summary>
    /// Holds at most one key at a time, unlike Unity.
    /// </summary>
    public static KeyCode? pressed;

    public static bool GetKeyDown(KeyCode key) {
        return pressed == key;
    }

}

public static class Screen {
    public static int sleepTimeout;
}

public static class SleepTimeout {
    public const int NeverSleep = -1;
}
