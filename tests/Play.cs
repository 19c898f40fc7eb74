// Test helper: starts the game as the example does, on a data folder of its own, and plays it through
// the example's own command reader. The engine is static, so the tests run one at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
    public readonly string data = Path.Combine(Path.GetTempPath(), "cube-test-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter screen = new StringWriter();
    readonly Commands commands;

    public Play()
    {
        // The scripts' static fields outlive a scene, as in one run of the game: set them as a new run has them.
        typeof(DontDesObj).GetField("isHaveMusicBk", Flags).SetValue(null, false);
        typeof(PropTips).GetField("showIndex", Flags).SetValue(null, 0);
        foreach (var (field, value) in new (string, object)[] { ("time", 60f), ("score", 0), ("lastScore", 0), ("cubeRange", 1f) })
            typeof(ChanllengeMode).GetField(field, Flags).SetValue(null, value);
        Scenes.Start(data);
        commands = new Commands(screen);
    }

    const System.Reflection.BindingFlags Flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;

    /// <summary>Runs the command lines and returns what they printed.</summary>
    public string Run(params string[] lines)
    {
        screen.GetStringBuilder().Clear();
        foreach (string line in lines) commands.Run(line);
        return screen.ToString();
    }

    public T Live<T>() where T : Component => (T)UnityEngine.Object.FindObjectsOfType(typeof(T)).FirstOrDefault();

    public string File(string name) => System.IO.File.ReadAllText(Path.Combine(data, name));

    public void Dispose() => Directory.Delete(data, true);
}
