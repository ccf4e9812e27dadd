// Stand-in for the engine, not rebuilt: the members that the game's scripts and the host call, in
// memory. With no renderer, physics or sound device, what the game asks of them is kept for the host.
using System;
using System.Collections.Generic;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

public class Object
{
    public string name;
}

public class GameObject : Object
{
    // The current scene's objects.
    public static List<GameObject> sceneObjects = new();
    public string tag = "Untagged";
    public bool activeSelf = true;
    public Transform transform;
    private List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        sceneObjects.Add(this);
        transform = AddComponent<Transform>();
    }

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T();
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);
    public static GameObject Find(string name) => sceneObjects.Find(o => o.activeSelf && o.name == name);

    // Calls the named method, public or private, on each enabled script of this object.
    public void SendMessage(string methodName, object value = null)
    {
        foreach (Component c in components.ToArray())
        {
            MethodInfo method = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // A method that no component has is skipped silently, unlike Unity's SendMessage,
            // which by default logs an error when no receiver is found.
            if (method != null && (c is not Behaviour b || b.enabled))
            {
                method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour;

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = new Quaternion(N.Quaternion.Identity);
    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
}

public class RectTransform : Transform
{
    public Vector2 anchoredPosition;
}

public class Camera : Behaviour
{
    public static Camera main => GameObject.sceneObjects.Find(o => o.activeSelf && o.tag == "MainCamera")?.GetComponent<Camera>();
}

public class Collider : Component
{
    public bool enabled = true;
}

public class SphereCollider : Collider;

// With no physics world, it is on the ground unless isGrounded is set false.
public class CharacterController : Collider
{
    public bool isGrounded = true;

    /// <summary>
    /// Moves by the whole motion with no collisions, unlike Unity, where the controller stops
    /// against colliders.
    /// </summary>
    public void Move(Vector3 motion) => transform.position += motion;
}

public class Animator : Behaviour
{
    public Dictionary<string, float> floats = new();
    public List<string> triggers = new();

    public void SetFloat(string name, float value) => floats[name] = value;
    public void SetTrigger(string name) => triggers.Add(name);
}

public class AudioClip : Object;

public class AudioSource : Behaviour
{
    // Every clip played, kept for the host.
    public static List<AudioClip> played = new();
    public AudioClip clip;

    public void Play() => played.Add(clip);
    public void PlayOneShot(AudioClip oneShot) => played.Add(oneShot);
}

public static class AudioListener
{
    public static float volume = 1;
}

public static class PlayerPrefs
{
    private static Dictionary<string, int> ints = new();

    public static bool HasKey(string key) => ints.ContainsKey(key);
    public static int GetInt(string key) => ints.GetValueOrDefault(key);
    public static void SetInt(string key, int value) => ints[key] = value;
    public static void DeleteAll() => ints.Clear();
}

// Keeps what the game asked for; the host acts on it.
public static class Application
{
    public static string loadedLevelName;
    public static string openedURL;
    public static bool quitRequested;

    public static void LoadLevel(string name) => loadedLevelName = name;
    public static void OpenURL(string url) => openedURL = url;
    public static void Quit() => quitRequested = true;
}

public static class Physics
{
    public static Vector3 gravity = new Vector3(0, -9.81f, 0);
}

public static class Time
{
    /// <summary>
    /// A fixed 0.02 seconds per frame, unlike Unity, which measures each frame; the worked numbers
    /// in the tests rely on it.
    /// </summary>
    public static float deltaTime = 0.02f;
    public static float timeScale = 1;
}

public enum KeyCode
{
    None,
    Escape
}

public static class Input
{
    // The key that the host presses in this frame.
    public static KeyCode keyDown;

    public static bool GetKeyDown(KeyCode key) => key == keyDown;
}

public static class Random
{
    private static System.Random random = new System.Random();

    public static int Range(int min, int max) => random.Next(min, max);
}

public static class Mathf
{
    public static float Abs(float f) => MathF.Abs(f);
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
}

public record struct Vector2(float x, float y)
{
    public static Vector2 zero => default;

    public void Normalize()
    {
        float length = MathF.Sqrt(x * x + y * y);
        this = length > 1e-5f ? new Vector2(x / length, y / length) : zero;
    }
}

/// <summary>
/// Record equality compares components exactly, unlike Unity's ==, which treats vectors within a
/// small distance as equal.
/// </summary>
public record struct Vector3(float x, float y, float z)
{
    public static Vector3 forward => new Vector3(0, 0, 1);
    public static Vector3 right => new Vector3(1, 0, 0);
    public static Vector3 up => new Vector3(0, 1, 0);
    public Vector3 normalized => N.Vector3.Normalize(this);

    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
    public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => (N.Vector3)a + (N.Vector3)b;
    public static Vector3 operator -(Vector3 a, Vector3 b) => (N.Vector3)a - (N.Vector3)b;
    public static Vector3 operator *(Vector3 v, float f) => (N.Vector3)v * f;
    public static Vector3 operator *(float f, Vector3 v) => (N.Vector3)v * f;
}

/// <summary>
/// Equality is exact per component, unlike Unity's ==, which treats nearly equal rotations as
/// equal.
/// </summary>
public record struct Quaternion(N.Quaternion q)
{
    // Turns about z, then x, then y, in degrees.
    public static Quaternion Euler(float x, float y, float z) =>
        new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180));

    // The rotation that turns Vector3.forward to forward, keeping its up side towards up.
    public static Quaternion LookRotation(Vector3 forward, Vector3 up) =>
        new Quaternion(N.Quaternion.CreateFromRotationMatrix(N.Matrix4x4.CreateWorld(N.Vector3.Zero, -(N.Vector3)forward, up)));

    public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) =>
        new Quaternion(N.Quaternion.Slerp(a.q, b.q, Mathf.Clamp(t, 0, 1)));

    public static Vector3 operator *(Quaternion rotation, Vector3 v) => N.Vector3.Transform(v, rotation.q);
}

public class RangeAttribute(float min, float max) : Attribute
{
    public float min = min, max = max;
}

public class HeaderAttribute(string header) : Attribute
{
    public string header = header;
}

public class SpaceAttribute(float height) : Attribute
{
    public float height = height;
}

public class HideInInspector : Attribute;
