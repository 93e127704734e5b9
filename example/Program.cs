// The start: does Unity's part for the game. It registers the scenes, runs the engine stand-in's
// frame loop at a fixed step from build index 0 (or the game scene in edit mode with "editor"),
// and takes the player's input typed on standard input, one command a line.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Drives the game from text commands. Each command sets input or calls handlers directly, then
/// advances the engine whole frames of step seconds through frames, so a command's effects show
/// only after its frames have run.
/// </summary>
public static class Program
{
    /// <summary>
    /// Seconds per frame. A game second is 30 frames, so frames(1) runs 30 frames and frames(0.5)
    /// runs 15.
    /// </summary>
    public const float step = 1 / 30f;
    /// <summary>
    /// Stick direction for the current stick command. It is zero between commands and is applied
    /// only while the touch controls are shown.
    /// </summary>
    static Vector2 stick;

    public static void Main(string[] args)
    {
        Scenes.editor = Array.IndexOf(args, "editor") >= 0;
        Scenes.register();
        // Build index 0 is the splash screen registered in Scenes.register. The cast gives both
        // branches the type object, so the key is either the string "game" or the int 0.
        Engine.loadScene(Scenes.editor ? (object)"game" : 0);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            run(line);
    }

    public static void run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        try
        {
            switch (words[0])
            {
                case "wait": frames(number(words, 1)); break;
                case "key": hold(words[1].Split('+'), number(words, 2)); break;
                // Example: "stick 1 0 2 Space" pushes right for 60 frames while Space is held.
                // Without a fourth argument no key is held, and the stick goes back to zero
                // afterwards.
                case "stick": stick = new Vector2(number(words, 1), number(words, 2)); hold(words.Length > 4 ? words[4].Split('+') : new string[0], number(words, 3)); stick = Vector2.zero; break;
                // One frame runs so that scripts read the new position.
                case "mouse": Input.mousePosition = new Vector3(number(words, 1), number(words, 2)); frames(0); break;
                // The text is every word after the name, joined by single spaces. "type NAME"
                // alone sets an empty text.
                case "type": find(words[1]).GetComponent<InputField>().text = string.Join(" ", words, 2, words.Length - 2); frames(0); break;
                case "click": click(find(words[1])); break;
                case "drag": drag(new Vector2(number(words, 1), number(words, 2)), new Vector2(number(words, 3), number(words, 4))); break;
                case "show": show(words.Length > 1 ? words[1] : null); break;
                default: Console.WriteLine("commands: wait S, key K[+K] [S], stick X Y S [K+K], mouse X Y, type NAME TEXT, click NAME, drag X1 Y1 X2 Y2, show [NAME]"); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is NullReferenceException)
        {
            // Bad numbers, unknown key names, missing arguments and absent objects all land here.
            // The command is skipped and the input loop goes on.
            Console.WriteLine("can't do \"" + line + "\": " + e.Message);
        }
    }

    static float number(string[] words, int index)
    {
        // A missing argument counts as 0, which for a duration means a single frame.
        return index < words.Length ? float.Parse(words[index], CultureInfo.InvariantCulture) : 0;
    }

    /// <summary>Runs the frames of that many seconds, one at least. The touch stick moves only
    /// while the touch controls are shown.</summary>
    static void frames(float seconds)
    {
        // Durations are rounded to whole frames, with at least one. For example, 0.01 s gives 0.3,
        // which rounds to 0 and so runs one frame.
        int count = Math.Max(1, (int)Math.Round(seconds / step));
        for (int i = 0; i < count && !Application.quitRequested; i++)
        {
            // Checked every frame, because any frame may show or hide the object named InControl.
            bool touch = GameObject.Find("InControl") != null;
            InControl.InputManager.ActiveDevice.Direction.X = touch ? stick.x : 0;
            InControl.InputManager.ActiveDevice.Direction.Y = touch ? stick.y : 0;
            Engine.frame(step);
        }
    }

    /// <summary>Holds the keys joined by '+' together.</summary>
    static void hold(string[] names, float seconds)
    {
        // Names are matched without regard to case. An unknown name throws before any key goes
        // down, so no key is left held.
        KeyCode[] keys = Array.ConvertAll(names, name => Enum.Parse<KeyCode>(name, true));
        foreach (KeyCode key in keys)
            Input.setKey(key, true);
        frames(seconds);
        foreach (KeyCode key in keys)
            Input.setKey(key, false);
    }

    static GameObject find(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null)
            throw new ArgumentException("no active object " + name);
        return go;
    }

    /// <summary>A Button is clicked when interactable; anything else through OnMouseUpAsButton,
    /// which Unity sends only to an enabled collider.</summary>
    static void click(GameObject go)
    {
        Button button = go.GetComponent<Button>();
        if (button != null)
        {
            if (button.interactable)
                button.onClick.Invoke();
        }
        else
            foreach (Behaviour c in go.GetComponents<Behaviour>())
                if ((c is Collider || c is Collider2D) && c.enabled)
                {
                    go.SendMessage("OnMouseUpAsButton");
                    break;
                }
        // A frame runs even when nothing was clicked, for example on a button that is off.
        frames(0);
    }

    /// <summary>Drags what lies under the first point to the second, as the event system would.</summary>
    static void drag(Vector2 from, Vector2 to)
    {
        // The target is the topmost raycast image at the first point, which need not be the object
        // that handles the drag.
        GameObject target = under(from);
        if (target == null)
            throw new ArgumentException("nothing to drag at " + from);
        PointerEventData data = new PointerEventData { position = from };
        // Enter and exit events go to the target and to every one of its ancestors, because send
        // walks up the tree.
        send<IPointerEnterHandler>(target, h => h.OnPointerEnter(data));
        GameObject dragged = target;
        // The dragged object is the nearest of the target and its ancestors that has an
        // IDragHandler. When there is none, only the enter event has been sent.
        while (dragged != null && dragged.GetComponent<IDragHandler>() == null)
            dragged = dragged.transform.parent != null ? dragged.transform.parent.gameObject : null;
        if (dragged == null)
            return;
        foreach (IBeginDragHandler h in dragged.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
        // The order is: begin, a frame, then exit and enter if the point now lies over another
        // image, one drag event, a frame, end, and a final frame.
        frames(0);
        data.position = to;
        GameObject over = under(to);
        if (over != target)
        {
            send<IPointerExitHandler>(target, h => h.OnPointerExit(data));
            if (over != null)
                send<IPointerEnterHandler>(over, h => h.OnPointerEnter(data));
        }
        foreach (IDragHandler h in dragged.GetComponents<IDragHandler>()) h.OnDrag(data);
        frames(0);
        foreach (IEndDragHandler h in dragged.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
        frames(0);
    }

    static void send<T>(GameObject go, Action<T> action)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
            foreach (T handler in t.gameObject.GetComponents<T>())
                action(handler);
    }

    /// <summary>The topmost raycast target image that holds the point: the last one drawn.</summary>
    static GameObject under(Vector2 point)
    {
        GameObject top = null;
        // Roots and children are visited depth first, and each hit overwrites the previous one, so
        // the image reached last wins.
        foreach (GameObject root in Engine.objects.ToArray())
            if (root.transform.parent == null)
                under(root.transform, point, ref top);
        return top;
    }

    static void under(Transform t, Vector2 point, ref GameObject top)
    {
        if (!t.gameObject.activeSelf)
            return;
        Image image = t.GetComponent<Image>();
        RectTransform rect = t as RectTransform;
        if (image != null && image.raycastTarget && rect != null)
        {
            // The rectangle is centred on the object's position and is never rotated. A sizeDelta
            // of (50, 50) at scale 1 gives a half of (25, 25), so a point counts when it lies
            // within 25 of the centre on each axis.
            Vector2 half = Vector2.Scale(rect.sizeDelta, rect.lossyScale) / 2, d = point - (Vector2)t.position;
            if (Math.Abs(d.x) <= half.x && Math.Abs(d.y) <= half.y)
                top = t.gameObject;
        }
        foreach (Transform child in t)
            under(child, point, ref top);
    }

    static void show(string name)
    {
        foreach (GameObject root in Engine.objects.ToArray())
            if (root.transform.parent == null)
                show(root.transform, name, "");
    }

    static void show(Transform t, string name, string indent)
    {
        if (!t.gameObject.activeSelf)
            return;
        // Names match as substrings, so "show Btn" lists every active object whose name contains
        // Btn.
        if (name == null || t.name.Contains(name))
        {
            string text = t.GetComponent<Text>()?.text ?? t.GetComponent<TextMesh>()?.text ?? t.GetComponent<InputField>()?.text;
            Button button = t.GetComponent<Button>();
            Console.WriteLine(indent + t.name + " " + t.position + (text != null ? " \"" + text + "\"" : "") + (button != null && !button.interactable ? " (off)" : ""));
        }
        foreach (Transform child in t)
            show(child, name == null || t.name.Contains(name) ? null : name, indent + "  ");
    }
}
