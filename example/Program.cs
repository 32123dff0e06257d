// The start: plays the host's part for the scripts of src/ on the stand-in engine. It builds what
// the missing scene would hold from src/'s own classes, then runs a frame step for each command
// typed on standard input and prints the scene's state.
using System.Globalization;
using UnityEngine;
using UnityEngine.Advertisements;

// The ranges treat m_width and m_height as half extents about the position, and print world z as
// screen y; SettingsButton at x 30, z 20 prints x 10 to 50, y 10 to 30.
var scene = new Scene();
foreach (var b in scene.buttons) {
  var p = b.transform.position;
  var s = b.GetComponent<ScalableSprite>();
  Console.WriteLine($"{b.tag} covers x {p.x - s.m_width} to {p.x + s.m_width}, y {p.z - s.m_height} to {p.z + s.m_height}");
}
// This runs one frame before any input, so every live behaviour has had Start first.
Console.WriteLine(scene.Run("wait 0.1"));
// quitRequested is tested first, so no further line is read once a command has made the app quit.
for (string line; !Application.quitRequested && (line = Console.ReadLine()) != null;) {
  Console.WriteLine(scene.Run(line));
}
if (Application.quitRequested) {
  Console.WriteLine("Application.Quit: the app ends");
}

public class Scene {
  const float Step = 0.1f;
  const string Help = "commands: down X Y | up | key Escape|Menu | turn ORIENTATION | device MODEL | wait SECONDS | focus";
  public readonly GameObject[] sets = new GameObject[3];
  public readonly Transform[] spirals = new Transform[3];
  public readonly List<GameObject> buttons = [];
  public readonly GameObject settings, quit;
  public readonly SpeedMaster speed;
  // Shared by all buttons; each BaseButtonClick gives its renderer its own copy.
  public readonly Material material = new Material { color = new Color(0.2f, 0.6f, 1, 0.5f), mainTexture = new Texture(64, 64) };
  GameObject lastPressed;

  public Scene() {
    // World, time and input are static, so without this a second Scene, as in the tests, would
    // keep the first one's objects and state.
    Engine.Reset();
    // Makes the parsed commands and the printed numbers use a dot as the decimal mark on any
    // machine.
    CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    speed = new GameObject("SpeedMaster").AddComponent<SpeedMaster>();
    // Camera.main looks for this tag, and at the origin a screen x, y falls on world x, z
    // unchanged.
    var camera = new GameObject("Camera") { tag = "MainCamera" };
    camera.AddComponent<Camera>();
    for (int i = 0; i < sets.Length; i++) {
      sets[i] = new GameObject("Set" + i);
      var spiral = new GameObject("Spiral" + i);
      spiral.transform.parent = sets[i].transform;
      spiral.AddComponent<Rotator>().m_rotation = new Vector3(0, new[] { 90, -45, 180 }[i], 0);
      spirals[i] = spiral.transform;
      // Only set 0 starts active. An inactive parent keeps its spiral out of Live, so that spiral
      // does not update.
      sets[i].SetActive(i == 0);
    }
    Button(null, "SettingsButton");
    settings = Menu("SettingsMenu", "SetUp", "SetDown", "SpeedLeft", "SpeedRight");
    quit = Menu("QuitMenu", "QuitYes", "QuitNo");
    var host = new GameObject("Menus");
    var menu = host.AddComponent<MenuHandler>();
    host.AddComponent<IPhoneHandler>();
    menu.spiralSets = sets;
    menu.m_SettingsMenu = settings;
    menu.m_QuitMenu = quit;
    menu.AdMasterObject = host.AddComponent<AdMaster>();
  }

  GameObject Menu(string name, params string[] tags) {
    var menu = new GameObject(name);
    menu.AddComponent<MenuAutorotate>();
    foreach (var tag in tags) {
      Button(menu, tag);
    }
    // A hidden menu takes its buttons out of the frame step and out of Raycast, since both see
    // only active hierarchies.
    menu.SetActive(false);
    return menu;
  }

  // Buttons stand in a row, 40 x 20 each.
  void Button(GameObject parent, string tag) {
    var b = new GameObject(tag) { tag = tag };
    b.transform.parent = parent?.transform;
    // Each button is placed by the running count: SettingsButton at x 30, SetUp at 80, and so on
    // up to QuitNo at 330.
    b.transform.position = new Vector3(30 + 50 * buttons.Count, 0, 20);
    b.AddComponent<MeshFilter>();
    // Raycast skips a collider whose sharedMesh is null, so the button can be hit only once a mesh
    // is set on it.
    b.AddComponent<MeshCollider>();
    b.AddComponent<Renderer>().sharedMaterial = material;
    var sprite = b.AddComponent<ScalableSprite>();
    sprite.m_width = 20;
    sprite.m_height = 10;
    sprite.m_leftBorder = sprite.m_rightBorder = sprite.m_topBorder = sprite.m_bottomBorder = 8;
    b.AddComponent<BaseButtonClick>();
    buttons.Add(b);
  }

  public string Run(string command) {
    // An empty line leaves w empty. That, and any bad number or name, throws a SystemException,
    // which returns Help and runs no frame.
    var w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    int frames = 1;
    bool[] focus = [];
    try {
      switch (w[0]) {
        // The press registers in the frame that follows, when Engine.Step finds that the button
        // state has changed.
        case "down": Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0); Input.mouseButton = true; break;
        case "up": Input.mouseButton = false; break;
        case "key": Input.keysUp.Add(Enum.Parse<KeyCode>(w[1])); break;
        case "turn": Input.deviceOrientation = Enum.Parse<DeviceOrientation>(w[1]); break;
        // Model names may contain spaces. No frame runs here, so the next command is the first to
        // see the new model.
        case "device": SystemInfo.deviceModel = string.Join(' ', w[1..]); frames = 0; break;
        // For example, 0.7 s gives 7 frames and 0.04 s gives none.
        case "wait": frames = (int)Math.Round(float.Parse(w[1]) / Step); break;
        // Closes the ad, then sends focus lost and focus regained in the same single frame.
        case "focus": Advertisement.isShowing = false; focus = [false, true]; break;
        default: return Help;
      }
    } catch (SystemException) {
      return Help;
    }
    for (int i = 0; i < frames; i++) {
      Engine.Step(Step, focus);
    }
    if (w[0] == "down") {
      // A miss leaves Engine.pressed null, so the earlier button is still reported.
      lastPressed = Engine.pressed ?? lastPressed;
    }
    return Status();
  }

  string Status() {
    int set = Array.FindIndex(sets, s => s.activeSelf);
    // Reads sharedMaterial rather than material, so reporting never gives a renderer its own copy.
    var c = lastPressed?.GetComponent<Renderer>().sharedMaterial.color;
    return $"t={Time.realtimeSinceStartup:0.0} speed={speed.currentSpeed:0.0} set={set} spiral={spirals[set].eulerAngles.y:0.#}"
      + $" settings={Shown(settings)} quit={Shown(quit)} screen={Screen.orientation} sleep={Screen.sleepTimeout}"
      + $" ads={Advertisement.shown}{(Advertisement.isShowing ? " (on screen)" : "")}"
      + (c is Color k ? $" pressed={lastPressed.tag}({k.r:0.##},{k.g:0.##},{k.b:0.##},{k.a:0.##})" : "");
  }

  static string Shown(GameObject menu) => (menu.activeSelf ? "shown" : "hidden") + "@" + menu.transform.eulerAngles.z;
}
