/*
 * Describes one game room: its name, its IP address kept as a string, and whether a game has
 * already started in it.
 */
using UnityEngine;

/// <summary>
/// 房间实体
/// </summary>
public class RoomModel
{
    public RoomModel(string roomName,string roomIp,bool isStart)
    {
        this.roomName = roomName;
        this.roomIp = roomIp;
        this.isStart = isStart;
    }
    //房间名称
    public string roomName { get; set; }

    //房间IP
    public string roomIp { get; set; }

    //房间是否开启了游戏
    public bool isStart{get;set;}
}
