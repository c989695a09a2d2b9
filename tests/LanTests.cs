/*
 * Drives the LAN match over loopback: the UDP room search, the TCP link between host and guest,
 * and GameMgr's handling of JSON messages ended by '|'. Most tests play the other end with a
 * TcpListener or a raw client. Link connects the game's client to it, and Received reads what the
 * game sends until a heartbeat closes the batch. The full match steps two frame loops in turn, the
 * guest's across the application domain, until each condition holds. Dispose closes the timer, the
 * server and the client before the base cleanup.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>
/// The LAN match. LocalNetManager, RoomManager and GameMgr are one per process, so the second end
/// of a link runs in its own application domain, where those and the frame loop are its own.
/// </summary>
public class LanTests : EngineTest, IDisposable
{
    /// <summary>
    /// Broadcasts go to loopback so the room search stays on this machine. Both players exist
    /// before any message about them is read.
    /// </summary>
    public LanTests()
    {
        GlobalVariable.lanBroadcast = IPAddress.Loopback;
        GlobalVariable.currentPlayer = new Player("Alice", string.Empty, null, 1, 0, 0, 0, 0, 0, 0, 0, 1);
        GlobalVariable.battlePlayer = new Player("Bob", string.Empty, null, 1, 0, 0, 0, 0, 0, 0, 0, 1);
    }

    /// <summary>
    /// The explicit interface method closes the game's timer and sockets first, then calls the base
    /// class's Dispose.
    /// </summary>
    void IDisposable.Dispose()
    {
        GameMgr.instance.CloseTimer();
        LocalNetManager.instance.CloseServer();
        LocalNetManager.instance.CloseClient();
        Dispose();
    }

    [Fact]
    public void ARoomIsFoundJoinedAndBothEndsPlayTheFirstBall()
    {
        // The guest's domain uses the same setup, so its singletons and frame loop start fresh and
        // apart from the host's.
        AppDomain domain = AppDomain.CreateDomain("Guest", null, AppDomain.CurrentDomain.SetupInformation);
        GuestEnd guest = (GuestEnd)domain.CreateInstanceAndUnwrap(typeof(GuestEnd).Assembly.FullName, typeof(GuestEnd).FullName);
        try
        {
            // The guest's data folder is derived from the host's, so the two ends never share
            // saved data.
            guest.Start(dataPath);
            StartLobby();
            GlobalVariable.currentPlayer.playerName = "Alice";
            Assert.True(Commands.Click("LAN"));
            Assert.True(Commands.Click("CreateRoom"));
            Assert.True(guest.Click("LAN"));
            Assert.True(guest.Click("SearchRoom"));

            // The guest's list shows the host's room once a broadcast arrives. Both loops keep
            // stepping because each end needs frames to send and to read.
            RunBoth(guest, () => guest.Shown("Room1") == "Name: Alice", 20);
            Assert.True(guest.Click("Room1"));
            // The host's room panel shows that the guest joined, then both ends load scene 2.
            RunBoth(guest, () => Shown("LanRoom").Contains(GlobalVariable.SERVER_PLAYER_JOIN), 10);
            RunBoth(guest, () => HostLoop.SceneIndex == 2 && guest.Scene() == 2, 10);
            // The host is player index 1 and plays first.
            Assert.Equal(1, GlobalVariable.lanPlayerIndex);
            Assert.Equal(PlayType.Host, GameMgr.instance.PlayType);

            // The camera's intro, the players' cards, then the host's turn.
            RunBoth(guest, () => Shown("GameInfo") == "Name: Alice Name: Player Pause: Pause"
                && guest.Shown("GameInfo") == "Name: Alice Name: Player Pause: Pause", 10);
            // There is no physics, so the host's first ball knocks nothing. Both ends show 0 for
            // frame one's first ball.
            Throw();
            RunBoth(guest, () => Shown("Server/Frame1") == "Ball1: 0" && guest.Shown("Server/Frame1") == "Ball1: 0", 10);
            Assert.Empty(HostLoop.Errors);
            Assert.Equal(0, guest.Errors());
        }
        finally
        {
            guest.Close();
            AppDomain.Unload(domain);
        }
    }

    [Fact]
    public void ABadAnnouncementDoesNotStopTheRoomSearch()
    {
        StartLobby();
        Assert.True(Commands.Click("LAN"));
        Assert.True(Commands.Click("SearchRoom"));
        // The malformed announcement comes between two good ones. Seeing the second room proves
        // the search kept listening after it.
        Announce("Ann", "Room1");
        Announce(null, null);
        Announce("Bob", "Room2");
    }

    /// <summary>A room's broadcast, sent each frame until the search shows it; null is one piece without a name.</summary>
    static void Announce(string name, string shownAs)
    {
        // The search listens on port 6677. A nameless message is sent once, since nothing is shown
        // for it. A named one is resent every frame until that room's entry shows the name.
        using (UdpClient udp = new UdpClient())
        {
            // The room marker text, followed by '|' and the host name when there is one, in
            // UTF-16.
            byte[] bytes = Encoding.Unicode.GetBytes("Server find room" + (name == null ? "" : "|" + name));
            IPEndPoint search = new IPEndPoint(IPAddress.Loopback, 6677);
            if (name == null) udp.Send(bytes, bytes.Length, search);
            else RunUntil(() => udp.Send(bytes, bytes.Length, search) > 0 && Shown(shownAs) == "Name: " + name, 20);
        }
    }

    [Fact]
    public void DecimalsPassBetweenDevicesOfAnyCulture()
    {
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        // German culture writes 0.5 as "0,5". The asserts pass only if the game parses and prints
        // decimals the same way in every culture.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        // The game's client connects to port 6678, so this listener plays the host.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 6678);
        listener.Start();
        try
        {
            MultiPlayerManage lan = Make<MultiPlayerManage>();
            GameMgr.instance.PlayType = PlayType.Guest;
            // A guest takes the host's ball acceleration from x.
            GameMgr.instance.ProcessSyncMsg(Msg(OperateType.SendBallAcex, "0.5"));
            Assert.Equal(0.5f, lan.acex);
            using (TcpClient peer = Link(listener))
            {
                GameMgr.instance.SendBallAcex(0.25f);
                // The heartbeat follows the acceleration, so reading up to the heartbeat also
                // collects the acceleration message.
                GameMgr.instance.SendHeartBeat();
                Assert.Contains(Received(peer, OperateType.HEARTBEAT), o => o.id == (int)OperateType.SendBallAcex && o.x == "0.25");
            }
        }
        finally
        {
            listener.Stop();
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    [Fact]
    public void ARoomOpenedAgainTakesItsGuestAndEachEndSeesTheLinkClose()
    {
        GameMgr.instance.PlayType = PlayType.Host;
        LocalNetManager.instance.StartServer();
        // The server is started twice, and the one that remains must still accept a guest.
        LocalNetManager.instance.StartServer();
        Stopwatch clock = Stopwatch.StartNew();
        TcpClient guest = null;
        // Connecting is retried every 10 ms for up to 5 s.
        while (guest == null)
        {
            // The listening thread takes a moment to start.
            try { guest = new TcpClient("127.0.0.1", 6678); }
            catch (SocketException) when (clock.Elapsed.TotalSeconds < 5) { Thread.Sleep(10); }
        }
        using (guest)
        {
            // The server reads the guest's hello and sets the current index to 2.
            Hello(guest, 2);
            Assert.Equal(2, GlobalVariable.lanPlayerCurrentIndex);
        }
        // Once the guest has closed, the server's socket thread must end within 5 s.
        Assert.True(SocketThread().Join(5000));
        LocalNetManager.instance.CloseServer();

        TcpListener listener = new TcpListener(IPAddress.Loopback, 6678);
        listener.Start();
        try
        {
            // When the peer closes its end, the game's client socket thread ends as well.
            Link(listener).Close();
            Assert.True(SocketThread().Join(5000));
        }
        finally
        {
            listener.Stop();
        }
    }

    /// <summary>
    /// Reads LocalNetManager's private socketThread field by reflection, so this helper depends on
    /// that field name.
    /// </summary>
    static Thread SocketThread()
    {
        return (Thread)typeof(LocalNetManager).GetField("socketThread", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(LocalNetManager.instance);
    }

    [Fact]
    public void TheHeartbeatGoesOnWhileTheGameIsPaused()
    {
        GameMgr.instance.PlayType = PlayType.Guest;
        Scenes.Register();
        HostLoop.LoadScene(2);
        HostLoop.Step();
        // With time scale 0, game time stands still. The timeout still comes after three seconds
        // of frames with no message, so the heartbeat does not run on scaled time.
        Time.timeScale = 0;
        HostLoop.Run(3, 0.5f);
        Assert.True(GameMgr.instance.isTimeout);
    }

    [Fact]
    public void SeveralMessagesInOneReadAreAllApplied()
    {
        MultiPlayerManage lan = Make<MultiPlayerManage>();
        GameMgr.instance.PlayType = PlayType.Guest;

        // Three messages in one string, as one socket read may deliver them. For BATTLERESULT, x
        // is the score and y the player: y "1" sets the host's score and y "2" the guest's.
        GameMgr.instance.ProcessSyncMsg(Msg(OperateType.CurrentPlayer, "2") + Msg(OperateType.BATTLERESULT, "7", "1")
            + Msg(OperateType.BATTLERESULT, "4", "2"));

        Assert.Equal(2, GlobalVariable.lanPlayerCurrentIndex);
        Assert.Equal(7, lan.serverTempSocre);
        Assert.Equal(4, lan.clientTempScore);
        Assert.True(lan.isShowClientScore);
    }

    [Fact]
    public void EachSwitchOfTurnSwapsHostAndGuest()
    {
        GameMgr.instance.PlayType = PlayType.Host;
        // Each switch flips the play type and takes the new current player index from x.
        GameMgr.instance.ProcessSyncMsg(Msg(OperateType.SWITCHPALYTYPE, "2"));
        Assert.Equal(PlayType.Guest, GameMgr.instance.PlayType);
        Assert.Equal(2, GlobalVariable.lanPlayerCurrentIndex);

        GameMgr.instance.ProcessSyncMsg(Msg(OperateType.SWITCHPALYTYPE, "1"));
        Assert.Equal(PlayType.Host, GameMgr.instance.PlayType);
        Assert.Equal(1, GlobalVariable.lanPlayerCurrentIndex);
    }

    [Fact]
    public void OnlyTheGuestAnswersThePlayerInfo()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 6678);
        listener.Start();
        try
        {
            using (TcpClient peer = Link(listener))
            {
                GameMgr.instance.PlayType = PlayType.Host;
                // The host takes the guest's info without answering. The guest takes the host's
                // info and sends its own back, so exactly one SendPlayerInfo message is read.
                GameMgr.instance.ProcessSyncMsg(Info("Bob"));
                Assert.Equal("Bob", GlobalVariable.battlePlayer.playerName);
                GameMgr.instance.PlayType = PlayType.Guest;
                GameMgr.instance.ProcessSyncMsg(Info("Carol"));
                Assert.Equal("Carol", GlobalVariable.battlePlayer.playerName);
                GameMgr.instance.SendHeartBeat();

                Operate[] sent = Received(peer, OperateType.HEARTBEAT);
                Operate answer = Assert.Single(sent, o => o.id == (int)OperateType.SendPlayerInfo);
                // The answer carries the current player's info as JSON in x.
                Assert.Equal("Alice", JsonMapper.ToObject<MulitPlayerUser>(answer.x).userName);
            }
        }
        finally
        {
            listener.Stop();
        }
    }

    [Fact]
    public void FourSilentHeartbeatTicksShowTheTimeOutPanel()
    {
        GameMgr.instance.PlayType = PlayType.Guest;
        Scenes.Register();
        HostLoop.LoadScene(2);
        // A frame of 0.5 s is one tick of the heartbeat; the panel shows at the next fixed step.
        HostLoop.Step(0.5f);
        for (int i = 0; i < 3; i++)
        {
            // Each heartbeat received here restarts the count of silent ticks.
            GameMgr.instance.ProcessSyncMsg(Msg(OperateType.HEARTBEAT));
            HostLoop.Step(0.5f);
        }
        // After the last heartbeat, three silent 0.5 s ticks still show no panel. The fourth tick
        // shows it at the next step.
        HostLoop.Run(1.5f, 0.5f);
        HostLoop.Step();
        Assert.Empty(Commands.Show("TimeOut"));
        HostLoop.Step(0.5f);
        HostLoop.Step();
        Assert.Contains("Text: The connection was lost", Commands.Show("TimeOut"));
        Assert.Empty(HostLoop.Errors);
    }

    /// <summary>Steps both ends, a moment of real time a frame, until done or seconds of game time.</summary>
    static void RunBoth(GuestEnd guest, Func<bool> done, float seconds)
    {
        // Each pass steps the host, then the guest, then sleeps 1 ms so the socket threads can
        // deliver. At 60 passes a second, a limit of 20 seconds allows 1200 passes.
        for (float t = 0; t < seconds && !done(); t += 1f / 60f)
        {
            HostLoop.Step();
            guest.Step();
            Thread.Sleep(1);
        }
        // The final assert makes a timeout fail the test instead of returning quietly.
        Assert.True(done());
    }

    static string Msg(OperateType id, string x = "0", string y = "0")
    {
        // A message is an Operate in JSON ended by '|', which is where reads are split. x and y
        // default to "0".
        return JsonMapper.ToJson(new Operate { id = (int)id, x = x, y = y }) + "|";
    }

    static string Info(string name)
    {
        // The user's info travels as JSON nested in x.
        return Msg(OperateType.SendPlayerInfo, JsonMapper.ToJson(new MulitPlayerUser(name, "1", "0", "0", string.Empty)));
    }

    /// <summary>The game's end joins the listener as a guest joins the host; the peer's end is returned once the game reads it.</summary>
    static TcpClient Link(TcpListener listener)
    {
        // ConnectToHost makes the game's client connect, and AcceptTcpClient blocks until it does.
        LocalNetManager.instance.ConnectToHost(new RoomInfo("Room", "127.0.0.1"));
        TcpClient peer = listener.AcceptTcpClient();
        // The index is reset to 0 so that Hello can tell when the game has read the hello.
        GlobalVariable.lanPlayerCurrentIndex = 0;
        Hello(peer, 1);
        return peer;
    }

    /// <summary>The peer names the current player; the game's end has read it once the index is set, or after 5 s.</summary>
    static void Hello(TcpClient peer, int index)
    {
        byte[] hello = Encoding.UTF8.GetBytes(Msg(OperateType.CurrentPlayer, index.ToString()));
        peer.GetStream().Write(hello, 0, hello.Length);
        Stopwatch clock = Stopwatch.StartNew();
        while (GlobalVariable.lanPlayerCurrentIndex != index && clock.Elapsed.TotalSeconds < 5) Thread.Sleep(10);
    }

    /// <summary>The messages the peer reads up to and with the first of id.</summary>
    static Operate[] Received(TcpClient peer, OperateType last)
    {
        // A 5 s read timeout makes a silent game fail the test instead of hanging it.
        peer.ReceiveTimeout = 5000;
        string text = string.Empty;
        byte[] buffer = new byte[1024];
        // Reading continues until the exact text Msg builds for the closing message appears, with
        // x and y both "0". The text is then split at '|' into messages.
        while (!text.Contains(Msg(last)))
        {
            text += Encoding.UTF8.GetString(buffer, 0, peer.GetStream().Read(buffer, 0, buffer.Length));
        }
        return text.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(JsonMapper.ToObject<Operate>).ToArray();
    }

    /// <summary>The guest's end: the host's lobby and frame loop in the guest's application domain.</summary>
    public class GuestEnd : MarshalByRefObject
    {
        /// <summary>
        /// The guest's own data folder, set in Start and deleted in Close.
        /// </summary>
        string data;

        public void Start(string hostData)
        {
            // The folder sits beside the host's, and saved data is loaded from it before the lobby
            // starts.
            data = hostData + "-guest";
            HostLoop.PersistentDataPath = data;
            Directory.CreateDirectory(data);
            GameData.Load();
            GlobalVariable.lanBroadcast = IPAddress.Loopback;
            StartLobby();
        }

        public bool Click(string name) { return Commands.Click(name); }
        public string Shown(string name) { return EngineTest.Shown(name); }
        public int Scene() { return HostLoop.SceneIndex; }
        public int Errors() { return HostLoop.Errors.Count; }
        public void Step() { HostLoop.Step(); }

        /// <summary>
        /// Closes the guest's timer and sockets before deleting its folder, all inside the guest's
        /// domain.
        /// </summary>
        public void Close()
        {
            GameMgr.instance.CloseTimer();
            LocalNetManager.instance.CloseServer();
            LocalNetManager.instance.CloseClient();
            Directory.Delete(data, true);
        }
    }
}
