/*
 * Listens on UDP port 6677 on a background thread for room broadcasts, read as UTF-16 text, and
 * passes each match to RoomManager.AddRoom as the text after '|' plus the sender's address. Start
 * builds the thread, calls InitClient to raise isRun, then starts it. Close lowers isRun and
 * closes the socket, which ends the blocking receive so the loop exits.
 */
using UnityEngine;
using System.Threading;
using System.Net.Sockets;
using System.Net;
using System;
using System.Text;

public class Client
{
    Thread clientThread;
    UdpClient clientUdp;

    //UDP client info
    bool isRun = false;
    public bool IsRun
    {
        get
        {
            return isRun;
        }
    }

    string m_matchMsg = "Server find room";
    int port = 6677;

    public void Start()
    {
        if (clientThread != null && clientThread.IsAlive)
        {
            return;
        }

        clientThread = new Thread(() =>
        {
            //客户端发起udp连接
            IPEndPoint ip = new IPEndPoint(IPAddress.Any, port);
            clientUdp = new UdpClient(ip);
            //开启监听接受服务器搜索结果
            while (isRun)
            {
                Thread.Sleep(10);
                //接受udp广播的消息 
                try
                {
                    // Receive blocks and overwrites ip with the sender's endpoint. For example,
                    // "Server find room|Room1" from a host adds room "Room1" at that host's
                    // address.
                    byte[] bytes = clientUdp.Receive(ref ip);
                    //检测是否包含匹配信息
                    if (bytes.Length > 0)
                    {
                        string recvStr = System.Text.Encoding.Unicode.GetString(bytes, 0, bytes.Length);
                        if (recvStr.Contains(m_matchMsg))
                        {
                            Debug.Log(string.Format("this is client,receive udp msg from ip:{0},name{1}", ip.Address.ToString(), recvStr.Split('|')[1]));
                            //记录接受到的服务器ip
                            RoomManager.instance.AddRoom(recvStr.Split('|')[1], ip.Address.ToString());
                        }
                    }
                }
                catch (Exception e)//无消息接收（i/o unexpected）
                {
                    // A receive error, or a matching message with no '|', lands here, and the loop
                    // keeps listening.
                    Debug.Log(e.StackTrace);
                    //继续监听，Close 将 isRun 置为 false 后退出循环
                }
            }
            clientUdp.Close();
        });

        clientThread.IsBackground = true;
        // This must run before the thread starts, because the loop exits at once while isRun is
        // false.
        InitClient();
        clientThread.Start();
        Debug.Log("UdpClient Receicing.....");
    }

    /// <summary>
    /// 初始化客户端
    /// </summary>
    public void InitClient()
    {
        isRun = true;
        //先删除原来的client
        if (clientUdp != null)
        {
            clientUdp.Close();
        }
    }
    /// <summary>
    /// 关闭客户端
    /// </summary>
    public void Close()
    {
        isRun = false;
        if (clientUdp != null)
        {
            clientUdp.Close();
        }
        if (clientThread != null)
        {
            clientThread.Abort();
            clientThread.Join();
        }
    }
}
