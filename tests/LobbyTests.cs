/*
 * Plays the lobby through its buttons and events: the daily check-in reward, the pin shop, the
 * coin, gem and experience tips, and the settings dialog. Each change is checked both on the
 * current player and in what GameDataManger saved. The player property is a shortcut to the
 * current player, which the lobby changes in place.
 */
using System;
using UnityEngine;
using Xunit;

public class LobbyTests : EngineTest
{
    static Player player
    {
        get { return GlobalVariable.currentPlayer; }
    }

    [Fact]
    public void CheckInGivesTheDaysRewardOncePerDay()
    {
        StartLobby();
        // The check-in dialog is open one second after the lobby starts.
        HostLoop.Run(1f);
        Assert.Contains("Claim", Shown("CheckInShow"));
        Assert.True(Commands.Click("Claim"));
        HostLoop.Run(0.5f);
        Assert.Equal(500, player.playerCoins);
        Assert.Equal(1, GameDataManger.GetCheckInDay());
        // The saved login day is today's day of the year, and with it the Claim button is gone.
        Assert.Equal(DateTime.Now.DayOfYear, GameDataManger.GetLoginDays());
        Assert.False(Commands.Click("Claim"));
        HostLoop.Run(2f);
        // The dialog closes by itself, and the 500 coins are saved.
        Assert.Equal("", Shown("CheckInShow"));
        Assert.Equal(500, GameDataManger.GetPlayerInfo().playerCoins);

        // A second start on the same day opens check-in from its button and still finds no Claim.
        StartLobby();
        Assert.True(Commands.Click("CheckIn"));
        HostLoop.Run(0.1f);
        Assert.False(Commands.Click("Claim"));
    }

    [Fact]
    public void CheckInDayThreeUnlocksThePin()
    {
        // The saved data shows two days claimed and a last login yesterday, so today's claim is
        // day three.
        GameData.SetBool(GameKey.FIRST_RUN.ToString(), false);
        GameData.Set(GameKey.PLAYER.ToString(), new Player("Ann", null, null, 1, 0, 0, 0, 0, 0, 0, 0, 1));
        GameData.SetInt(GameKey.CHECKIN.ToString(), 2);
        GameData.SetInt(GameKey.LOGINDAY.ToString(), DateTime.Now.DayOfYear - 1);
        GameData.Save(false);
        StartLobby();
        HostLoop.Run(1f);
        Assert.True(Commands.Click("Claim"));
        HostLoop.Run(0.1f);
        // Day three's reward is pin 2, and a message announces it.
        Assert.Equal(1, GameDataManger.GetPinStatus(2).status);
        Assert.Equal("Text: Get Illusion Pin", Shown("Message"));
        Assert.Equal(3, GlobalVariable.currentLoginDays);
    }

    [Fact]
    public void PinShopSellsForCoinsAndRefusesWhatCannotBePaid()
    {
        StartLobby();
        // With 5000 coins, the pin in item 2 leaves 4700, so it costs 300. It is then both
        // selected and saved.
        player.playerCoins = 5000;
        Assert.True(Commands.Click("Shop"));
        HostLoop.Run(0.1f);
        Assert.True(Commands.Click("PanItem2/Get"));
        HostLoop.Run(0.5f);
        Assert.Equal(4700, player.playerCoins);
        Assert.Equal(1, player.playerPinIndex);
        Assert.Equal(1, GameDataManger.GetPinStatus(1).status);
        Assert.Equal(4700, GameDataManger.GetPlayerInfo().playerCoins);
        Assert.Contains("Coins: 4700", Shown("PlayerInfo"));

        // Item 4 needs gems the player lacks, and item 3 can only be got by check-in. Neither
        // changes the coins or the pin's status.
        Assert.True(Commands.Click("PanItem4/Get"));
        Assert.Equal("Text: Lack of gems", Shown("Message"));
        Assert.True(Commands.Click("PanItem3/Get"));
        Assert.Equal("Text: By check-in get", Shown("Message"));
        Assert.Equal(0, GameDataManger.GetPinStatus(3).status);
        Assert.Equal(4700, player.playerCoins);

        // Use on item 1 selects pin 0 and saves it.
        Assert.True(Commands.Click("PanItem1/Use"));
        Assert.Equal(0, GameDataManger.GetPlayerInfo().playerPinIndex);
    }

    [Fact]
    public void MoneyTipsChangeThePlayerAndCarryExperienceOver()
    {
        StartLobby();
        EventsManage events = EventsManage.GetInstance();
        // Each tip is a code and a value separated by '|'. CA adds coins and CD takes them away:
        // 300 − 100 = 200. JA adds gems and JD takes them away: 50 − 20 = 30.
        events.TriggerEvent(EventsKey.GameMoneyTips, "CA|300");
        events.TriggerEvent(EventsKey.GameMoneyTips, "CD|100");
        events.TriggerEvent(EventsKey.GameMoneyTips, "JA|50");
        events.TriggerEvent(EventsKey.GameMoneyTips, "JD|20");
        Assert.Equal(200, player.playerCoins);
        Assert.Equal(30, player.playerJewel);

        // EA adds experience. 35 at level 1, which needs 30, leaves level 2 with 5.
        events.TriggerEvent(EventsKey.GameMoneyTips, "EA|35");
        Assert.Equal(2, player.playerLv);
        Assert.Equal(5, player.playerExp);
        // CAEA carries coins and then experience. Coins go up by 10. Experience is 5 + 150 = 155,
        // and after the 66 needed for level 2, 89 is left at level 3, which needs 109.
        events.TriggerEvent(EventsKey.GameMoneyTips, "CAEA|10|150");
        Assert.Equal(210, player.playerCoins);
        Assert.Equal(3, player.playerLv);
        Assert.Equal(89, player.playerExp);
        Assert.Equal(109, GlobalVariable.currentLevelUpExp);
        HostLoop.Run(0.5f);
        Assert.Contains("Level: Lv.3", Shown("PlayerInfo"));
        Assert.Equal(3, GameDataManger.GetPlayerInfo().playerLv);
    }

    [Fact]
    public void SettingsAreSavedAndReadBackOnTheNextStart()
    {
        StartLobby();
        HostLoop.Run(1f);
        Assert.True(Commands.Click("Setting"));
        HostLoop.Run(0.1f);
        Assert.True(Commands.Click("Music"));
        Assert.True(Commands.Click("Sound"));
        // The name field is set directly. Closing the dialog saves it along with the music and
        // sound that were switched off.
        GameObject.Find("Dialogs").transform.Find("Setting/Name").GetComponent<UnityEngine.UI.InputField>().text = "Ann";
        Assert.True(Commands.Click("Setting/Close"));
        HostLoop.Run(0.5f);
        Assert.Contains("Name: Ann", Shown("PlayerInfo"));

        HostLoop.Reset();
        // The globals are set back to on, so the asserts can only pass if the saved off values
        // were read.
        GlobalVariable.musicStatus = GlobalVariable.soundStatus = true;
        StartLobby();
        HostLoop.Run(0.5f);
        Assert.False(GlobalVariable.musicStatus);
        Assert.False(GlobalVariable.soundStatus);
        Assert.Contains("Name: Ann", Shown("PlayerInfo"));
    }
}
