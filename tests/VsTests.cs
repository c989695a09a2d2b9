/*
 * Plays the online VS mode. The search takes an opponent from a local users server, or falls back
 * to the bot player when no server answers. Full matches are played with scripted pin falls, and
 * their result and rewards are checked in the lobby. Smaller checks cover the swipe input, the pin
 * racks and the result dialog. StartMatch loads scene 3 directly with a battle built here, and
 * PlayMatch tilts pins from each player's queue whenever a ball leaves the lane.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class VsTests : EngineTest
{
    [Fact]
    public void SearchMeetsAUserOfTheUsersServerThenTheMatchStarts()
    {
        // Port 0 lets the system pick a free port. The opponent found must be one of the names in
        // the second tab-separated column of the users file.
        string usersFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "users.txt");
        UsersServer server = new UsersServer(0, usersFile);
        server.Start();
        try
        {
            Assert.Contains(Search("http://127.0.0.1:" + server.Port),
                File.ReadAllLines(usersFile).Where(l => l.Contains("\t")).Select(l => l.Split('\t')[1]));
        }
        finally
        {
            server.Stop();
        }
        // After the search, the match loads scene 3, which shows the opponent's name.
        RunUntil(() => HostLoop.SceneIndex == 3, 15);
        HostLoop.Run(3);
        Assert.Contains("Name: " + GlobalVariable.vsBattle.player2.playerName, Shown("GameInfo"));
        Assert.Empty(HostLoop.Errors);
    }

    [Fact]
    public void WithoutUsersServerTheOpponentIsTheBotPlayer()
    {
        Assert.Equal("Player", Search(NoServer()));
    }

    static string NoServer()
    {
        // A listener on port 0 takes a free port and closes at once, so the address points at a
        // port where nothing answers.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int closedPort = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return "http://127.0.0.1:" + closedPort;
    }

    static string Search(string usersServer)
    {
        GlobalVariable.usersServer = usersServer;
        StartLobby();
        Assert.True(Commands.Click("Global"));
        HostLoop.Run(0.5f);
        Assert.True(Commands.Click("Arena1"));
        // The search ends once vsBattle is set, and the reward for arena 1 is 200 coins.
        RunUntil(() => GlobalVariable.vsBattle != null, 15);
        Assert.Equal(200, GlobalVariable.vsBattle.rewardCoins);
        return GlobalVariable.vsBattle.player2.playerName;
    }

    [Fact]
    public void WinnerByScoreThenRewardsInTheLobby()
    {
        // The player's balls score 65, as in the practice game. The opponent's 3 and 4 in each
        // frame make 7 × 5 = 35.
        PlayMatch(new[] { 10, 7, 3, 4, 2, 0, 0, 10, 10, 5 }, new[] { 3, 4, 3, 4, 3, 4, 3, 4, 3, 4 }, true);
        Assert.Contains("TotalScore: Total:65", Shown("ServerScore"));
        Assert.Contains("TotalScore: Total:35", Shown("ClientScore"));
        RunUntil(() => HostLoop.SceneIndex == 0, 10);
        HostLoop.Run(1);
        // A battleResult of 1 is a win.
        Assert.Equal(1, GlobalVariable.vsBattle.battleResult);
        Assert.Contains("Value: +200", Shown("Result/Coins"));
        Assert.True(Commands.Click("Ok"));
        HostLoop.Run(0.5f);
        Assert.Equal(200, GlobalVariable.currentPlayer.playerCoins);
        // The win adds 200 coins and lifts the player from level 1 to level 2.
        Assert.Equal(2, GlobalVariable.currentPlayer.playerLv);
        Assert.Empty(HostLoop.Errors);
    }

    [Fact]
    public void TiedScoreIsLostByTheSlowerPlayer()
    {
        // Both players miss every ball. The player does not throw and waits for the shot timer, so
        // at 0 to 0 the player is slower and the result is 2, a loss.
        PlayMatch(new int[10], new int[10], false);
        RunUntil(() => GlobalVariable.vsBattle.battleResult != 0, 5);
        Assert.Equal(2, GlobalVariable.vsBattle.battleResult);
        Assert.Contains("TotalScore: Total:0", Shown("ServerScore"));
        Assert.True(string.CompareOrdinal(Shown("ServerScore/Time"), Shown("ClientScore/Time")) > 0);
    }

    [Fact]
    public void ExitAfterTheOpponentIsFoundStaysInTheLobbyAsItWas()
    {
        Search(NoServer());
        HostLoop.Run(1.5f);
        Assert.True(Commands.Click("StopMatching"));
        Assert.True(Commands.Click("ExitMatching/Confirm"));
        HostLoop.Run(8);
        Assert.Equal(0, HostLoop.SceneIndex);
        // The lobby's map player and its right-hand panel are back to how they were.
        Assert.True(HostLoop.Objects.First(o => o.name == "Player" && o.transform.parent.name == "WorldMap").activeSelf);
        Assert.Equal(Vector3.one, HostLoop.Objects.First(o => o.name == "Right").transform.localScale);
        Assert.Empty(HostLoop.Errors);
    }

    [Fact]
    public void OpponentWhoRollsFirstStartsTheMatch()
    {
        // With first set to 2, the bot rolls first. PlayMatch's check that the game ended is the
        // assert.
        PlayMatch(new int[10], new int[10], true, 2);
    }

    [Fact]
    public void APressInAFrameWithoutAFixedStepStartsTheSwipe()
    {
        StartMatch(1);
        HostLoop.Run(3);
        Rigidbody ball = HostLoop.Objects.First(o => o.name == "BowlVS(Clone)" && o.activeInHierarchy).GetComponent<Rigidbody>();
        HostLoop.SetMouse(new Vector3(540, 600, 0), true);
        // A step of 0 has no fixed step, and the press must still start the swipe there. While it
        // is held, the ball stays kinematic.
        HostLoop.Step(0);
        HostLoop.Run(1);
        Assert.True(ball.isKinematic);
        // Dragging the press 800 pixels up throws the ball, which then stops being kinematic.
        HostLoop.SetMouse(new Vector3(540, 1400, 0), true);
        HostLoop.Run(0.1f);
        Assert.False(ball.isKinematic);
    }

    [Fact]
    public void RacksAwayFromTheOriginResetTheirPinsInPlace()
    {
        StartMatch(1);
        HostLoop.Step();
        foreach (string rack in new[] { "BottleVS", "BottleLan" })
        {
            // Each rack is spawned 8.1 along z, away from the origin. A reset must leave every pin
            // exactly where it was placed.
            Transform spawned = GlobalVariable.gamePool.Spawn(rack, new Vector3(0, 0, 8.1f), Quaternion.identity);
            Vector3[] placed = spawned.Cast<Transform>().Select(pin => pin.position).ToArray();
            EventsManage.GetInstance().TriggerEvent(EventsKey.BottleReset);
            Assert.Equal(placed, spawned.Cast<Transform>().Select(pin => pin.position).ToArray());
        }
    }

    /// <summary>Scene 3 against the bot, first to roll the player of that index.</summary>
    static void StartMatch(int first)
    {
        StartLobby();
        GlobalVariable.vsBattle = new Battle { player1 = GlobalVariable.currentPlayer, rewardCoins = 200 };
        GlobalVariable.vsBattle.player2 = new Player("Bot", null, null, 1, 0, 0, 1000, 0, 0, 0, 0, 1);
        // This player is index 1, and first sets which index rolls first.
        GlobalVariable.VSPlayerIndex = 1;
        GlobalVariable.VSPlayerBattleIndex = first;
        GlobalVariable.isChampionships = false;
        HostLoop.LoadScene(3);
    }

    /// <summary>
    /// There is no physics, so each ball's pins are tilted as it leaves the lane. The player throws
    /// at once, or waits for the shot timer.
    /// </summary>
    static void PlayMatch(int[] mine, int[] theirs, bool throwAtOnce, int first = 1)
    {
        StartMatch(first);
        Queue<int>[] pins = { new Queue<int>(mine), new Queue<int>(theirs) };
        int balls = 0;
        Action<object> knock = data =>
        {
            // VSPlayerBattleIndex tells whose ball it is, so the count comes from that player's
            // queue. balls counts every ball from both players.
            Knock(pins[GlobalVariable.VSPlayerBattleIndex - 1].Dequeue());
            balls++;
        };
        EventsManage.GetInstance().AttachEvent(EventsKey.BowlOutArea, knock);
        try
        {
            HostLoop.Run(3);
            // The loop runs until all balls from both queues have left the lane. The player throws
            // only on their own turn, and only when throwAtOnce is set.
            while (balls < mine.Length + theirs.Length)
            {
                int before = balls;
                if (throwAtOnce && GlobalVariable.VSPlayerBattleIndex == 1) Throw();
                RunUntil(() => balls > before, 30);
                HostLoop.Run(2.5f);
            }
        }
        finally
        {
            EventsManage.GetInstance().DetachEvent(EventsKey.BowlOutArea, knock);
        }
        Assert.True(GlobalVariable.isGameOver);
    }

    static void Knock(int pins)
    {
        GameObject rack = HostLoop.Objects.First(o => o.name == "BottleVS(Clone)" && o.activeInHierarchy);
        // Same as the practice Knock, but for the VS rack and its pins.
        foreach (GameObject pin in rack.GetComponent<VSPlayerBowlManage>().bottles.Where(p => p.activeSelf && !p.GetComponent<VSPlayerBowl>().isScore).Take(pins))
        {
            pin.transform.localRotation = Quaternion.Euler(90, 0, 0);
        }
    }

    [Fact]
    public void ResultDialogAddsBallBuffToAWinAndLaneBuffToALoss()
    {
        // Ball 1 adds a 20-coin buff to the 200 won, 220 in all, and the win gives 20 experience.
        Result(1, player => player.playerBallIndex = 1);
        Assert.Contains("Value: +20", Shown("Result/CoinsBuff"));
        Assert.True(Commands.Click("Ok"));
        Assert.Equal(220, GlobalVariable.currentPlayer.playerCoins);
        Assert.Equal(20, GlobalVariable.currentPlayer.playerExp);

        // Coins are set back to 0 but experience carries over. A loss with lane 1 shows no win
        // coins, gives 120 coins for the loss, and takes experience from 20 to 40.
        Result(2, player => player.playerLaneIndex = 1);
        Assert.Equal("", Shown("Result/Coins"));
        Assert.Contains("Value: +120", Shown("Result/CoinsLose"));
        Assert.True(Commands.Click("Ok"));
        Assert.Equal(120, GlobalVariable.currentPlayer.playerCoins);
        Assert.Equal(40, GlobalVariable.currentPlayer.playerExp);

        // The same dialog shown again for a win: the loss's coins are gone.
        GlobalVariable.vsBattle.battleResult = 1;
        EventsManage.GetInstance().TriggerEvent(EventsKey.ShowDialog, "Result");
        Assert.Equal("", Shown("Result/CoinsLose"));
    }

    static void Result(int battleResult, Action<Player> buff)
    {
        StartLobby();
        buff(GlobalVariable.currentPlayer);
        // Coins start at 0 so that the asserts read the reward alone.
        GlobalVariable.currentPlayer.playerCoins = 0;
        GlobalVariable.vsBattle = new Battle { player1 = GlobalVariable.currentPlayer, rewardCoins = 200, battleResult = battleResult, isOver = true };
        // Loading the lobby with a battle that is over shows the result dialog.
        HostLoop.LoadScene(0);
        HostLoop.Run(0.5f);
    }
}
