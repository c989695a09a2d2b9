using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The host's scenes run through the frame loop and driven by its own actions.</summary>
public class HostTests : EngineTest
{
    public HostTests()
    {
        GlobalVariable.isSpalsh = true;
        GlobalVariable.championshipsLevel = 1;
        GlobalVariable.vsBattle = null;
        Scenes.Register();
        HostLoop.LoadScene(0);
        HostLoop.Run(0.5f);
    }

    [Fact]
    public void PlayGameShowsTheNewPlayer()
    {
        Assert.True(Commands.Click("PlayGame"));
        HostLoop.Run(0.5f);

        List<string> texts = Commands.Show();
        Assert.Contains("Name: Player", texts);
        Assert.Contains("Level: Lv.1", texts);
        Assert.Contains("Coins: 0", texts);
        Assert.Contains("Gems: 0", texts);
        Assert.Empty(HostLoop.Errors);
    }

    [Fact]
    public void FreeArenaWithoutUsersServerStartsTheVsMatch()
    {
        string oldServer = GlobalVariable.usersServer;
        NetworkReachability? oldReachability = HostLoop.Reachability;
        try
        {
            GlobalVariable.usersServer = "http://127.0.0.1:" + ClosedPort();
            HostLoop.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Assert.True(Commands.Click("PlayGame"));
            HostLoop.Run(0.5f);
            Assert.True(Commands.Click("Global"));
            HostLoop.Run(0.5f);
            Assert.True(Commands.Click("Arena1"));

            // The search is a real request, answered on a worker thread.
            Stopwatch clock = Stopwatch.StartNew();
            while (HostLoop.SceneIndex != 3 && clock.Elapsed.TotalSeconds < 30)
            {
                HostLoop.Step();
                Thread.Sleep(1);
            }
            Assert.Equal(3, HostLoop.SceneIndex);
            HostLoop.Run(3);

            Assert.True(GameObject.Find("GameInfo") != null);
            List<string> texts = Commands.Show("GameInfo");
            Assert.Contains("Name: Player", texts);
            Assert.True(Commands.Click("Pause"));
            HostLoop.Run(0.1f);
            Assert.True(Commands.Click("PauseCancel"));
            Assert.Empty(HostLoop.Errors);
        }
        finally
        {
            GlobalVariable.usersServer = oldServer;
            HostLoop.Reachability = oldReachability;
        }
    }

    static int ClosedPort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}
