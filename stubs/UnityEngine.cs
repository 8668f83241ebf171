// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), written from
// what the game's scripts call. The start registers scene builders in SceneManager and runs Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
public class SerializeField : Attribute { }
public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

public static class Engine
{
    public static List<GameObject> objects = new();
    internal static List<Object> doomed = new();
    internal static bool loading;
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        var live = objects.SelectMany(g => g.components).OfType<Behaviour>().Where(b => b.live).ToList();
        // Only Start, Update, OnEnable, OnDisable and OnDestroy are ever called in this stub;
        // Unity also calls Awake, LateUpdate and others.
        foreach (var b in live.Where(b => !b.started && b.live)) { b.started = true; Call(b, "Start"); }
        foreach (var b in live.Where(b => b.live)) Call(b, "Update");
        for (; doomed.Count > 0; doomed.RemoveAt(0)) Kill(doomed[0]);
        Array.Clear(Input.down);
        Input.mouseX = Input.mouseY = 0;
    }

    internal static void Call(Behaviour b, string method)
    {
        try { b.GetType().GetMethod(method, All, Type.EmptyTypes)?.Invoke(b, null); }
        catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
    }

    internal static void Sync(GameObject root)
    {
        if (!loading)
            foreach (var b in root.Tree().SelectMany(g => g.components.ToList()).OfType<Behaviour>())
                if (b.on != b.live) Call(b, (b.on = b.live) ? "OnEnable" : "OnDisable");
    }

    internal static void Kill(Object o)
    {
        if (o.destroyed) return;
        var owner = o as GameObject ?? ((Component)o).gameObject;
        var gone = o == owner ? owner.Tree().SelectMany(g => g.components.Prepend<Object>(g)).ToList() : new List<Object> { o };
        gone.ForEach(x => x.destroyed = true);
        Sync(owner);
        foreach (var b in gone.OfType<Behaviour>()) Call(b, "OnDestroy");
        if (o is GameObject) owner.transform.parent = null;
        owner.components.RemoveAll(c => c.destroyed);
        objects.RemoveAll(g => g.destroyed);
    }

    static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
    {
        var copy = new GameObject(original.name, parent) { layer = original.layer, activeSelf = original.activeSelf };
        map[original] = copy;
        map[original.transform] = copy.transform;
        foreach (var c in original.components.Skip(1)) map[c] = copy.Add((Component)Activator.CreateInstance(c.GetType()));
        foreach (var child in original.transform.children) Copy(child.gameObject, copy.transform, map);
        return copy;
    }

    internal static GameObject Instantiate(GameObject original, Transform parent, Action<Transform> place)
    {
        var map = new Dictionary<Object, Object>();
        bool wasLoading = loading;
        loading = true;
        var copy = Copy(original, parent, map);
        foreach (var (from, to) in map.Where(p => p.Key is Component))
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(All | BindingFlags.DeclaredOnly).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))))
                    f.SetValue(to, Remap(f.GetValue(from), map));
        place(copy.transform);
        loading = wasLoading;
        Sync(copy);
        return copy;
    }

    static object Remap(object value, Dictionary<Object, Object> map)
    {
        if (value is Object o) return map.GetValueOrDefault(o, o);
        // Arrays are passed through unchanged, so a copy shares the original's array and
        // references; Unity copies serialized arrays and remaps them.
        if (value is not IList list || value is Array) return value;
        var copied = (IList)Activator.CreateInstance(value.GetType());
        foreach (var item in list) copied.Add(Remap(item, map));
        return copied;
    }
}

public class Object
{
    internal bool destroyed;
    public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => o != null;

    public static void Destroy(Object o) { if (o) Engine.doomed.Add(o); }
    public static GameObject Instantiate(GameObject original, Transform parent = null) => Engine.Instantiate(original, parent, t => { });
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
        Engine.Instantiate(original, null, t => { t.position = position; t.localRotation = rotation; });
}

public class GameObject : Object
{
    public string name;
    public int layer;
    public bool activeSelf { get; internal set; } = true;
    public readonly Transform transform;
    internal List<Component> components = new();

    public GameObject(string name, Transform parent = null)
    {
        this.name = name;
        Engine.objects.Add(this);
        transform = AddComponent<Transform>();
        transform.parent = parent;
    }

    public bool activeInHierarchy => activeSelf && !destroyed && (!transform.parent || transform.parent.gameObject.activeInHierarchy);
    internal IEnumerable<GameObject> Tree() => transform.children.ToList().SelectMany(c => c.gameObject.Tree()).Prepend(this);
    internal Component Add(Component c) { c.gameObject = this; components.Add(c); Engine.Sync(this); return c; }
    public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
    public void SetActive(bool value) { activeSelf = value; Engine.Sync(this); }
    public T GetComponent<T>() => transform.GetComponent<T>();
    public T GetComponentInParent<T>() => transform.GetComponentInParent<T>();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.components.OfType<T>().FirstOrDefault();
    public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
        gameObject.Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    public T GetComponentInParent<T>() => GetComponent<T>() ?? (transform.parent ? transform.parent.GetComponentInParent<T>() : default);
}

public class Behaviour : Component
{
    [SerializeField] bool m_enabled = true;
    internal bool on, started;
    internal bool live => m_enabled && !destroyed && gameObject.activeInHierarchy;
    public bool enabled { get => m_enabled; set { m_enabled = value; Engine.Sync(gameObject); } }
}

public class MonoBehaviour : Behaviour { }

public class Transform : Component
{
    [SerializeField] Vector3 m_localPosition, m_localScale = Vector3.one, m_localEulerAngles;
    Transform m_parent;
    internal List<Transform> children = new();
    public bool hasChanged;

    void Changed() { hasChanged = true; children.ForEach(c => c.Changed()); }
    public Transform parent { get => m_parent; set { m_parent?.children.Remove(this); m_parent = value; value?.children.Add(this); Changed(); } }
    public Vector3 localPosition { get => m_localPosition; set { m_localPosition = value; Changed(); } }
    /// <summary>
    /// Position only adds parent offsets and ignores parent rotation and scale, unlike Unity.
    /// </summary>
    public Vector3 position { get => parent ? parent.position + localPosition : localPosition; set => localPosition = parent ? value - parent.position : value; }
    public Vector3 localScale { get => m_localScale; set { m_localScale = value; Changed(); } }
    public Vector3 localEulerAngles { get => m_localEulerAngles; set { m_localEulerAngles = value; Changed(); } }
    /// <summary>
    /// This returns local angles; Unity returns the world rotation.
    /// </summary>
    public Vector3 eulerAngles => localEulerAngles;
    public Quaternion localRotation { get => Quaternion.Euler(localEulerAngles); set => localEulerAngles = value.eulerAngles; }
    public Vector3 forward { set => localEulerAngles = new Vector3(-MathF.Asin(value.y / value.magnitude), MathF.Atan2(value.x, value.z), 0) * (180 / MathF.PI); }
    /// <summary>
    /// Only direct children match by exact name here; Unity also accepts slash-separated paths.
    /// </summary>
    public Transform Find(string name) => children.Find(c => c.gameObject.name == name);
    public Transform GetChild(int index) => children[index];
    public int childCount => children.Count;
}

public class RectTransform : Transform { }
public class Renderer : Behaviour { }
public class MeshRenderer : Renderer { public Material sharedMaterial; }
public class Material : Object { public string name; }
public class ParticleSystem : Component { public bool isPlaying; public void Play() { isPlaying = true; } }
public class Collider : Behaviour { }
public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }
public record struct Ray(Vector3 origin, Vector3 direction);
public struct RaycastHit { public Collider collider; public Vector3 point; }

public class Camera : Behaviour
{
    /// <summary>
    /// The ray always points straight down from the camera's height, with screen x and y used as
    /// world x and z; Unity projects through the camera's view.
    /// </summary>
    public Ray ScreenPointToRay(Vector3 point) => new(new Vector3(point.x, transform.position.y, point.y), Vector3.down);
}

public static class Physics
{
    public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
    {
        hit = default;
        foreach (var box in Engine.objects.Where(g => (layerMask >> g.layer & 1) == 1).SelectMany(g => g.components).OfType<BoxCollider>().Where(b => b.live))
        {
            Vector3 scale = box.transform.localScale, half = new Vector3(box.size.x * scale.x, box.size.y * scale.y, box.size.z * scale.z) * 0.5f;
            Vector3 center = box.transform.position + box.center;
            // Only the top face of each unrotated BoxCollider can be hit, and no other collider
            // type is tested, unlike Unity.
            float distance = (center.y + half.y - ray.origin.y) / ray.direction.y;
            Vector3 point = ray.origin + ray.direction * distance;
            if (distance >= 0 && distance < maxDistance && MathF.Abs(point.x - center.x) <= half.x && MathF.Abs(point.z - center.z) <= half.z)
            {
                maxDistance = distance;
                hit = new RaycastHit { collider = box, point = point };
            }
        }
        return hit.collider;
    }
}

public static class LayerMask
{
    static readonly string[] s_layers = { "Default", "MapTile", "WorldSphere", "WorldSphereTrigger" };
    public static int NameToLayer(string name) => Array.IndexOf(s_layers, name);
    public static int GetMask(params string[] names) => names.Sum(n => 1 << NameToLayer(n));
}

public static class Input
{
    public static Vector3 mousePosition;
    public static bool[] held = new bool[3], down = new bool[3];
    public static float mouseX, mouseY;
    public static bool GetMouseButton(int button) => held[button];
    public static bool GetMouseButtonDown(int button) => down[button];
    /// <summary>
    /// Any other axis name gives 0 here; Unity throws for an axis that is not set up.
    /// </summary>
    public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseX : axisName == "Mouse Y" ? mouseY : 0;
}

public static class Time { public static float deltaTime; }
public static class Application { public static bool quitting; public static void Quit() => quitting = true; }

public static class Mathf
{
    public static int Abs(int value) => Math.Abs(value);
    public static float Abs(float value) => Math.Abs(value);
    public static float Min(float a, float b) => Math.Min(a, b);
    public static float Max(float a, float b) => Math.Max(a, b);
    public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
    public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    public static int RoundToInt(float value) => (int)MathF.Round(value);
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 zero => new();
    public static Vector3 one => new(1, 1, 1);
    public static Vector3 up => new(0, 1, 0);
    public static Vector3 down => new(0, -1, 0);
    public static Vector3 right => new(1, 0, 0);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public void Normalize() => this = magnitude > 0 ? this * (1 / magnitude) : zero;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) =>
        Distance(current, target) <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / Distance(current, target));
    public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
}

public record struct Vector2Int(int x, int y)
{
    public static Vector2Int operator +(Vector2Int a, Vector2Int b) => new(a.x + b.x, a.y + b.y);
}

public record struct Quaternion(Vector3 eulerAngles)
{
    public static Quaternion identity => default;
    public float z => eulerAngles.z;
    public static Quaternion Euler(Vector3 euler) => new(euler);
}

public record struct Color(float r, float g, float b, float a = 1)
{
    public static Color white => new(1, 1, 1);
    public static Color green => new(0, 1, 0);
}
}

namespace UnityEngine.UI { public class Image : Behaviour { public Color color = Color.white; public float fillAmount = 1; } }

namespace UnityEngine.SceneManagement
{
public static class SceneManager
{
    public static Dictionary<string, Action> builders = new();

    public static void LoadScene(string sceneName)
    {
        // The scene is rebuilt at once, inside this call; Unity finishes a LoadScene in the next
        // frame.
        Engine.objects.Where(g => !g.transform.parent).ToList().ForEach(Engine.Kill);
        Engine.doomed.Clear();
        Engine.loading = true;
        builders[sceneName]();
        Engine.loading = false;
        Engine.objects.Where(g => !g.transform.parent).ToList().ForEach(Engine.Sync);
    }
}
}
