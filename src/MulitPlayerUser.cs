/*
 * Holds five string fields for a user (userName, userLevel, userExp, userCoins, userFbId). The
 * five-argument constructor sets them in that order, and the empty constructor leaves each one
 * null.
 */
using UnityEngine;

/// <summary>
/// 实体对象
/// </summary>
public class MulitPlayerUser{

    public MulitPlayerUser() { }

    public MulitPlayerUser(string userName,string userLevel,string userExp,string userCoins,string userFbId) {
        this.userName=userName;
        this.userLevel = userLevel;
        this.userExp = userExp;
        this.userCoins = userCoins;
        this.userFbId = userFbId;
    }

   

    public string userName { get; set; }
    public string userLevel { get; set; }
    public string userExp { get; set; }
    public string userCoins { get; set; }
    public string userFbId { get; set; }
}
