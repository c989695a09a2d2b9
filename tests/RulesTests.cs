/*
 * Checks the Utils money and time formats and the experience table. Also checks that a Timer, run
 * by TimerManager on the frame loop, fires once per interval for its set number of loops, then
 * finishes. While paused or stopped it fires nothing, and it keeps its time across a pause.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UtilsTests
{
    [Fact]
    public void MoneyShowsThousandsFromTenThousand()
    {
        Assert.Equal("9999", Utils.MoneyFormat(9999));
        // From 10000 up, money is shown in thousands: 12345 shows as 12K.
        Assert.Equal("12K", Utils.MoneyFormat(12345));
    }

    [Fact]
    public void TimeShowsMinutesAndSeconds()
    {
        Assert.Equal("02:05", Utils.GetFormatTime(125.7f));
        // Minutes are not wrapped into hours, so 6000 s shows as 100:00. 125.7 s drops its
        // fraction and shows as 2 minutes 5 seconds.
        Assert.Equal("100:00", Utils.GetFormatTime(6000));
    }

    [Fact]
    public void LevelExperienceGrowsByAFifth()
    {
        Assert.Equal(30, Utils.GetNextLevelExp(1));
        // The step between levels grows by a fifth: 30, then 30 + 36 = 66, then 66 + 43 = 109.
        Assert.Equal(66, Utils.GetNextLevelExp(2));
        Assert.Equal(109, Utils.GetNextLevelExp(3));
    }
}

public class TimerTests : EngineTest
{
    [Fact]
    public void TimerFiresItsLoopsThenFinishes()
    {
        Make<TimerManager>();
        int ticks = 0, finished = 0;
        Timer timer = new Timer(0.1f, 3, () => ticks++, () => finished++);
        timer.Start();
        HostLoop.Run(0.25f);
        // At 0.25 s, two intervals of 0.1 s have passed.
        Assert.Equal(2, ticks);
        HostLoop.Run(1f);
        // The timer fires only its three loops, then finishes once.
        Assert.Equal(3, ticks);
        Assert.Equal(1, finished);
    }

    [Fact]
    public void PausedTimerKeepsItsTime()
    {
        Make<TimerManager>();
        int ticks = 0;
        Timer timer = new Timer(0.1f, 5, () => ticks++);
        timer.Start();
        timer.Pause();
        HostLoop.Run(1f);
        Assert.Equal(0, ticks);
        timer.Resume();
        // After the resume, 0.15 s gives one tick, so the paused second fired nothing and used up
        // none of the timer's time.
        HostLoop.Run(0.15f);
        Assert.Equal(1, ticks);
        timer.Stop();
        HostLoop.Run(1f);
        Assert.Equal(1, ticks);
    }
}
