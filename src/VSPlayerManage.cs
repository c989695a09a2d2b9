/*
 * Runs a two-player, five-frame bowling match. Start spawns the lane scene and pins, fills the
 * header from GlobalVariable.vsBattle and starts polling the network, and GameStart then schedules
 * the first turn. Each BowlOutArea event leads, 2 s later, to ShowScore. ShowScore passes the
 * pending score of the player named by GlobalVariable.VSPlayerBattleIndex to SetPlayer1Score or
 * SetPlayer2Score, which advance ball and frame counters and flip that index when a frame closes.
 * ShowScore then spawns the next ball with a 15 s shot timer, or, once both frame counters reach
 * 5, GameOverData picks the winner by total, then by turn time.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Scene controller for the match and a singleton: Instance holds whichever component ran Awake
/// last, so exactly one should exist in the scene.
/// </summary>
public class VSPlayerManage : MonoBehaviour {
    //单例
    private static VSPlayerManage _instance;
    /// <summary>
    /// Returns null until Awake has run, so code running in other Awake methods may not see an
    /// instance yet.
    /// </summary>
    public static VSPlayerManage Instance {
        get { return _instance; }
    }

    //需要静态赋值的prefab
    public GameObject[] scenes;

    //场景对战Panel
    public GameObject vsPanel;
    //等待玩家
    public GameObject waitPlayer;

    //GameObject
    public GameObject gameInfo;
    /// <summary>
    /// Slid on screen to anchored y -50 when the first turn begins and off to y 80 at game over;
    /// its VsTitle/Text child shows the reward coins.
    /// </summary>
    public GameObject topInfo;
    /// <summary>
    /// Prefab cloned into coinsPlane once per CoinsAnim call; each clone is destroyed when its
    /// flight ends.
    /// </summary>
    public GameObject coins;

    //Transform
    public Transform coinsPlane;

    //头像
    public Image player1Icon;
    public Image player2Icon;
    public Image player1BottomIcon;
    public Image player2BottomIcon;

    //高亮标记
    public Image player1Choose;
    /// <summary>
    /// Only one of the two highlight marks is enabled at a time; every turn switch in TurnBegin and
    /// ShowScore sets both of them.
    /// </summary>
    public Image player2Choose;

    //进度条
    public Image player1Progress;
    public Image player2Progress;

    //回合计时器
    public Image player1ShootTime;
    /// <summary>
    /// Shot-timer bars: a 15 s DOFillAmount tween drains the active player's bar from 1 to 0, and
    /// its OnComplete shoots the current ball automatically.
    /// </summary>
    public Image player2ShootTime;

    public Text player1Name;
    public Text player2Name;
    public Text player1BottomName;
    public Text player2BottomName;

    public Text player1Level;
    public Text player2Level;

    public Text player1Coins;
    public Text player2Coins;

    public Transform scores;
    /// <summary>
    /// Score of the ball in play, consumed by ShowScore and reset to 0 there; within this class
    /// nothing else writes it. player2TempSocre plays the same role for player 2.
    /// </summary>
    public int player1TempScore;
    public int player2TempSocre;

    /// <summary>
    /// Frames completed so far, from 0 to 5. It indexes the score item of the frame in progress, so
    /// each score item array needs at least five entries. When both counters reach 5 the match
    /// ends.
    /// </summary>
    public int player1Round;
    public int player2Round;

    /// <summary>
    /// Match totals, rebuilt from every score item after each ball; GameOverData compares them.
    /// </summary>
    public int player1AllScore;
    public int player2AllScore;
    
    /// <summary>
    /// Ball number within the current frame: 1 or 2 in frames 0 to 3, and up to 3 in frame 4 after
    /// a strike or spare.
    /// </summary>
    public int player1TempNumBowl;
    public int player2TempNumBowl;

    /// <summary>
    /// One score item per frame, indexed by the round counters; the last frame uses index 4 and
    /// score slots 0 to 2.
    /// </summary>
    public VSPlayerScoreItem[] player1ScoreItems;
    public VSPlayerScoreItem[] player2ScoreItems;

    public Text player1TotalScore;
    public Text player2TotalScore;

    /// <summary>
    /// Popped up and back down by TurnAnim, showing yourTurn or oppoTurn.
    /// </summary>
    public Image turnImage;
    public Sprite yourTurn;
    public Sprite oppoTurn;

    public Sprite yourWin;
    public Sprite yourLose;
    
    /// <summary>
    /// GameOverData finds its children by name (Socres, WinOrLose, Money, TitleBg,
    /// ChampionshipsBg). Transform.Find returns null for a missing name, so renaming any of them
    /// makes the following GetComponent call throw.
    /// </summary>
    public GameObject gameOver;

    //GO
    public GameObject loading;
    public GameObject pause;

    //未有网络
    public GameObject timeOut;

    //GameObject
    private GameObject gameScene;

    //这场比赛的计时
    private float player1Time;
    /// <summary>
    /// Seconds each player has spent on turns, summed in FixedUpdate while isStartTime is true;
    /// they serve only as the tie-break and as the result-screen time.
    /// </summary>
    private float player2Time;
    
    //金币动画次数
    private float animTimes;

    /// <summary>
    /// Set when the first turn starts and cleared at game over; it gates the time accumulation.
    /// </summary>
    private bool isStartTime;
    private Transform mainCamera;
    /// <summary>
    /// Pin rack of the current frame, spawned from the pool under gameScene; ClearAllBottle
    /// destroys it and CreateBottle replaces it.
    /// </summary>
    private Transform bottleObject;

    /// <summary>
    /// Ball most recently spawned by CreateBowl. The shot-timer callbacks read this field when they
    /// fire, so they act on whichever ball is current at that moment.
    /// </summary>
    private VSPlayerBallController currentBallController;


    /// <summary>
    /// Runs before Start, so Instance is set before any Start method in the scene reads it.
    /// </summary>
    void Awake() {
        //初始化
        _instance = this;
    }

    /// <summary>
    /// These subscriptions pair with the detaches in OnDisable, so a disabled manager receives
    /// neither out-of-area nor shop-animation events.
    /// </summary>
    void OnEnable() {
        //小球出界监听
        EventsManage.GetInstance().AttachEvent(EventsKey.BowlOutArea,BowlOutArea);
        //获取道具动画监听
        EventsManage.GetInstance().AttachEvent(EventsKey.ShopAnim,StopAnim);
    }

    void OnDisable() {
        EventsManage.GetInstance().DetachEvent(EventsKey.BowlOutArea,BowlOutArea);
        EventsManage.GetInstance().DetachEvent(EventsKey.ShopAnim,StopAnim);
    }

    /// <summary>
    /// Pool must be set before CreateBottle, which spawns from it; the scene must exist before the
    /// pins are parented to it.
    /// </summary>
    void Start() {
        // PoolManager.Pools must contain a pool named GamePool, because every ball and rack in
        // this class is spawned from it.
        GlobalVariable.gamePool = null;
        GlobalVariable.gamePool = PoolManager.Pools["GamePool"];

        SoundManage.Instance.PlayGameBGM();

        //生成游戏场景
        gameScene = Instantiate(scenes[GlobalVariable.lanSceneIndex]);
        //获取camera
        mainCamera = Camera.main.transform;
        //生成瓶子
        CreateBottle();
        //播放camera动画
        Camera.main.GetComponent<Animation>().Play();
        //游戏信息初始化
        InitGameInfo();
        //玩家信息初始化
        InitPlayerInfo();
        //5s后每隔3s执行一次
        InvokeRepeating("CheckNetwork", 5, 3f);
    }

    /// <summary>
    /// Resets the game-over flag, the ball counters and the score rows. The round counters, totals
    /// and times are not reset here and start from their initial values.
    /// </summary>
    private void InitGameInfo() {
        
        // BowlOutArea ignores events while this flag is true.
        GlobalVariable.isGameOver = false;
        //每局比赛从第一个球开始
        player1TempNumBowl = 1;
        player2TempNumBowl = 1;

        // Both totals start at 0; SetPlayer1Score and SetPlayer2Score rewrite these labels after
        // each ball.
        player1TotalScore.text = "Total : 0";
        player2TotalScore.text = "Total : 0";

        // Each item is initialised and redrawn blank before play begins.
        foreach (VSPlayerScoreItem scoreItem in player1ScoreItems) {
            scoreItem.Init();
            scoreItem.ShowScore();
        }

        foreach (VSPlayerScoreItem scoreItem in player2ScoreItems) {
            scoreItem.Init();
            scoreItem.ShowScore();
        }
    }

    /// <summary>
    /// Copies names, levels, coins and icons of both players from GlobalVariable.vsBattle into the
    /// top and bottom headers.
    /// </summary>
    private void InitPlayerInfo() {
        //奖励金币数量
        topInfo.transform.Find("VsTitle").Find("Text").GetComponent<Text>().text = GlobalVariable.vsBattle.rewardCoins.ToString();

        if (GlobalVariable.vsBattle.player1.playerIcon != null) {
            // The sprite covers the whole texture with its pivot at the bottom-left corner, and
            // the same texture backs both the top and bottom icon. With no texture, the prefab's
            // existing sprite stays.
            player1Icon.sprite = Sprite.Create(GlobalVariable.vsBattle.player1.playerIcon,
                new Rect(0, 0, GlobalVariable.vsBattle.player1.playerIcon.width,
                    GlobalVariable.vsBattle.player1.playerIcon.height),
                new Vector2(0, 0));
            player1BottomIcon.sprite = Sprite.Create(GlobalVariable.vsBattle.player1.playerIcon,
                new Rect(0, 0, GlobalVariable.vsBattle.player1.playerIcon.width,
                    GlobalVariable.vsBattle.player1.playerIcon.height),
                new Vector2(0, 0));
        }

        player1Name.text = GlobalVariable.vsBattle.player1.playerName;
        player1BottomName.text = GlobalVariable.vsBattle.player1.playerName;

        // For a playerLv of 7 this reads Lv.7.
        player1Level.text = "Lv." + GlobalVariable.vsBattle.player1.playerLv;
        player1Coins.text = GlobalVariable.vsBattle.player1.playerCoins.ToString();

        // Player 1's bar shows real experience progress; player 2's below is a random fill
        // between 0.6 and 0.95.
        player1Progress.fillAmount = (float) (GlobalVariable.currentPlayer.playerExp) /
                                     (float) (GlobalVariable.currentLevelUpExp);

        if (GlobalVariable.vsBattle.player2.playerIcon != null) {
            player2Icon.sprite = Sprite.Create(GlobalVariable.vsBattle.player2.playerIcon,
                new Rect(0, 0, GlobalVariable.vsBattle.player2.playerIcon.width,
                    GlobalVariable.vsBattle.player2.playerIcon.height),
                new Vector2(0, 0));
            player2BottomIcon.sprite = Sprite.Create(GlobalVariable.vsBattle.player2.playerIcon,
                new Rect(0, 0, GlobalVariable.vsBattle.player2.playerIcon.width,
                    GlobalVariable.vsBattle.player2.playerIcon.height),
                new Vector2(0, 0));
        }

        player2Name.text = GlobalVariable.vsBattle.player2.playerName;
        player2BottomName.text = GlobalVariable.vsBattle.player2.playerName;

        player2Level.text = "Lv." + GlobalVariable.vsBattle.player2.playerLv;
        player2Coins.text = GlobalVariable.vsBattle.player2.playerCoins.ToString();

        player2Progress.fillAmount = UnityEngine.Random.Range(0.6f, 0.95f);
    }


    /// <summary>
    /// Escape counts only on Android; F12 opens the pause panel on any platform.
    /// </summary>
    private void Update() {
        if ((Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)) ||
            Input.GetKeyDown(KeyCode.F12)) {
            Pause();
        }
    }

    /// <summary>
    /// Each player's match time grows only while their turn is active; these totals break a tied
    /// score at the end.
    /// </summary>
    private void FixedUpdate() {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so each call adds one physics
        // step. With timeScale at 0, as CheckNetwork sets it, FixedUpdate stops and both clocks
        // freeze.
        if (isStartTime) {
            // Index 1 charges the time to player 1; any other value charges player 2.
            if (GlobalVariable.VSPlayerBattleIndex == 1) {
                player1Time += Time.deltaTime;
            } else {
                player2Time += Time.deltaTime;
            }
        }
    }

    //Invoke 游戏开始动画
    public void GameStart() {
        // Invoke uses scaled time: the turn starts after 0.5 s and the score panel slides away
        // after 2 s.
        Invoke("TurnBegin", 0.5f);
        Invoke("HideScore", 2f);
    }

    /// <summary>
    /// Starts the first turn; which side shoots first depends on GlobalVariable.VSPlayerBattleIndex
    /// as it stands when this runs.
    /// </summary>
    private void TurnBegin() {
        //Panle关闭
        vsPanel.SetActive(false);

        //打开顶部信息栏
        topInfo.GetComponent<RectTransform>().DOAnchorPosY(-50, 0.3f);
        gameInfo.SetActive(true);

        //判断第一局比赛哪个玩家先打
        if (GlobalVariable.VSPlayerBattleIndex == 1) {
            isStartTime = true;

            // Player 1's ball is spawned with isController true and no bowl manager.
            CreateBowl(true,null);
            TurnAnim(true);
            GameHelp.instance.PlayHelpArmature();
            player1Choose.enabled = true;
            player2Choose.enabled = false;
            // 15 s shot timer; on expiry the current ball is shot automatically with false, while
            // the opponent's timer passes true.
            player1ShootTime.DOFillAmount(0, 15).OnComplete(() => {
                currentBallController.AutoShoot(false);
            });

            //显示当前回合
            player1ScoreItems[player1Round].GetComponent<VSPlayerScoreItem>().ShowBlock(true);
        }
        else {
            //先打的玩家不是你
            //改变camera位置

            //等待你回合，轨迹静止
            mainCamera.DOMove(GlobalVariable.WAIT_PLAYER_CAMERA_POSITION, 1);
            // Both tweens last 1 s and move the camera to the waiting view while the opponent
            // plays.
            mainCamera.DORotate(GlobalVariable.WAIT_PLAYER_CAMERA_ROTATION, 1);
            isStartTime = true;

            // The opponent's ball is spawned with isController false and is given the rack's
            // VSPlayerBowlManage component.
            CreateBowl(false,bottleObject.GetComponent<VSPlayerBowlManage>());
            TurnAnim(false);
            player1Choose.enabled = false;
            player2Choose.enabled = true;
            player2ShootTime.DOFillAmount(0, 15).OnComplete(() => {
                currentBallController.AutoShoot(true);
            });

            // Highlights the frame about to be played; SetPlayer2Score hides it again once the
            // frame closes.
            player2ScoreItems[player2Round].GetComponent<VSPlayerScoreItem>().ShowBlock(true);
        }
    }

    //产生球
    private void CreateBowl(bool isController, VSPlayerBowlManage bowlManager) {
        // Ball is taken from the pool at a fixed lane start point rather than instantiated.
        currentBallController = GlobalVariable.gamePool.Spawn("BowlVS",new Vector3(0,0.2f,-9.2f),Quaternion.identity).GetComponent<Rigidbody>().GetComponent<VSPlayerBallController>();
        //1 我的回合，响应点击 ,2 对方的回合，不响应点击
        currentBallController.InitBowl(isController,bowlManager);
    }

    //产生瓶子
    private void CreateBottle() {
        // Must run after Start has instantiated gameScene, because the rack is parented to it; the
        // rack sits 8.1 units back along local z with no rotation.
        bottleObject = GlobalVariable.gamePool.Spawn("BottleVS");
        bottleObject.parent = gameScene.transform;
        bottleObject.localPosition = new Vector3(0, 0, -8.1f);
        bottleObject.localRotation = Quaternion.Euler(Vector3.zero);
    }

    //清除所有瓶子
    private void ClearAllBottle() {
        //广播Event 清除瓶子对象
        EventsManage.GetInstance().TriggerEvent(EventsKey.BottleRestAll);
        //销毁小瓶对象
        DestroyImmediate(bottleObject.gameObject);
    }

    //摄像机变换
    private void ResetCamera() {
        // Snaps the camera without a tween. ShowScore, which runs right after the scoring methods,
        // then tweens the camera to the view for the next turn over 1 s.
        Camera.main.transform.position = GlobalVariable.cameraDefaultPosition;
        Camera.main.transform.rotation = Quaternion.Euler(GlobalVariable.cameraDefaultRotation);
    }

    //球出界后执行函数
    private void BowlOutArea(object data) {
        // Late out-of-area events after the match has ended must not trigger another scoring pass.
        if (GlobalVariable.isGameOver) {
            return;
        }
        // The 2 s delay uses scaled time, and each event that arrives schedules its own ShowScore
        // call.
        Invoke("ShowScore", 2f);
    }

    //实际计算得分
    private void ShowScore() {
        //判断显示哪个成绩条
        if (GlobalVariable.VSPlayerBattleIndex == 1) {
            // The scoring method may change VSPlayerBattleIndex, so the turn check below sees who
            // plays next, not who just played.
            SetPlayer1Score(player1TempScore);
            // The pending count is cleared after use so the next ball starts from zero.
            player1TempScore = 0;
        }
        else {
            SetPlayer2Score(player2TempSocre);
            player2TempSocre = 0;
        }

        //判断游戏是否结束
        if (player1Round == 5 && player2Round == 5) {
            // The match ends only after both counters reach 5. Example: player 1 closes frame 4
            // (round 5) while player 2 is on round 4, so play continues until player 2's last
            // frame closes.
            isStartTime = false;
            SoundManage.Instance.StopBGM();
            GlobalVariable.isGameOver = true;
            // SetUpdate(true) runs this tween on unscaled time.
            topInfo.GetComponent<RectTransform>().DOAnchorPosY(80, 0.3f).SetUpdate(true);
            gameInfo.SetActive(false);

            gameOver.SetActive(true);

            // Decides the result and fills the result panel that was just shown.
            GameOverData();
        }
        else {
            //判断该哪个玩家玩
            ////轮到你回合
            if (GlobalVariable.VSPlayerBattleIndex == GlobalVariable.VSPlayerIndex) {
                //先改变camera位置
                mainCamera.DOMove(GlobalVariable.DEFAULT_CAMERA_POSITION, 1);
                mainCamera.DORotate(GlobalVariable.DEFAULT_CAMERA_ROTATION, 1);
                // This branch is taken when the battle index equals GlobalVariable.VSPlayerIndex,
                // and it always drives player 1's highlight, score row and timer.
                CreateBowl(true,null);
                player1Choose.enabled = true;
                player2Choose.enabled = false;
                //显示当前回合
                player1ScoreItems[player1Round].GetComponent<VSPlayerScoreItem>().ShowBlock(true);

                // Timer bar is refilled before restarting the 15 s countdown; when it empties the
                // ball is shot automatically.
                player1ShootTime.fillAmount = 1;
                // A new countdown tween is started each turn rather than reusing the one from the
                // previous turn.
                player1ShootTime.DOFillAmount(0, 15).OnComplete(() => {
                    currentBallController.AutoShoot(false);
                });
            }
            else {
                //等待你回合，轨迹静止
                mainCamera.DOMove(GlobalVariable.WAIT_PLAYER_CAMERA_POSITION, 1);
                mainCamera.DORotate(GlobalVariable.WAIT_PLAYER_CAMERA_ROTATION, 1);
                CreateBowl(false,bottleObject.GetComponent<VSPlayerBowlManage>());
                player1Choose.enabled = false;
                player2Choose.enabled = true;
                player2ScoreItems[player2Round].GetComponent<VSPlayerScoreItem>().ShowBlock(true);

                // Player 2's timer passes true to AutoShoot, while player 1's passes false.
                player2ShootTime.fillAmount = 1;
                player2ShootTime.DOFillAmount(0, 15).OnComplete(() => {
                    currentBallController.AutoShoot(true);
                });
            }


            // Pin events fire after the new ball is spawned so the rack is cleared and reset for
            // the next shot.
            EventsManage.GetInstance().TriggerEvent(EventsKey.BottleClear);
            EventsManage.GetInstance().TriggerEvent(EventsKey.BottleReset);


            //显示成绩单
            ShowAndHideScore(true);


            // The score panel stays visible for 2 s of scaled time after each ball is scored.
            Invoke("HideScore", 2f);
        }
    }

    private void HideScore() {
        ShowAndHideScore(false);
    }
    
    public void ShowAndHideScore(bool isShow) {
        // Shown at anchored x 260 and hidden at x -120, tweened over 0.2 s.
        scores.GetComponent<RectTransform>().DOAnchorPosX(isShow ? 260 : -120, 0.2f);
    }
    
    private void TurnAnim(bool isYour) {
        turnImage.sprite = isYour ? yourTurn : oppoTurn;
        // The sprite is swapped before SetNativeSize, so the image takes the chosen sprite's size.
        turnImage.SetNativeSize();
        // Timeline: after 0.5 s the image scales to 1 over 0.3 s, then after a further 1 s it
        // scales back to 0 over 0.3 s, about 2.1 s in all.
        turnImage.transform.DOScale(1, 0.3f).SetEase(Ease.InOutCirc).SetDelay(.5f).OnComplete(() => turnImage.transform.DOScale(0, 0.3f).SetDelay(1f));
    }

    //实际计算玩家一积分
    private void SetPlayer1Score(int score) {
        //前4局
        if (player1Round < 4) {
            //一投
            if (player1TempNumBowl == 1) {
                //Strike
                if (score == GlobalVariable.Round_Max_Score) {
                    print("Strike全中");
                    // For a strike in frames 0 to 3, only score slot 0 is written.
                    player1ScoreItems[player1Round].isStrike = true;

                    player1ScoreItems[player1Round].SetScore(0, score);
                    player1ScoreItems[player1Round].ShowScore();

                    player1Round++;
                    player1TempNumBowl = 1;

                    // A strike in frames 0..3 closes the frame after one ball, so the turn passes
                    // straight to player 2 and the ball counter resets to 1.
                    GlobalVariable.VSPlayerBattleIndex= 2;

                    //清除所有球瓶
                    ClearAllBottle();
                    //创建球瓶
                    CreateBottle();
                    
                    // The tip and applause follow the new rack, and the turn banner shows the
                    // opponent's turn.
                    EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips,"strike");
                    TurnAnim(false);
                    SoundManage.Instance.ClapHand();
                }
                else {
                    // Open first ball: the frame stays open and VSPlayerBattleIndex is unchanged,
                    // so ShowScore gives player 1 another ball.
                    player1ScoreItems[player1Round].SetScore(0, score);
                    player1ScoreItems[player1Round].ShowScore();

                    player1TempNumBowl = 2;
                    
                    EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips,"letSharp");
                }

                // Both first-ball outcomes snap the camera back.
                ResetCamera();
            }
            //二投
            else if (player1TempNumBowl == 2) {
                //Spare
                if ((score + player1ScoreItems[player1Round].scores[0].Value) == GlobalVariable.Round_Max_Score) {
                    // Spare test: the first-ball value from slot 0 plus this ball equals
                    // Round_Max_Score.
                    print("Spare补中");
                    player1ScoreItems[player1Round].isSpare = true;
                    
                    EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips,"sharp");
                    SoundManage.Instance.ClapHand();
                }

                // The second ball is stored in slot 1 whether or not it made a spare, and the
                // frame always closes.
                player1ScoreItems[player1Round].SetScore(1, score);
                player1ScoreItems[player1Round].ShowScore();

                player1Round++;
                player1TempNumBowl = 1;
                
                GlobalVariable.VSPlayerBattleIndex = 2;
                TurnAnim(false);

                // The camera reset and rack replacement happen after every second ball in frames 0
                // to 3.
                ResetCamera();
                //清除瓶子对象
                ClearAllBottle();
                CreateBottle();
            }
        }
        //最后一局
        else if (player1Round == 4) {
            //一投
            if (player1TempNumBowl == 1) {
                //Strike
                if (score == GlobalVariable.Round_Max_Score) {
                    // Last-frame strike: unlike frames 0 to 3 the frame stays open, the rack is
                    // replaced and the same player shoots ball 2.
                    print("Strike全中");
                    player1ScoreItems[player1Round].isStrike = true;
                    
                    EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips,"strike");
                    SoundManage.Instance.ClapHand();
                    
                    //清除所有球瓶
                    ClearAllBottle();
                    //创建球瓶
                    CreateBottle();
                }
                else {
                    EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips,"letSharp");
                }

                // TempNumBowl is 1 here, so this writes slot 0.
                player1ScoreItems[player1Round].SetScore(player1TempNumBowl - 1, score);
                player1ScoreItems[player1Round].ShowScore();

                player1TempNumBowl = 2;
            }
            //二投
            else if (player1TempNumBowl == 2) {
                //判断第一球是否Strike
                if (!player1ScoreItems[player1Round].isStrike) {
                    //Spare
                    if ((player1ScoreItems[player1Round].scores[0].Value + score) == GlobalVariable.Round_Max_Score) {
                        // A last-frame spare earns a third ball: slot 1 is written, the counter
                        // becomes 3 and the turn stays with player 1.
                        print("Spare补中");
                        player1ScoreItems[player1Round].isSpare = true;
                        
                        player1ScoreItems[player1Round].SetScore(player1TempNumBowl - 1, score);
                        player1ScoreItems[player1Round].ShowScore();
                        player1TempNumBowl = 3;
                        
                        EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips,"sharp");
                        SoundManage.Instance.ClapHand();

                        // Fresh pins for the bonus ball after a spare.
                        ClearAllBottle();
                        CreateBottle();
                    }
                    else {
                        // Open last frame: slot 1 is written and the round moves to 5, which marks
                        // player 1 as finished with no third ball.
                        player1ScoreItems[player1Round].SetScore(player1TempNumBowl - 1, score);
                        player1ScoreItems[player1Round].ShowScore();
                        GlobalVariable.VSPlayerBattleIndex = 2;
                        TurnAnim(false);

                        player1Round++;
                        //清除瓶子对象
                        ClearAllBottle();
                        CreateBottle();
                    }
                }
                else {
                    // After a first-ball strike, the second ball always earns a third; the rack is
                    // replaced only when this ball also scores the maximum.
                    if (score == GlobalVariable.Round_Max_Score) {
                        EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips,"strike");
                        
                        //清除瓶子对象
                        ClearAllBottle();
                        CreateBottle();
                    }
                    else {
                        EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips,"letSharp");
                    }
                    // Index 4 equals player1Round in this branch.
                    player1ScoreItems[4].SetScore(player1TempNumBowl - 1, score);
                    player1ScoreItems[4].ShowScore();
                    player1TempNumBowl = 3;
                }
            }
            //三投
            else if (player1TempNumBowl == 3) {
                // The third ball goes in slot 2 and always closes both the frame and the turn.
                player1ScoreItems[player1Round].SetScore(player1TempNumBowl - 1, score);
                player1ScoreItems[player1Round].ShowScore();
                
                GlobalVariable.VSPlayerBattleIndex = 2;
                TurnAnim(false);

                player1Round++;
                //清除瓶子对象
                ClearAllBottle();
                CreateBottle();
            }
            // The camera reset applies to every last-frame ball, including ones where the same
            // player keeps shooting.
            ResetCamera();
        }

        // Total is rebuilt from every frame each time, since UpdateScore on earlier frames can
        // change their value once later balls (strike or spare bonuses) are known.
        player1AllScore = 0;
        foreach (VSPlayerScoreItem item in player1ScoreItems) {
            item.UpdateScore();
            // allScore is read after UpdateScore, so it includes bonuses earned by later balls.
            player1AllScore += item.allScore;
        }

        player1TotalScore.text = "Total : " + player1AllScore;

        // Round has already advanced when a frame closed, so Round - 1 is the frame just finished;
        // when Round is still 0 no frame is closed and no highlight is cleared.
        if (player1Round > 0) {
            // Example: a first ball in frame 2 that leaves the frame open keeps Round at 2, so
            // frame 1's block is hidden again, which it already was.
            player1ScoreItems[player1Round - 1].GetComponent<VSPlayerScoreItem>().ShowBlock(false);
        }
    }

    //实际计算玩家二积分
    private void SetPlayer2Score(int score) {
        //前4局
        if (player2Round < 4) {
            //一投
            if (player2TempNumBowl == 1) {
                //Strike
                if (score == GlobalVariable.Round_Max_Score) {
                    // Mirrors SetPlayer1Score with player 2's counters and score items; closing a
                    // frame hands the turn to index 1 and plays TurnAnim(true).
                    print("Strike全中");
                    player2ScoreItems[player2Round].isStrike = true;

                    player2ScoreItems[player2Round].SetScore(0, score);
                    player2ScoreItems[player2Round].ShowScore();

                    player2Round++;
                    player2TempNumBowl = 1;

                    // Turn passes back to player 1 through the shared index read by ShowScore and
                    // FixedUpdate.
                    GlobalVariable.VSPlayerBattleIndex = 1;
                    
                    TurnAnim(true);

                    //清除瓶子对象
                    ClearAllBottle();
                    CreateBottle();
                    
                    EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips,"strike");
                    SoundManage.Instance.ClapHand();
                }
                else {
                    player2ScoreItems[player2Round].SetScore(0, score);
                    player2ScoreItems[player2Round].ShowScore();

                    // The frame stays open and the index stays 2, so ShowScore gives player 2
                    // another ball.
                    player2TempNumBowl = 2;
                    
                    EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips,"letSharp");
                }

                ResetCamera();
            }
            //二投
            else if (player2TempNumBowl == 2) {
                //Spare
                if ((score + player2ScoreItems[player2Round].scores[0].Value) == GlobalVariable.Round_Max_Score) {
                    print("Spare补中");
                    player2ScoreItems[player2Round].isSpare = true;
                    
                    EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips,"sharp");
                    SoundManage.Instance.ClapHand();
                }

                // Slot 1 is written whether or not the second ball made a spare.
                player2ScoreItems[player2Round].SetScore(1, score);
                player2ScoreItems[player2Round].ShowScore();

                player2Round++;
                player2TempNumBowl = 1;

                GlobalVariable.VSPlayerBattleIndex = 1;
                
                TurnAnim(true);
                

                ResetCamera();
                //清除瓶子对象
                ClearAllBottle();
                CreateBottle();
            }
        }
        //最后一局
        else if (player2Round == 4) {
            //一投
            if (player2TempNumBowl == 1) {
                //Strike
                if (score == GlobalVariable.Round_Max_Score) {
                    print("Strike全中");
                    player2ScoreItems[player2Round].isStrike = true;
                    
                    EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips,"strike");
                    SoundManage.Instance.ClapHand();
                    
                    //清除所有球瓶
                    ClearAllBottle();
                    //创建球瓶
                    CreateBottle();
                }
                else {
                    EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips,"letSharp");
                }

                player2ScoreItems[player2Round].SetScore(player2TempNumBowl - 1, score);
                player2ScoreItems[player2Round].ShowScore();

                player2TempNumBowl = 2;
            }
            //二投
            else if (player2TempNumBowl == 2) {
                //判断第一球是否Strike
                if (!player2ScoreItems[player2Round].isStrike) {
                    //Spare
                    if ((player2ScoreItems[player2Round].scores[0].Value + score) == GlobalVariable.Round_Max_Score) {
                        print("Spare补中");
                        // A last-frame spare earns player 2 a third ball on a fresh rack.
                        player2ScoreItems[player2Round].isSpare = true;

                        player2ScoreItems[player2Round].SetScore(player2TempNumBowl - 1, score);
                        player2ScoreItems[player2Round].ShowScore();

                        player2TempNumBowl = 3;
                        
                        EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips,"sharp");
                        SoundManage.Instance.ClapHand();

                        ClearAllBottle();
                        CreateBottle();
                    }
                    else {
                        player2ScoreItems[player2Round].SetScore(player2TempNumBowl - 1, score);
                        player2ScoreItems[player2Round].ShowScore();
                        GlobalVariable.VSPlayerBattleIndex = 1;
                        TurnAnim(true);

                        // Round 5 marks player 2 as finished; ShowScore ends the match if player 1
                        // is also at 5.
                        player2Round++;
                        //清除瓶子对象
                        ClearAllBottle();
                        CreateBottle();
                    }
                }
                else {
                    if (score == GlobalVariable.Round_Max_Score) {
                        EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips,"strike");
                        
                        //清除瓶子对象
                        ClearAllBottle();
                        CreateBottle();
                    }
                    else {
                        EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips,"letSharp");
                    }
                    // Index 4 equals player2Round in this branch.
                    player2ScoreItems[4].SetScore(player2TempNumBowl - 1, score);
                    player2ScoreItems[4].ShowScore();
                    player2TempNumBowl = 3;
                }
            }
            //三投
            else if (player2TempNumBowl == 3) {
                player2ScoreItems[player2Round].SetScore(player2TempNumBowl - 1, score);
                player2ScoreItems[player2Round].ShowScore();

                GlobalVariable.VSPlayerBattleIndex = 1;
                
                TurnAnim(true);
                print("游戏结束");
                // If player 1 is already at round 5, this increment lets ShowScore's next check
                // end the match.
                player2Round++;

                //清除瓶子对象
                ClearAllBottle();
                CreateBottle();
            }
            ResetCamera();
        }

        //计算总数
        player2AllScore = 0;
        foreach (VSPlayerScoreItem item in player2ScoreItems) {
            item.UpdateScore();
            player2AllScore += item.allScore;
        }

        player2TotalScore.text = "Total : " + player2AllScore;

        if (player2Round > 0) {
            player2ScoreItems[player2Round - 1].GetComponent<VSPlayerScoreItem>().ShowBlock(false);
        }
    }

    //游戏结束数据
    private void GameOverData() {
        //获取奖杯
        if (!GlobalVariable.isChampionships) {
            // Ordinary battle: the championship backdrop is hidden and vsBattle receives the
            // result.
            gameOver.transform.Find("ChampionshipsBg").gameObject.SetActive(false);
            //你赢了
            if (player1AllScore != player2AllScore) {
                // A higher total for player 1 is a win marked on the ServerScore row; a higher
                // total for player 2 marks the ClientScore row instead.
                if (player1AllScore > player2AllScore) {
                    SoundManage.Instance.ResultWin();
                    gameOver.transform.Find("Socres").Find("ServerScore").Find("Winner").gameObject.SetActive(true);
                    gameOver.transform.Find("WinOrLose").GetComponent<Image>().sprite = yourWin;
                    
                    // The coin label animates to player1.playerCoins over 1.8 s after a 1.1 s
                    // delay, on unscaled time. battleResult 1 is set only when that tween
                    // completes, and the lobby follows 4 s later.
                    gameOver.transform.Find("Money").Find("Coins").Find("Text").GetComponent<Text>()
                        .DOText(GlobalVariable.vsBattle.player1.playerCoins.ToString(), 1.8f)
                        .SetDelay(1.1f).SetUpdate(true).OnComplete(() => {
                            GlobalVariable.vsBattle.battleResult = 1;
                            Invoke("ReturnLobby", 4f);
                        });
                    // Ten coins fly, starting at 1 s in 0.1 s steps, with the last at about 1.9 s.
                    InvokeRepeating("CoinsAnim", 1f, 0.1f);
                }
                //你输了
                else {
                    SoundManage.Instance.ResultLose();
                    gameOver.transform.Find("Socres").Find("ClientScore").Find("Winner").gameObject.SetActive(true);
                    gameOver.transform.Find("WinOrLose").GetComponent<Image>().sprite = yourLose;

                    //返回大厅
                    Invoke("ReturnLobby", 4f);
                    // A loss sets battleResult 2 immediately, unlike the win path.
                    GlobalVariable.vsBattle.battleResult = 2;
                }
            }
            //用时最短
            else if (player1Time > player2Time) {
                // With equal totals, the player with more turn time loses. Example: both scoring
                // 120, with player1Time 95 s and player2Time 88 s, gives player 1 the loss. Equal
                // times fall to the else branch and count as player 1's win.
                SoundManage.Instance.ResultLose();
                gameOver.transform.Find("Socres").Find("ClientScore").Find("Winner").gameObject.SetActive(true);
                gameOver.transform.Find("WinOrLose").GetComponent<Image>().sprite = yourLose;

                //返回大厅
                Invoke("ReturnLobby", 4f);
                GlobalVariable.vsBattle.battleResult = 2;
            }
            //平手你赢了
            else {
                SoundManage.Instance.ResultWin();
                gameOver.transform.Find("Socres").Find("ServerScore").Find("Winner").gameObject.SetActive(true);
                gameOver.transform.Find("WinOrLose").GetComponent<Image>().sprite = yourWin;
                gameOver.transform.Find("Money").Find("Coins").Find("Text").GetComponent<Text>()
                    .DOText(GlobalVariable.vsBattle.player1.playerCoins.ToString(), 1.8f)
                    .SetDelay(1.2f).SetUpdate(true).OnComplete(() => {
                        GlobalVariable.vsBattle.battleResult = 1;
                        Invoke("ReturnLobby", 4f);
                    });
                InvokeRepeating("CoinsAnim", 1f, 0.1f);
            }

            // isOver is set for every ordinary-battle outcome as soon as the result is decided.
            GlobalVariable.vsBattle.isOver = true;
        }
        else {
            //你赢了
            if (player1AllScore != player2AllScore) {
                if (player1AllScore > player2AllScore) {
                    // Championship: a win raises both the local entry's playerChampionshipLevel
                    // and championshipsLevel by 1; a loss resets only championshipsLevel to 1.
                    SoundManage.Instance.ResultWin();
                    gameOver.transform.Find("Socres").Find("ServerScore").Find("Winner").gameObject.SetActive(true);
                    gameOver.transform.Find("WinOrLose").GetComponent<Image>().sprite = yourWin;

                    GlobalVariable.championshipsPlayerList[GlobalVariable.championshipMyPlayerIndex]
                        .playerChampionshipLevel += 1;
                    GlobalVariable.championshipsLevel += 1;
                }
                //你输了
                else {
                    SoundManage.Instance.ResultLose();
                    gameOver.transform.Find("Socres").Find("ClientScore").Find("Winner").gameObject.SetActive(true);
                    gameOver.transform.Find("WinOrLose").GetComponent<Image>().sprite = yourLose;
                    
                    GlobalVariable.championshipsLevel = 1;
                }
            }
            //用时最短
            else if (player1Time > player2Time) {
                SoundManage.Instance.ResultLose();
                gameOver.transform.Find("Socres").Find("ClientScore").Find("Winner").gameObject.SetActive(true);
                gameOver.transform.Find("WinOrLose").GetComponent<Image>().sprite = yourLose;
                
                GlobalVariable.championshipsLevel = 1;
            }
            //平手你赢了
            else {
                SoundManage.Instance.ResultWin();
                gameOver.transform.Find("Socres").Find("ServerScore").Find("Winner").gameObject.SetActive(true);
                gameOver.transform.Find("WinOrLose").GetComponent<Image>().sprite = yourWin;

                GlobalVariable.championshipsPlayerList[GlobalVariable.championshipMyPlayerIndex]
                    .playerChampionshipLevel += 1;
                GlobalVariable.championshipsLevel += 1;
            }

            // championshipsLevel has already been raised or reset to 1 above, so these cases
            // describe the stage just reached.
            switch (GlobalVariable.championshipsLevel) {
                //32强-->8强
                case 2:
                    // Players are paired by adjacent index (0-1, 2-3, ...); your opponent is the
                    // other half of your pair, e.g. index 5 gives 4.
                    int myOpponentIndex = GlobalVariable.championshipMyPlayerIndex % 2 == 0
                        ? GlobalVariable.championshipMyPlayerIndex + 1
                        : GlobalVariable.championshipMyPlayerIndex - 1;
                    for (int i = 0; i < GlobalVariable.championshipsPlayerList.Count; i++) {
                        // i % 2 == 0 visits each pair once, through its first member. Example with
                        // eight entries and my index 5 (opponent 4): the pairs starting at 0, 2
                        // and 6 each advance one member.
                        if (i != GlobalVariable.championshipMyPlayerIndex && i != myOpponentIndex && i % 2 == 0) {
                            // For every other pair one of the two members is advanced at random; i
                            // is even, so i + 0 or i + 1 stays in the pair.
                            GlobalVariable.championshipsPlayerList[i + UnityEngine.Random.Range(0, 2)]
                                .playerChampionshipLevel += 1;
                        }
                    }

                    gameOver.transform.Find("ChampionshipsBg").Find("BattleLevel").Find("Level").GetComponent<Text>()
                        .text = "Group matches";
                    break;
                //8强-->4强
                case 3:
                    List<int> nums = new List<int>();
                    for (int i = 0; i < GlobalVariable.championshipsPlayerList.Count; i++) {
                        // Players are grouped by index / 4; candidates are players outside your
                        // group who are at level 2, and one of the first two is advanced at
                        // random.
                        if (i / 4 != GlobalVariable.championshipMyPlayerIndex / 4 &&
                            GlobalVariable.championshipsPlayerList[i].playerChampionshipLevel == 2) {
                            // Collects players outside my block of four who reached level 2 in the
                            // previous stage.
                            nums.Add(i);
                        }
                    }

                    // Random.Range with int arguments excludes the upper bound, so this picks
                    // nums[0] or nums[1]; nums needs at least two entries or the indexing throws.
                    GlobalVariable.championshipsPlayerList[nums[UnityEngine.Random.Range(0, 2)]]
                        .playerChampionshipLevel += 1;
                    nums = null;
                    gameOver.transform.Find("ChampionshipsBg").Find("BattleLevel").Find("Level").GetComponent<Text>()
                        .text =
                        "Semifinals";
                    break;
                //4强-->半决赛
                case 4:
                    // Level 1 after a loss, and any level above 4, match no case, so the stage
                    // label keeps its previous text.
                    gameOver.transform.Find("ChampionshipsBg").Find("BattleLevel").Find("Level").GetComponent<Text>()
                        .text =
                        "Final";
                    break;
            }
            
            // The championship result replaces the title and money sections.
            gameOver.transform.Find("ChampionshipsBg").gameObject.SetActive(true);
            gameOver.transform.Find("TitleBg").gameObject.SetActive(false);
            gameOver.transform.Find("Money").gameObject.SetActive(false);
            
            //返回大厅
            Invoke("ReturnLobby", 4f);
        }

        //根据场景设置颜色值
        Color32 topColor = new Color32(128, 128, 128, 255);
        // Grey and white remain for any lanSceneIndex other than 0, 1 or 2.
        Color32 bottomColor = new Color32(255, 255, 255, 255);
        switch (GlobalVariable.lanSceneIndex) {
            case 0:
                topColor = new Color32(255, 128, 128, 255);
                bottomColor = new Color32(255, 0, 0, 255);
                break;
            case 1:
                topColor = new Color32(128, 128, 255, 255);
                bottomColor = new Color32(0, 0, 255, 255);
                break;
            case 2:
                topColor = new Color32(255, 158, 255, 255);
                bottomColor = new Color32(180, 0, 255, 255);
                break;
        }

        gameOver.transform.Find("TitleBg").GetComponent<Gradient>().topColor = topColor;
        gameOver.transform.Find("TitleBg").GetComponent<Gradient>().bottomColor = bottomColor;

        // ProductConfig.scenes is indexed by the same lanSceneIndex as the scenes prefab array.
        gameOver.transform.Find("TitleBg").Find("Title").GetComponent<Text>().text =
            ProductConfig.scenes[GlobalVariable.lanSceneIndex].sceneName;

        // Every result branch has already set the WinOrLose sprite, so resizing here matches the
        // chosen image.
        gameOver.transform.Find("WinOrLose").GetComponent<Image>().SetNativeSize();

        //游戏结束成绩单数据设置
        gameOver.transform.Find("Socres").Find("ServerScore").Find("Name").GetComponent<Text>().text =
            GlobalVariable.vsBattle.player1.playerName;
        gameOver.transform.Find("Socres").Find("ClientScore").Find("Name").GetComponent<Text>().text =
            GlobalVariable.vsBattle.player2.playerName;

        gameOver.transform.Find("Socres").Find("ServerScore").Find("Score").Find("TotalScore").GetComponent<Text>()
            .text = "Total:" +
                    player1AllScore;
        gameOver.transform.Find("Socres").Find("ClientScore").Find("Score").Find("TotalScore").GetComponent<Text>()
            .text = "Total:" +
                    player2AllScore;

        // Turn times accumulated in FixedUpdate are formatted by Utils.GetFormatTime.
        gameOver.transform.Find("Socres").Find("ServerScore").Find("Time").GetComponent<Text>().text = "Time:" +
            Utils.GetFormatTime(player1Time);
        gameOver.transform.Find("Socres").Find("ClientScore").Find("Time").GetComponent<Text>().text = "Time:" +
            Utils.GetFormatTime(player2Time);

        gameOver.transform.Find("Money").Find("Jewel").Find("Text").GetComponent<Text>().text =
            GlobalVariable.vsBattle.player1.playerJewel.ToString();

        // The coin label is set to its final value now; the delayed DOText tween in the win
        // branches targets the same value.
        gameOver.transform.Find("Money").Find("Coins").Find("Text").GetComponent<Text>().text =
            GlobalVariable.vsBattle.player1.playerCoins.ToString();

        // Icons are replaced only when a texture exists, using the same full-texture,
        // bottom-left-pivot sprite as the headers.
        if (GlobalVariable.vsBattle.player1.playerIcon != null) {
            gameOver.transform.Find("Socres").Find("ServerScore").Find("Icon").GetComponent<Image>().sprite =
                Sprite.Create(GlobalVariable.vsBattle.player1.playerIcon,
                    new Rect(0, 0, GlobalVariable.vsBattle.player1.playerIcon.width,
                        GlobalVariable.vsBattle.player1.playerIcon.height),
                    new Vector2(0, 0));
        }

        if (GlobalVariable.vsBattle.player2.playerIcon != null) {
            gameOver.transform.Find("Socres").Find("ClientScore").Find("Icon").GetComponent<Image>().sprite =
                Sprite.Create(GlobalVariable.vsBattle.player2.playerIcon,
                    new Rect(0, 0, GlobalVariable.vsBattle.player2.playerIcon.width,
                        GlobalVariable.vsBattle.player2.playerIcon.height),
                    new Vector2(0, 0));
        }
    }

    //金币动画
    private void CoinsAnim() {
        // Called every 0.1 s; each call flies one coin to the counter and the invoke stops after
        // 10 coins.
        Transform coin = Instantiate(coins, coinsPlane).transform;
        coin.localPosition = Vector3.zero;
        // The target is in coinsPlane's local space; the 0.2 s flight runs on unscaled time, then
        // plays a coin sound and destroys the clone.
        coin.DOLocalMove(new Vector3(115, 390, 0f), 0.2f).SetUpdate(true).OnComplete(() => {
            SoundManage.Instance.SmallCoins();
            Destroy(coin.gameObject);
        });
        // With animTimes starting at 0, the tenth call cancels the repeat.
        animTimes++;
        if (animTimes >= 10) {
            CancelInvoke("CoinsAnim");
        }
    }

    //返回大厅
    private void ReturnLobby() {
        //显示插页广告
        FunctionInterface.ShowInterstitialForGamePage();
        // Scene index 0 is set on Loading before its object is activated.
        loading.GetComponent<Loading>().scene = 0;
        loading.SetActive(true);
    }

    /// <summary>
    /// Opening the panel does not change Time.timeScale, so the match keeps running behind it.
    /// </summary>
    public void Pause() {
        pause.SetActive(true);
    }

    /// <summary>
    /// Leaving early clears the battle outcome, or drops championship progress back to level 1.
    /// </summary>
    public void PauseOK() {
        // Ordinary battle: isOver false and battleResult 0 leave no recorded outcome.
        // Championship: only championshipsLevel is reset, and the player list levels stay as they
        // are.
        if (!GlobalVariable.isChampionships) {
            GlobalVariable.vsBattle.isOver = false;
            GlobalVariable.vsBattle.battleResult = 0;
        }
        else {
            GlobalVariable.championshipsLevel = 1;
        }

        ReturnLobby();
    }

    /// <summary>
    /// Hides the panel; Pause never changed time, so nothing else needs restoring.
    /// </summary>
    public void PauseCancel() {
        pause.SetActive(false);
    }

    //停止动画
    private void StopAnim(object data) {
        // The event data is the player index as text: "0" pauses player 1's shot timer and "1"
        // pauses player 2's.
        switch (data.ToString()) {
            // Any other event data is ignored. The paused tween is not resumed in this class; the
            // next turn starts a new countdown tween.
            case "0":
                player1ShootTime.DOPause();
                break;
            case "1":
                player2ShootTime.DOPause();
                break;
        }
    }

    /// <summary>
    /// Invoke schedules use scaled time, so once this sets timeScale to 0 the repeat stops firing.
    /// FixedUpdate, the shot-timer tweens and the 2 s score delays also stop until TimeOutReturn
    /// restores time.
    /// </summary>
    private void CheckNetwork() {
        if (!HttpManage.GetNetworkStatus()) {
            timeOut.SetActive(true);
            Time.timeScale = 0;
        }
    }

    public void TimeOutReturn() {
        // Time is frozen by CheckNetwork, so it must be restored before loading the lobby or the
        // loading screen would stay paused.
        if (Time.timeScale < 1) {
            Time.timeScale = 1;
        }

        // PauseOK clears the outcome or championship level and then loads the lobby, so a timeout
        // counts the same as leaving from the pause panel.
        PauseOK();
    }
}
