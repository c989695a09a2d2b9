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
