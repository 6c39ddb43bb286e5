using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One launch of the game as the example host makes it: the game and the engine's stand-in are
/// loaded anew, as a new process has them, the saved data is cleared and seeded (a relaunch keeps
/// it), the root object gets GameLogic, and frames of 1/30 s run. Output holds what was printed.
/// </summary>
sealed class Game : AssemblyLoadContext
{
    readonly Assembly engine, game;
    readonly StringWriter output = new StringWriter();

    Game(bool clear, (string, object)[] saved, int frames)
    {
        engine = LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Stubs.dll"));
        game = LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Game.dll"));
        Console.SetOut(output);
        if (clear)
        {
            Call("UnityEngine.PlayerPrefs", "DeleteAll");
        }
        foreach (var (key, value) in saved)
        {
            Call("UnityEngine.PlayerPrefs", value is int ? "SetInt" : "SetString", key, value);
        }
        dynamic root = Activator.CreateInstance(Type("UnityEngine.GameObject"), "GameLogic");
        root.AddComponent(Type("GameLogic"));
        Frames(frames);
    }

    public static Game Launch(params (string, object)[] saved) => new Game(true, saved, 4);
    public static Game FirstFrame() => new Game(true, [], 1);
    public static Game Relaunch() => new Game(false, [], 4);
    public static string Today => DateTime.Now.ToString();
    public static string Yesterday => DateTime.Now.AddDays(-1).ToString();

    protected override Assembly Load(AssemblyName name) => name.Name == "Stubs" ? engine : null;

    public string Output => output.ToString();
    public Type Type(string name) => game.GetType(name) ?? engine.GetType(name);
    public dynamic Static(string type, string field) => Type(type).GetField(field).GetValue(null);
    public dynamic Single(string type) => Type("Singleton`1").MakeGenericType(Type(type)).GetProperty("Instance").GetValue(null);
    public dynamic Page(string type) => Single("UIManager").GetType().GetMethod("GetPage").MakeGenericMethod(Type(type)).Invoke(Single("UIManager"), null);
    public dynamic Saved(string key) => Call("UnityEngine.PlayerPrefs", "GetString", key, "");
    public dynamic Player => Single("GameEntityManager").playerCtrl;

    public object Call(string type, string method, params object[] args) =>
        Type(type).GetMethod(method, args.Select(arg => arg.GetType()).ToArray()).Invoke(null, args);

    public void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Call("UnityEngine.EngineLoop", "RunFrame", 1f / 30);
        }
    }

    public void Wait(double seconds) => Frames((int)Math.Ceiling(seconds * 30));

    /// <summary>Taps the shown button whose path ends with name, then runs a frame.</summary>
    public void Tap(string name)
    {
        Assert.True((bool)Call("UnityEngine.EngineLoop", "Tap", name), name);
        Frames(1);
    }

    public void Drag(string name, float dx, float dy)
    {
        Assert.True((bool)Call("UnityEngine.EngineLoop", "Drag", name, dx, dy), name);
        Frames(1);
    }

    /// <summary>The component of that type on the shown node whose path ends with name, or null.</summary>
    public dynamic Get(string name, string component = "UnityEngine.Transform") =>
        ((dynamic)Call("UnityEngine.EngineLoop", "Find", name, Type(component)))?.GetComponent(Type(component));

    public bool Shown(string name) => Get(name) != null;
    public string Text(string name) => Get(name, "UnityEngine.UI.Text")?.text;

    /// <summary>Plays, runs forward for half a second, then steers off the road until no life is left.</summary>
    public void Die()
    {
        Tap("Button_Play");
        Wait(0.5);
        Drag("TouchPanel", 300, 0);
        Wait(1.7);
    }

    /// <summary>Dies and lets the revive offer run out, which opens the result panel.</summary>
    public void EndRun()
    {
        Die();
        Wait(6);
    }
}
