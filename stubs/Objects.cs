// Stand-in for the Unity engine's objects and components: GameObject, Component, Transform, MonoBehaviour.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object {

    public string name;
    internal bool destroyed;

    public static bool operator ==(Object a, Object b) {
        bool aNull = a is null || a.destroyed;
        bool bNull = b is null || b.destroyed;
        return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) {
        return !(a == b);
    }

    public static T Instantiate<T>(T original) where T : Object {
        return Engine.Clone(original as GameObject) as T;
    }

    /// <summary>
    /// Removes the object at once and accepts only GameObjects, unlike Unity, which also takes
    /// components and destroys at the end of the frame.
    /// </summary>
    public static void Destroy(Object obj) {
        Engine.Remove((GameObject)obj);
    }

    public static void DontDestroyOnLoad(Object target) {
        (target as GameObject ?? ((Component)target).gameObject).kept = true;
    }

}

public class GameObject : Object {

    public string tag = "Untagged";
    public Transform transform;
    internal List<Component> components = new List<Component>();
    internal bool active = true;
    internal bool kept;

    public GameObject(string name) {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public bool activeSelf {
        get { return active; }
    }

    public bool activeInHierarchy {
        get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
    }

    public T AddComponent<T>() where T : Component, new() {
        T component = new T();
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() where T : Component {
        return components.OfType<T>().FirstOrDefault();
    }

    public T[] GetComponents<T>() where T : Component {
        return components.OfType<T>().ToArray();
    }

    /// <summary>
    /// Deactivating sends no OnDisable, unlike Unity.
    /// </summary>
    public void SetActive(bool value) {
        bool was = activeInHierarchy;
        active = value;
        if (!was && activeInHierarchy) {
            Engine.Wake(this);
        }
    }

    /// <summary>
    /// A method that no component has is skipped silently, whereas Unity's default logs an error
    /// when a message has no receiver.
    /// </summary>
    public void SendMessage(string methodName, object value = null) {
        foreach (Component component in components.ToArray()) {
            Engine.Call(component, methodName, value);
        }
    }

    public static GameObject Find(string name) {
        return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

}

public class Component : Object {

    public GameObject gameObject;
    internal bool awoken;

    public Transform transform {
        get { return gameObject.transform; }
    }

    public string tag {
        get { return gameObject.tag; }
    }

    public T GetComponent<T>() where T : Component {
        return gameObject.GetComponent<T>();
    }

}

public class Transform : Component {

    public Transform parent;
    public Vector3 localPosition;
    public Vector3 localScale = new Vector3(1, 1, 1);
    public Quaternion rotation = new Quaternion { w = 1 };

    /// <summary>
    /// Rotation is ignored here and in Translate, unlike Unity.
    /// </summary>
    public Vector3 position {
        get {
            if (parent is null) {
                return localPosition;
            }
            Vector3 s = parent.localScale;
            return parent.position + new Vector3(localPosition.x * s.x, localPosition.y * s.y, localPosition.z * s.z);
        }
        set {
            if (parent is null) {
                localPosition = value;
                return;
            }
            Vector3 v = value - parent.position;
            Vector3 s = parent.localScale;
            localPosition = new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
        }
    }

    public void Translate(Vector3 translation) {
        position += translation;
    }

}

public class Behaviour : Component {
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour {

    internal bool started;

    public void Invoke(string methodName, float time) {
        Engine.invokes.Add((this, methodName, Engine.now + time));
    }

    public void StartCoroutine(IEnumerator routine) {
        Engine.Advance(new Engine.Routine { owner = this, steps = routine });
    }

    public void StartCoroutine(string methodName) {
        StartCoroutine((IEnumerator)Engine.Call(this, methodName, null));
    }

    public void StopAllCoroutines() {
        Engine.routines.RemoveAll(r => r.owner == this);
    }

}

public class WaitForSeconds {

    internal float seconds;

    public WaitForSeconds(float seconds) {
        this.seconds = seconds;
    }

}

public class HideInInspector : System.Attribute {
}
