/*
 * Plays a five-frame practice game from the lobby with scripted pin falls, then checks each
 * frame's score, the total and the return to the lobby. Whenever a ball leaves the lane, the
 * attached handler tilts the next count of standing pins and advances to the next ball.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PracticeTests : EngineTest
{
    [Fact]
    public void FiveFramesAreScoredThenTheGameReturnsToTheLobby()
    {
        StartLobby();
        Assert.True(Commands.Click("Personal"));
        RunUntil(() => HostLoop.SceneIndex == 1, 10);
        HostLoop.Run(0.5f);

        // Frame 1 is a strike plus 7 + 3 = 20. Frame 2 is 7 and a spare plus 4 = 14. Frame 3 is 4
        // + 2 = 6, and frame 4 is two misses for 0. Frame 5 is 10 + 10 + 5 = 25. The total is 65.
        int[] balls = { 10, 7, 3, 4, 2, 0, 0, 10, 10, 5 };
        int thrown = 0;
        Action<object> knock = data => Knock(balls[thrown++]);
        EventsManage.GetInstance().AttachEvent(EventsKey.BowlOutArea, knock);
        try
        {
            while (thrown < balls.Length)
            {
                int before = thrown;
                Throw();
                RunUntil(() => thrown > before, 20);
                // 2.5 s passes before the next throw.
                HostLoop.Run(2.5f);
            }
        }
        finally
        {
            // Detaching in finally keeps the handler from firing in later tests, since the events
            // instance is shared.
            EventsManage.GetInstance().DetachEvent(EventsKey.BowlOutArea, knock);
        }
        Assert.Equal("Ball1: X Score: 20", Shown("Frame1"));
        Assert.Equal("Ball1: 7 Ball2: / Score: 14", Shown("Frame2"));
        Assert.Equal("Ball1: 4 Ball2: 2 Score: 6", Shown("Frame3"));
        Assert.Equal("Ball1: 0 Ball2: 0", Shown("Frame4"));
        Assert.Equal("Ball1: X Ball2: X Ball3: 5 Score: 25", Shown("Frame5"));
        Assert.Equal("Total: Total : 65", Shown("Total"));
        Assert.Equal("TotalScore: Total:65", Shown("GameOver"));
        RunUntil(() => HostLoop.SceneIndex == 0, 15);
        Assert.Empty(HostLoop.Errors);
    }

    /// <summary>There is no physics: the test tilts the pins the ball would have hit.</summary>
    static void Knock(int pins)
    {
        GameObject rack = HostLoop.Objects.First(o => o.name == "Bottle(Clone)" && o.activeInHierarchy);
        // Only active pins not yet scored are tilted, so a second ball falls among the pins still
        // standing.
        foreach (GameObject pin in rack.GetComponent<BottleManage>().bottles.Where(p => p.activeSelf && !p.GetComponent<Bowl>().isScore).Take(pins))
        {
            pin.transform.localRotation = Quaternion.Euler(90, 0, 0);
        }
    }
}
