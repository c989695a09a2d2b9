/*
 * Holds one two-player match: both players, the winner's coin prize, which side won, and whether
 * the match is over.
 */
using UnityEngine;

/// <summary>
/// 战斗实体类
/// </summary>
public class Battle {

    public Battle()
    {
        
    }
    //玩家1
    public Player player1 { get; set; }
    //玩家2
    public Player player2 { get; set; }
    //胜利的一方胜利的金币
    public int rewardCoins { get; set; }
    //1：player1胜利，2：player2胜利
    public int battleResult { get; set; }

    public bool isOver { get; set; }
}
