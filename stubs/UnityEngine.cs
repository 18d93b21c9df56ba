// Stand-in for Unity's engine, which runs only inside a game: plain objects with just what the mod,
// its host and the tests call. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine;

public class Object
{
    public string name;
    /// <summary>
    /// Unity destroys at the end of the frame, and Destroy on a component removes that component;
    /// this stub unlists a GameObject at once and does nothing for other objects.
    /// </summary>
    public static void Destroy(Object obj) => GameObject.alive.Remove(obj as GameObject);
}

public class GameObject : Object
{
    internal static readonly List<GameObject> alive = new List<GameObject>();
    private readonly List<Component> components = new List<Component>();
    public readonly Transform transform = new Transform();

    public GameObject(string name)
    {
        this.name = name;
        alive.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
    public static GameObject Find(string name) => alive.Find(obj => obj.name == name);
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class Transform
{
    public Vector3 position;
    public Quaternion rotation = new Quaternion(0, 0, 0, 1);
    public Vector3 forward => new Vector3(2 * (rotation.x * rotation.z + rotation.w * rotation.y),
        2 * (rotation.y * rotation.z - rotation.w * rotation.x), 1 - 2 * (rotation.x * rotation.x + rotation.y * rotation.y));
}

public enum LightType { Spot }

public class Light : Behaviour
{
    public LightType type;
    public float range, spotAngle, intensity;
    public Color color;
}

public class Camera : Behaviour
{
    public static Camera main;
}

public enum KeyCode { None, F, LeftBracket, RightBracket, PageUp, PageDown }

public static class Input
{
    public static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
    public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static readonly Color red = new Color(1, 0, 0), green = new Color(0, 1, 0), blue = new Color(0, 0, 1),
        white = new Color(1, 1, 1), black = new Color(0, 0, 0), yellow = new Color(1, 0.92156863f, 0.015686275f),
        cyan = new Color(0, 1, 1), magenta = new Color(1, 0, 1);
    public override string ToString() => $"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})";
}

public static class ColorUtility
{
    // Reads "#RGB", "#RGBA", "#RRGGBB" and "#RRGGBBAA"; anything else is refused.
    public static bool TryParseHtmlString(string html, out Color color)
    {
        color = default;
        string hex = html.StartsWith("#") ? html.Substring(1) : "";
        if (hex.Length < 5)
            hex = string.Concat(hex.Select(digit => new string(digit, 2)));
        if (hex.Length == 6)
            hex += "FF";
        if (hex.Length != 8 || !uint.TryParse(hex, NumberStyles.AllowHexSpecifier, null, out uint rgba))
            return false;
        color = new Color((rgba >> 24) / 255f, (rgba >> 16 & 255) / 255f, (rgba >> 8 & 255) / 255f, (rgba & 255) / 255f);
        return true;
    }
}

public static class Mathf
{
    public static float Max(float a, float b) => Math.Max(a, b);
}
