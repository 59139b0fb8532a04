// Stand-in for the Unity engine's built-in components: Camera, Rigidbody2D, Collider2D, Animator, SpriteRenderer, audio, PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine;

public class Camera : Behaviour {

    public float orthographicSize = 5;
    public float aspect = 16f / 9;

    /// <summary>
    /// Returns the first camera on an active object without checking the MainCamera tag or enabled,
    /// unlike Unity.
    /// </summary>
    public static Camera main {
        get { return Engine.Find<Camera>(); }
    }

    public Vector3 ViewportToWorldPoint(Vector3 v) {
        Vector3 p = transform.position;
        return new Vector3(p.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
    }

    public Vector3 WorldToScreenPoint(Vector3 v) {
        Vector3 p = transform.position;
        float x = (v.x - p.x) / (2 * orthographicSize * aspect) + 0.5f;
        float y = (v.y - p.y) / (2 * orthographicSize) + 0.5f;
        return new Vector3(x * 1280, y * 720, v.z - p.z);
    }

}

public class Rigidbody2D : Component {
    public Vector2 velocity;
}

public class Collider2D : Behaviour {
    /// <summary>
    /// Every collider here is a circle of this radius; in Unity, radius belongs only to
    /// CircleCollider2D.
    /// </summary>
    public float radius = 0.5f;
}

public class SpriteRenderer : Component {
    public Color color = Color.white;
}

/// <summary>
/// States are plain names with timed events rather than a controller: SetInteger enters the name
/// plus the value, or the default state when the value is 0.
/// </summary>
public class Animator : Behaviour {

    public string state;
    public string defaultState = "Idle";
    public Dictionary<string, List<(float time, Action<GameObject> action)>> clips = new Dictionary<string, List<(float, Action<GameObject>)>>();
    float entered;
    int next;
    bool replay;

    void OnEnable() {
        state = null;
        Enter(defaultState, false);
    }

    void Enter(string newState, bool loop) {
        if (newState == state) {
            return;
        }
        state = newState;
        entered = Engine.now;
        next = 0;
        replay = loop;
    }

    public void SetTrigger(string name) {
        Enter(name, false);
    }

    public void Play(string stateName) {
        Enter(stateName, false);
    }

    public void SetInteger(string name, int value) {
        Enter(value == 0 ? defaultState : name + value, false);
    }

    public void SetBool(string name, bool value) {
        if (value) {
            Enter(name, true);
        } else if (state == name) {
            Enter(defaultState, false);
        }
    }

    internal void Tick() {
        List<(float time, Action<GameObject> action)> clip;
        if (state == null || !clips.TryGetValue(state, out clip)) {
            return;
        }
        string playing = state;
        while (next < clip.Count && clip[next].time <= Engine.now - entered + 0.001f) {
            clip[next++].action(gameObject);
            if (state != playing || next == 0) {
                return;
            }
        }
        if (replay && next == clip.Count) {
            entered += clip[next - 1].time;
            next = 0;
        }
    }

}

public class AudioClip : Object {
}

public class AudioSource : Component {

    public AudioClip clip;

    public void Play() {
        PlayOneShot(clip);
    }

    public void PlayOneShot(AudioClip clip) {
        if (AudioListener.volume > 0) {
            Console.WriteLine("sound " + clip.name);
        }
    }

}

public static class AudioListener {
    public static float volume = 1;
}

public static class PlayerPrefs {

    const string file = "playerprefs.txt";
    static Dictionary<string, int> prefs;

    static Dictionary<string, int> Prefs {
        get {
            if (prefs == null) {
                prefs = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
            }
            return prefs;
        }
    }

    public static bool HasKey(string key) {
        return Prefs.ContainsKey(key);
    }

    public static int GetInt(string key) {
        int value;
        Prefs.TryGetValue(key, out value);
        return value;
    }

    /// <summary>
    /// Writes the file on every call, unlike Unity, which saves on quit or on PlayerPrefs.Save.
    /// </summary>
    public static void SetInt(string key, int value) {
        Prefs[key] = value;
        Save();
    }

    public static void DeleteAll() {
        Prefs.Clear();
        Save();
    }

    static void Save() {
        File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
    }

}
