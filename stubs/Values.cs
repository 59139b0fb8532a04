// Stand-in for the Unity engine's value types and helpers: Vector2, Vector3, Quaternion, Color, Mathf, Random.
using System;

namespace UnityEngine;

public struct Vector2 {

    public float x;
    public float y;

    public Vector2(float x, float y) {
        this.x = x;
        this.y = y;
    }

    public static readonly Vector2 zero = new Vector2(0, 0);

    public Vector2 normalized {
        get {
            float m = (float)Math.Sqrt(x * x + y * y);
            return m > 1e-5f ? new Vector2(x / m, y / m) : zero;
        }
    }

    public void Normalize() {
        this = normalized;
    }

    public static Vector2 operator +(Vector2 a, Vector2 b) {
        return new Vector2(a.x + b.x, a.y + b.y);
    }

    public static Vector2 operator -(Vector2 a) {
        return new Vector2(-a.x, -a.y);
    }

    public static Vector2 operator *(Vector2 a, float d) {
        return new Vector2(a.x * d, a.y * d);
    }

    public static bool operator ==(Vector2 a, Vector2 b) {
        float dx = a.x - b.x;
        float dy = a.y - b.y;
        return dx * dx + dy * dy < 1e-10f;
    }

    public static bool operator !=(Vector2 a, Vector2 b) {
        return !(a == b);
    }

    public static implicit operator Vector3(Vector2 v) {
        return new Vector3(v.x, v.y, 0);
    }

    public static implicit operator Vector2(Vector3 v) {
        return new Vector2(v.x, v.y);
    }

}

public struct Vector3 {

    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z = 0) {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static readonly Vector3 left = new Vector3(-1, 0);
    public static readonly Vector3 right = new Vector3(1, 0);
    public static readonly Vector3 up = new Vector3(0, 1);

    public static Vector3 operator +(Vector3 a, Vector3 b) {
        return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public static Vector3 operator -(Vector3 a, Vector3 b) {
        return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public static Vector3 operator *(Vector3 a, float d) {
        return new Vector3(a.x * d, a.y * d, a.z * d);
    }

}

public struct Quaternion {

    public float x;
    public float y;
    public float z;
    public float w;

}

public struct Color {

    public float r;
    public float g;
    public float b;
    public float a;

    public Color(float r, float g, float b) {
        this.r = r;
        this.g = g;
        this.b = b;
        a = 1;
    }

    public static readonly Color red = new Color(1, 0, 0);
    public static readonly Color green = new Color(0, 1, 0);
    public static readonly Color white = new Color(1, 1, 1);

}

public static class Mathf {

    public static float Lerp(float a, float b, float t) {
        return a + (b - a) * Clamp(t, 0, 1);
    }

    public static float Clamp(float value, float min, float max) {
        return value < min ? min : value > max ? max : value;
    }

    public static float Abs(float f) {
        return Math.Abs(f);
    }

}

public static class Random {

    /// <summary>
    /// Unlike Unity, which seeds its generator differently on each run, this stub seeds it with 1,
    /// so every run gets the same sequence.
    /// </summary>
    internal static System.Random random = new System.Random(1);

    public static float value {
        get { return (float)random.NextDouble(); }
    }

    public static Quaternion rotation {
        get {
            float x = Range(-1f, 1f), y = Range(-1f, 1f), z = Range(-1f, 1f), w = Range(-1f, 1f);
            float m = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
            return new Quaternion { x = x / m, y = y / m, z = z / m, w = w / m };
        }
    }

    /// <summary>
    /// Unlike Unity's float Range, which can return max, this one never does, because NextDouble
    /// stays below 1.
    /// </summary>
    public static float Range(float min, float max) {
        return min + value * (max - min);
    }

    public static int Range(int min, int max) {
        return random.Next(min, max);
    }

}
