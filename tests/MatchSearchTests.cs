using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The arena's match search against the users-server stand-in, and without any server.</summary>
public class MatchSearchTests : EngineTest
{
    static readonly string usersFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "users.txt");

    [Fact]
    public void OpponentIsAUserFromTheServer()
    {
        UsersServer server = new UsersServer(0, usersFile);
        server.Start();
        try
        {
            string[] names = File.ReadAllLines(usersFile).Where(l => !l.StartsWith("#") && l.Contains("\t"))
                .Select(l => l.Split('\t')[1]).ToArray();
            Assert.Contains(SearchOpponent("http://127.0.0.1:" + server.Port), names);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void NoServerGivesTheBotPlayer()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int closedPort = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Assert.Equal("Player", SearchOpponent("http://127.0.0.1:" + closedPort));
    }

    /// <summary>Chooses arena 0 and lets frames pass until the search has built the battle.</summary>
    string SearchOpponent(string usersServer)
    {
        string oldServer = GlobalVariable.usersServer;
        NetworkReachability? oldReachability = HostLoop.Reachability;
        try
        {
            GlobalVariable.usersServer = usersServer;
            HostLoop.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            GlobalVariable.currentPlayer = new Player("Me", "42", null, 5, 0, 0, 1000, 0, 0, 0, 0, 1);
            GlobalVariable.vsBattle = null;
            ProductConfig.scenes = new[] { 100, 500, 2000 }
                .Select(fee => new ProductConfig.SceneProperty { entryFee = fee, prizeNum = fee * 2 }).ToList();
            Make<SoundManage>();
            Competition competition = Make<Competition>("Competition", c =>
            {
                c.vsPanel = new GameObject("VSPanel");
                c.vsPanel.SetActive(false);
                c.scenes = new GameObject("Scenes");
                c.worldMap = new GameObject("WorldMap");
                c.player1 = new GameObject("Player1");
                c.player2 = new GameObject("Player2");
                c.coins = new GameObject("Coin");
                c.facebookLoginBtn = new GameObject("FacebookLoginBtn");
                c.EquipmentBtn = new GameObject("EquipmentBtn");
                c.exitMatchingBtn = new GameObject("ExitMatchingBtn");
                c.leftButton = new GameObject("LeftButton").transform;
                c.rightButton = new GameObject("RightButton").transform;
                c.coins1 = new GameObject("Coins1").transform;
                c.coins2 = new GameObject("Coins2").transform;
                c.title = new GameObject("Title").GetComponent<RectTransform>();
                c.sceneList = new GameObject("SceneList").AddComponent<UUICenterOnChild>();
                c.bottomBanner = new GameObject("BottomBanner").GetComponent<DG.Tweening.DOTweenAnimation>();
                c.topBanner = new GameObject("TopBanner").GetComponent<DG.Tweening.DOTweenAnimation>();
            });
            HostLoop.Run(0.1f);
            competition.SceneChoose(0);
            Stopwatch clock = Stopwatch.StartNew();
            while (GlobalVariable.vsBattle == null && clock.Elapsed < TimeSpan.FromSeconds(20))
            {
                HostLoop.Run(0.1f);
                Thread.Sleep(20);
            }
            Assert.Empty(HostLoop.Errors);
            Assert.NotNull(GlobalVariable.vsBattle);
            Assert.Equal(200, GlobalVariable.vsBattle.rewardCoins);
            return GlobalVariable.vsBattle.player2.playerName;
        }
        finally
        {
            GlobalVariable.usersServer = oldServer;
            HostLoop.Reachability = oldReachability;
        }
    }
}
