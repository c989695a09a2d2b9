/*
 * Exercises the lobby's free-coins reward, paid gem packs and the pay result callback through
 * clicks and host frames, checking both the in-memory player and the saved player info. Paid
 * purchases turn the static LtPayJoy.Paid on only around the click. Console output is captured to
 * see whether an ad call prints anything naming Sdk4Unity.
 */
using System;
using System.IO;
using com.ltjoy.LtPaySdk2;
using UnityEngine;
using Xunit;

public class AdsTests : EngineTest
{
    [Fact]
    public void WatchedVideoGivesTheFreeCoinsEveryThreeMinutes()
    {
        StartLobby();
        // Until three minutes of hosted time have passed, the button refuses the click; after them
        // it takes one click and then refuses again.
        Assert.False(Commands.Click("FreeCoins"));
        HostLoop.Run(180, 0.5f);
        Assert.True(Commands.Click("FreeCoins"));
        HostLoop.Run(0.5f);
        Assert.Equal(EventListener.FREE_REWARD_COINS, GlobalVariable.currentPlayer.playerCoins);
        Assert.Equal(EventListener.FREE_REWARD_COINS, GameDataManger.GetPlayerInfo().playerCoins);

        Assert.False(Commands.Click("FreeCoins"));
        HostLoop.Run(180, 0.5f);
        Assert.True(Commands.Click("FreeCoins"));
    }

    [Fact]
    public void PaidGemPackGivesGemsAndItsFirstPaymentRemovesAds()
    {
        StartLobby();
        Assert.True(Commands.Click("Shop"));
        HostLoop.Run(0.1f);
        try
        {
            LtPayJoy.Paid = true;
            Assert.True(Commands.Click("GemItem1/Get"));
            HostLoop.Run(0.5f);
        }
        finally
        {
            // Reset in finally because the flag is static and later tests expect purchases to go
            // unpaid.
            LtPayJoy.Paid = false;
        }
        Assert.Equal(100, GlobalVariable.currentPlayer.playerJewel);
        // The third argument is the precision in decimal places, so 0.99 is compared to three
        // places.
        Assert.Equal(0.99f, GameDataManger.GetBuyPrice(), 3);
        Assert.False(GameDataManger.GetADStatus());
        Assert.False(GameObject.Find("NoAds") != null);

        string log = Printed(() => Adunion4Unity.Instance.ShowFullScreenAd("15"));
        Assert.DoesNotContain("Sdk4Unity", log);
    }

    [Fact]
    public void UnpaidGemPackChangesNothing()
    {
        StartLobby();
        Assert.True(Commands.Click("Shop"));
        HostLoop.Run(0.1f);
        Assert.True(Commands.Click("GemItem2/Get"));
        HostLoop.Run(0.5f);
        Assert.Equal(0, GlobalVariable.currentPlayer.playerJewel);
        Assert.Equal(0, GameDataManger.GetBuyPrice());
        Assert.True(GameObject.Find("NoAds") != null);
    }

    [Fact]
    public void PayResultNeedsAllItsFields()
    {
        StartLobby();
        AdPayCallback.Instance.handleResult("");
        AdPayCallback.Instance.handleResult("0");
        // An empty or one-field result passes without error and gives nothing, but two fields are
        // still too few and index past the end.
        Assert.Throws<IndexOutOfRangeException>(() => AdPayCallback.Instance.handleResult("1,0"));
        Assert.Equal(0, GlobalVariable.currentPlayer.playerJewel);
    }

    static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            action();
        }
        finally
        {
            // Restored in finally so a throwing action does not leave the console redirected.
            Console.SetOut(console);
        }
        return printed.ToString();
    }
}
