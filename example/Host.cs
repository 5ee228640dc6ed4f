/*
 * The start: a headless host for the game's scripts. It registers the scene builders, loads "menu"
 * and turns the commands of standard input (one a line) into the engine's part: frames, button
 * clicks, pointer and drag events, slider moves, key presses, collisions, poses, animation events,
 * and the screen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// All state here is static, so pointer and drag bookkeeping persists from one command to the next
/// for as long as the process runs.
/// </summary>
public static class Host
{
    /// <summary>
    /// Last position sent to each object, read as the starting point of the next event's delta;
    /// "dragbegin" ignores the stored value, so a new drag starts with a zero delta.
    /// </summary>
    static readonly Dictionary<GameObject, Vector2> dragPoints = new Dictionary<GameObject, Vector2>();
    /// <summary>
    /// Objects that got a "down" and no "up" yet; an "up" without a matching "down" is refused, and
    /// an "up" on an inactive object still clears the entry.
    /// </summary>
    static readonly HashSet<GameObject> pressed = new HashSet<GameObject>();

    /// <summary>
    /// "--screen WxH", for example "--screen 1280x720", is split at the 'x' into 1280 and 720 and
    /// set as a full-screen resolution before any scene is built; the loop then runs until input
    /// ends or a line reads "quit".
    /// </summary>
    public static void Main(string[] args)
    {
        int screen = Array.IndexOf(args, "--screen");
        if (screen >= 0)
        {
            var size = args[screen + 1].Split('x');
            Screen.SetResolution(int.Parse(size[0]), int.Parse(size[1]), true);
        }
        Start();
        Console.WriteLine("Started in \"" + SceneManager.GetActiveScene().name + "\". Commands: frames N, call, down, up, dragbegin, drag, dragend, slide, key, collide, pose, anim, show, inspect, quit.");
        for (var line = Console.ReadLine(); line != null && line.Trim() != "quit"; line = Console.ReadLine())
            Console.Write(Execute(line));
    }

    /// <summary>Registers the scenes, loads "menu" and runs its first frame.</summary>
    public static void Start()
    {
        // Culture-dependent parsing and formatting anywhere in the process then use '.' as the
        // decimal separator, whatever the machine's settings.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The builders are registered first, so "menu" can be loaded by name on the next line.
        Scenes.Register();
        SceneManager.LoadScene("menu");
        PlayerLoop.Frame();
    }

    /// <summary>Runs one command and returns what it prints.</summary>
    public static string Execute(string line)
    {
        // Splitting on spaces and tabs and dropping empty entries makes "frames   3" work; blank
        // lines and lines starting with "#" print nothing.
        var words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return "";
        try
        {
            switch (words[0])
            {
                case "frames":
                    // "frames 3" runs three frames; a count of zero or less runs none.
                    for (int i = int.Parse(words[1]); i > 0; i--) PlayerLoop.Frame();
                    return "";
                // Words after the method name are joined with single spaces into one argument, so
                // "call x Set a b" passes "a b"; with no further words, a method without
                // parameters is looked up.
                case "call": return Call(Active(words[1]), words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                // "down" and "up" always fire at (0, 0); only the drag commands take a position.
                case "down": return Pointer<IPointerDownHandler>(words[1], (h, e) => h.OnPointerDown(e), Vector2.zero);
                case "up": return Pointer<IPointerUpHandler>(words[1], (h, e) => h.OnPointerUp(e), Vector2.zero);
                // The drag commands read x and y from the third and fourth words; "dragend" takes
                // none and reuses the object's last drag position.
                case "dragbegin": return Pointer<IBeginDragHandler>(words[1], (h, e) => h.OnBeginDrag(e), Point(words, 2));
                case "drag": return Pointer<IDragHandler>(words[1], (h, e) => h.OnDrag(e), Point(words, 2));
                case "dragend": return Pointer<IEndDragHandler>(words[1], (h, e) => h.OnEndDrag(e), null);
                case "slide":
                    // After the value is set, the slider's change event is fired explicitly, so
                    // its listeners run.
                    var slider = Active(words[1]).GetComponent<Slider>() ?? throw new ArgumentException(words[1] + " has no slider");
                    slider.value = F(words[2]);
                    slider.onValueChanged.Invoke();
                    return "";
                case "key":
                    // The key name is matched case-insensitively, so "key escape" gives
                    // KeyCode.Escape.
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                    return "";
                case "collide":
                    var self = Active(words[1]).GetComponent<Collider>() ?? throw new ArgumentException(words[1] + " has no collider");
                    var other = Active(words[2]).GetComponent<Collider>() ?? throw new ArgumentException(words[2] + " has no collider");
                    // The message goes to the object holding the collider's attached rigidbody if
                    // there is one, otherwise to the collider's own object; the last three words
                    // become the Collision's vector.
                    var body = self.attachedRigidbody ? self.attachedRigidbody.gameObject : self.gameObject;
                    body.SendMessage("OnCollisionEnter", new Collision(self, other, new Vector3(F(words[3]), F(words[4]), F(words[5]))));
                    return "";
                case "pose":
                    // Uses Find, not Active, so inactive objects can be placed too; words 2 to 4
                    // are the position and words 5 to 7 the Euler angles in degrees.
                    var t = Find(words[1]).transform;
                    t.position = new Vector3(F(words[2]), F(words[3]), F(words[4]));
                    t.eulerAngles = new Vector3(F(words[5]), F(words[6]), F(words[7]));
                    return "";
                case "anim":
                    // The optional fourth word is converted to an int through Arg, so "anim hero
                    // Step 2" sends Step(2).
                    Active(words[1]).SendMessage(words[2], words.Length > 3 ? Arg(words[3], typeof(int)) : null);
                    return "";
                case "show": return Show();
                case "inspect": return Inspect(Find(words[1]));
                default: return "unknown command: " + words[0] + "\n";
            }
        }
        catch (Exception e)
        {
            // Any failure becomes one "error:" line; reading a word past the end, as in "frames"
            // alone, is reported as missing arguments.
            return "error: " + (e is IndexOutOfRangeException ? "missing arguments for " + words[0] : e.Message) + "\n";
        }
    }

    /// <summary>
    /// Always parses with '.' decimals, so "0.5" is accepted and "0,5" is not.
    /// </summary>
    static float F(string word) => float.Parse(word, CultureInfo.InvariantCulture);
    static Vector2 Point(string[] words, int at) => new Vector2(F(words[at]), F(words[at + 1]));

    /// <summary>A path from the scene root ("a/b/c"), whose first part may also be a unique name.</summary>
    public static GameObject Find(string path)
    {
        // The first part is matched against every object under every root; if several share the
        // name, only the active ones count, and exactly one must remain. Each later part must be a
        // direct child with that name, and the first such child is taken. "smallJumpButton/label"
        // works in a level, where "label" alone names many objects.
        var parts = path.Split('/');
        var named = PlayerLoop.roots.SelectMany(Tree).Where(o => o.name == parts[0]).ToList();
        if (named.Count > 1) named = named.Where(o => o.activeInHierarchy).ToList();
        if (named.Count != 1) throw new ArgumentException(named.Count == 0 ? "no object named " + parts[0] : "several objects are named " + parts[0] + "; give a path");
        var found = named[0].transform;
        foreach (var part in parts.Skip(1))
            found = Enumerable.Range(0, found.childCount).Select(found.GetChild).FirstOrDefault(c => c.name == part)
                ?? throw new ArgumentException("no " + part + " under " + found.name);
        return found.gameObject;
    }

    /// <summary>
    /// The commands that deliver input use this to refuse objects that are hidden in the hierarchy.
    /// </summary>
    static GameObject Active(string path)
    {
        var go = Find(path);
        if (!go.activeInHierarchy) throw new ArgumentException(path + " is not active");
        return go;
    }

    /// <summary>
    /// Depth-first in child order: the object itself, then each child's whole subtree.
    /// </summary>
    static IEnumerable<GameObject> Tree(GameObject go) =>
        new[] { go }.Concat(Enumerable.Range(0, go.transform.childCount).SelectMany(i => Tree(go.transform.GetChild(i).gameObject)));

    /// <summary>
    /// Walks up to the root, giving for example "canvas/gamePage/timerPanel/timer".
    /// </summary>
    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    static string Call(GameObject go, string name, string arg)
    {
        // Takes the first MonoBehaviour whose type has a public instance method of that name with
        // no parameters (no argument given) or exactly one (argument given).
        var method = go.GetComponents<MonoBehaviour>().Select(s => s.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance))
            .FirstOrDefault(m => m != null && m.GetParameters().Length == (arg == null ? 0 : 1))
            ?? throw new ArgumentException(go.name + " has no public method " + name + (arg == null ? "()" : "(value)"));
        // The method is invoked on the first component that is an instance of the method's
        // declaring type.
        var target = go.GetComponents<MonoBehaviour>().First(s => method.DeclaringType.IsInstanceOfType(s));
        try { method.Invoke(target, arg == null ? null : new[] { Arg(arg, method.GetParameters()[0].ParameterType) }); }
        catch (TargetInvocationException e) { return "error: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n"; }
        return "";
    }

    /// <summary>
    /// Strings pass through unchanged and bools are parsed ("true", "False"); everything else is
    /// parsed as a float and converted, so "3" gives 3 for an int, and "2.5" gives 2 because
    /// Convert rounds halves to even.
    /// </summary>
    static object Arg(string word, Type type) =>
        type == typeof(string) ? word : type == typeof(bool) ? bool.Parse(word) : Convert.ChangeType(F(word), type, CultureInfo.InvariantCulture);

    static string Pointer<T>(string path, Action<T, PointerEventData> send, Vector2? point)
    {
        var go = Find(path);
        // Up and end-drag events finish a touch; down and begin-drag events start one.
        bool ends = typeof(T) == typeof(IPointerUpHandler) || typeof(T) == typeof(IEndDragHandler);
        if (!go.activeInHierarchy)
        {
            // a touch that ends on a hidden object reaches no handler
            if (!ends) throw new ArgumentException(path + " is not active");
            pressed.Remove(go);
            return "";
        }
        var graphic = go.GetComponent<Graphic>();
        bool starts = typeof(T) == typeof(IPointerDownHandler) || typeof(T) == typeof(IBeginDragHandler);
        // A touch that starts on a Graphic whose raycastTarget is off is reported and nothing is
        // sent; objects with no Graphic always accept it.
        if (starts && graphic != null && !graphic.raycastTarget) return path + " takes no touches now\n";
        if (typeof(T) == typeof(IPointerDownHandler)) pressed.Add(go);
        if (typeof(T) == typeof(IPointerUpHandler) && !pressed.Remove(go)) return path + " was not touched\n";
        // For dragbegin at (10, 0), last and position are both (10, 0), so the delta is zero; a
        // following "drag x 15 0" finds (10, 0) stored and sends (15, 0) with a delta of (5, 0);
        // "dragend" has no point, so its position equals the stored one and its delta is zero.
        var last = typeof(T) != typeof(IBeginDragHandler) && dragPoints.TryGetValue(go, out var p) ? p : point ?? Vector2.zero;
        var position = point ?? last;
        // Every event stores its position, including down and up at (0, 0).
        dragPoints[go] = position;
        // Each handler gets its own new event object.
        foreach (var handler in go.GetComponents<T>()) send(handler, new PointerEventData { position = position, delta = position - last });
        return "";
    }

    static string Show()
    {
        var screen = new StringBuilder("scene: " + SceneManager.GetActiveScene().name + "\n");
        // Only enabled Text components on active objects with visible colour (alpha above 0) and
        // non-empty text are listed, in tree order and with their paths.
        foreach (var go in PlayerLoop.roots.SelectMany(Tree).Where(o => o.activeInHierarchy))
            foreach (var text in go.GetComponents<Text>().Where(t => t.enabled && t.color.a > 0 && t.text != ""))
                screen.Append(PathOf(go.transform) + ": " + text.text + "\n");
        var sound = AudioSource.lastPlayed;
        // Prints the last played clip and the name of the object that played it, as in "sound:
        // click (audioEffects)", or "none".
        screen.Append("sound: " + (sound != null && sound.lastClip != null ? sound.lastClip.name + " (" + sound.name + ")" : "none") + "\n");
        return screen.ToString();
    }

    static string Inspect(GameObject go)
    {
        // The header gives the path, an "(inactive)" mark, the tag and the layer number.
        var text = new StringBuilder(PathOf(go.transform) + (go.activeInHierarchy ? "" : " (inactive)") + ", tag " + go.tag + ", layer " + go.layer + "\n");
        foreach (var component in go.GetComponents<Component>())
        {
            text.Append(component.GetType().Name + (component is Behaviour b && !b.enabled ? " (disabled)" : "") + "\n");
            // Walks from the component's type up to, but not including, Component, printing the
            // public fields and non-indexed properties declared at each level, so each member
            // appears once, under the type that declares it.
            for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
            {
                const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
                var members = type.GetFields(flags).Select(f => (f.Name, (Func<object>)(() => f.GetValue(component))))
                    .Concat(type.GetProperties(flags).Where(p => p.GetIndexParameters().Length == 0).Select(p => (p.Name, (Func<object>)(() => p.GetValue(component)))));
                foreach (var (name, value) in members) text.Append("  " + name + " = " + Format(value()) + "\n");
            }
        }
        return text.ToString();
    }

    /// <summary>
    /// Destroyed Unity objects print as "null" through Unity's bool conversion; arrays print
    /// recursively in brackets; floats keep at most three decimals (3.119289 gives "3.119");
    /// non-enum structs from the game scripts' assembly print their public fields in braces;
    /// anything else uses ToString.
    /// </summary>
    static string Format(object value) =>
        value == null || value is UnityEngine.Object o && !o ? "null"
        : value is Array array ? "[" + string.Join(", ", array.Cast<object>().Select(Format)) + "]"
        : value is float f ? f.ToString("0.###", CultureInfo.InvariantCulture)
        : value.GetType().IsValueType && !value.GetType().IsEnum && value.GetType().Assembly == typeof(globalManager).Assembly
            ? "{" + string.Join(", ", value.GetType().GetFields().Select(f => f.Name + " = " + Format(f.GetValue(value)))) + "}"
        : value.ToString();
}
