/*
 * Runs the game headless. It parses the command line, starts a background thread that copies
 * standard input lines into a blocking collection, registers the scenes and loads scene 0, then
 * steps the host loop one frame at a time. Each frame does at most one piece of input work, in
 * priority order: a queued swipe step, one tick of a pending wait, or one new line handed to
 * Execute. The loop ends on quit, or once standard input is closed and every line read from it has
 * been run.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;
using UnityEngine;

/// <summary>
/// Host.exe [--data DIR] [--server URL] [--lan-broadcast ADDRESS]: builds the scenes, runs the
/// frames at 60 a second and reads actions from standard input, one a line.
/// </summary>
public static class Program
{
    const float FrameTime = 1f / 60f;
    /// <summary>
    /// The reader thread fills this and the frame loop drains it, so a frame never blocks waiting
    /// for input.
    /// </summary>
    static readonly BlockingCollection<string> lines = new BlockingCollection<string>();
    static readonly Queue<Action> inputs = new Queue<Action>();
    static int waitFrames;
    static bool quit;

    public static int Main(string[] args)
    {
        GlobalVariable.usersServer = "http://127.0.0.1:8080";
        GlobalVariable.lanBroadcast = IPAddress.Loopback;
        // Each recognised option consumes the next argument as its value and skips it with i++.
        // --server also drops trailing slashes. An option given last, an unknown word, or an
        // address that does not parse prints the usage and exits with code 2.
        for (int i = 0; i < args.Length; i++)
        {
            string value = i + 1 < args.Length ? args[i + 1] : null;
            IPAddress broadcast;
            if (args[i] == "--data" && value != null) HostLoop.PersistentDataPath = value;
            else if (args[i] == "--server" && value != null) GlobalVariable.usersServer = value.TrimEnd('/');
            else if (args[i] == "--lan-broadcast" && IPAddress.TryParse(value, out broadcast)) GlobalVariable.lanBroadcast = broadcast;
            else
            {
                Console.Error.WriteLine("usage: Host.exe [--data DIR] [--server URL] [--lan-broadcast ADDRESS]");
                return 2;
            }
            i++;
        }
        System.IO.Directory.CreateDirectory(HostLoop.PersistentDataPath);

        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null) lines.Add(line);
            // ReadLine returns null at end of input, and CompleteAdding then lets the loop see
            // IsCompleted once the collection is empty.
            lines.CompleteAdding();
        });
        // A background thread does not keep the process alive, so a ReadLine still blocked cannot
        // hold up exit.
        reader.IsBackground = true;
        reader.Start();

        Scenes.Register();
        HostLoop.LoadScene(0);
        Stopwatch clock = Stopwatch.StartNew();
        for (long frame = 1; !quit; frame++)
        {
            string line;
            // Only one branch runs per frame, so every action, swipe step and waited frame is
            // followed by a Step. IsCompleted is checked last, so lines still queued after end of
            // input are run first.
            if (inputs.Count > 0) inputs.Dequeue()();
            else if (waitFrames > 0) waitFrames--;
            else if (lines.TryTake(out line)) Execute(line);
            else if (lines.IsCompleted) break;
            HostLoop.Step(FrameTime);
            // This keeps frames on the wall clock: frame 60 is due at 1000 ms, so with 990 ms
            // elapsed it sleeps 10. When the loop is behind, frames run back to back until they
            // catch up.
            int sleep = (int)(frame * 1000 / 60 - clock.ElapsedMilliseconds);
            if (sleep > 0) Thread.Sleep(sleep);
        }
        if (HostLoop.Errors.Count > 0) Console.Error.WriteLine("Host: " + HostLoop.Errors.Count + " exception(s), printed above as \"Error:\"");
        Console.Out.Flush();
        // The game's LAN threads would keep the process alive.
        Environment.Exit(0);
        return 0;
    }

    static void Execute(string line)
    {
        // A null separator splits on any whitespace, so blank lines and lines starting with #
        // return here without being echoed.
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        Console.WriteLine("> " + line.Trim());
        string rest = words.Length > 1 ? string.Join(" ", words.Skip(1)) : null;
        float seconds;
        KeyCode key;
        switch (words[0])
        {
            case "click":
                try
                {
                    // An exception from the click is recorded in HostLoop.Errors, which is counted
                    // at exit, and the loop carries on.
                    if (!Commands.Click(rest)) Console.WriteLine("No active button named " + rest);
                }
                catch (Exception e)
                {
                    HostLoop.Errors.Add(e);
                    UnityEngine.Debug.LogError(e);
                }
                break;
            case "key":
                // Names match KeyCode without regard to case, so "key space" presses Space. A bare
                // "key" gives a null rest, which TryParse rejects.
                if (Enum.TryParse(rest, true, out key)) HostLoop.PressKey(key);
                else Console.WriteLine("No key named " + rest);
                break;
            case "type":
                // The text is the rest of the line after the name and one space, spaces kept.
                int end = words.Length > 1 ? line.IndexOf(words[1], line.IndexOf(words[0]) + words[0].Length) + words[1].Length : 0;
                if (words.Length < 2 || !Commands.Type(words[1], end < line.Length ? line.Substring(end + 1) : "")) Console.WriteLine("No active input field named " + words.ElementAtOrDefault(1));
                break;
            case "swipe":
                float[] p = Numbers(words.Skip(1));
                // Swipe's steps are queued here rather than run, and the loop plays them one per
                // frame.
                if (p == null || p.Length != 4) Console.WriteLine("swipe takes X1 Y1 X2 Y2");
                else foreach (Action input in Commands.Swipe(new Vector3(p[0], p[1], 0), new Vector3(p[2], p[3], 0))) inputs.Enqueue(input);
                break;
            case "wait":
                // Seconds are rounded to frames at 60 a second: 0.5 gives 30 and 0.01 gives 1.
                // Zero or a negative value leaves waitFrames at or below zero, which the loop
                // treats as no wait.
                if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) waitFrames = (int)Math.Round(seconds * 60);
                else Console.WriteLine("wait takes SECONDS");
                break;
            case "show":
                foreach (string text in Commands.Show(rest)) Console.WriteLine(text);
                break;
            case "quit":
                quit = true;
                break;
            default:
                Console.WriteLine("Unknown action " + words[0] + " (click NAME, type NAME TEXT, key NAME, swipe X1 Y1 X2 Y2, wait SECONDS, show [NAME], quit)");
                break;
        }
    }

    static float[] Numbers(IEnumerable<string> words)
    {
        List<float> numbers = new List<float>();
        foreach (string word in words)
        {
            float n;
            // Any word that is not a number makes the whole result null, so "swipe 1 2 x 4" is
            // rejected just like a wrong count. The invariant culture means decimals always use a
            // dot.
            if (!float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out n)) return null;
            numbers.Add(n);
        }
        return numbers.ToArray();
    }
}
