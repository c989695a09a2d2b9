/*
 * Drives the championship from the lobby: joining for a coin fee, building an eight-player
 * bracket, and playing each knockout match in scene 3 until the player wins the title or loses. A
 * fresh lobby is started for every test. PlayMatch decides who wins by setting the winner's
 * temporary score to ten, while the player's throws come from a swipe. Until steps the host one
 * frame at a time and fails after 36000 steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The championship as the host's lobby runs it, its matches played in the VS scene.</summary>
public class ChampionshipsTests : EngineTest, IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from its own lobby.
    /// </summary>
    public ChampionshipsTests()
    {
        StartLobby();
    }

    // Joining sets this static for good; the lobby's result dialog of other tests needs it false.
    void IDisposable.Dispose()
    {
        GlobalVariable.isChampionships = false;
        Dispose();
    }

    [Fact]
    public void WinningThreeMatchesMakesTheChampion()
    {
        GlobalVariable.currentPlayer.playerCoins = 20000;
        Join();
        // Entry costs 10000 coins: 20000 drops to 10000 here and a second join drops it to 0,
        // while 9999 is refused.
        Assert.Equal(10000, GlobalVariable.currentPlayer.playerCoins);
        List<Player> bracket = GlobalVariable.championshipsPlayerList;
        int my = GlobalVariable.championshipMyPlayerIndex;
        Assert.Equal(8, bracket.Count);
        Assert.Same(GlobalVariable.currentPlayer, bracket[my]);
        Assert.Contains("Stage: Round 1", Commands.Show("Stage"));

        for (int round = 1; round <= 3; round++)
        {
            // Round n meets the one who came through the neighbouring block of 2^(n-1) seats.
            int width = 1 << (round - 1);
            // Example with my = 5: round 1 gives width 1 and seat 4; round 2 gives 5^2 = 7, 7/2*2
            // = 6, so seats 6 and 7; round 3 gives 5^4 = 1, 1/4*4 = 0, so seats 0 to 3.
            int start = (my ^ width) / width * width;
            // Single asserts that exactly one player of that block is still at this round's level.
            Player opponent = bracket.Skip(start).Take(width).Single(p => p.playerChampionshipLevel == round);
            PlayMatch(true);
            Assert.Same(opponent, GlobalVariable.vsBattle.player2);
            Assert.Equal(round + 1, bracket[my].playerChampionshipLevel);
            Assert.Equal(round, opponent.playerChampionshipLevel);
            if (round < 3)
            {
                Assert.Equal(round + 1, GlobalVariable.championshipsLevel);
                Assert.Contains("Stage: Round " + (round + 1), Commands.Show("Stage"));
            }
        }

        Assert.Contains("Stage: Champion", Commands.Show("Stage"));
        // Once the player is champion, Play is refused and the round level is back at 1, so the
        // next join starts a new bracket.
        Assert.False(Commands.Click("Play"));
        Assert.Equal(1, GlobalVariable.championshipsLevel);
        Assert.True(Commands.Click("Championships/Back"));
        Join();
        Assert.Equal(0, GlobalVariable.currentPlayer.playerCoins);
        Assert.All(GlobalVariable.championshipsPlayerList, p => Assert.Equal(1, p.playerChampionshipLevel));
        Assert.Empty(HostLoop.Errors);
    }

    [Fact]
    public void JoiningWithTooFewCoinsTakesNothing()
    {
        GlobalVariable.currentPlayer.playerCoins = 9999;
        Join();
        Assert.Contains("Text: Lack of coins", Commands.Show("Message"));
        Assert.Equal(9999, GlobalVariable.currentPlayer.playerCoins);
        Assert.Empty(Commands.Show("Stage"));
    }

    [Fact]
    public void LostMatchEndsTheChampionship()
    {
        GlobalVariable.currentPlayer.playerCoins = 20000;
        Join();
        List<Player> first = GlobalVariable.championshipsPlayerList.ToList();
        PlayMatch(false);
        Assert.Equal(1, GlobalVariable.championshipsLevel);
        Assert.Empty(Commands.Show("Stage"));

        Join();
        Assert.Equal(0, GlobalVariable.currentPlayer.playerCoins);
        Assert.Contains("Stage: Round 1", Commands.Show("Stage"));
        // Rejoining draws a new field: apart from the player, nobody from the first bracket
        // returns.
        Assert.DoesNotContain(GlobalVariable.championshipsPlayerList, p => first.Contains(p) && p != GlobalVariable.currentPlayer);
        Assert.All(GlobalVariable.championshipsPlayerList, p => Assert.Equal(1, p.playerChampionshipLevel));
        Assert.Empty(HostLoop.Errors);
    }

    static void Join()
    {
        Assert.True(Commands.Click("Championships"));
        HostLoop.Run(0.5f);
        Assert.True(Commands.Click("JoinGame"));
        HostLoop.Run(0.5f);
    }

    /// <summary>
    /// Presses Play and plays the match in scene 3 until it returns to the lobby. There is no
    /// physics, so the winner's ten pins are fed to each of his balls; the player throws by swiping.
    /// </summary>
    static void PlayMatch(bool win)
    {
        Assert.True(Commands.Click("Play"));
        Until(() => HostLoop.SceneIndex == 3);
        Until(() =>
        {
            if (HostLoop.SceneIndex == 0) return true;
            if (GlobalVariable.VSPlayerBattleIndex == 1)
            {
                if (win) VSPlayerManage.Instance.player1TempScore = 10;
                foreach (Action input in Commands.Swipe(new Vector3(540, 600), new Vector3(540, 1400)))
                {
                    input();
                    // A frame is stepped after each input of the swipe, so the game sees each
                    // input in its own frame.
                    HostLoop.Step();
                }
            }
            else if (!win)
            {
                // When the player is meant to lose, the opponent's turn is fed ten pins instead.
                VSPlayerManage.Instance.player2TempSocre = 10;
            }
            return false;
        });
        HostLoop.Run(0.5f);
    }

    static void Until(Func<bool> done)
    {
        for (int frame = 0; !done(); frame++)
        {
            Assert.True(frame < 60 * 600, "timed out");
            HostLoop.Step();
        }
    }
}
