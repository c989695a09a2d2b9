/*
 * Wraps the GameData key-value store with typed save and load calls for the player, items,
 * check-in and settings. Each setter writes one key and calls GameData.Save(false) at once. Each
 * getter passes a default that is used when the key is missing. Most setters take their value from
 * GlobalVariable, so callers update the global first. Per-item keys join the enum name and the
 * index, so ball 4 is stored under "BALL4".
 */
using UnityEngine;

/// <summary>
/// 游戏数据管理类
/// </summary>
public class GameDataManger : MonoBehaviour {


    //=======================玩家信息=======================

    /// <summary>
    /// 保存玩家信息
    /// </summary>
    public static void SetPlayerInfo()
    {
        // Stores a fresh copy built from the global player with the icon left null, so the texture
        // is not part of the saved record.
        GameData.Set<Player>(GameKey.PLAYER.ToString(), new Player(GlobalVariable.currentPlayer.playerName,GlobalVariable.currentPlayer.playerFBId, null, GlobalVariable.currentPlayer.playerLv,
            GlobalVariable.currentPlayer.playerExp, GlobalVariable.currentPlayer.playerJewel, GlobalVariable.currentPlayer.playerCoins,
            GlobalVariable.currentPlayer.playerBallIndex, GlobalVariable.currentPlayer.playerLaneIndex,
            GlobalVariable.currentPlayer.playerPinIndex, GlobalVariable.currentPlayer.playerFacebookStatus, GlobalVariable.currentPlayer.playerChampionshipLevel));
        GameData.Save(false);
    }

    /// <summary>
    /// 获取玩家信息
    /// </summary>
    public static Player GetPlayerInfo()
    {
        // When nothing is stored, the current global player is returned as the fallback.
        return GameData.Get<Player>(GameKey.PLAYER.ToString(),GlobalVariable.currentPlayer);
    }

    //=======================球，球道，Pin状态=======================

    /// <summary>
    /// 保存球状态
    /// </summary>
    public static void SetBallStatus(int index,BallModel ballModel)
    {
        // Writing an index again replaces its earlier state.
        GameData.Set<BallModel>(GameKey.BALL.ToString()+index, ballModel);
        GameData.Save(false);
    }

    /// <summary>
    /// 获取球状态
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public static BallModel GetBallStatus(int index)
    {
        string key=GameKey.BALL.ToString()+index;
        // A ball that was never saved reads as status 0, which the model marks as locked.
        return GameData.Get<BallModel>(key,new BallModel(0));
    }

    /// <summary>
    /// 保存Pin状态
    /// </summary>
    public static void SetPinStatus(int index,PinModel pinModel)
    {
        GameData.Set<PinModel>(GameKey.PIN.ToString() + index, pinModel);
        GameData.Save(false);
    }

    /// <summary>
    /// 获取Pin状态
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public static PinModel GetPinStatus(int index)
    {     
        // Pins default to PinStatus.LOCK, and lanes below default to 0, in line with the ball
        // default.
        return GameData.Get<PinModel>(GameKey.PIN.ToString() + index, new PinModel(PinStatus.LOCK));
    }

    /// <summary>
    /// 保存球道状态
    /// </summary>
    /// <param name="index"></param>
    /// <param name="laneModel"></param>
    public static void SetLaneStatus(int index,LaneModel laneModel)
    {
        GameData.Set<LaneModel>(GameKey.LANE.ToString()+index, laneModel);
        GameData.Save(false);
    }

    /// <summary>
    /// 获取球道状态
    /// </summary>
    /// <param name="index"></param>
    public static LaneModel GetLaneStatus(int index)
    {
        return GameData.Get<LaneModel>(GameKey.LANE.ToString() + index, new LaneModel(0));
    }

    //=======================每日签到和玩家登录日期=======================

    /// <summary>
    /// 保存玩家已签到天数
    /// </summary>
    public static void SetCheckInDay()
    {
        // Saves the number of check-ins made, read from currentLoginDays.
        GameData.SetInt(GameKey.CHECKIN.ToString(), GlobalVariable.currentLoginDays);
        GameData.Save(false);
    }

    /// <summary>
    /// 获取玩家已签到天数
    /// </summary>
    /// <returns></returns>
    public static int GetCheckInDay()
    {
        // The default 0 means no check-in yet, so the first reward row is used.
        return GameData.GetInt(GameKey.CHECKIN.ToString(),0);
    }

    /// <summary>
    /// 保存最后签到的日期（一年中的第几天）
    /// </summary>
    public static void SetLoginDays()
    {
        // Only the day of the year (1 to 366) is kept, not the full date.
        GameData.SetInt(GameKey.LOGINDAY.ToString(), System.DateTime.Now.DayOfYear);
        GameData.Save(false);
    }

    /// <summary>
    /// 获取最后签到的日期（一年中的第几天）
    /// </summary>
    public static int GetLoginDays()
    {
        // The default 0 never equals a real day of year, so a player who has never checked in is
        // not blocked.
        return GameData.GetInt(GameKey.LOGINDAY.ToString(), 0);
    }

    //================音效播放开关==================

    /// <summary>
    /// 保存音乐开关状态
    /// </summary>
    public static void SetMusicStatus()
    {
        GameData.SetBool(GameKey.MUSIC.ToString(),GlobalVariable.musicStatus);
        GameData.Save(false);
    }

    /// <summary>
    /// 获取音乐开关状态
    /// </summary>
    /// <returns></returns>
    public static bool GetMusicStatus()
    {
        // Music, sound and ads all default to on when unset.
        return GameData.GetBool(GameKey.MUSIC.ToString(),true);
    }

    /// <summary>
    /// 保存音效开关状态
    /// </summary>
    public static void SetSoundStatus()
    {
        GameData.SetBool(GameKey.SOUND.ToString(), GlobalVariable.soundStatus);
        GameData.Save(false);
    }

    /// <summary>
    /// 获取音效开关状态
    /// </summary>
    /// <returns></returns>
    public static bool GetSoundStatus()
    {
        return GameData.GetBool(GameKey.SOUND.ToString(), true);
    }

    /// <summary>
    /// 保存广告开启状态
    /// </summary>
    public static void SetADStatus()
    {
        GameData.SetBool(GameKey.ADSTATUS.ToString(), GlobalVariable.adStatus);
        GameData.Save(false);
    }

    /// <summary>
    /// 获取广告开启状态
    /// </summary>
    /// <returns></returns>
    public static bool GetADStatus()
    {
        return GameData.GetBool(GameKey.ADSTATUS.ToString(), true);
    }


    //================购买价格==================

    /// <summary>
    /// 保存购买价格
    /// </summary>
    public static void SetBuyPrice(float price)
    {
        // The purchase price is kept as a single float; an unset price reads as 0.
        GameData.SetFloat(GameKey.PAYPRICE.ToString(), price);
        GameData.Save(false);
    }

      /// <summary>
    /// 获取购买价格
    /// </summary>
    /// <returns></returns>
    public static float GetBuyPrice()
    {
        return GameData.GetFloat(GameKey.PAYPRICE.ToString(),0);
    }

}
