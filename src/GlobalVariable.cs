/*
 * Holds constants and static state shared across scenes. The constants cover swipe limits,
 * scoring, LAN settings and status messages. The mutable fields carry the current player and
 * battle, the login count, screen scale, audio and ad switches, camera presets and championship
 * data. Startup and dialog code set these fields, and other code reads them.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public static class GlobalVariable
{
    //底线
    public const int minDragDistance = 100;
    //极限
    public const int maxDragDistance = 410;//最大滑动值
    /// <summary>
    /// 超出底线、朝正常方向延伸的距离
    /// </summary>
    public const float bowlOutAreaDistance = 9.6f;
    public const int Round_Max_Score = 10;//每轮最大分数
    public const int ZERO = 0, ONE = 1, TWO = 2, THREE = 3, TEN = 10;
    //整体的缩放比例
    public static float scaleX;
    public static float scaleY;
    /// <summary>
    /// Pool from the PathologicalGames library; it is null until assigned.
    /// </summary>
    public static SpawnPool gamePool;
    /// <summary>
    /// Set by DataInit at startup and saved through GameDataManger.SetPlayerInfo.
    /// </summary>
    public static Player currentPlayer;
    /// <summary>
    /// Check-ins made so far; it is also the row read from ProductConfig.logins.
    /// </summary>
    public static int currentLoginDays;
    public static int currentLevelUpExp;
    public static int championshipMyPlayerIndex;
    public static float rewardTime;
    public static bool isFreeReward;
    //lan
    public const int MAXConnect = 1;
    public const int LANPort = 12500;
    //局域网广播地址
    public static System.Net.IPAddress lanBroadcast = System.Net.IPAddress.Broadcast;
    public static Player battlePlayer;
    public static int lanSceneIndex;
    public static string lanRoomName;
    public static int lanPlayerIndex;
    public static int lanPlayerCurrentIndex;
    public const string SERVER_WAIT = "Waiting for player to join...";
    public const string SERVER_PLAYER_JOIN = "Player join success,game will start in 3 seconds.";
    public const string CLIENT_JOIN = "connected success,game will start";
    public const string OPPONENT_EXIT = "The opponent has retired from the game";
    //vs 匹配玩家的服务器
    public static string usersServer = "http://203.0.113.10:8080";
    //vs
    public static Battle vsBattle;
    public static int VSPlayerIndex;
    public static int VSPlayerBattleIndex;
    public static bool isChampionships;
    
    //游戏结束标识
    public static bool isGameOver = false;    

    //游戏音效开关
    public static bool musicStatus = true;
    public static bool soundStatus = true;
    public static bool adStatus = true;

    //角色固定摄像机位置
    public static Vector3 cameraDefaultPosition = new Vector3(0f, 0.9f, -10.5f);
    //摄像机角度
    public static Vector3 cameraDefaultRotation = new Vector3(15, 0, 0);
    //摄像机打保龄球位置
    public static Vector3 cameraBattlePosition = new Vector3(-1.14f, 0.9f, 6.38f);
    public static Vector3 cameraBattleRotation = new Vector3(25, 27.5f, 0);
  

    //默认跟随球摄相机的位置
    public static Vector3 cameraFollowPosition = new Vector3(0,0.25f,-1);
    /// <summary>
    /// Screen-fit mode set by DataInit.ScreenScale: 0 for screens at most half as wide as tall, 1
    /// otherwise.
    /// </summary>
    public static int scaleWidthOrHeight = 1;

    public static bool isSplash = true;

    public static int iapIndex = 0;

    //VS在房间时的摄像机位置
    public static Vector3 WAIT_PLAYER_CAMERA_POSITION = new Vector3(-1.75f, 1.35f, -10.5f);
    public static Vector3 WAIT_PLAYER_CAMERA_ROTATION = new Vector3(15, 45, 0);
    public static Vector3 DEFAULT_CAMERA_POSITION = new Vector3(0f, 0.90f, -10.5f);
    public static Vector3 DEFAULT_CAMERA_ROTATION = new Vector3(15, 0, 0);

    //表示个人信息在设置界面是否修改完成
    public static bool personalIsCompleted = false;

    /// <summary>
    /// Shared list, so its entries stay until some code clears it.
    /// </summary>
    public static List<int> downBottleList = new List<int>();//每次倒下的瓶子

    /// <summary>
    /// Online counts for the three room tiers, drawn once when the class is first used.
    /// Random.Range on ints excludes the upper bound, so the first count is 300 to 499.
    /// </summary>
    public static int[] vsRoomPerson = new int[3] { Random.Range(300, 500), Random.Range(500, 700), Random.Range(50, 300)};//0新手场，1普通场，2高手场的在线人数
    //锦标赛玩家
    public static List<Player> championshipsPlayerList = new List<Player>();
    /// <summary>
    /// Starts at 1, the first championship stage.
    /// </summary>
    public static int championshipsLevel = 1;//玩家打锦标赛的关卡
}
