// Stand-in for the Unity engine: not Unity, and it draws nothing. It holds only the members that
// the scripts of src/ and the example call, each doing its plain part, and the frame step (Engine)
// with which a host plays the scene: Start, Update, messages, coroutines, input and time.
using System.Collections;
using System.Globalization;
using System.Reflection;
using UnityEngine.Advertisements;

namespace UnityEngine;

public class Object {
  public static Object Instantiate(Object original) => (Object)original.MemberwiseClone();
}

public sealed class GameObject : Object {
  internal static readonly List<GameObject> all = new();
  internal readonly List<Component> components = new();
  bool active = true;
  public string name, tag = "Untagged";
  public readonly Transform transform;

  public GameObject(string name) {
    this.name = name;
    transform = AddComponent<Transform>();
    all.Add(this);
  }

  public bool activeSelf => active;
  bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
  public void SetActive(bool value) => active = value;

  public T AddComponent<T>() where T : Component, new() {
    var component = new T { gameObject = this };
    components.Add(component);
    return component;
  }

  public T GetComponent<T>() where T : class => GetComponent(typeof(T)) as T;
  public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
  public static GameObject Find(string name) => all.Find(g => g.name == name && g.activeInHierarchy);
  internal static List<T> Live<T>() => all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
}

public class Component : Object {
  public GameObject gameObject { get; internal set; }
  public Transform transform => gameObject.transform;
  public string tag => gameObject.tag;
  public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component {
  internal bool started;
  public void StartCoroutine(IEnumerator routine) => Engine.Run(routine);
}

public class Transform : Component {
  public Vector3 position, eulerAngles;
  public Transform parent;

  public void Rotate(Vector3 degrees) {
    var a = eulerAngles + degrees;
    eulerAngles = new Vector3(Wrap(a.x), Wrap(a.y), Wrap(a.z));
  }

  static float Wrap(float degrees) => (degrees % 360 + 360) % 360;
}

public class Renderer : Component {
  bool own;
  public Material sharedMaterial;

  // The first read gives this renderer its own copy of the shared material.
  public Material material {
    get {
      if (!own) {
        sharedMaterial = (Material)Instantiate(sharedMaterial);
        own = true;
      }
      return sharedMaterial;
    }
  }
}

public class Material : Object {
  public Color color;
  public Texture mainTexture;
}

// A blank texture of the given size.
public class Texture(int width, int height) : Object {
  public readonly int width = width, height = height;
}

public class Mesh : Object {
  Vector3[] verts = [], norms = [];
  Vector2[] uvs = [];
  int[] tris = [];
  internal Vector3 min, max;

  // Getters hand out copies; setters store the arrays given.
  public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = value; }
  public Vector3[] normals { get => (Vector3[])norms.Clone(); set => norms = value; }
  public Vector2[] uv { get => (Vector2[])uvs.Clone(); set => uvs = value; }
  public int[] triangles { get => (int[])tris.Clone(); set => tris = value; }

  public void RecalculateBounds() {
    min = new Vector3(verts.Min(v => v.x), verts.Min(v => v.y), verts.Min(v => v.z));
    max = new Vector3(verts.Max(v => v.x), verts.Max(v => v.y), verts.Max(v => v.z));
  }
}

public class MeshFilter : Component {
  public Mesh sharedMesh;
}

public class Collider : Component {
}

public class MeshCollider : Collider {
  public Mesh sharedMesh;
}

// An orthographic camera looking straight down: screen point x, y lies over world x, z, offset by
// the camera's position.
public class Camera : Component {
  public static Camera main => GameObject.Live<Camera>().Find(c => c.tag == "MainCamera");
  public Ray ScreenPointToRay(Vector3 position) => new Ray { origin = transform.position + new Vector3(position.x, 0, position.y) };
}

public struct Ray {
  public Vector3 origin;
}

public struct RaycastHit {
  public Collider collider;
}

public static class Physics {
  // Hits the first active MeshCollider whose mesh box, placed at its position, holds the ray's x and z.
  public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) {
    var o = ray.origin;
    foreach (var c in GameObject.Live<MeshCollider>()) {
      var p = c.transform.position;
      var m = c.sharedMesh;
      if (m != null && o.x >= p.x + m.min.x && o.x <= p.x + m.max.x && o.z >= p.z + m.min.z && o.z <= p.z + m.max.z) {
        hit = new RaycastHit { collider = c };
        return true;
      }
    }
    hit = default;
    return false;
  }
}

public static class Resources {
  // Reads <path>.obj from the Resources folder beside the program: v, vt, vn and triangle f lines,
  // one index per vertex.
  public static Object Load(string path, Type type) {
    List<Vector3> verts = [], norms = [];
    List<Vector2> uvs = [];
    List<int> tris = [];
    foreach (var line in File.ReadLines(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".obj"))) {
      var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
      float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
      switch (w.FirstOrDefault()) {
        case "v": verts.Add(new Vector3(F(1), F(2), F(3))); break;
        case "vn": norms.Add(new Vector3(F(1), F(2), F(3))); break;
        case "vt": uvs.Add(new Vector2(F(1), F(2))); break;
        case "f": tris.AddRange(w.Skip(1).Select(s => int.Parse(s.Split('/')[0]) - 1)); break;
      }
    }
    return new Mesh { vertices = verts.ToArray(), normals = norms.ToArray(), uv = uvs.ToArray(), triangles = tris.ToArray() };
  }
}

public struct Vector3(float x, float y, float z) {
  public float x = x, y = y, z = z;
  public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
  public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
  public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
  public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
}

public struct Vector2(float x, float y) {
  public float x = x, y = y;
}

public struct Color(float r, float g, float b, float a) {
  public float r = r, g = g, b = b, a = a;
}

public static class Mathf {
  public const float Infinity = float.PositiveInfinity;
}

public enum KeyCode { Escape, Menu }

public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

// Input is what the host sets: the mouse button and position, the device's orientation, and the
// keys released this frame.
public static class Input {
  public static bool mouseButton;
  public static Vector3 mousePosition;
  public static DeviceOrientation deviceOrientation;
  public static readonly HashSet<KeyCode> keysUp = [];
  public static bool GetMouseButton(int button) => button == 0 && mouseButton;
  public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
}

public static class Screen {
  public static ScreenOrientation orientation;
  public static int sleepTimeout;
}

public static class SleepTimeout {
  public const int NeverSleep = -1;
}

public static class SystemInfo {
  public static string deviceModel = "";
}

public static class Application {
  public static bool quitRequested;
  // Records the request; the host ends the program.
  public static void Quit() => quitRequested = true;
}

public static class Debug {
  public static void Log(object message) => Console.WriteLine(message);
  public static void LogError(object message) => Console.Error.WriteLine(message);
}

public static class Time {
  public static float deltaTime, realtimeSinceStartup;
}

public class WaitForSeconds(float seconds) {
  internal readonly float seconds = seconds;
}

public sealed class ExecuteInEditMode : Attribute {
}

// The engine's frame step, which the host calls once a frame.
public static class Engine {
  static readonly List<(IEnumerator routine, float wake)> routines = [];
  static bool down;
  public static GameObject pressed { get; private set; }

  // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds its seconds.
  internal static void Run(IEnumerator routine) {
    if (routine.MoveNext()) {
      routines.Add((routine, Time.realtimeSinceStartup + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
    }
  }

  // One frame of dt seconds; focus holds the OnApplicationFocus values to send in it, in order.
  public static void Step(float dt, params bool[] focus) {
    Time.deltaTime = dt;
    Time.realtimeSinceStartup += dt;
    var due = routines.FindAll(r => r.wake <= Time.realtimeSinceStartup);
    routines.RemoveAll(due.Contains);
    var live = GameObject.Live<MonoBehaviour>();
    foreach (var b in live.Where(b => !b.started)) {
      b.started = true;
      Send([b], "Start");
    }
    foreach (var f in focus) {
      Send(live, "OnApplicationFocus", f);
    }
    if (Input.mouseButton != down) {
      down = Input.mouseButton;
      if (down) {
        pressed = Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out var hit, Mathf.Infinity) ? hit.collider.gameObject : null;
      }
      if (pressed != null) {
        Send(pressed.components.OfType<MonoBehaviour>(), down ? "OnMouseDown" : "OnMouseUp");
      }
    }
    Send(live, "Update");
    foreach (var r in due) {
      Run(r.routine);
    }
    Input.keysUp.Clear();
  }

  // Messages are found by name, public or not.
  static void Send(IEnumerable<MonoBehaviour> behaviours, string message, params object[] args) {
    foreach (var b in behaviours.ToList()) {
      b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
    }
  }

  // Clears the world and the engine's state, for a new scene.
  public static void Reset() {
    GameObject.all.Clear();
    routines.Clear();
    down = false;
    pressed = null;
    Time.realtimeSinceStartup = 0;
    Input.mouseButton = false;
    Input.deviceOrientation = 0;
    Input.keysUp.Clear();
    Screen.orientation = 0;
    Screen.sleepTimeout = 0;
    SystemInfo.deviceModel = "";
    Application.quitRequested = false;
    Advertisement.isInitialized = Advertisement.ready = true;
    Advertisement.isShowing = false;
    Advertisement.shown = 0;
  }
}
