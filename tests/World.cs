using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the start (example/) on a fresh engine, and small objects built in a test.</summary>
static class World
{
    public static void Reset()
    {
        EngineLoop.Reset();
        Player.Instances.Clear();
        Dreamer.Instances.Clear();
    }

    /// <summary>A new run of the program, in scene 0.</summary>
    public static string Start()
    {
        Reset();
        return Capture(Program.Start);
    }

    /// <summary>A new run, in the main scene once its intro is over.</summary>
    public static void MainScene()
    {
        Start();
        SceneManager.LoadScene(Scenes.MainScene);
        Play("frames 102");
    }

    /// <summary>Plays input lines as the program reads them and returns what it printed.</summary>
    public static string Play(params string[] lines) => Capture(() => lines.ToList().ForEach(Program.Do));

    static string Capture(System.Action action)
    {
        TextWriter console = System.Console.Out;
        var output = new StringWriter();
        System.Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            System.Console.SetOut(console);
        }
        return output.ToString();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            EngineLoop.Frame();
    }

    public static Damage Hit(int points)
    {
        var damage = new GameObject("Hit").AddComponent<Damage>();
        damage.DamagePoints = points;
        return damage;
    }

    public static GameObject Find(string name) => Object.FindObjectsOfType<Transform>(true).First(t => t.name == name).gameObject;
}
