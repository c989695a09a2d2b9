/// <summary>
/// 局域网消息编号, sent as Operate.id; both sides must use the same numbering.
/// </summary>
public enum OperateType
{
    HEARTBEAT = 0,
    STARTBATTLE = 1,
    BALLPOSITION = 2,
    BALLDIRECTION = 3,
    BALLPOWER = 4,
    ARCSPEED = 5,
    NEXTSTATE = 6,
    LAUNCHSPEED = 7,
    BATTLERESULT = 8,
    SWITCHPALYTYPE = 9,
    ENTERROOM = 10,
    HOSTSTARTGAME = 11,
    CurrentPlayer = 12,
    SendPlayerInfo = 13,
    SendShootInfo = 14,
    SendBallAcex = 15,
    SendDownBottle = 16,
    SendDownResult = 17,
    SendPlayerTimeOut = 18
}
