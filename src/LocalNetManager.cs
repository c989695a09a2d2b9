/*
 * Runs a two-player LAN session: UDP discovery through the Client and Server objects, then one TCP
 * connection on port 6678 that carries game sync text. The host calls StartServer, which starts
 * broadcasting and a thread that accepts a single peer, stops the broadcast and reads. A joining
 * player calls StartClient to collect rooms and ConnectToHost to connect to one. Both sides share
 * the tcpClient, stream and socketThread fields, so only one role is active at a time, and each
 * start tears the previous connection down first.
 */
using UnityEngine;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System;
using System.Text;

public class Operate
{
    public int id;
    public string x = "0", y = "0", z = "0";
}

/// <summary>
/// 局域网联机管理器
/// </summary>
public class LocalNetManager : Singleton<LocalNetManager>
{
    public ClientType clientType;

    Thread socketThread; //TCP的通信线程
    TcpClient tcpClient; //TCP 客户端
    TcpListener tcpListener; //TCP 监听器
    NetworkStream stream;
    Client client = new Client(); //udp client，接收广播
    Server server = new Server();//udp server，向外广播

    private int port = 6678;

    #region 客户端方法
    /// <summary>
    /// 开启对远程客户端的监听
    /// </summary>
    public void StartClient()
    {
        client.Start();
    }
    /// <summary>
    /// 关闭监听
    /// </summary>
    public void CloseClient()
    {
        client.Close();
        if (stream != null)
        {
            stream.Close();
        }
        if (tcpClient != null)
        {
            tcpClient.Close();
        }
    }
    #endregion

    #region 服务器方法
    /// <summary>
    /// 启动服务器
    /// </summary>
    public void StartServer()
    {
        server.StartServer();

        CloseRoomListener();
        CloseHostServer();

        // CloseHostServer has already joined the old thread, so this normally creates a fresh one.
        if (socketThread == null || !socketThread.IsAlive)
        {
            socketThread = new Thread(StartHostServer);
            socketThread.IsBackground = true;
            socketThread.Start();
        }
    }

    /// <summary>
    /// 连接到服务器
    /// </summary>
    /// <param name="room"></param>
    public void ConnectToHost(RoomInfo room)
    {
        CloseHostServer();
        CloseRoomListener();

        if (socketThread == null || !socketThread.IsAlive)
        {
            socketThread = new Thread(() =>
            {
                tcpClient = new TcpClient(room.Ip, port);
                while (true)
                {
                    stream = tcpClient.GetStream();
                    Byte[] recvBytes = new Byte[1024];
                    // Each read of up to 1024 bytes is decoded and handed on as one string, and
                    // nothing here splits or joins messages across reads. A zero-byte read means
                    // the peer closed the connection.
                    int bytes = stream.Read(recvBytes, 0, 1024);
                    if (bytes > 0)
                    {
                        string recvStr = Encoding.UTF8.GetString(recvBytes, 0, bytes);
                        GameMgr.instance.ProcessSyncMsg(recvStr);
                    }
                    else
                    {
                        //主机断开连接
                        break;
                    }
                }

            });
            socketThread.IsBackground = true;
            socketThread.Start();
        }
    }

    /// <summary>
    /// 启动主机服务器
    /// </summary>
    public void StartHostServer()
    {
        tcpListener = new TcpListener(IPAddress.Any, port);
        tcpListener.Start();
        Debug.Log("waiting for a client");
        // AcceptTcpClient blocks until the one peer connects. Only that first connection is
        // served, and the listener is not accepted from again.
        tcpClient = tcpListener.AcceptTcpClient();
        Debug.Log("Client connect");
        //关闭 udpserver
        CloseUdpServer();
        //处理接受到的消息
        while (true)
        {
            stream = tcpClient.GetStream();
            Byte[] recvBytes = new Byte[1024];
            int bytes = stream.Read(recvBytes, 0, 1024);
            if (bytes > 0)
            {
                string recvStr = Encoding.UTF8.GetString(recvBytes, 0, bytes);
                GameMgr.instance.ProcessSyncMsg(recvStr);
            }
            else
            {
                //客户端断开连接
                break;
            }
        }
    }

    /// <summary>
    /// 关闭主机服务器
    /// </summary>
    public void CloseHostServer()
    {
        // The reader is aborted first, and Join is called only after the client, listener and
        // stream are closed. This releases a thread blocked in Accept or Read before Join waits on
        // it.
        if (socketThread != null)
        {
            socketThread.Abort();
        }
        if (tcpClient != null)
        {
            tcpClient.Close();
        }
        if (tcpListener != null)
        {
            tcpListener.Stop();
        }
        if (stream != null)
        {
            stream.Close();
        }
        if (socketThread != null)
        {
            socketThread.Join();
        }
    }

    /// <summary>
    /// 关闭房间监听
    /// </summary>
    public void CloseRoomListener()
    {
        //关闭客户端连接TCP
        CloseHostServer();
    }
    #endregion


    /// <summary>
    /// 关闭服务器
    /// </summary>
    public void CloseServer()
    {
        //关闭PC服务器upd服务器
        CloseUdpServer();
        //关闭TCP服务器连接
        CloseHostServer();

        RoomManager.instance.ClearRoom();
    }


    /// <summary>
    /// 关闭UDP广播
    /// </summary>
    void CloseUdpServer()
    {
        server.Close();
    }

    /// <summary>
    /// 发送网络消息
    /// </summary>
    /// <param name="str"></param>
    public void SendMsg(string str)
    {
        // Writes on whichever connection is current, host side or joining side. When no peer is
        // connected, the message is dropped without notice.
        if (tcpClient != null && tcpClient.Connected)
        {
            stream = tcpClient.GetStream();
            Byte[] sendBytes = Encoding.UTF8.GetBytes(str);
            stream.Write(sendBytes, 0, sendBytes.Length);
            stream.Flush();
        }
    }

    /// <summary>
    /// 发送更新数据
    /// </summary>
    /// <param name="str"></param>
    public void SendOperateData(string str)
    {
        // The trailing '|' ends each message, so "1,2" is sent as "1,2|". Single-player and host
        // apply their own input locally through the same ProcessSyncMsg path, while other play
        // types only send it.
        str += "|";
        //处理本地数据
        if (GameMgr.instance.PlayType == PlayType.SinglePlayer || GameMgr.instance.PlayType == PlayType.Host)
        {
            GameMgr.instance.ProcessSyncMsg(str);
        }
        SendMsg(str);
    }
}
