// The host's part: plays the loaded scene from typed commands, and shows the screen as text.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Commands move the game only by setting Input and then running whole frames, so every input is
/// seen by the frames that follow it.
/// </summary>
public class Commands
{
    readonly TextWriter output;

    public Commands(TextWriter output) => this.output = output;

    /// <summary>
    /// Stops early once Host.quit is set; a count of zero or less runs no frame.
    /// </summary>
    static void Frames(int count)
    {
        for (int i = 0; i < count && !Host.quit; i++) Host.Frame();
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>Runs one command line: frames, wait, click, rdrag, key, call or show.</summary>
    public void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Doubled spaces never shift the arguments; blank lines and lines starting with # do
        // nothing, and a missing argument throws out of Run.
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        switch (words[0])
        {
            case "frames":
                Frames(int.Parse(words[1]));
                break;
            case "wait":
                // Seconds become frames by dividing by Time.deltaTime and rounding: at a delta of
                // 0.02, "wait 1.5" runs 75 frames.
                Frames((int)MathF.Round(Number(words[1]) / Time.deltaTime));
                break;
            case "click":
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                // The left button is down for one frame and up the next, so scripts see the press
                // and the release in separate frames at one point.
                Input.SetMouseButton(0, true);
                Frames(1);
                Input.SetMouseButton(0, false);
                Frames(1);
                break;
            case "rdrag":
                Vector3 from = new Vector3(Number(words[1]), Number(words[2]), 0), to = new Vector3(Number(words[3]), Number(words[4]), 0);
                Input.mousePosition = from;
                Input.SetMouseButton(1, true);
                Frames(1);
                // From 100 100 to 200 150, each of the five steps sets Mouse X to 2 and Mouse Y to
                // 1 and moves the pointer by 20 and 10, ending on the target.
                for (int step = 1; step <= 5; step++)
                {
                    // Unity's mouse axes give the pointer's move in a frame times a sensitivity of 0.1.
                    Input.SetAxis("Mouse X", (to.x - from.x) / 5 * 0.1f);
                    Input.SetAxis("Mouse Y", (to.y - from.y) / 5 * 0.1f);
                    Input.mousePosition = from + (to - from) * (step / 5f);
                    Frames(1);
                }
                Input.SetMouseButton(1, false);
                Frames(1);
                break;
            case "key":
                // The name must match a KeyCode member exactly, such as UpArrow, or Enum.Parse
                // throws.
                Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                Frames(1);
                break;
            case "call":
                Call(words[1], words.Skip(2).ToArray());
                break;
            case "show":
                Show();
                break;
            default:
                output.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>What a bound button, toggle or slider does: a public handler on the live component of that type.</summary>
    void Call(string handler, string[] args)
    {
        string[] parts = handler.Split('.');
        // The type is looked up by name in the game's assembly, the one holding PauseUI; the
        // target is the first live instance found, and GetMethod sees public methods only.
        Type type = typeof(PauseUI).Assembly.GetType(parts[0]);
        Component target = type == null ? null : (Component)UnityEngine.Object.FindObjectsOfType(type).FirstOrDefault();
        MethodInfo method = type?.GetMethod(parts[1]);
        if (target == null || method == null)
        {
            output.WriteLine("no " + handler + " here");
            return;
        }
        // Given words fill the parameters in order, parsed for int, float and bool and passed as
        // text otherwise; later parameters take their declared default. For a handler taking (int,
        // bool), "3 true" gives 3 and true.
        object[] values = method.GetParameters().Select((p, i) => i >= args.Length ? p.DefaultValue
            : p.ParameterType == typeof(int) ? int.Parse(args[i])
            : p.ParameterType == typeof(float) ? Number(args[i])
            : p.ParameterType == typeof(bool) ? bool.Parse(args[i])
            : (object)args[i]).ToArray();
        // DoNotWrapExceptions lets a handler's exception surface as itself, not inside a
        // TargetInvocationException.
        method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, values, null);
        // The handler's own frame, then the next one, which is the first of a scene that it loads.
        Frames(2);
    }

    public static T[] All<T>() where T : Component => UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

    static string Point(Vector3 p) => $"{p.x:F0} {p.y:F0} depth {p.z:F1}";

    /// <summary>The screen as text: scene, texts, panels, images, sliders, toggles, buttons, blocks and saved keys.</summary>
    public void Show()
    {
        // The level index picks its name from Scenes.names, so that array must keep the order in
        // which Scenes.Start registers the scenes.
        output.WriteLine("scene " + Scenes.names[Application.loadedLevel]);
        // Labels directly under a button are left to the button line.
        foreach (Text t in All<Text>().Where(t => t.enabled && t.text != "" && t.transform.parent?.GetComponent<Button>() == null)) output.WriteLine($"text {t.name}: {t.text}");
        foreach (Animator a in All<Animator>().Where(a => a.state != null)) output.WriteLine($"panel {a.name}: {a.state}");
        // Images on a button or directly under one are left to the button line; colour shows only
        // when not white, fill only below 1 (0.5 prints " fill 0.50").
        foreach (Image i in All<Image>().Where(i => i.transform.parent?.GetComponent<Button>() == null && i.GetComponent<Button>() == null))
            output.WriteLine($"image {i.name}: {i.sprite?.name ?? "-"}" + (i.color != Color.white ? " " + i.color : "") + (i.fillAmount < 1 ? $" fill {i.fillAmount:F2}" : "") + (i.enabled ? "" : " hidden"));
        foreach (Slider s in All<Slider>()) output.WriteLine($"slider {s.name}: {s.value:F1} of {s.minValue:F0}..{s.maxValue:F0}" + (s.interactable ? "" : " locked"));
        foreach (Toggle t in All<Toggle>()) output.WriteLine($"toggle {t.name}: {(t.isOn ? "on" : "off")}" + (t.interactable ? "" : " locked"));
        foreach (Button b in All<Button>())
        {
            // GetComponentsInChildren returns the button's own Image first, so skipping one leaves
            // its stars.
            string stars = string.Join(" ", b.GetComponentsInChildren<Image>().Skip(1).Select(i => i.enabled ? i.sprite?.name ?? "-" : "hidden"));
            output.WriteLine($"button {b.name}: {(b.interactable ? "on" : "off")} {b.image.sprite?.name ?? "-"} {stars} {b.GetComponentInChildren<Text>()?.text}".TrimEnd());
        }
        Camera camera = Camera.main;
        // Nearest first by screen depth; the sort is stable, so at equal depth cubes list before
        // props and props before walls.
        var blocks = new[] { "Cube", "Prop", "Wall" }.SelectMany(tag => All<Renderer>().Where(r => r.tag == tag))
            .Select(r => (block: r, at: camera.WorldToScreenPoint(r.transform.position))).OrderBy(b => b.at.z);
        foreach (var (block, at) in blocks)
        {
            Prop prop = block.GetComponent<Prop>();
            output.WriteLine($"{block.tag.ToLower()} {(prop != null ? prop.propID.ToString() : block.material.color.ToString())} at {Point(at)}");
        }
        string prefs = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        // Each saved line is split on tabs and printed as its first field = its third, so each
        // line needs at least three fields.
        if (File.Exists(prefs)) output.WriteLine("prefs " + string.Join(" ", File.ReadLines(prefs).Select(l => l.Split('\t')).Select(p => p[0] + "=" + p[2])));
        output.WriteLine("end");
    }
}
