using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs work queued from other threads (the lan sockets) on the main thread, in Update. Survives
/// scene loads and keeps one copy.
/// </summary>
public class Loom : MonoBehaviour {
    private static Loom instance;
    private static List<Action> actions = new List<Action>();

    void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    public static void QueueOnMainThread(Action action)
    {
        lock (actions)
        {
            actions.Add(action);
        }
    }

    void Update()
    {
        Action[] current;
        lock (actions)
        {
            if (actions.Count == 0)
            {
                return;
            }
            current = actions.ToArray();
            actions.Clear();
        }
        foreach (Action action in current)
        {
            action();
        }
    }
}
