/*
 * Turns each typed line into one action on the running scenes: a wait of some frames, a pointer
 * event sent straight to a named object's handlers, text put into an input field, the escape key,
 * or a text dump of what the active objects show. Execute splits the line into words and
 * dispatches; every command but quit and wait is followed by exactly one Host.Frame, while wait
 * advances its own frames. Objects are named by slash paths that Find resolves against Host.Roots,
 * depth first and skipping inactive objects. Show walks the same hierarchy and prints one line per
 * object through Describe. Problems are printed as lines starting with "?" and the game keeps
 * running.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Player commands
/// <para> Description: The user's typed input: waits, pointer events, typing, keys, and the screen printed as text </para>
/// </summary>
public static class Commands
{
    #region Execute

    /// <summary>
    /// Runs one command line, then the frames it takes (one, or as many as `wait` asks). False once the game should end.
    /// </summary>
    public static bool Execute(string line_)
    {
        // RemoveEmptyEntries drops repeated spaces, so any text joined back from the words has
        // single spaces; a blank line returns before any frame runs.
        string[] words = line_.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        // Only the command word is lower-cased; object names and typed text keep their case.
        string command = words[0].ToLowerInvariant();
        switch (command)
        {
            case "quit":
                return false;
            case "wait":
                // A missing duration passes 0, which Wait still turns into one frame. This case
                // returns without the shared Host.Frame below, so a wait runs only its own frames.
                Wait(words.Length > 1 ? ParseFloat(words[1]) : 0);
                return !Host.HasQuit;
            case "click":
            case "down":
            case "up":
            case "begindrag":
            case "drag":
            case "enddrag":
                Pointer(command, words);
                break;
            case "type":
                Type(words);
                break;
            case "key":
                // Only "escape" is understood, in any case; the frame below still runs for an
                // unknown key.
                if (words.Length > 1 && words[1].ToLowerInvariant() == "escape")
                {
                    Host.ReleaseKey(KeyCode.Escape);
                }
                else
                {
                    Console.Out.WriteLine("? unknown key: " + line_);
                }
                break;
            case "show":
                // Passes the rest of the trimmed line rather than the split words, so spaces
                // inside the path are kept as typed; null means show everything.
                Show(words.Length > 1 ? line_.Trim().Substring(words[0].Length).Trim() : null);
                break;
            default:
                Console.Out.WriteLine("? unknown command: " + line_);
                break;
        }
        // Unknown commands and failed lookups also reach this point, so each non-wait line
        // advances the game by one frame.
        Host.Frame();
        return !Host.HasQuit;
    }

    private static void Wait(float seconds_)
    {
        // The duration divided by Host.FrameDuration, rounded to nearest, at least one: with a
        // 0.02 s frame, "wait 0.5" runs 25 frames and "wait 0" runs 1. The loop stops early once
        // the host has quit.
        int frames = Math.Max(1, (int)Math.Round(seconds_ / Host.FrameDuration));
        for (int i = 0; i < frames && !Host.HasQuit; i++)
        {
            Host.Frame();
        }
    }

    #endregion

    #region Pointer And Typing

    private static void Pointer(string command_, string[] words_)
    {
        float x;
        float y;
        // Coordinates are read only for non-click commands with at least one name word before two
        // numbers; a click always uses the object's own position.
        bool hasPoint = command_ != "click" && words_.Length >= 4
            && float.TryParse(words_[words_.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
            && float.TryParse(words_[words_.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
        // Example: "drag Panel Item 10 20" gives the name "Panel Item" and the point (10, 20);
        // "click OK Button" gives "OK Button". For non-click commands a name ending in two numbers
        // is read as coordinates.
        string name = hasPoint ? string.Join(" ", words_, 1, words_.Length - 3) : string.Join(" ", words_, 1, words_.Length - 1);
        GameObject target = Find(name);
        if (target == null)
        {
            Console.Out.WriteLine("? no active object named " + name);
            return;
        }
        // Without coordinates the point is the target's world position.
        Vector2 point = hasPoint
            ? new Vector2(ParseFloat(words_[words_.Length - 2]), ParseFloat(words_[words_.Length - 1]))
            : (Vector2)target.transform.position;
        Host.SetPointer(point);
        // The event data has no EventSystem and carries only the position; handlers are called
        // directly, with no raycast, on the target's own components, not on its children or
        // parents.
        PointerEventData eventData = new PointerEventData(null) { position = point };
        switch (command_)
        {
            case "click":
                foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>())
                {
                    handler.OnPointerClick(eventData);
                }
                break;
            case "down":
                foreach (IPointerDownHandler handler in target.GetComponents<IPointerDownHandler>())
                {
                    handler.OnPointerDown(eventData);
                }
                break;
            case "up":
                foreach (IPointerUpHandler handler in target.GetComponents<IPointerUpHandler>())
                {
                    handler.OnPointerUp(eventData);
                }
                break;
            case "begindrag":
                foreach (IBeginDragHandler handler in target.GetComponents<IBeginDragHandler>())
                {
                    handler.OnBeginDrag(eventData);
                }
                break;
            case "drag":
                foreach (IDragHandler handler in target.GetComponents<IDragHandler>())
                {
                    handler.OnDrag(eventData);
                }
                break;
            case "enddrag":
                foreach (IEndDragHandler handler in target.GetComponents<IEndDragHandler>())
                {
                    handler.OnEndDrag(eventData);
                }
                break;
        }
    }

    private static void Type(string[] words_)
    {
        // The field is named by the single word after "type", so its name cannot contain spaces;
        // everything after it is the text.
        GameObject target = words_.Length > 1 ? Find(words_[1]) : null;
        InputField inputField = target == null ? null : target.GetComponent<InputField>();
        if (inputField == null)
        {
            Console.Out.WriteLine("? no active input field named " + (words_.Length > 1 ? words_[1] : string.Empty));
            return;
        }
        // Replaces whatever the field held; "type name" with no text clears it.
        inputField.text = words_.Length > 2 ? string.Join(" ", words_, 2, words_.Length - 2) : string.Empty;
    }

    private static float ParseFloat(string text_)
    {
        // Invariant culture so "0.5" parses the same under any machine locale; text that is not a
        // number throws FormatException.
        return float.Parse(text_, CultureInfo.InvariantCulture);
    }

    #endregion

    #region Find

    /// <summary>
    /// The first active object matching the path `a/b/c`, its first step searched from every root, a step may be a child's index.
    /// </summary>
    public static GameObject Find(string path_)
    {
        // Example: "Header/btnBack" matches the first active object named Header anywhere, then
        // its active direct child btnBack.
        string[] steps = path_.Split('/');
        // Roots are tried in the order Host.Roots gives them and the first hit wins.
        foreach (GameObject root in Host.Roots)
        {
            GameObject found = FindFrom(root.transform, steps);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    private static GameObject FindFrom(Transform transform_, string[] steps_)
    {
        // An inactive object hides its whole subtree from the search.
        if (!transform_.gameObject.activeInHierarchy)
        {
            return null;
        }
        // If this object matches the first step but the rest of the path fails, the search still
        // goes on into its children, so a deeper object with the same name can match.
        if (transform_.name == steps_[0])
        {
            GameObject found = Follow(transform_, steps_, 1);
            if (found != null)
            {
                return found;
            }
        }
        for (int i = 0; i < transform_.childCount; i++)
        {
            GameObject found = FindFrom(transform_.GetChild(i), steps_);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    private static GameObject Follow(Transform transform_, string[] steps_, int step_)
    {
        if (step_ == steps_.Length)
        {
            return transform_.gameObject;
        }
        int index;
        // A numeric step matches the child at that index among all children, inactive ones
        // counted, or a child whose name is that number.
        bool isIndex = int.TryParse(steps_[step_], out index);
        for (int i = 0; i < transform_.childCount; i++)
        {
            Transform child = transform_.GetChild(i);
            // Each matching child is tried in turn, so a failure deeper down falls back to the
            // next matching sibling.
            if (child.gameObject.activeInHierarchy && ((isIndex && i == index) || child.name == steps_[step_]))
            {
                GameObject found = Follow(child, steps_, step_ + 1);
                if (found != null)
                {
                    return found;
                }
            }
        }
        return null;
    }

    #endregion

    #region Show

    /// <summary>
    /// Prints the active objects under the named one (all when none is named), one line each that has something to show.
    /// </summary>
    public static void Show(string path_)
    {
        if (path_ == null)
        {
            foreach (GameObject root in Host.Roots)
            {
                ShowFrom(root.transform, string.Empty);
            }
            return;
        }
        GameObject target = Find(path_);
        if (target == null)
        {
            Console.Out.WriteLine("? no active object named " + path_);
            return;
        }
        // Printed paths start at the named object, not at its root.
        ShowFrom(target.transform, string.Empty);
    }

    private static void ShowFrom(Transform transform_, string parentPath_)
    {
        if (!transform_.gameObject.activeInHierarchy)
        {
            return;
        }
        // Paths are built from names only, so a printed path can be given back to Find when the
        // names along it are unique.
        string path = parentPath_.Length == 0 ? transform_.name : parentPath_ + "/" + transform_.name;
        string details = Describe(transform_.gameObject);
        // Objects with nothing to describe print no line, but their children are still walked.
        if (details.Length > 0)
        {
            Console.Out.WriteLine(path + ": " + details);
        }
        for (int i = 0; i < transform_.childCount; i++)
        {
            ShowFrom(transform_.GetChild(i), path);
        }
    }

    /// <summary>
    /// What the object shows: text, toggle on/off, button, not interactable, alpha or fill below 1, z rotation.
    /// </summary>
    public static string Describe(GameObject gameObject_)
    {
        List<string> details = new List<string>();
        Text text = gameObject_.GetComponent<Text>();
        if (text != null && text.enabled && text.text.Length > 0)
        {
            // Line breaks are written as \n so each object stays on one output line.
            details.Add("\"" + text.text.Replace("\n", "\\n") + "\"");
        }
        InputField inputField = gameObject_.GetComponent<InputField>();
        if (inputField != null)
        {
            details.Add("input \"" + inputField.text + "\"");
        }
        Toggle toggle = gameObject_.GetComponent<Toggle>();
        if (toggle != null)
        {
            details.Add(toggle.isOn ? "on" : "off");
        }
        if (gameObject_.GetComponent<Button>() != null)
        {
            details.Add("button");
        }
        Selectable selectable = gameObject_.GetComponent<Selectable>();
        if (selectable != null && !selectable.IsInteractable())
        {
            details.Add("not interactable");
        }
        // An object with neither Graphic nor CanvasGroup stays at 1 and shows no alpha.
        float alpha = 1;
        Graphic graphic = gameObject_.GetComponent<Graphic>();
        if (graphic != null)
        {
            // A disabled Graphic counts as 0; otherwise colour alpha times CanvasRenderer alpha,
            // then times a CanvasGroup on the same object only. Example: colour 0.5, renderer 1,
            // group 0.5 prints "alpha 0.25".
            alpha = graphic.enabled ? graphic.color.a * graphic.canvasRenderer.GetAlpha() : 0;
        }
        CanvasGroup canvasGroup = gameObject_.GetComponent<CanvasGroup>();
        if (canvasGroup != null)
        {
            alpha *= canvasGroup.alpha;
        }
        if (alpha < 1)
        {
            details.Add("alpha " + alpha.ToString("0.00", CultureInfo.InvariantCulture));
        }
        Image image = gameObject_.GetComponent<Image>();
        // A fillAmount of 1 prints nothing; 0.25 prints "fill 0.250".
        if (image != null && image.fillAmount < 1)
        {
            details.Add("fill " + image.fillAmount.ToString("0.000", CultureInfo.InvariantCulture));
        }
        // localEulerAngles.z lies in 0 to 360, so a turn of -10 degrees prints "rotation 350.0";
        // values up to 0.005 count as none.
        float rotation = gameObject_.transform.localEulerAngles.z;
        if (rotation > 0.005f)
        {
            details.Add("rotation " + rotation.ToString("0.0", CultureInfo.InvariantCulture));
        }
        // Details keep a fixed order: text, input, on/off, button, not interactable, alpha, fill,
        // rotation.
        return string.Join(", ", details);
    }

    #endregion
}
