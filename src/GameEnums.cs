/// <summary>
/// Game-wide enumerations in which every member has an explicit number, so reordering members keeps
/// the integers they convert to.
/// </summary>
public enum ClientType
{
    Client = 1,
    Server = 2
}

public enum EventsKey
{
    /// <summary>
    /// Keys run from 0 through 22 without gaps.
    /// </summary>
    BottleDown = 0,
    BottleClear = 1,
    BottleReset = 2,
    BottleRestAll = 3,
    ShowTips = 4,
    BowlOutArea = 5,
    ShopAnim = 6,
    GameMessgae = 7,
    GameMoneyTips = 8,
    PlayerJoinRoom = 9,
    LanServerMessageReveice = 10,
    LanClientMessageReveice = 11,
    RefreshPlayerInfo = 12,
    RefreshBallStatus = 13,
    RefreshPinStatus = 14,
    RefreshLaneStatus = 15,
    RefreshLogin = 16,
    ShowDialog = 17,
    CloseDialog = 18,
    StartLocalGame = 19,
    FreeCoinsReset = 20,
    ClearAD = 21,
    RefreshFacebookStatus = 22
}

public enum GameKey
{
    FIRST_RUN = 0,
    PLAYER = 1,
    BALL = 2,
    PIN = 3,
    LANE = 4,
    CHECKIN = 5,
    LOGINDAY = 6,
    MUSIC = 7,
    SOUND = 8,
    ADSTATUS = 9,
    PAYPRICE = 10
}

public enum GameProcessState
{
    StateReadyToStart = 0,
    StateEnterRoom = 1,
    /// <summary>
    /// Shares value 1 with StateEnterRoom, so the two compare equal, and converting 1 back yields
    /// only one of the two names.
    /// </summary>
    StateSelectBallPos = 1,
    StateSelectDirection = 2,
    StateSelectPower = 3,
    StateSelectArc = 4,
    StateBallLaunch = 5
}

public enum PlayType
{
    /// <summary>
    /// None is 0, the default value of an unset PlayType field.
    /// </summary>
    None = 0,
    Host = 1,
    Guest = 2,
    SinglePlayer = 3
}

public enum RewardType
{
    BALL = 0,
    PIN = 1,
    LANE = 2,
    MONEY = 3
}

public enum UnlockType
{
    COINS = 0,
    GEMS = 1,
    CHECKIN = 2
}
