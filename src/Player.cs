/*
 * Holds one player's profile and progress: name, Facebook id, icon, level, experience, gems,
 * coins, equipped ball, lane and pin indexes, Facebook link state and championship level. The
 * equipped indexes select rows in ProductConfig, and BattleResultDialog gives no reward buff for
 * index 0.
 */
using UnityEngine;

/// <summary>
/// 玩家实体类
/// </summary>
public class Player{

    /// <summary>
    /// 玩家名称
    /// </summary>
    public string playerName { get; set; }
    /// <summary>
    /// 玩家的FacebookId
    /// </summary>
    public string playerFBId { get; set; }
    /// <summary>
    /// 玩家头像
    /// </summary>
    public Texture2D playerIcon { get; set; }
    /// <summary>
    /// 玩家等级
    /// </summary>
    public int playerLv { get; set; }
    /// <summary>
    /// 玩家经验
    /// </summary>
    public int playerExp { get; set; }
    /// <summary>
    /// 玩家宝石数量
    /// </summary>
    public int playerJewel { get; set; }
    /// <summary>
    /// 玩家金币数量
    /// </summary>
    public int playerCoins { get; set; }
    /// <summary>
    /// 玩家球的id
    /// </summary>
    public int playerBallIndex { get; set; }
    /// <summary>
    /// 玩家球道的Id
    /// </summary>
    public int playerLaneIndex { get; set; }
    /// <summary>
    /// 玩家pin的Id
    /// </summary>
    public int playerPinIndex { get; set; }
    //玩家facebook状态：0未连接、1已连接等待领奖励、2连接已领取奖励
    public int playerFacebookStatus { get; set; }
    //玩家闯关的level
    public int playerChampionshipLevel { get; set; }

    /// <summary>
    /// The parameterless form leaves every field at its default.
    /// </summary>
    public Player() { }

    /// <summary>
    /// Arguments are positional and mostly int, so a swapped pair still compiles. DataInit's new
    /// player passes level 1, zeros for the stats and championship level 1.
    /// </summary>
    public Player(string playerName,string playerFBId,Texture2D playerIcon,int playerLv,int playerExp,int playerJewel,int playerCoins,int playerBallIndex,int playerLaneIndex,int playerPinIndex,int playerFacebookStatus,int playerChampionshipLevel)
    {
        this.playerName = playerName;
        this.playerFBId = playerFBId;
        this.playerIcon = playerIcon;
        this.playerLv = playerLv;
        this.playerExp = playerExp;
        this.playerJewel = playerJewel;
        this.playerCoins = playerCoins;
        this.playerBallIndex = playerBallIndex;
        this.playerLaneIndex = playerLaneIndex;
        this.playerPinIndex = playerPinIndex;
        this.playerFacebookStatus = playerFacebookStatus;
        this.playerChampionshipLevel = playerChampionshipLevel;
    }
}
