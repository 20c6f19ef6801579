/*
 * Runs a scene without a real device, driven by a script of text commands. Main checks the scene
 * argument, fixes the culture, loads the chosen builder and runs one frame. It then reads lines
 * until end of input, quit, or the application quitting. Each line is echoed and passed to Run,
 * which turns it into waits, touches, drags, key presses, shakes, clicks or a screen dump. Click
 * and ShowScreen search Player.Objects and skip templates under the Prefabs root.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the game or the editor scene, runs its frames in simulated time, reads
/// input commands from standard input, one a line, and prints what the scripts log.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // The invariant culture makes number parsing and printing use a dot decimal separator on
        // any machine.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The scene is the first argument that is not a -- flag. Any value other than game or
        // editor exits with code 2.
        string scene = args.FirstOrDefault(a => !a.StartsWith("--"));
        if (scene != "game" && scene != "editor")
        {
            Console.Error.WriteLine("usage: example game|editor [--force-touch]");
            return 2;
        }
        Screen.SetResolution(750, 1334, true);
        Input.touchPressureSupported = args.Contains("--force-touch");
        Player.LoadScene(scene == "game" ? GameScene.Build : (Action)EditorScene.Build);
        Player.Frame();

        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            // Anything after # is dropped, and runs of spaces collapse, so a blank or comment-only
            // line is skipped.
            string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + string.Join(" ", words));
            if (words[0] == "quit")
            {
                break;
            }
            try
            {
                Run(words);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("bad command: " + line);
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns otherwise when the word is absent, so "wait" alone waits 1 second.
    /// </summary>
    private static float Number(string[] words, int index, float otherwise) =>
        words.Length > index ? float.Parse(words[index], CultureInfo.InvariantCulture) : otherwise;

    private static void Run(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                Player.Run(Number(words, 1, 1f));
                break;
            case "touch":
                Vector2 at = new Vector2(Number(words, 1, 0f), Number(words, 2, 0f));
                // A touch stays in place: it takes x and y, 0.1 seconds and pressure 1 by default.
                Touch(at, at, Number(words, 3, 0.1f), Number(words, 4, 1f), TouchPhase.Stationary);
                break;
            case "drag":
                Touch(new Vector2(Number(words, 1, 0f), Number(words, 2, 0f)), new Vector2(Number(words, 3, 0f), Number(words, 4, 0f)),
                    Number(words, 5, 0.5f), 1f, TouchPhase.Moved);
                break;
            case "click":
                Click(words);
                Player.Frame();
                break;
            case "key":
                Player.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                Player.Frame();
                break;
            case "shake":
                Player.Shake(new Vector3(0f, 4f, 0f));
                Player.Frame();
                break;
            case "home":
                UnityHelper.PressHomeKey();
                Player.Frame();
                break;
            case "screen":
                ShowScreen();
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>A finger down at from, held (moving to to) for the seconds given, then lifted at to.</summary>
    private static void Touch(Vector2 from, Vector2 to, float seconds, float pressure, TouchPhase held)
    {
        Touch finger = new Touch { position = from, phase = TouchPhase.Began, pressure = pressure, maximumPossiblePressure = 1f };
        Player.SetTouches(finger);
        Player.Press(from);
        Player.Frame();
        // The Began and Ended frames count toward the duration, hence the minus 2. With a frame
        // time of 0.02, 0.1 seconds gives round(5) - 2 = 3 held frames, and short touches clamp to
        // 0.
        int frames = Math.Max(0, (int)Math.Round(seconds / Player.frameTime) - 2);
        for (int i = 1; i <= frames && !Application.isQuitting; i++)
        {
            finger.phase = held;
            // At i = frames the finger reaches to. When frames is 0 the loop never runs, so no
            // division by zero occurs.
            finger.position = from + (to - from) * (i / (float)frames);
            Player.SetTouches(finger);
            Player.Frame();
        }
        finger.phase = TouchPhase.Ended;
        finger.position = to;
        Player.SetTouches(finger);
        Player.Frame();
        // Calling with no touches clears them, so no finger lingers into later frames.
        Player.SetTouches();
    }

    private static string Label(Selectable selectable)
    {
        Text text = selectable.GetComponentInChildren<Text>();
        // A child Text with content wins; otherwise the object's name without the (Clone) suffix
        // that copies carry.
        return text != null && text.text.Length > 0 ? text.text : selectable.name.Replace("(Clone)", "");
    }

    /// <summary>The named button (by name, or by its text), or the GUI button of that text.</summary>
    private static void Click(string[] words)
    {
        string name = string.Join(" ", words.Skip(1));
        int index = 0;
        List<Selectable> found = Named(name);
        // If no button matches the whole phrase and its last word is an integer, that word becomes
        // an index into the matches. "click Replay 1" picks the second Replay.
        if (found.Count == 0 && words.Length > 2 && int.TryParse(words[words.Length - 1], out index))
        {
            name = string.Join(" ", words.Skip(1).Take(words.Length - 2));
            found = Named(name);
        }
        // Active matches are preferred, but inactive ones are kept when none is active, so a
        // refusal can still be reported.
        List<Selectable> active = found.Where(s => s.gameObject.activeInHierarchy).ToList();
        if (active.Count > 0)
        {
            found = active;
        }
        if (found.Count > index)
        {
            Selectable target = found[index];
            bool clicked = target is Toggle toggle ? toggle.Click() : ((Button)target).Click();
            if (!clicked)
            {
                Console.WriteLine("click " + name + ": refused, " + target.ClickRefusal());
            }
            return;
        }
        KeyValuePair<string, Rect> gui = Player.GuiButtons.FirstOrDefault(b => b.Key == name);
        if (gui.Key != null)
        {
            // GUI rects count y from the top and the screen from the bottom, so the centre flips.
            // A rect at y 100 with height 50 on a 1334 high screen is pressed at 1334 - 100 - 25 =
            // 1209.
            Player.Press(new Vector2(gui.Value.x + gui.Value.width / 2f, Screen.height - gui.Value.y - gui.Value.height / 2f));
            return;
        }
        Console.WriteLine("click " + name + ": no such button");
    }

    private static List<Selectable> Named(string name) => Player.Objects.SelectMany(o => o.GetComponents<Selectable>())
        .Where(s => (s.name.Replace("(Clone)", "") == name || Label(s) == name) && !IsPrefab(s.transform)).ToList();

    /// <summary>
    /// Walks up the parents, so a disabled canvas anywhere above hides t.
    /// </summary>
    private static bool UnderHiddenCanvas(Transform t) =>
        t != null && ((t.GetComponent<Canvas>() != null && !t.GetComponent<Canvas>().enabled) || UnderHiddenCanvas(t.parent));

    private static bool IsPrefab(Transform t) => t.root.name == "Prefabs";

    private static Animator AnimatorOf(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            Animator animator = t.GetComponent<Animator>();
            if (animator != null)
            {
                return animator;
            }
        }
        return null;
    }

    /// <summary>What shows: each object with a sprite, text or graphic whose animator has shown it.</summary>
    private static void ShowScreen()
    {
        Control control = ControlStatic.getInstance();
        Console.WriteLine("screen: time scale " + Time.timeScale + (control != null ? ", stage " + control.stage + ", level " + control.level : ""));
        foreach (GameObject go in Player.Objects.Where(o => o.activeInHierarchy && !IsPrefab(o.transform) && !o.name.StartsWith("BG Tile")))
        {
            SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
            TextMesh textMesh = go.GetComponent<TextMesh>();
            Graphic graphic = go.GetComponent<Graphic>();
            bool drawn = (sprite != null && sprite.enabled) || textMesh != null || (graphic != null && graphic.enabled);
            Animator animator = AnimatorOf(go.transform);
            string trigger = animator?.lastTrigger;
            // An object with an enabled animator counts as hidden until its last trigger exists
            // and does not end in Hide.
            bool hidden = animator != null && animator.enabled && (trigger == null || trigger.EndsWith("Hide"));
            // Selectables are left out here because the buttons line lists them.
            if (!drawn || hidden || go.GetComponent<Selectable>() != null || UnderHiddenCanvas(go.transform))
            {
                continue;
            }
            Vector3 point = Camera.main.WorldToScreenPoint(go.transform.position);
            string text = textMesh != null ? textMesh.text : (graphic as Text)?.text;
            Console.WriteLine("  " + go.name + " (" + (int)point.x + ", " + (int)point.y + ")" + (string.IsNullOrEmpty(text) ? "" : " \"" + text.Replace("\n", "\\n") + "\"")
                + (sprite != null && sprite.sprite != null && sprite.sprite.name != go.name ? " {" + sprite.sprite.name + "}" : "")
                + (trigger != null ? " [" + trigger + "]" : "")
                + (Math.Abs(go.transform.eulerAngles.z - 180f) < 179.5f ? " turned " + (go.transform.eulerAngles.z > 180f ? go.transform.eulerAngles.z - 360f : go.transform.eulerAngles.z).ToString("0.#") : ""));
        }
        GameObject quad = Player.Objects.FirstOrDefault(o => o.activeInHierarchy && o.GetComponent<QuadScreenScaler>() != null);
        RectTransform canvas = Player.Objects.Select(o => o.GetComponent<Canvas>()).Where(c => c != null).Select(c => c.transform).OfType<RectTransform>().FirstOrDefault();
        Console.WriteLine("background: " + (quad != null ? "quad " + quad.transform.localScale.x.ToString("0.##") + " x " + quad.transform.localScale.y.ToString("0.##") + ", " : "")
            + Player.Objects.Count(o => o.name.StartsWith("BG Tile(Clone)")) + " tiles"
            + (canvas != null ? ", canvas " + canvas.sizeDelta.x.ToString("0.##") + " x " + canvas.sizeDelta.y.ToString("0.##") : ""));
        IEnumerable<GameObject> panels = Player.Objects.Where(o => o.activeInHierarchy && o.name.EndsWith("Panel"));
        Console.WriteLine("panels: " + string.Join(", ", panels.Select(p => p.name)));
        IEnumerable<Selectable> buttons = Player.Objects.SelectMany(o => o.GetComponents<Selectable>()).OfType<Selectable>().Where(s => s.ClickRefusal() == null);
        Console.WriteLine("buttons: " + string.Join(", ", buttons.Select(Label)));
        Console.WriteLine("gui: " + string.Join(", ", Player.GuiButtons.Select(b => b.Key)));
    }
}
