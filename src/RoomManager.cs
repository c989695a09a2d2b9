/*
 * Keeps the rooms found by LAN discovery as name/IP pairs, adding each pair once and letting
 * callers read, remove or clear them.
 */
using System.Collections.Generic;

public class RoomInfo
{
    public string name;
    public string Ip;
    public RoomInfo(string _name,string _ip)
    {
        name = _name;
        Ip = _ip;
    }
}

/// <summary>
/// 广播出去的的信息处理
/// </summary>
public class RoomManager : Singleton<RoomManager>
{
    private List<RoomInfo> m_roomInfo = new List<RoomInfo>();

    public RoomInfo GetRoomInfoAt(int idx)
    {
        // An index at or past the end returns null and also empties the list. For example, with
        // two rooms, GetRoomInfoAt(2) clears both.
        if (m_roomInfo.Count > idx)
        {
            return m_roomInfo[idx];
        }
        m_roomInfo.Clear();
        return null;
    }

    /// <summary>
    /// 添加一个房间
    /// </summary>
    /// <param name="name"></param>
    /// <param name="Ip"></param>
    public void AddRoom(string name,string Ip)
    {
        Utils.Log("Find room:{0},Ip:{1}", name, Ip);
        RoomInfo roomInfo = new RoomInfo(name, Ip);
        // Broadcasts repeat, so the same name and IP arrive many times, and only the first is
        // stored.
        if (!m_roomInfo.Exists(r => r.name == name && r.Ip == Ip))
        {
            m_roomInfo.Add(roomInfo);
        }
    }

    /// <summary>
    /// 移除一个房间
    /// </summary>
    /// <param name="name"></param>
    /// <param name="Ip"></param>
    public void RemoveRoom(string name,string Ip)
    {
        // The loop stops after the first match, since AddRoom never stores two equal pairs.
        for(int i=0;i<m_roomInfo.Count;i++)
        {
            if(m_roomInfo[i].name == name && m_roomInfo[i].Ip == Ip)
            {
                m_roomInfo.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// 清空所有的房间
    /// </summary>
    public void ClearRoom()
    {
        if (m_roomInfo != null && m_roomInfo.Count > 0)
        {
            m_roomInfo.Clear();
        }
    }
}
