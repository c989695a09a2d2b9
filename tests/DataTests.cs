/*
 * Checks the saved game data. The first start of DataInit writes a default player, the first ball,
 * pin and lane as unlocked, and music and sound as on. After the frame loop is reset, a second
 * start must read back the values that were changed and saved. Also checks that EventsManage hands
 * a trigger's data to each attached handler, and that a handler can detach itself while the event
 * is running.
 */
using UnityEngine;
using Xunit;

public class DataTests : EngineTest
{
    [Fact]
    public void FirstRunSavesDefaultsAndTheNextRunReadsThemBack()
    {
        // With the current player cleared, the asserts can only pass if DataInit set the player.
        GlobalVariable.currentPlayer = null;
        Make<DataInit>();
        Assert.Equal("Player", GlobalVariable.currentPlayer.playerName);
        Assert.Equal(1, GlobalVariable.currentPlayer.playerLv);
        Assert.Equal(1, GameDataManger.GetBallStatus(0).status);
        Assert.Equal(1, GameDataManger.GetPinStatus(0).status);
        Assert.Equal(1, GameDataManger.GetLaneStatus(0).status);
        Assert.Equal(0, GameDataManger.GetBallStatus(1).status);
        Assert.True(GameDataManger.GetMusicStatus() && GameDataManger.GetSoundStatus());

        GlobalVariable.currentPlayer.playerCoins = 1234;
        GameDataManger.SetPlayerInfo();
        GlobalVariable.musicStatus = false;
        GameDataManger.SetMusicStatus();
        GameDataManger.SetBuyPrice(1.99f);

        // The loop and the globals are set to the opposite of what was saved. The asserts then
        // pass only if the second start read back coins 1234, music off and the price of 1.99 to
        // three decimals.
        HostLoop.Reset();
        GlobalVariable.currentPlayer = null;
        GlobalVariable.musicStatus = true;
        Make<DataInit>();
        Assert.Equal(1234, GlobalVariable.currentPlayer.playerCoins);
        Assert.Equal("Player", GlobalVariable.currentPlayer.playerName);
        Assert.False(GlobalVariable.musicStatus);
        Assert.True(GlobalVariable.soundStatus);
        Assert.Equal(1.99f, GameDataManger.GetBuyPrice(), 3);
    }
}

public class EventsTests
{
    [Fact]
    public void TriggerHandsDataToAttachedHandlersUntilDetached()
    {
        EventsManage events = EventsManage.GetInstance();
        object got = null;
        int calls = 0;
        System.Action<object> handler = data => { got = data; calls++; };
        System.Action<object> once = null;
        // This handler detaches itself on its first call. The other handler must still receive
        // "day", so removing a handler during a trigger does not skip the handlers after it.
        once = data => events.DetachEvent(EventsKey.RefreshLogin, once);
        events.AttachEvent(EventsKey.RefreshLogin, once);
        events.AttachEvent(EventsKey.RefreshLogin, handler);
        events.TriggerEvent(EventsKey.RefreshLogin, "day");
        Assert.Equal("day", got);
        events.DetachEvent(EventsKey.RefreshLogin, handler);
        events.TriggerEvent(EventsKey.RefreshLogin, "again");
        // The second trigger reaches neither handler, so the count stays at one.
        Assert.Equal(1, calls);
    }
}
