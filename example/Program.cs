// The console host: starts the game from a save and takes one command a line (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // Loads the save named by the first argument, or the example save when none is given;
        // Build also runs one frame, so the first screen printed is read after the scene has
        // woken.
        Scene.Build(args.Length > 0 ? args[0] : "example/save.json");
        var shown = Screen();
        Console.WriteLine(string.Join("\n", shown));
        // The loop runs until standard input closes, when ReadLine returns null.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            // Removing empty entries makes runs of spaces act as one separator, and a blank line
            // is skipped before anything runs or prints.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try
            {
                // Run returns false only for quit, which ends the program without printing a final
                // screen.
                if (!Run(words)) return;
                // Each command except wait advances one frame so the changes it starts take effect
                // before the screen is read; wait advances its own number of seconds instead.
                if (words[0] != "wait") Time.Advance(Time.deltaTime);
            }
            catch (Exception e)
            {
                // A failing command prints its message, but the screen is still read and compared,
                // so any change made before the failure is shown.
                Console.WriteLine("error: " + e.Message);
            }
            var now = Screen();
            if (words[0] == "show") Console.WriteLine(string.Join("\n", now));
            else
            {
                // Except compares the screens as sets, so repeated lines collapse. For example, a
                // text going from "3" to "4" prints a "+" line with "4" and then a "-" line with
                // "3".
                foreach (var l in now.Except(shown)) Console.WriteLine("+ " + l);
                foreach (var l in shown.Except(now)) Console.WriteLine("- " + l);
            }
            shown = now;
        }
    }

    /// <summary>Runs one command; false after quit.</summary>
    public static bool Run(string[] words)
    {
        // Parsing with the invariant culture reads "1.5" the same under any system locale.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "show": break;
            case "click":
                var target = Find(words[1]);
                var button = target.GetComponent<Button>();
                // An enabled, interactable Button runs its onClick. An object without a Button
                // gets a pointer click through its IPointerClickHandler. A disabled Button only
                // prints a note.
                if (button != null && button.enabled && button.interactable) button.onClick.Invoke();
                else if (button == null) target.GetComponent<IPointerClickHandler>().OnPointerClick(new PointerEventData());
                else Console.WriteLine("not interactable");
                break;
            // The whole field text is replaced by the remaining words, joined with single spaces.
            case "type": Find(words[1]).GetComponent<InputField>().text = string.Join(" ", words.Skip(2)); break;
            case "tap": GameCamera.instance.Click(Root(words[1])); break;
            // X and Z become the target position, with Y fixed at zero.
            case "move": GameCamera.instance.Drag(Root(words[1]).transform, new Vector3(Number(2), 0, Number(3))); break;
            case "drag":
                var item = Find(words[1]).GetComponent<DragItemPrefab>();
                // Each named entity in turn becomes the object under the pointer for one drag
                // step, and then one end-drag follows.
                foreach (var entity in words.Skip(2)) item.OnDrag(new PointerEventData { pointerEnter = Root(entity) });
                item.OnEndDrag(new PointerEventData());
                break;
            case "close": Find(words[1]).GetComponent<WindowBase>().Close(); break;
            case "wait": Time.Advance(Number(1)); break;
            case "quit":
                // The Game root receives OnApplicationQuit before the loop is told to stop.
                Root("Game").SendMessage("OnApplicationQuit");
                return false;
            default: Console.WriteLine("commands: show, click PATH, type PATH TEXT, tap ENTITY, move ENTITY X Z, drag PATH ENTITY..., close WINDOW, wait SECONDS, quit"); break;
        }
        return true;
    }

    /// <summary>
    /// The HUD and the floating text come first, then every open window under GUIManager; inactive
    /// windows are searched too, and only IsOpened decides.
    /// </summary>
    static IEnumerable<GameObject> Screens() =>
        new[] { Root("UIMainInterface"), Root("SoaringText") }.Concat(GUIManager.Instance.GetComponentsInChildren<WindowBase>(true).Where(w => w.IsOpened).Select(w => w.gameObject));

    /// <summary>
    /// Destroyed roots test false and are skipped, and a missing name throws instead of returning
    /// null.
    /// </summary>
    static GameObject Root(string name) => Scene.roots.FirstOrDefault(r => r && r.name == name) ?? throw new ArgumentException("no object " + name);

    /// <summary>An object by its path of names from its window or the HUD.</summary>
    public static GameObject Find(string path)
    {
        var names = path.Split('/');
        var found = Screens().FirstOrDefault(s => s.name == names[0])?.transform;
        // The first name picks a screen, and each further name picks a child with that name,
        // preferring an active one, because false sorts before true. Once nothing matches, found
        // stays null to the end.
        foreach (var name in names.Skip(1))
            found = Enumerable.Range(0, found?.childCount ?? 0).Select(i => found.GetChild(i)).Where(t => t.name == name).OrderBy(t => !t.gameObject.activeSelf).FirstOrDefault();
        // An object that exists but is inactive in the hierarchy counts as not found.
        return found != null && found.gameObject.activeInHierarchy ? found.gameObject : throw new ArgumentException("nothing at " + path);
    }

    /// <summary>One line a visible text, picture, button, input and slider of the HUD and each open window.</summary>
    public static List<string> Screen()
    {
        var lines = new List<string>();
        foreach (var screen in Screens())
        {
            // Only windows get a bracketed header line; the HUD and the floating text do not.
            if (screen.GetComponent<WindowBase>() != null) lines.Add($"[{screen.name}]");
            Describe(screen.transform, screen.name, lines);
        }
        return lines;
    }

    /// <summary>
    /// Each channel is truncated, not rounded: 0.5 gives 127, written "7f".
    /// </summary>
    static string Hex(Color c) => $"#{(int)(c.r * 255):x2}{(int)(c.g * 255):x2}{(int)(c.b * 255):x2}";

    static void Describe(Transform t, string path, List<string> lines)
    {
        // An inactive object hides its whole subtree, since its children are never visited.
        if (!t.gameObject.activeInHierarchy) return;
        // Filtering to the same GameObject keeps only this object's own components, in the order
        // GetComponentsInChildren returns them.
        foreach (var c in t.gameObject.GetComponentsInChildren<Component>(true).Where(c => c.gameObject == t.gameObject))
        {
            // White text prints without a colour; any other colour is appended in hex.
            if (c is Text text && text.enabled) lines.Add($"{path} \"{text.text}\"{(text.color.Equals(Color.white) ? "" : " " + Hex(text.color))}");
            if (c is Image image && image.enabled && image.sprite) lines.Add($"{path} [{image.sprite.name}]");
            if (c is Button button) lines.Add($"{path} (button{(button.enabled && button.interactable ? "" : ", off")})");
            if (c is InputField input) lines.Add($"{path} [input: {input.text}]");
            if (c is Mimenia.SDK.Tools.MainSlider slider) lines.Add($"{path} slider {slider.value:0.00}");
        }
        // Child paths are joined with "/", the same form that Find reads.
        for (int i = 0; i < t.childCount; i++) Describe(t.GetChild(i), path + "/" + t.GetChild(i).name, lines);
    }
}
