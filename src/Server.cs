/*
 * Broadcasts "Server find room|" plus GlobalVariable.lanRoomName as UTF-16 text to
 * GlobalVariable.lanBroadcast on port 6677 every 500 ms from a background thread, in the format
 * Client listens for. StartServer raises the run flag through InitServer before starting the
 * thread. Close lowers the flag and closes the socket, and any send error ends the loop by
 * lowering the flag.
 */
using UnityEngine;
using System;
using System.Net.Sockets;
using System.Threading;
using System.Net;

public class Server
{
    Thread serverThread;
    UdpClient serverUdp;

    //udp server info
    bool isRun = false;
    public bool IsRun
    {
        get
        {
            return isRun;
        }
    }

    //客户端端口号
    int port = 6677;

    string m_matchMsg = "Server find room";

    public void StartServer()
    {
        Debug.Log("Startng Server");

        // A running broadcast thread is kept, so repeated calls add no second sender.
        if (serverThread != null && serverThread.IsAlive)
        {
            return;
        }

        serverThread = new Thread(() =>
        {
            try
            {
                serverUdp = new UdpClient();
                while (isRun)
                {
                    Thread.Sleep(500);
                    byte[] bytes = System.Text.Encoding.Unicode.GetBytes(m_matchMsg +"|"+ GlobalVariable.lanRoomName);
                    serverUdp.Send(bytes, bytes.Length, new IPEndPoint(GlobalVariable.lanBroadcast, port));
                }
            }
            catch (Exception)
            {
                isRun = false;
            }
        });

        serverThread.IsBackground = true;
        InitServer();
        serverThread.Start();

        Debug.Log("Server Started");

    }


    private void InitServer()
    {
        isRun = true;
        //先删除原来的server
        if (serverUdp != null)
        {
            serverUdp.Close();
        }
    }
    public void Close()
    {
        isRun = false;
        if (serverUdp != null)
        {
            serverUdp.Close();
        }
        if (serverThread != null)
        {
            serverThread.Abort();
            serverThread.Join();
        }
    }
}
