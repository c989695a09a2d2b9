using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 局域网房间界面: 创建房间的一方是主机(玩家1), 搜索并加入房间的一方是客人(玩家2)。客人进入房间后主机开始
/// 对战, 双方收到 StartLocalGame 后进入场景2。Sits two levels below Lobby, as Competition does.
/// </summary>
public class LanRoomManage : MonoBehaviour {

    public GameObject roomButtons;               // 创建、搜索按钮
    public GameObject startGame;                 // 开始游戏按钮(主机)
    public Button[] rooms;                       // 房间列表
    public Text status;                          // 状态

    private RoomInfo[] roomInfos;

    void OnEnable()
    {
        EventsManage.GetInstance().AttachEvent(EventsKey.StartLocalGame, StartLocalGame);
        roomButtons.SetActive(true);
        startGame.SetActive(false);
        foreach (Button room in rooms)
        {
            room.gameObject.SetActive(false);
        }
        status.text = string.Empty;
    }

    void OnDisable()
    {
        EventsManage.GetInstance().DetachEvent(EventsKey.StartLocalGame, StartLocalGame);
        CancelInvoke();
    }

    public void CreateRoom()
    {
        SoundManage.Instance.BtnClick();
        GlobalVariable.lanRoomName = GlobalVariable.currentPlayer.playerName;
        GlobalVariable.lanPlayerIndex = GlobalVariable.ONE;
        GameMgr.instance.PlayType = PlayType.Host;
        GameMgr.instance.isGuestReady = false;
        LocalNetManager.instance.StartServer();
        roomButtons.SetActive(false);
        status.text = GlobalVariable.SERVER_WAIT;
        InvokeRepeating("WaitGuest", 0.5f, 0.5f);
    }

    void WaitGuest()
    {
        if (GameMgr.instance.isGuestReady)
        {
            CancelInvoke("WaitGuest");
            status.text = GlobalVariable.SERVER_PLAYER_JOIN;
            startGame.SetActive(true);
            Invoke("StartGame", 3f);
        }
    }

    public void StartGame()
    {
        CancelInvoke("StartGame");
        startGame.SetActive(false);
        GameMgr.instance.SendStartFight();
    }

    public void SearchRoom()
    {
        SoundManage.Instance.BtnClick();
        LocalNetManager.instance.StartClient();
        roomButtons.SetActive(false);
        status.text = "Searching for rooms...";
        roomInfos = new RoomInfo[rooms.Length];
        InvokeRepeating("RefreshRooms", 1f, 1f);
    }

    /// <summary>
    /// GetRoomInfoAt empties the list past its last room, so each refresh shows the rooms heard
    /// since the one before.
    /// </summary>
    void RefreshRooms()
    {
        for (int i = 0; i < rooms.Length; i++)
        {
            roomInfos[i] = RoomManager.instance.GetRoomInfoAt(i);
            rooms[i].gameObject.SetActive(roomInfos[i] != null);
            if (roomInfos[i] != null)
            {
                rooms[i].transform.Find("Name").GetComponent<Text>().text = roomInfos[i].name;
            }
        }
    }

    public void JoinRoom(int index)
    {
        SoundManage.Instance.BtnClick();
        CancelInvoke("RefreshRooms");
        foreach (Button room in rooms)
        {
            room.gameObject.SetActive(false);
        }
        GlobalVariable.lanPlayerIndex = GlobalVariable.TWO;
        GameMgr.instance.PlayType = PlayType.Guest;
        GameMgr.instance.isHostReady = false;
        LocalNetManager.instance.ConnectToHost(roomInfos[index]);
        status.text = "Joining " + roomInfos[index].name + "...";
        InvokeRepeating("EnterRoom", 0.5f, 0.5f);
    }

    /// <summary>
    /// The connection is made on the socket thread, so the enter message is sent again until the
    /// host has answered it.
    /// </summary>
    void EnterRoom()
    {
        if (GameMgr.instance.isHostReady)
        {
            CancelInvoke("EnterRoom");
            status.text = GlobalVariable.CLIENT_JOIN;
        }
        else
        {
            GameMgr.instance.SendGuestEnterRoom();
        }
    }

    /// <summary>
    /// The guest hears the start on the socket thread, so the scene is changed on the main thread.
    /// </summary>
    void StartLocalGame(object data)
    {
        Loom.QueueOnMainThread(() =>
        {
            transform.parent.parent.GetComponent<Lobby>().ChangeScene(2);
        });
    }

    public void Back()
    {
        LocalNetManager.instance.CloseServer();
        LocalNetManager.instance.CloseClient();
        transform.parent.parent.GetComponent<Lobby>().BackLobby(gameObject);
    }
}
