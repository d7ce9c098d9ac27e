using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using NSGameData;
using RemoteConfig;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as a new process starts it, in its own data folder, driven like the console; fails the
/// test on any exception the game logged.
/// </summary>
public sealed class GameWorld : IDisposable
{
    private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Static;
    private readonly StringWriter output = new StringWriter();
    private readonly TextWriter console = Console.Out;
    private int read;

    public string Folder { get; } = Directory.CreateTempSubdirectory("game-tests").FullName;

    public List<string> Exceptions { get; } = new List<string>();

    public static GameWorld Start(Action<GameWorld> setup = null, bool selfGame = false)
    {
        var world = new GameWorld();
        Console.SetOut(world.output);
        Application.logMessageReceived += world.OnLog;
        world.Restart(setup, selfGame);
        return world;
    }

    /// <summary>
    /// Ends the running game (its PlayerPrefs written) and starts a fresh one on the same folder.
    /// </summary>
    public void Restart(Action<GameWorld> setup = null, bool selfGame = false)
    {
        EngineHost.NewWorld();
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Folder);
        Environment.SetEnvironmentVariable("REMOTE_CONFIG_FILE", null);
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", null);
        typeof(GameData).GetField("_instance", Hidden).SetValue(null, null);
        typeof(RoomColorizer).GetField("overrideWallpaper", Hidden).SetValue(null, false);
        RemoteConfigUpdater.Ready = BonusLevels.overrideLava = BonusLevels.LavaPlaced = UITutorial.pause = false;
        RoomColorizer.ChromaFloor = RoomColorizer.ChromaWall = RoomColorizer.ChromaKey = RoomColorizer.AroundColor = false;
        UiScreenHello.OnConsentDialogShownEvent = null;
        Time.timeScale = 1;
        UnityEngine.Random.InitState(1234);
        setup?.Invoke(this);
        EngineHost.RunInitializeOnLoadMethods();
        MainScene.Build(selfGame);
        EngineHost.Frame();
    }

    /// <summary>
    /// Runs console commands; answers what they printed.
    /// </summary>
    public string Run(params string[] commands)
    {
        foreach (var command in commands)
        {
            Program.Execute(command);
        }
        var text = output.ToString().Substring(read);
        read += text.Length;
        return text;
    }

    public static T Find<T>(string name) where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(component => component.name == name || component.name == name + "(Clone)");
    }

    public static EUIType? Top => UIController.Instance.TopScreen?.ScreenType;

    public static GameData Data => GameData.Instance;

    public static StateGameManager.State State => StateGameManager.Instance.CurrentState;

    public static Vector3 Bottle => PlayerBottleManager.Instance.transform.position;

    public static void Near(float expected, float actual)
    {
        Assert.InRange(actual, expected - 0.06f, expected + 0.06f);
    }

    /// <summary>
    /// Stores a save as an earlier run of the game left it (call before the game reads it).
    /// </summary>
    public static void Save(string json)
    {
        PlayerPrefs.SetString(typeof(GameData).FullName + "_save_v001", json);
    }

    public void UseRemoteConfig(string json)
    {
        var path = Path.Combine(Folder, "config.json");
        File.WriteAllText(path, json);
        Environment.SetEnvironmentVariable("REMOTE_CONFIG_FILE", path);
    }

    /// <summary>
    /// Plays the level, a tap each time the bottle has settled, until it ends; answers the log.
    /// </summary>
    public string Play()
    {
        var log = Run("click Play");
        for (var taps = 0; State == StateGameManager.State.GamePlay && taps < 12; taps++)
        {
            log += Run("tap", "wait 2");
        }
        return log + Run("wait 0.5");
    }

    private void OnLog(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Exception)
        {
            Exceptions.Add(condition + "\n" + stackTrace);
        }
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Console.SetOut(console);
        EngineHost.NewWorld();
        Directory.Delete(Folder, true);
        Assert.Empty(Exceptions);
    }
}
