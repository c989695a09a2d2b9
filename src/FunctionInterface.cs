using UnityEngine;

/// <summary>
/// 平台功能接口: hands the game's requests on to the ad SDK wrapper.
/// </summary>
public static class FunctionInterface
{
    /// <summary>
    /// 次日打开签到统计
    /// </summary>
    public static void TrackTomorrowTurnOn()
    {
        Debug.Log("+++ TrackTomorrowTurnOn");
    }

    /// <summary>
    /// 第五天打开签到统计
    /// </summary>
    public static void TrackFiveDaysTurnOn()
    {
        Debug.Log("+++ TrackFiveDaysTurnOn");
    }

    public static void HideBanner()
    {
        Adunion4Unity.Instance.CloseBanner();
    }

    public static void ExitGame()
    {
        Adunion4Unity.Instance.ExitGame();
    }

    /// <summary>
    /// 离开游戏页面时的插屏广告; ad "11" waits 5 seconds before it shows.
    /// </summary>
    public static void ShowInterstitialForGamePage()
    {
        AdVedioCallBack.Instance.ShowDelayFullScreen("11");
    }

    public static void ShowMoreAD()
    {
        Adunion4Unity.Instance.MoreGame();
    }

    public static void LoginFacebook()
    {
        Debug.Log("+++ LoginFacebook: Facebook sign-in is not available");
    }
}
