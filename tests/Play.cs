// Test helper: starts the game as the example does, on a data folder of its own, and plays it through
// the example's own command reader. The engine is static, so the tests run one at a time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
    public readonly string data = Path.Combine(Path.GetTempPath(), "cube-test-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter screen = new StringWriter();
    readonly Commands commands;

    public Play(params string[] lines)
    {
        commands = new Commands(screen);
        Restart();
        Run(lines);
    }

    /// <summary>A new run of the game on the same data folder.</summary>
    public void Restart()
    {
        // The scripts' static fields outlive a scene, as in one run of the game: set them as a new run has them.
        const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;
        typeof(DontDesObj).GetField("isHaveMusicBk", flags).SetValue(null, false);
        typeof(PropTips).GetField("showIndex", flags).SetValue(null, 0);
        foreach (var (field, value) in new (string, object)[] { ("time", 60f), ("score", 0), ("lastScore", 0), ("cubeRange", 1f) })
            typeof(ChanllengeMode).GetField(field, flags).SetValue(null, value);
        Scenes.Start(data);
    }

    /// <summary>Runs the command lines and returns what they printed.</summary>
    public string Run(params string[] lines)
    {
        screen.GetStringBuilder().Clear();
        foreach (string line in lines) commands.Run(line);
        return screen.ToString();
    }

    public string Show() => Run("show");

    public T Live<T>() where T : Component => Commands.All<T>().FirstOrDefault();

    public string File(string name) => System.IO.File.ReadAllText(Path.Combine(data, name));

    public static Color ColorOf(GameObject block) => block.GetComponent<Renderer>().material.color;

    /// <summary>The blocks that a click at their screen point picks: the first hit, within MouseSelete's reach.</summary>
    public static List<GameObject> Pickable(string tag = "Cube")
    {
        Transform camera = Camera.main.transform;
        return Commands.All<Renderer>().Select(r => r.gameObject).Where(block => block.tag == tag
            && Physics.Raycast(Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(block.transform.position)), out RaycastHit hit, 30)
            && hit.collider.gameObject == block
            && Vector3.Distance(block.transform.position, camera.position) <= camera.position.z + 0.5f).ToList();
    }

    public void Click(GameObject block)
    {
        Vector3 at = Camera.main.WorldToScreenPoint(block.transform.position);
        Run($"click {at.x:F1} {at.y:F1}");
    }

    public void Turn(string key) => Run("key " + key, "frames 20");

    static readonly string[] turns = { "LeftArrow", "LeftArrow", "LeftArrow", "LeftArrow", "UpArrow", "UpArrow", "UpArrow", "UpArrow" };

    /// <summary>Turns the block side after side until found gives something, and returns it.</summary>
    public T Seek<T>(Func<T> found) where T : class
    {
        for (int turn = 0; turn < turns.Length; turn++)
        {
            if (found() is { } result) return result;
            Turn(turns[turn]);
        }
        return null;
    }

    /// <summary>Turns the block until a block with that tag can be picked, and returns it.</summary>
    public GameObject Reach(string tag) => Seek(() => Pickable(tag).FirstOrDefault());

    /// <summary>Two cubes of one colour that can be picked as the block stands, if any.</summary>
    static IGrouping<Color, GameObject> PickablePair() => Pickable().GroupBy(ColorOf).FirstOrDefault(g => g.Count() > 1);

    /// <summary>Turns the block until two cubes of one colour can be picked.</summary>
    public (GameObject, GameObject) Pair()
    {
        var pair = Seek(PickablePair);
        return (pair.First(), pair.Last());
    }

    /// <summary>Clears pairs as a player does, turning the block when none shows, until pairs (or all) are gone.</summary>
    public void Clear(int pairs = int.MaxValue)
    {
        CreatCube creat = Live<CreatCube>();
        GameObject selected = null;
        for (int idle = 0, turn = 0, guard = 0; pairs > 0 && creat.baseCubeSum > 0 && guard < 500; guard++)
        {
            List<GameObject> pickable = Pickable();
            if (selected != null)
            {
                GameObject partner = pickable.FirstOrDefault(c => c != selected && ColorOf(c) == ColorOf(selected));
                if (partner != null)
                {
                    Click(partner);
                    (selected, idle) = (null, 0);
                    pairs--;
                    continue;
                }
            }
            else if (PickablePair() is { } pair)
            {
                Click(pair.First());
                Click(pair.Last());
                idle = 0;
                pairs--;
                continue;
            }
            else if (idle >= turns.Length && pickable.Count > 0)
            {
                // No pair shows on any side: pick one, then turn the block until its partner shows.
                Click(selected = pickable[0]);
                idle = 0;
                continue;
            }
            Turn(turns[turn++ % turns.Length]);
            idle++;
        }
    }

    public void Dispose() => Directory.Delete(data, true);
}
