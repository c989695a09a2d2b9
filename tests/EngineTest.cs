using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts with no objects, fresh time and input, and an empty data folder.</summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "bowling-test-" + Guid.NewGuid().ToString("N"));

    protected EngineTest()
    {
        HostLoop.Reset();
        // A fresh start: the ad wrapper makes its callback objects again.
        typeof(Adunion4Unity).GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        HostLoop.PersistentDataPath = dataPath;
        Directory.CreateDirectory(dataPath);
        GameData.Load();
    }

    public void Dispose()
    {
        HostLoop.Reset();
        Directory.Delete(dataPath, true);
    }

    /// <summary>The host's lobby, after the splash's PlayGame, with a network.</summary>
    protected static void StartLobby()
    {
        GlobalVariable.isSplash = true;
        GlobalVariable.championshipsLevel = 1;
        GlobalVariable.vsBattle = null;
        GlobalVariable.personalIsCompleted = false;
        HostLoop.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Scenes.Register();
        HostLoop.LoadScene(0);
        HostLoop.Run(0.5f);
        Assert.True(Commands.Click("PlayGame"));
        HostLoop.Run(0.5f);
    }

    /// <summary>Runs frames until done, at most seconds of game time.</summary>
    protected static void RunUntil(Func<bool> done, float seconds)
    {
        // Web requests and sockets answer in real time, so each frame takes a moment of it too.
        for (float t = 0; t < seconds && !done(); t += 1f / 60f)
        {
            HostLoop.Step();
            System.Threading.Thread.Sleep(1);
        }
        Assert.True(done());
    }

    /// <summary>A throw: the host's swipe up the screen, one input a frame.</summary>
    protected static void Throw()
    {
        foreach (Action input in Commands.Swipe(new Vector3(540, 600, 0), new Vector3(540, 1400, 0)))
        {
            input();
            HostLoop.Step();
        }
    }

    /// <summary>The words of the active texts below the named object.</summary>
    protected static string Shown(string name)
    {
        return string.Join(" ", Commands.Show(name));
    }

    /// <summary>A scene object holding one script, woken as a scene load wakes it.</summary>
    protected static T Make<T>(string name = null, Action<T> setup = null) where T : Component
    {
        T made = null;
        HostLoop.Build(() =>
        {
            made = new GameObject(name ?? typeof(T).Name).AddComponent<T>();
            if (setup != null) setup(made);
        });
        return made;
    }
}
