// The host does the engine's part: it loads the game's scenes, runs frames of 1/60 s and takes typed
// commands, one a line, printing what the screen would show.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Printed for an unknown first word and, by Program, for a command missing its arguments; hold
    /// takes only the key names that key() accepts.
    /// </summary>
    public const string help = "commands: frames N | hold left|right|left+right|escape N | touch X Y N | click NAME | slide NAME V | toggle NAME | scene NAME | show | quit";
    /// <summary>
    /// Set by the quit command or by Application.quitting; frames() stops at its next frame once it
    /// is set, and Program's read loop ends.
    /// </summary>
    public static bool quit;

    static Host() {
        // The static constructor runs once, so start() only clears the flag and never adds a
        // second handler.
        Application.quitting += () => quit = true;
    }

    // A clean engine with the game's scenes, started at the first scene.
    public static void start(string dataPath, string statsUrl) {
        // The engine is cleared first, and the save folder and stats address are set before the
        // scenes are registered and loaded; one frame then runs before any command is read.
        Engine.Reset();
        quit = false;
        Application.persistentDataPath = dataPath;
        Scenes.statsUrl = statsUrl;
        Scenes.register();
        Engine.LoadScene("ufoStartScreen");
        frames(1);
    }

    public static void execute(string line) {
        // Runs of spaces collapse, so "touch  1 2 3" still gives four words; a blank line does
        // nothing.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) { return; }
        switch (words[0]) {
            case "frames":
                // A missing count throws IndexOutOfRangeException and a non-number throws
                // FormatException; Program catches both and keeps reading.
                frames(int.Parse(words[1]));
                break;
            case "hold":
                KeyCode[] keys = words[1].Split('+').Select(key).ToArray();
                int held = int.Parse(words[2]);
                // Keys stay down for the given frames and are then released, and one more frame
                // runs so scripts see the release: "hold left+right 30" presses both arrows for 30
                // frames (half a second) and ends after frame 31.
                Engine.keys.UnionWith(keys);
                frames(held);
                Engine.keys.Clear();
                frames(1);
                break;
            case "touch":
                Vector2 point = new Vector2(float.Parse(words[1]), float.Parse(words[2]));
                int touched = int.Parse(words[3]);
                // Unlike hold, no frame runs after the touch is lifted, so scripts see the release
                // only on the next command's frames.
                Engine.touches.Add(point);
                frames(touched);
                Engine.touches.Clear();
                break;
            case "click":
                Button button = find<Button>(words[1]);
                if (button == null) {
                    Console.WriteLine("no button " + words[1] + " on the screen");
                } else if (!button.interactable) {
                    Console.WriteLine(words[1] + " can't be clicked");
                } else {
                    // Calls the listeners directly, then runs two frames so their effects show; a
                    // missing or disabled button runs no frame.
                    button.onClick.Invoke();
                    frames(2);
                }
                break;
            case "slide":
                Slider slider = find<Slider>(words[1]);
                if (slider == null) {
                    Console.WriteLine("no slider " + words[1] + " on the screen");
                } else {
                    slider.value = float.Parse(words[2]);
                    frames(2);
                }
                break;
            case "toggle":
                Toggle toggle = find<Toggle>(words[1]);
                if (toggle == null) {
                    Console.WriteLine("no toggle " + words[1] + " on the screen");
                } else {
                    toggle.isOn = !toggle.isOn;
                    frames(2);
                }
                break;
            case "scene":
                SceneManager.LoadScene(words[1]);
                frames(2);
                break;
            case "show":
                show();
                break;
            case "quit":
                quit = true;
                break;
            default:
                Console.WriteLine(help);
                break;
        }
    }

    static void frames(int count) {
        for (int i = 0; i < count && !quit; i++) {
            // A fixed step, so N frames are N/60 seconds of game time.
            Engine.Frame(1 / 60f);
        }
    }

    static KeyCode key(string name) {
        switch (name) {
            case "left": return KeyCode.LeftArrow;
            case "right": return KeyCode.RightArrow;
            case "escape": return KeyCode.Escape;
            default: throw new ArgumentException("unknown key " + name);
        }
    }

    static T find<T>(string name) {
        // Names are matched exactly, and the first named object that has a T wins, so a same-named
        // object without one is passed over; no match gives default(T).
        return Engine.Objects.Where(o => o.name == name).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    // A text or an image as the screen shows it; the colour only where it is not plain white.
    static string describe(GameObject o) {
        Text text = o.GetComponent<Text>();
        Image image = o.GetComponent<Image>();
        // The cast gives both sides of ?? one type; a Text wins when an object has both.
        Graphic graphic = (Graphic)text ?? image;
        string shown = text != null ? "\"" + text.text + "\"" : image != null && image.sprite != null ? image.sprite.name : null;
        if (shown == null) { return null; }
        // A red Text named Score showing 10 prints: Score "10" RGBA(1.00, 0.00, 0.00, 1.00).
        return o.name + " " + shown + (graphic.color.Equals(Color.white) ? "" : " " + graphic.color);
    }

    public static void show() {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (GameObject o in Engine.Objects) {
            Button button = o.GetComponent<Button>();
            Slider slider = o.GetComponent<Slider>();
            Toggle toggle = o.GetComponent<Toggle>();
            // Skips every object below a button, since that button's line lists it: the first test
            // catches a plain object under a button, and the second catches a button inside
            // another button.
            if (o.GetComponentInParent<Button>() != button || (o.transform.parent != null && o.transform.parent.GetComponentInParent<Button>() != null)) { continue; }
            if (button != null) {
                // The button itself and its active direct children, each described; grandchildren
                // are left out.
                string[] parts = new[] { o.transform }.Concat(o.transform.Cast<Transform>()).Where(c => c.gameObject.activeInHierarchy).Select(c => describe(c.gameObject)).Where(d => d != null).ToArray();
                Console.WriteLine("  button " + o.name + (button.interactable ? "" : " (can't be clicked)") + (parts.Length > 0 ? ": " + string.Join(", ", parts) : ""));
            } else if (describe(o) != null) {
                Console.WriteLine("  " + describe(o));
            }
            if (slider != null) { Console.WriteLine("  slider " + o.name + ": " + slider.value); }
            if (toggle != null) { Console.WriteLine("  toggle " + o.name + ": " + (toggle.isOn ? "on" : "off")); }
        }
        // Find sees only active objects, so a hidden ufo prints nothing; a found ufo must carry a
        // Rigidbody2D and a UfoScript.
        GameObject ufo = GameObject.Find("Ufo1");
        if (ufo != null) {
            Console.WriteLine("  ufo at " + ufo.transform.position + " velocity " + ufo.GetComponent<Rigidbody2D>().velocity
                + " rotation " + ufo.transform.eulerAngles.z.ToString("F1") + " fuel " + ufo.GetComponent<UfoScript>().fuel.ToString("F1"));
        }
    }
}
