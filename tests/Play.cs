using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the start's scenes with PlayerPrefs of the test's own; the engine is static, so one test at
/// a time.
/// </summary>
public abstract class Play : IDisposable
{
    readonly string prefs = Path.GetTempFileName();

    protected Play()
    {
        File.Delete(prefs);
        Scenes.Boot(prefs);
        UnityEngine.Random.InitState(7);
    }

    public void Dispose() { File.Delete(prefs); }

    protected static void Load(int scene)
    {
        Engine.LoadScene(scene);
        Engine.Frame(1 / 60f);
    }

    // The menu seeds the stored stats, then a run starts on that map in that regime.
    protected static void StartRun(int regime = 0, int map = 0)
    {
        Load(0);
        PlayerPrefs.SetInt("GameRegime", regime);
        PlayerPrefs.SetInt("currmap", map);
        Load(1);
    }

    // A UI event or key, as the start's command line gives it, then one frame.
    protected static void Do(string command)
    {
        Assert.True(Program.Command(command.Split(' ')));
        Engine.Frame(1 / 60f);
    }

    protected static void ShootOnce()
    {
        Do("GameManager.Shoot true");
        Do("GameManager.Shoot false");
    }

    protected static void Wait(float seconds) { Engine.Run(seconds); }

    protected static GameObject Obj(string name) { return Engine.SceneObjects.FirstOrDefault(g => g.name == name); }

    protected static int Count(string name) { return Engine.SceneObjects.Count(g => g.name == name); }

    protected static string Label(string name) { return Obj(name).GetComponent<Text>().text; }

    protected static bool Shown(string name) { return Obj(name).activeSelf; }

    protected static int Pref(string key) { return PlayerPrefs.GetInt(key); }

    protected static int Logged(string text) { return Debug.lines.Count(l => l.Contains(text)); }
}
