/*
 * Builds and reads the messages two peers exchange in a local multiplayer match. Each Send method
 * fills an Operate with an OperateType id and up to three string fields x, y and z, serializes it
 * with LitJson and passes the text to LocalNetManager. ProcessSyncMsg does the reverse,
 * dispatching each received message on its id. Received data goes into MultiPlayerManage,
 * GlobalVariable, the ready flags or the local PlayType, which decides whether this peer answers
 * as host or guest. A repeating heartTimer, started by StartSendHeartBeat, watches the peer's
 * heartbeats and raises the timeout flags when they stop.
 */
using UnityEngine;
using LitJson;
using System;
using System.Globalization;

public class GameMgr : Singleton<GameMgr>
{

    private PlayType m_playType;
    public PlayType PlayType
    {
        get { return m_playType; }
        set
        {
            m_playType = value;

        }
    }
    public GameProcessState m_gameProcessState;


    /// <summary>
    /// Read only when StartSendHeartBeat builds the timer, so changing it later does not affect a
    /// timer that is already running.
    /// </summary>
    public float HeartBeatInterval = 0.5f;
    public UnScaleTimer heartTimer;
    /// <summary>
    /// Set by ProcessSyncMsg when the peer's HEARTBEAT arrives and cleared each time this side
    /// sends one, so on each tick it tells whether a reply came since the last send.
    /// </summary>
    private bool isGetHeartBeat = false;
    /// <summary>
    /// Counts consecutive timer ticks with no heartbeat from the peer; any received beat resets it
    /// to zero on the next tick.
    /// </summary>
    private int heartBeatTimes = 0;
    public bool isTimeout;
    public bool isHostReady;
    public bool isGuestReady;
    /// <summary>
    /// The handlers below set only the remote side's flag: a host sets isGuestReady and a guest
    /// sets isHostReady.
    /// </summary>
    public bool isBothReady
    {
        get
        {
            return isHostReady && isGuestReady;
        }
    }


    #region 心跳
    /// <summary>
    /// Guarded because heartTimer stays null until StartSendHeartBeat has run.
    /// </summary>
    public void CloseTimer()
    {
        if (heartTimer != null)
        {
            heartTimer.Stop();
        }
    }

    /// <summary>
    /// Sends the first beat, then resets the miss counter and timeout state before creating a fresh
    /// timer, so a restart does not inherit misses from an earlier session.
    /// </summary>
    public void StartSendHeartBeat()
    {
        SendHeartBeat();
        isGetHeartBeat = false;
        heartBeatTimes = 0;
        isTimeout = false;
        // On each tick, a beat received since the last send is answered with the next one;
        // otherwise the tick counts as a miss, and no new beat is sent until the peer's beat
        // arrives.
        heartTimer = new UnScaleTimer(HeartBeatInterval, int.MaxValue, delegate
        {
            if (!isGetHeartBeat)
            {
                heartBeatTimes++;
                // Timeout is declared on the fourth miss in a row: heartBeatTimes reaches 4, which
                // is greater than 3. Both this class's flag and MultiPlayerManage's flag are set,
                // and the timer stops, so isTimeout stays true until StartSendHeartBeat runs
                // again.
                if (heartBeatTimes > 3)
                {
                    MultiPlayerManage.Instance.isTimeOut = true;
                    isTimeout = true;
                    heartTimer.Stop();
                }
            }
            else
            {
                // The counter is reset before sending, so a single late beat clears every earlier
                // miss.
                heartBeatTimes = 0;
                SendHeartBeat();
                isGetHeartBeat = false;
            }
        }, null);
        heartTimer.Start();


    }


    public void SendHeartBeat()
    {
        // Clearing the flag here means only a beat that arrives after this send counts as the
        // peer's answer.
        isGetHeartBeat = false;
        Operate operate = new Operate();
        operate.id = (int)OperateType.HEARTBEAT;
        string jsonOperate = JsonMapper.ToJson(operate);
        Singleton<LocalNetManager>.instance.SendOperateData(jsonOperate);
    }

    #endregion

    #region 发送开始战斗的消息
    public void SendStartFight()
    {
        Operate operate = new Operate();
        operate.id = (int)OperateType.STARTBATTLE;
        string jsonOperate = JsonMapper.ToJson(operate);
        Singleton<LocalNetManager>.instance.SendOperateData(jsonOperate);
    }
    #endregion

    #region 发送小球位置
    public void SendBallPosition(Vector3 pos)
    {
        Operate operate = new Operate();
        operate.id = (int)OperateType.BALLPOSITION;
        // Written and parsed in the invariant culture, so devices with other decimal separators
        // read the same value.
        operate.x = pos.x.ToString(CultureInfo.InvariantCulture);
        operate.y = pos.y.ToString(CultureInfo.InvariantCulture);
        operate.z = pos.z.ToString(CultureInfo.InvariantCulture);
        string jsonOperate = JsonMapper.ToJson(operate);
        Singleton<LocalNetManager>.instance.SendOperateData(jsonOperate);
    }
    #endregion

    #region 发送小球方向
    public void SendBallDirection(Vector3 direction)
    {
        Operate operate = new Operate();
        operate.id = (int)OperateType.BALLDIRECTION;
        operate.x = direction.x.ToString(CultureInfo.InvariantCulture);
        operate.y = direction.y.ToString(CultureInfo.InvariantCulture);
        operate.z = direction.z.ToString(CultureInfo.InvariantCulture);
        string jsonOperate = JsonMapper.ToJson(operate);
        Singleton<LocalNetManager>.instance.SendOperateData(jsonOperate);

    }
    #endregion

    #region 发送小球力量
    public void SendBallPower(Vector3 power)
    {
        Operate operate = new Operate();
        operate.id = (int)OperateType.BALLPOWER;
        operate.x = power.x.ToString(CultureInfo.InvariantCulture);
        operate.y = power.y.ToString(CultureInfo.InvariantCulture);
        operate.z = power.z.ToString(CultureInfo.InvariantCulture);
        string jsonOperate = JsonMapper.ToJson(operate);
        Singleton<LocalNetManager>.instance.SendOperateData(jsonOperate);

    }
    /// <summary>
    /// Carries a single value, so only x is filled and y and z are left unset.
    /// </summary>
    public void SendBallArcSpeed(float value)
    {
        Operate operate = new Operate();
        operate.id = (int)OperateType.ARCSPEED;
        operate.x = value.ToString(CultureInfo.InvariantCulture);
        string jsonOperate = JsonMapper.ToJson(operate);
        Singleton<LocalNetManager>.instance.SendOperateData(jsonOperate);
    }

    #endregion

    #region 发送进入下一个状态
    public void SendEnterNextState()
    {
        Operate operate = new Operate();
        operate.id = (int)OperateType.NEXTSTATE;
        string jsonOperate = JsonMapper.ToJson(operate);
        Singleton<LocalNetManager>.instance.SendOperateData(jsonOperate);
    }
    #endregion

    #region 发送小球发射速度
    public void SendLaunchBallSpeed(float x, float y, float z)
    {
        Operate operate = new Operate();
        operate.id = (int)OperateType.LAUNCHSPEED;
        operate.x = x.ToString(CultureInfo.InvariantCulture);
        operate.y = y.ToString(CultureInfo.InvariantCulture);
        operate.z = z.ToString(CultureInfo.InvariantCulture);
        string jsonOperate = JsonMapper.ToJson(operate);
        Singleton<LocalNetManager>.instance.SendOperateData(jsonOperate);
    }
    #endregion

    #region 发送战斗结果
    /// <summary>
    /// The receiver reads playerIndex 1 as the server's score and any other value as the client's
    /// score, so for example SendResult(12, 1) fills serverTempSocre with 12.
    /// </summary>
    public void SendResult(int score, int playerIndex)
    {
        Operate operate = new Operate();
        operate.id = (int)OperateType.BATTLERESULT;
        operate.x = score.ToString();
        operate.y = playerIndex.ToString();
        string jsonOperate = JsonMapper.ToJson(operate);
        Singleton<LocalNetManager>.instance.SendOperateData(jsonOperate);
    }
    #endregion

    #region 切换玩家操作
    /// <summary>
    /// Sends the current player index; the receiver stores it and swaps its own Host/Guest role,
    /// but this method leaves the sender's PlayType unchanged.
    /// </summary>
    public void SwitchPlayType()
    {
        Operate operate = new Operate();
        operate.id = (int)OperateType.SWITCHPALYTYPE;
        operate.x = GlobalVariable.lanPlayerCurrentIndex.ToString();
        string jsonOperate = JsonMapper.ToJson(operate);
        Singleton<LocalNetManager>.instance.SendOperateData(jsonOperate);

    }
    #endregion


    #region 发送其他玩家进入房间
    /// <summary>
    /// First step of the room handshake: a host that receives this marks the guest ready and
    /// answers with SendStartGame.
    /// </summary>
    public void SendGuestEnterRoom()
    {
        Operate operate = new Operate();
        operate.id = (int)OperateType.ENTERROOM;
        string jsonOperate = JsonMapper.ToJson(operate);
        Singleton<LocalNetManager>.instance.SendOperateData(jsonOperate);
    }
    #endregion

    #region 发送房间主人开始游戏
    /// <summary>
    /// Answer to ENTERROOM; a guest that receives it sets isHostReady, which completes the
    /// handshake on that side.
    /// </summary>
    public void SendStartGame()
    {
        Operate operate = new Operate();
        operate.id = (int)OperateType.HOSTSTARTGAME;
        string jsonOperate = JsonMapper.ToJson(operate);
        Singleton<LocalNetManager>.instance.SendOperateData(jsonOperate);
    }
    #endregion

    #region 发送当前玩家
    public void SendCurrentPlayer()
    {
        Operate operate = new Operate();
        operate.id = (int)OperateType.CurrentPlayer;
        operate.x = GlobalVariable.lanPlayerCurrentIndex.ToString();
        string jsonOperate = JsonMapper.ToJson(operate);
        Singleton<LocalNetManager>.instance.SendOperateData(jsonOperate);
    }
    #endregion

    #region 发送玩家信息
    public void SendPlayerInfo()
    {
        Operate operate = new Operate();
        operate.id = (int)OperateType.SendPlayerInfo;
        MulitPlayerUser user = new MulitPlayerUser(GlobalVariable.currentPlayer.playerName,
                                                   GlobalVariable.currentPlayer.playerLv.ToString(),
                                                   GlobalVariable.currentPlayer.playerExp.ToString(),
                                                   GlobalVariable.currentPlayer.playerCoins.ToString(),
                                                   GlobalVariable.currentPlayer.playerFBId);
        // The user record is serialized on its own and stored as a string in x, so it ends up as
        // escaped JSON inside the outer message, and the receiver has to parse x a second time.
        operate.x = JsonMapper.ToJson(user);
        string jsonOperate = JsonMapper.ToJson(operate);
        Singleton<LocalNetManager>.instance.SendOperateData(jsonOperate);

    }
    #endregion


    #region 同步飞碟
    public void SendShootInfo()
    {
        Operate operate = new Operate();
        operate.id = (int)OperateType.SendShootInfo;
        // The receiver sets isShoot without reading x, so the "True" text only fills the field.
        operate.x = true.ToString();
        string jsonOperate = JsonMapper.ToJson(operate);
        Singleton<LocalNetManager>.instance.SendOperateData(jsonOperate);
    }
    #endregion

    #region 发送玻璃酒瓶的acex
    public void SendBallAcex(float acex)
    {
        Operate operate = new Operate();
        operate.id = (int)OperateType.SendBallAcex;
        operate.x = acex.ToString(CultureInfo.InvariantCulture);
        string jsonOperate = JsonMapper.ToJson(operate);
        Singleton<LocalNetManager>.instance.SendOperateData(jsonOperate);
    }
    #endregion

    #region 发送AI下了那个酒瓶
    /// <summary>
    /// The index travels as text and is read back with int.Parse, so it must hold a whole number or
    /// the receiver throws.
    /// </summary>
    public void SendDownBottle(string index)
    {
        Operate operate = new Operate();
        operate.id = (int)OperateType.SendDownBottle;
        operate.x = index;
        string jsonOperate = JsonMapper.ToJson(operate);
        Singleton<LocalNetManager>.instance.SendOperateData(jsonOperate);
    }
    #endregion

    #region 发送AI下落的结果
    /// <summary>
    /// Passed through unchanged; the receiver stores this string as bottleDownArray without parsing
    /// it.
    /// </summary>
    public void SendDownResult(string bottleList)
    {
        Operate operate = new Operate();
        operate.id = (int)OperateType.SendDownResult;
        operate.x = bottleList;
        string jsonOperate = JsonMapper.ToJson(operate);
        Singleton<LocalNetManager>.instance.SendOperateData(jsonOperate);
    }
    #endregion

    #region 发送玩家超时信息
    public void SendPlayerTimeOut()
    {
        Operate operate = new Operate();
        operate.id = (int)OperateType.SendPlayerTimeOut;
        string jsonOperate = JsonMapper.ToJson(operate);
        Singleton<LocalNetManager>.instance.SendOperateData(jsonOperate);
    }
    #endregion

    #region 处理网络消息
    public void ProcessSyncMsg(string json)
    {


        // One payload may hold several messages separated by "|"; empty pieces, such as the one
        // after a trailing separator, are dropped, so "{a}|{b}|" gives two messages.
        string[] msgs = json.Split(new string[] { "|" },
                                   StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < msgs.Length; i++)
        {
            // Messages are handled in arrival order. A parse exception here or in any case below
            // stops the loop, and the messages after it in the same payload are not handled.
            Operate operate = JsonMapper.ToObject<Operate>(msgs[i]);
            switch (operate.id)
            {
                case (int)OperateType.HEARTBEAT:
                    isGetHeartBeat = true;
                    break;
                case (int)OperateType.STARTBATTLE:
                    Debug.Log("Battle");
                    // A peer that is not Host becomes Guest before raising the event, so both
                    // sides start the game with a defined role and the event carries the enum name
                    // as text.
                    if (PlayType == PlayType.Host)
                    {
                        EventsManage.GetInstance().TriggerEvent(EventsKey.StartLocalGame, PlayType.ToString());
                    }
                    else
                    {
                        PlayType = PlayType.Guest;
                        EventsManage.GetInstance().TriggerEvent(EventsKey.StartLocalGame, PlayType.ToString());
                    }
                    break;
                case (int)OperateType.BALLPOSITION:
                    MultiPlayerManage.Instance.ballPostion = new Vector3(float.Parse(operate.x, CultureInfo.InvariantCulture), float.Parse(operate.y, CultureInfo.InvariantCulture), float.Parse(operate.z, CultureInfo.InvariantCulture));
                    break;
                case (int)OperateType.BALLDIRECTION:

                    Loom.QueueOnMainThread(() =>
                    {
                    });
                    break;
                case (int)OperateType.BALLPOWER:

                    Loom.QueueOnMainThread(() =>
                    {
                    });
                    break;
                case (int)OperateType.NEXTSTATE:

                    Loom.QueueOnMainThread(() =>
                    {
                    });
                    break;
                case (int)OperateType.LAUNCHSPEED:

                    Loom.QueueOnMainThread(() =>
                    {
                    });

                    break;
                case (int)OperateType.BATTLERESULT:
                    // playerIndex 1 is stored as the server's score and any other index as the
                    // client's; isShowClientScore is raised in both cases.
                    if (int.Parse(operate.y) == 1)
                    {
                        MultiPlayerManage.Instance.serverTempSocre = int.Parse(operate.x);
                    }
                    else
                    {
                        MultiPlayerManage.Instance.clientTempScore = int.Parse(operate.x);
                    }
                    MultiPlayerManage.Instance.isShowClientScore = true;
                    break;
                case (int)OperateType.SWITCHPALYTYPE:

                    GlobalVariable.lanPlayerCurrentIndex = int.Parse(operate.x);
                    // Only Host and Guest are swapped; any other PlayType value stays as it is.
                    if (PlayType == PlayType.Host)
                    {
                        PlayType = PlayType.Guest;
                    }
                    else if (PlayType == PlayType.Guest)
                    {
                        PlayType = PlayType.Host;
                    }
                    break;
                case (int)OperateType.ENTERROOM:
                    // Only a host reacts, so an ENTERROOM that reaches a guest is ignored.
                    if (PlayType == PlayType.Host)
                    {
                        isGuestReady = true;
                        SendStartGame();
                    }

                    break;
                case (int)OperateType.HOSTSTARTGAME:
                    // A host ignores this message, so isHostReady is set only on a guest.
                    if (PlayType == PlayType.Guest)
                    {
                        isHostReady = true;
                    }
                    break;
                case (int)OperateType.ARCSPEED:
                    break;
                case (int)OperateType.CurrentPlayer:
                    GlobalVariable.lanPlayerCurrentIndex = int.Parse(operate.x);
                    break;
                case (int)OperateType.SendPlayerInfo:

                    MulitPlayerUser multiPlayerUser = JsonMapper.ToObject<MulitPlayerUser>(operate.x);
                    // The level, experience and coin strings are parsed with int.Parse, so
                    // non-numeric text throws. The constructor's remaining arguments are fixed
                    // null and zero values here.
                    GlobalVariable.battlePlayer = new Player(multiPlayerUser.userName,multiPlayerUser.userFbId,
                                                             null,int.Parse(multiPlayerUser.userLevel),
                                                             int.Parse(multiPlayerUser.userExp),0,int.Parse(multiPlayerUser.userCoins),0,0,0,0,0);
                    // Only the guest answers with its own info. Info is sent first by the host and
                    // answered once; if both sides replied, each reply would trigger another one
                    // without end.
                    if (PlayType == PlayType.Guest)
                    {
                        SendPlayerInfo();
                    }
                    break;
                case (int)OperateType.SendShootInfo:
                    MultiPlayerManage.Instance.isShoot = true;
                    break;
                case (int)OperateType.SendBallAcex:
                    // Parsed in the invariant culture to match the format SendBallAcex writes.
                    MultiPlayerManage.Instance.acex = float.Parse(operate.x, CultureInfo.InvariantCulture);
                    break;
                case (int)OperateType.SendDownBottle:
                    // The index is stored before isBottleDown is raised, so code that checks the
                    // flag finds the index already set.
                    MultiPlayerManage.Instance.bottleDownIndex = int.Parse(operate.x);
                    MultiPlayerManage.Instance.isBottleDown = true;
                    break;
                case (int)OperateType.SendDownResult:
                    // The result string is stored before isBottleDownOver is raised, so the data
                    // is in place by the time the flag is seen.
                    MultiPlayerManage.Instance.bottleDownArray = operate.x;
                    MultiPlayerManage.Instance.isBottleDownOver = true;
                    break;
                // Sets the same MultiPlayerManage flag that the local heartbeat timeout sets, so
                // both causes show up as one timeout.
                case (int)OperateType.SendPlayerTimeOut:
                    MultiPlayerManage.Instance.isTimeOut = true;
                    break;


            }
        }
    }

    #endregion


}
