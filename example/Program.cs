/*
 * Runs the game from text input. Main builds the main menu through Scenes, feeds each input line
 * to Run until input ends or the engine sets quit, and saves PlayerPrefs either way. Run echoes
 * each command and advances time only in whole frames through Wait or Drag, which first set the
 * Input fields the game reads. Named, Visible and Label pick and describe objects for click and
 * show.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: plays the Unity player's part. It builds the first scene, then reads one command a
/// line and turns it into frames, taps, drags, keys and outside messages, printing what happens.
/// </summary>
public static class Program
{
    const float frame = 1 / 60f;

    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Run(line);
        // quit is printed only when the engine asked to stop, not when input ran out.
        if (Engine.quit) Console.WriteLine("quit");
        PlayerPrefs.Save();
    }

    public static void Start()
    {
        Engine.sceneBuilder = Scenes.Build;
        Engine.levels = Scenes.names;
        Engine.Load("MainMenu");
    }

    public static void Run(string line)
    {
        // Empty words are dropped, so extra spaces are harmless and a blank line returns before
        // anything is echoed.
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        Console.WriteLine("> " + line.Trim());
        switch (w[0])
        {
            case "wait": Wait(float.Parse(w[1])); break;
            case "click":
                GameObject tapped = Named(w[1]);
                // Named can return an inactive object, so visibility is checked first; one frame
                // passes after the click in every case.
                if (!tapped || !Visible(tapped)) Console.WriteLine(w[1] + " is not on screen");
                else if (!Engine.Tap(tapped)) Console.WriteLine(w[1] + " can't be tapped");
                Wait(frame);
                break;
            case "drag": Drag(Named(w[1]), float.Parse(w[2]), float.Parse(w[3])); break;
            case "key":
                Input.keysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
                Wait(frame);
                break;
            case "send":
                // send looks up with GameObject.Find rather than Named and passes the fourth word
                // as the only argument, or null.
                GameObject target = GameObject.Find(w[1]);
                if (target) target.SendMessage(w[2], w.Length > 3 ? w[3] : null);
                else Console.WriteLine(w[1] + " is not there");
                Wait(frame);
                break;
            case "show":
                if (w.Length > 1) ShowObject(Named(w[1]));
                else Show();
                break;
            case "seed": UnityEngine.Random.seed = int.Parse(w[1]); break;
            default: Console.WriteLine("commands: wait S, click NAME, drag NAME DX DY, key KEY, send NAME METHOD [ARG], show [NAME], seed N"); break;
        }
    }

    static void Wait(float seconds)
    {
        // Runs round(seconds / frame) frames but at least one: wait 0.5 gives 30, wait 0 gives 1;
        // it stops early once quit is set.
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / frame)) && !Engine.quit; i++)
            Engine.Frame(frame);
    }

    /// <summary>The object of that name, an active one first.</summary>
    static GameObject Named(string name)
    {
        // OrderBy is stable, so equally active matches keep Engine.objects order; no match gives
        // null.
        return Engine.objects.Where(o => o.name == name).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();
    }

    /// <summary>A finger and the mouse go down on the object, slide over a quarter second and lift.</summary>
    static void Drag(GameObject go, float dx, float dy)
    {
        Vector3 start = Camera.main.WorldToScreenPoint(go.transform.position);
        const int steps = 15;
        // Seventeen frames, about 0.28 seconds: frame 0 begins at the object's screen point,
        // frames 1 to 15 each add a fifteenth of the offset (dx 150 moves 10 pixels a frame), and
        // frame 16 ends at the full offset.
        for (int i = 0; i <= steps + 1; i++)
        {
            Vector3 p = start + new Vector3(dx, dy, 0) * (Math.Min(i, steps) / (float)steps);
            TouchPhase phase = i == 0 ? TouchPhase.Began : i > steps ? TouchPhase.Ended : TouchPhase.Moved;
            Input.touches = new[] { new Touch { fingerId = 0, position = p, phase = phase } };
            Input.mousePosition = p;
            // Mouse down and up go only to an object with an enabled collider; the touches are set
            // either way.
            if (i == 0 && go.collider && go.collider.enabled) Engine.Mouse(go, "OnMouseDown");
            if (phase == TouchPhase.Ended && go.collider && go.collider.enabled) Engine.Mouse(go, "OnMouseUp");
            Engine.Frame(frame);
        }
        Input.touches = new Touch[0];
    }

    static bool Visible(GameObject go)
    {
        // Requires an active object with no renderer or an enabled one whose alpha is above zero,
        // and at least one enabled, active camera that sees its position.
        return go.activeInHierarchy && (!go.renderer || go.renderer.enabled && go.renderer.material.color.a > 0)
            && Engine.components.OfType<Camera>().Any(c => c.enabled && c.gameObject.activeInHierarchy && c.Sees(go.transform.position));
    }

    static string Label(GameObject go)
    {
        // Button texts are children named Label, so the button's own name is printed instead.
        return go.name == "Label" ? go.transform.parent.gameObject.name : go.name;
    }

    /// <summary>Prints the texts on screen, top to bottom.</summary>
    static void Show()
    {
        Console.WriteLine("[" + Application.loadedLevelName + "]");
        // Lists non-empty visible texts, highest rounded screen y first; texts on one row keep
        // engine order.
        foreach (TextMesh t in Engine.components.OfType<TextMesh>().Where(t => t.text != "" && Visible(t.gameObject))
                     .OrderByDescending(t => Math.Round(Camera.ScreenOf(t.transform.position).y)).ToArray())
            Console.WriteLine("  " + Label(t.gameObject) + ": " + t.text.Replace("\n", " "));
    }

    static void ShowObject(GameObject go)
    {
        if (!go) { Console.WriteLine("no such object"); return; }
        Console.WriteLine("  " + go.name + " at " + go.transform.position + (go.activeInHierarchy ? " active" : " inactive")
            + (Visible(go) ? " visible" : " hidden"));
        TextMesh text = go.GetComponent<TextMesh>();
        if (text) Console.WriteLine("  text: " + text.text.Replace("\n", " "));
        if (go.renderer)
            Console.WriteLine("  texture: " + (go.renderer.material.mainTexture ? go.renderer.material.mainTexture.name : "none")
                + ", colour " + go.renderer.material.color);
        if (go.animation) Console.WriteLine("  animation: " + (go.animation.playing ?? "none"));
    }
}
