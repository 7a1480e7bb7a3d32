/*
 * Runs the game headless from typed commands on standard input. Main applies the layer settings,
 * registers the build scenes and loads scene 0. It then reads one command per line and passes it
 * to a handler that usually advances the Engine by one or two frames. SetKey, Click, Hover and Set
 * inject keyboard, gamepad, pointer and UI input. Show prints the active scene, enemies by lane,
 * the world's scenery and the visible panels. Two static fields carry state between commands: the
 * virtual gamepad, created on first use, and the object currently hovered.
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The start: does Unity's part. Gives the build list, loads scene 0, then runs 60 frames a second of game time as
// the player's typed commands ask (see README).
public static class Program
{
    public static int Main()
    {
        LayerSettings.Apply();
        SceneManager.SetBuildList(BuildScenes.List);
        SceneManager.LoadScene(0);
        string line;
        // The loop ends when Engine.QuitRequested turns true or when ReadLine returns null at end
        // of input.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // The split keeps at most two parts, so "set Volume 0.5" gives the command "set" and
            // the argument "Volume 0.5". A blank line gives no words and is skipped.
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            string argument = words.Length > 1 ? words[1].Trim() : "";
            try
            {
                switch (words[0])
                {
                    // The invariant culture makes "0.5" parse the same under any locale. A
                    // malformed or empty argument throws FormatException, which the catch below
                    // reports.
                    case "wait": Engine.RunSeconds(float.Parse(argument, CultureInfo.InvariantCulture)); break;
                    // The key goes down in one frame and up in the next, so the game sees the
                    // press and the release in separate frames.
                    case "press": SetKey(argument, true); Engine.Frame(); SetKey(argument, false); Engine.Frame(); break;
                    case "hold": SetKey(argument, true); Engine.Frame(); break;
                    case "release": SetKey(argument, false); Engine.Frame(); break;
                    case "click": Click(argument); Engine.Frame(); break;
                    case "hover": Hover(argument); Engine.Frame(); break;
                    case "set": Set(argument); Engine.Frame(); break;
                    // Only show and quit advance no frame; show only reads state.
                    case "show": Show(); break;
                    case "quit": Application.Quit(); break;
                    default: Console.WriteLine("Unknown command: " + words[0]); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException)
            {
                // Only format and argument errors are printed, after which the loop continues. Any
                // other exception leaves Main.
                Console.WriteLine(e.Message);
            }
        }
        // Runs once the loop has ended, whether through quit or end of input.
        Engine.Shutdown();
        return 0;
    }

    /// <summary>
    /// Created and attached to InControl the first time a controller-button name arrives, then
    /// reused for every later button.
    /// </summary>
    private static InControl.InputDevice gamepad;

    // A KeyCode name, or a controller button's name (InControl's InputControlType: Action1, DPadUp, ...), which plugs in a controller
    public static void SetKey(string name, bool down)
    {
        // A name that exactly matches a KeyCode (case-sensitive IsDefined) goes to the keyboard
        // path. Otherwise a case-insensitive InputControlType match, such as "action1", drives the
        // gamepad.
        if (!Enum.IsDefined(typeof(KeyCode), name) && Enum.TryParse(name, true, out InControl.InputControlType control))
        {
            if (gamepad == null) InControl.InputManager.AttachDevice(gamepad = new InControl.InputDevice { DeviceClass = InControl.InputDeviceClass.Controller });
            gamepad.GetControl(control).UpdateWithValue(down ? 1f : 0f);
            return;
        }
        // Case-insensitive. A name that is neither a KeyCode nor a controller button throws
        // ArgumentException, which Main prints.
        KeyCode key = Enum.Parse<KeyCode>(name, true);
        // Mouse0 through Mouse6 become mouse buttons 0 through 6, so Mouse1 presses button 1.
        // Every other key goes to Input.SetKey.
        if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6) Input.SetMouseButton(key - KeyCode.Mouse0, down);
        else Input.SetKey(key, down);
    }

    // As Unity's raycast: only an object that no hidden panel's CanvasGroup blocks
    private static GameObject FindTarget(string name)
    {
        // FindObjectsOfType returns active objects only. Among several active, unblocked objects
        // with the same name, the first in the returned order wins.
        GameObject target = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
            .FirstOrDefault(o => o.name == name && !IsBlocked(o.transform));
        // A missing target is reported here, so callers just return on null.
        if (target == null) Console.WriteLine("Nothing active is named " + name);
        return target;
    }

    public static void Click(string name)
    {
        GameObject target = FindTarget(name);
        if (target != null) Click(target);
    }

    /// <summary>
    /// Only components on the target itself receive the click; its parents are not searched.
    /// </summary>
    public static void Click(GameObject target) => Send<IPointerClickHandler>(target, (handler, data) => handler.OnPointerClick(data));

    /// <summary>
    /// The object that last received a pointer enter, kept so the next Hover can send it a pointer
    /// exit.
    /// </summary>
    private static GameObject hovered;

    // The pointer leaves the object it was over and enters the active UI object of that name
    public static void Hover(string name)
    {
        GameObject target = FindTarget(name);
        // If no target is found, the current hover stays as it was.
        if (target == null) return;
        // The exit is sent before the enter. Hovering the same object twice sends it an exit and
        // then an enter.
        if (hovered != null) Send<IPointerExitHandler>(hovered, (handler, data) => handler.OnPointerExit(data));
        hovered = target;
        Send<IPointerEnterHandler>(target, (handler, data) => handler.OnPointerEnter(data));
    }

    /// <summary>
    /// Each handler gets its own new PointerEventData bound to the current EventSystem.
    /// </summary>
    private static void Send<T>(GameObject target, Action<T, PointerEventData> handle)
    {
        foreach (T handler in target.GetComponents<T>())
        {
            // As Unity's event system: an exception in a handler is logged, and the game goes on
            try { handle(handler, new PointerEventData(EventSystem.current)); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    // Drags a slider to a value, or picks a dropdown's option by its index
    public static void Set(string argument)
    {
        // Splits "Volume 0.5" into ["Volume", "0.5"]. The name ends at the first space. An
        // argument of fewer than two words does nothing and prints nothing.
        string[] words = argument.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        GameObject target = words.Length == 2 ? FindTarget(words[0]) : null;
        if (target == null) return;
        Slider slider = target.GetComponent<Slider>();
        // If the target has both a Slider and a TMP_Dropdown, both are set. A value that does not
        // parse throws FormatException to Main.
        if (slider != null) slider.value = float.Parse(words[1], CultureInfo.InvariantCulture);
        TMP_Dropdown dropdown = target.GetComponent<TMP_Dropdown>();
        // A dropdown needs an integer index, so "1.5" throws here.
        if (dropdown != null) dropdown.value = int.Parse(words[1], CultureInfo.InvariantCulture);
    }

    private static bool IsBlocked(Transform transform)
    {
        // Walks from the object up to the root. A CanvasGroup anywhere on that path with
        // blocksRaycasts off blocks the object.
        for (; transform != null; transform = transform.parent)
        {
            CanvasGroup group = transform.GetComponent<CanvasGroup>();
            if (group != null && !group.blocksRaycasts) return true;
        }
        return false;
    }

    private static bool IsShown(Panel panel)
    {
        // A panel counts as shown only if neither it nor any Panel above it has Shown false.
        for (Transform transform = panel.transform; transform != null; transform = transform.parent)
        {
            Panel outer = transform.GetComponent<Panel>();
            if (outer != null && !outer.Shown) return false;
        }
        return true;
    }

    private static void Show()
    {
        Scene scene = SceneManager.GetActiveScene();
        Console.WriteLine($"Scene: {scene.name} ({scene.buildIndex})");
        // What the screen shows of the lanes: the enemies walking in, by lane, the nearest one's distance and the status effects they carry
        static string Lane(Vector2 p) => Mathf.Abs(p.x) > Mathf.Abs(p.y) ? (p.x > 0 ? "East" : "West") : (p.y > 0 ? "North" : "South");
        // Lanes are chosen by the dominant axis of world position: (3, -1) is East. A tie such as
        // (2, 2) falls to the y test and is North, and the origin is South.
        var lanes = UnityEngine.Object.FindObjectsOfType<EnemyUnit>().GroupBy(e => Lane(e.transform.position));
        foreach (var lane in lanes)
        {
            // Effect type names lose "StatusEffect", so BurningStatusEffect prints as Burning.
            // Each name appears once per lane.
            string effects = string.Join(" ", lane.SelectMany(e => e.CurrentStatusEffects).Select(s => s.GetType().Name.Replace("StatusEffect", "")).Distinct());
            // Nearest is the smallest distance from the world origin, printed to one decimal
            // place.
            Console.WriteLine($"Enemies {lane.Key}: {lane.Count()}, nearest at {lane.Min(e => ((Vector2)e.transform.position).magnitude):0.0}" + (effects == "" ? "" : ", carrying " + effects));
        }
        // The chosen world's scenery: its butterflies, the robot pieces about and the pieces of the robot built
        foreach (WorldBackground world in UnityEngine.Object.FindObjectsOfType<WorldBackground>())
            Console.WriteLine($"World: {world.WorldRequirementReference}, butterflies {UnityEngine.Object.FindObjectsOfType<Butterfly>().Length}, robot pieces {world.GetComponentsInChildren<RobotPiece>().Length}, "
                + "robot built of " + string.Join(" ", world.GetComponentsInChildren<ConstructedRobot>().SelectMany(r => r.ActivePieceTypes)));
        foreach (Panel panel in UnityEngine.Object.FindObjectsOfType<Panel>().Where(IsShown))
        {
            Console.WriteLine($"Panel: {panel.name}");
            // Keeps only components whose nearest Panel is this one, so elements of a nested panel
            // print under that panel's own heading.
            foreach (Component element in panel.GetComponentsInChildren<Component>().Where(c => c.GetComponentInParent<Panel>() == panel))
            {
                // Empty or whitespace text, stubs without a talent, and unlisted component types
                // give null and are not printed.
                string shown = element switch
                {
                    TMP_Text text => string.IsNullOrWhiteSpace(text.text) ? null : text.text,
                    Toggle toggle => toggle.isOn ? "on" : "off",
                    Slider slider => slider.value.ToString("0.##", CultureInfo.InvariantCulture),
                    TMP_Dropdown dropdown => $"{dropdown.value} of {dropdown.options.Count}",
                    TreeTalentStub stub when stub.TargetTalent != null => stub.TargetTalent.GetDisplayName() + (stub.TargetTalent.Purchased ? " (learnt)" : stub.TargetTalent.CanBePurchased ? " (can learn)" : ""),
                    _ => null,
                };
                if (shown != null) Console.WriteLine($"  {element.name}: {shown}");
            }
        }
    }
}
