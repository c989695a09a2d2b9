/*
 * Runs a two-player networked bowling match inside one scene. It spawns the lane scene, the pin
 * rack and a ball from a pool, drives the rolled ball and the camera in FixedUpdate, and keeps
 * five score frames for each of two sides, called server and client. Other code sets public flags
 * (isBottleDown, isBottleDownOver, isShowClientScore, isTimeOut) that FixedUpdate acts on once and
 * then clears. After each roll, BowlOutArea schedules the pin report and then the score report. A
 * score coroutine records the roll, may pass the turn, and ends the game when both sides reach
 * round 5. Otherwise ChangePlayer prepares the next ball.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
using DG.Tweening;
using LitJson;
using UnityEngine.UI;
using System.Collections.Generic;
public class MultiPlayerManage : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the most recently awakened instance. Instance returns null until then.
	/// </summary>
	private static MultiPlayerManage _instance;
	public GameObject[] scenes;
    public GameObject vsPanel;
    public GameObject gameInfo;
    public GameObject topInfo;
    public GameObject gameOver;
    public GameObject loading;
    public GameObject pausePanel;
    public GameObject timeOutPanel;
    public Transform scores;
    /// <summary>
    /// Pin count of the client side's latest roll. Other code sets it, ShowScore sends it, and
    /// ShowClientScore consumes it and resets it to 0.
    /// </summary>
    public int clientTempScore = 0;
    public int serverTempSocre = 0;
    /// <summary>
    /// Index of the frame currently being filled in clientScoreItems/serverScoreItems, from 0 to 4.
    /// It reaches 5 once the last frame closes, and the game ends when both sides are at 5.
    /// </summary>
    public int clientRound = 0;
    public int serverRound = 0;
    /// <summary>
    /// Last round value already handled by the score coroutines. When it is lower than the live
    /// round, a frame has just closed, and the rolling machine passes the turn exactly once.
    /// </summary>
    public int clientTempRound = 0;
    public int serverTempRound = 0;
    public int clientAllScore = 0;
    public int serverAllScore = 0;
    /// <summary>
    /// Which roll of the current frame comes next (ONE, TWO or THREE). THREE is only reached in the
    /// final frame (round 4).
    /// </summary>
    public int clientTempNumBowl = 0;
    public int serverTempNumBowl = 0;
    public MultiPlayerScoreItem[] clientScoreItems;
    public MultiPlayerScoreItem[] serverScoreItems;
    public int currentPlayer;
    public MultiPlayerBottle multiPlayerBottle;
    public Image turnImage;
    public Sprite yourTurn;
    public Sprite oppoTurn;
    public Sprite yourWin;
    public Sprite yourLose;
    public Image player1Choose;
    public Image player2Choose;
    public Text playerServerTotalScore;
    public Text playerClientTotalScore;
    private Texture2D serverIcon;
    private Texture2D clientIcon;
    /// <summary>
    /// Seconds during which each side held the turn. Only compared when totals are tied in
    /// GameOverData, where the lower time wins.
    /// </summary>
    private float playerServerTime = 0;
    private float playerClientTime = 0;
    /// <summary>
    /// Sideways drift per unit of forward travel, applied each physics step while the ball rolls.
    /// </summary>
    public float acex = 0f;
    /// <summary>
    /// Starting roll speed and its growth per second. The non-shooting branch of FixedUpdate
    /// restores both values between rolls.
    /// </summary>
    private float speed = 4.5f,acceleration = 0.5f;
	/// <summary>
	/// Spin about the x axis in degrees per second, further scaled by speed in FixedUpdate.
	/// </summary>
	private Vector3 eulerAngleVelocity = new Vector3(100, 0, 0);
	private GameObject  gameScene;
	private Transform mainCamera;
	private Transform bottleObject;
	private Rigidbody   ballRigidbody;
	private int 		battleIndex;
	public Vector3 		ballPostion;
	/// <summary>
	/// Other code sets this to start a roll. FixedUpdate clears it once the ball passes
	/// bowlOutAreaDistance.
	/// </summary>
	public bool 		isShoot = false;
	private bool 		isReady;
	/// <summary>
	/// One-shot requests: isBottleDown syncs a single pin (bottleDownIndex), and isBottleDownOver
	/// syncs the whole rack from bottleDownArray. Each is cleared after it is handled.
	/// </summary>
	public bool	        isBottleDown,isBottleDownOver;
	/// <summary>
	/// Text of a JSON array of knocked-down pin indices, parsed in FixedUpdate.
	/// </summary>
	public string 		bottleDownArray;
	public int			bottleDownIndex;
	public bool 		isBottleActivity = true;
	/// <summary>
	/// Gates the per-side turn timers. Turned on in TurnBegin and off when the game ends.
	/// </summary>
	private bool 		isStartTime = false;
	/// <summary>
	/// Despite its name, this requests showing the latest score of whichever side currently holds
	/// the turn.
	/// </summary>
	public bool 		isShowClientScore = false;
	public bool 		isTimeOut = false;

	/// <summary>
	/// Global access point that other components use to set this object's flags and call its public
	/// methods.
	/// </summary>
	public static MultiPlayerManage Instance
	{
		get
		{
			return _instance;
		}
	}

	void Awake ()
	{
		_instance = this;
	}
	/// <summary>
	/// Attach here and detach in OnDisable, so BowlOutArea only receives events while this
	/// component is enabled.
	/// </summary>
	void OnEnable () 
	{
        EventsManage.GetInstance ().AttachEvent (EventsKey.BowlOutArea,BowlOutArea);
	}
	
	void OnDisable () 
	{
        EventsManage.GetInstance ().DetachEvent (EventsKey.BowlOutArea,BowlOutArea);
	}

	/// <summary>
	/// Order matters here: the pool must be bound before CreateBottle spawns from it, and the scene
	/// chosen by lanSceneIndex must exist before the rack is parented to it. The current player
	/// index is set to 1 before it is sent, and every score item is initialised and drawn before
	/// player info goes out.
	/// </summary>
	void Start ()
	{		
		// FixedUpdate drops the step to 0.005 near the pins, so the default is restored at match
		// start.
		Time.fixedDeltaTime = 0.02f;
		GlobalVariable.gamePool = null;
        GlobalVariable.gamePool =  PoolManager.Pools["GamePool"];
        SoundManage.Instance.PlayGameBGM();
        GameMgr.instance.StartSendHeartBeat();
        GlobalVariable.isGameOver = false;
		// gameScene is the parent later used for every pin rack spawned by CreateBottle.
		gameScene =  Instantiate(scenes[GlobalVariable.lanSceneIndex]);
        GlobalVariable.lanPlayerCurrentIndex = 1;
        GameMgr.instance.SendCurrentPlayer();
		mainCamera = Camera.main.transform;
		CreateBottle ();
        Camera.main.GetComponent<Animation>().Play();
        serverTempNumBowl = GlobalVariable.ONE;
        clientTempNumBowl = GlobalVariable.ONE;
        foreach (MultiPlayerScoreItem item in serverScoreItems) {
            item.Init();
            item.ShowScore();
        }
        foreach (MultiPlayerScoreItem item in clientScoreItems) {
            item.Init();
            item.ShowScore();
        }
        GameMgr.instance.SendPlayerInfo();
    }


	/// <summary>
	/// The Android back key (Escape) or F12 only opens the pause panel. Nothing here stops time.
	/// </summary>
	void Update()
    {
        if ((Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)) || Input.GetKeyDown(KeyCode.F12)) {
            ShowPause();
        }
    }
	/// <summary>
	/// Time.deltaTime inside FixedUpdate equals the fixed step, so the timers and the ball motion
	/// advance by 0.02 or 0.005 seconds per call, depending on the current step.
	/// </summary>
	void FixedUpdate ()
    {
        if (isStartTime) {
            // The elapsed step is charged to the side whose turn it is.
            if (GlobalVariable.lanPlayerCurrentIndex == GlobalVariable.ONE) {
                playerServerTime += Time.deltaTime;
            }
            else {
                playerClientTime += Time.deltaTime;
            }
        }
        if (isShoot) {
            // On the first step of a roll, the ball leaves kinematic mode so collisions push it
            // and the pins, and the rolling sound starts.
            if (ballRigidbody.isKinematic) {
                ballRigidbody.isKinematic = false;
                SoundManage.Instance.RollBall();
            }
            // Speed grows by 0.5 per second. For example, after 2 seconds of rolling at a 0.02
            // step, speed is 5.5, so the ball advances 5.5 × 0.02 = 0.11 units in z per step.
            speed += acceleration * Time.deltaTime;
            // Spin scales with speed. At speed 4.5 and step 0.02, the ball turns 100 × 0.02 × 4.5
            // × 2.8 = 25.2 degrees about x in one step.
            Quaternion deltaRotation = Quaternion.Euler (eulerAngleVelocity * Time.deltaTime * speed * 2.8f);
            // Forward velocity along z equals speed, and x drift equals acex × speed.
            ballRigidbody.MovePosition (ballRigidbody.position + new Vector3(this.acex, 0, 1) * speed * Time.deltaTime);
            ballRigidbody.MoveRotation (ballRigidbody.rotation * deltaRotation);
            // Past z = 7 the physics step becomes 0.005, four times as many steps per second, for
            // the pin collisions. The camera snaps to the fixed battle view.
            if(ballRigidbody.position.z >= 7)
            {
                Time.fixedDeltaTime = 0.005f;
                mainCamera.position = GlobalVariable.cameraBattlePosition;
                mainCamera.rotation = Quaternion.Euler(GlobalVariable.cameraBattleRotation);
            }else
            {
                // Both Lerp endpoints are the same point, so the camera simply sits 1.3 units
                // behind the ball in z and keeps its own x and y.
                mainCamera.position = Vector3.Lerp(new Vector3(mainCamera.position.x, mainCamera.position.y, ballRigidbody.position.z - 1.3f), new Vector3(mainCamera.position.x, mainCamera.position.y, ballRigidbody.position.z - 1.3f), Time.deltaTime * 60);
            }
            // Speed is set to 10 after this step's move, so each later step moves at 10 plus one
            // step of acceleration.
            if(ballRigidbody.position.z >= 6.5f)
            {
                speed = 10;
            }
			// Clearing isShoot here makes the else branch below reset the speed, acceleration and
			// physics step on the next call.
			if(ballRigidbody.position.z >= GlobalVariable.bowlOutAreaDistance)
            {
				isShoot = false;
            }
        }else
        {
			// Runs on every step with no ball in flight, so these values stay at their defaults
			// between rolls.
			Time.fixedDeltaTime = 0.02f;
            speed = 4.5f;
            acceleration = 0.5f;
        }
        if (isBottleDown)
        {
            multiPlayerBottle.SyncBottleByIndex(bottleDownIndex);
            isBottleDown = false;
        }
        if (isBottleDownOver)
        {
            // The rack component syncs first. The rest of this block then drives the pooled rack
            // object directly.
            multiPlayerBottle.SyncBottle(bottleDownArray);
            isBottleActivity = false;
			if (bottleObject != null) {
                // bottleDownArray must parse as a JSON array whose items read as integers. Each
                // value indexes the rack's bottles list, so it must lie within that list.
                JsonData jsonData = JsonMapper.ToObject(bottleDownArray);
                jsonData.SetJsonType(JsonType.Array);
                // Starts with all ten pin indices. Every index reported as down is removed, and
                // the ones left over are reset. For example, "[0,3]" knocks down pins 0 and 3
                // (unless already scored) and resets pins 1, 2 and 4 through 9.
                List<int> shakeBottleIndexs = new List<int>();
                for (int i = 0; i < GlobalVariable.TEN; i++) {
                    shakeBottleIndexs.Add(i);
                }
                if (jsonData.Count < GlobalVariable.TEN) {
                    
                    for (int i = 0; i < jsonData.Count; i++) {
                        // Pins already marked isScore are skipped, so a pin that has already
                        // counted is not knocked down a second time.
                        if (!bottleObject.GetComponent<MultiPlayerBottleManage>().bottles[int.Parse(jsonData[i].ToString())].GetComponent<MultiPlayerBowl>().isScore){
                            bottleObject.GetComponent<MultiPlayerBottleManage>().SyncDown(int.Parse(jsonData[i].ToString()));
                        }
                        // Removes the reported index from the reset list. A value outside 0 to 9
                        // matches no j and removes nothing.
                        for (int j = 0; j < GlobalVariable.TEN; j++) {
                            if (int.Parse(jsonData[i].ToString()) == j) {
                                shakeBottleIndexs.Remove(j);
                            }
                        }
                    }
                    for (int i = 0; i < shakeBottleIndexs.Count; i++) {
                        bottleObject.GetComponent<MultiPlayerBottleManage>().SyncReset(shakeBottleIndexs[i]);
                    }
                }else
                {
                    // With ten or more reported entries no pin is reset, and only the first ten
                    // entries are applied.
                    for (int i = 0; i < GlobalVariable.TEN; i++) {
                        if (!bottleObject.GetComponent<MultiPlayerBottleManage>().bottles[int.Parse(jsonData[i].ToString())].GetComponent<MultiPlayerBowl>().isScore){
                            bottleObject.GetComponent<MultiPlayerBottleManage>().SyncDown(int.Parse(jsonData[i].ToString()));
                        }
                    }
                }
            }
            isBottleDownOver = false;
        }

        if (isShowClientScore)
        {
            if (GlobalVariable.lanPlayerCurrentIndex == GlobalVariable.ONE) {
                print("showServer");
                // The server side's pending roll goes to its coroutine. Otherwise the client
                // side's roll goes to the other coroutine.
                StartCoroutine(ShowServerScore(serverTempSocre));
            } else {
                StartCoroutine (ShowClientScore (clientTempScore));
            }
            isShowClientScore = false;
        }
        if (isTimeOut) {
            ShowTimeOut();
            isTimeOut = false;
        }
	}
    void SendUserMessage()
    {
        
    }

    /// <summary>
    /// Puts the local player on the side that matches lanPlayerIndex (Player1/PlayerServer when it
    /// equals ONE, otherwise Player2/PlayerClient) and the opponent on the other side. The local
    /// experience bar divides by currentLevelUpExp, while the opponent's divides by the value from
    /// Utils.GetNextLevelExp for their level.
    /// </summary>
    void InitLanData()
    {
        DragonAnimManage.GetInstance().PlayAnimation(vsPanel.transform.Find("VS").gameObject, "newAnimation");
        if (GlobalVariable.lanPlayerIndex == GlobalVariable.ONE) {
            vsPanel.transform.Find("Player1").Find("Icon").Find("Name").GetComponent<Text>().text = GlobalVariable.currentPlayer.playerName;
            vsPanel.transform.Find("Player1").Find("Icon").Find("Level").Find("Value").GetComponent<Text>().text = "Lv." + GlobalVariable.currentPlayer.playerLv;
            vsPanel.transform.Find("Player2").Find("Icon").Find("Name").GetComponent<Text>().text = GlobalVariable.battlePlayer.playerName;
            vsPanel.transform.Find("Player2").Find("Icon").Find("Level").Find("Value").GetComponent<Text>().text = "Lv." + GlobalVariable.battlePlayer.playerLv;
            topInfo.transform.Find("PlayerServer").Find("Icon").Find("Name").GetComponent<Text>().text = GlobalVariable.currentPlayer.playerName;
            topInfo.transform.Find("PlayerServer").Find("Icon").Find("Level").GetComponent<Text>().text = "Lv." + GlobalVariable.currentPlayer.playerLv;
            topInfo.transform.Find("PlayerServer").Find("Icon").Find("Exp").Find("ExpValue").GetComponent<Image>().fillAmount = GlobalVariable.currentPlayer.playerExp / (float)GlobalVariable.currentLevelUpExp;
            topInfo.transform.Find("PlayerServer").Find("Icon").Find("Coins").Find("CoinsValue").GetComponent<Text>().text = GlobalVariable.currentPlayer.playerCoins.ToString();
            topInfo.transform.Find("PlayerClient").Find("Icon").Find("Name").GetComponent<Text>().text = GlobalVariable.battlePlayer.playerName;
            topInfo.transform.Find("PlayerClient").Find("Icon").Find("Level").GetComponent<Text>().text = "Lv." + GlobalVariable.battlePlayer.playerLv;
            topInfo.transform.Find("PlayerClient").Find("Icon").Find("Exp").Find("ExpValue").GetComponent<Image>().fillAmount = GlobalVariable.battlePlayer.playerExp / (float)Utils.GetNextLevelExp(GlobalVariable.battlePlayer.playerLv);
            topInfo.transform.Find("PlayerClient").Find("Icon").Find("Coins").Find("CoinsValue").GetComponent<Text>().text = GlobalVariable.battlePlayer.playerCoins.ToString();
            gameInfo.transform.Find("Socres").Find("ServerScore").Find("Name").GetComponent<Text>().text = GlobalVariable.currentPlayer.playerName;
            gameInfo.transform.Find("Socres").Find("ClientScore").Find("Name").GetComponent<Text>().text = GlobalVariable.battlePlayer.playerName;
        } else {
            vsPanel.transform.Find("Player2").Find("Icon").Find("Name").GetComponent<Text>().text = GlobalVariable.currentPlayer.playerName;
            vsPanel.transform.Find("Player2").Find("Icon").Find("Level").Find("Value").GetComponent<Text>().text = "Lv." + GlobalVariable.currentPlayer.playerLv;
            vsPanel.transform.Find("Player1").Find("Icon").Find("Name").GetComponent<Text>().text = GlobalVariable.battlePlayer.playerName;
            vsPanel.transform.Find("Player1").Find("Icon").Find("Level").Find("Value").GetComponent<Text>().text = "Lv." + GlobalVariable.battlePlayer.playerLv;
            topInfo.transform.Find("PlayerClient").Find("Icon").Find("Name").GetComponent<Text>().text = GlobalVariable.currentPlayer.playerName;
            topInfo.transform.Find("PlayerClient").Find("Icon").Find("Level").GetComponent<Text>().text = "Lv." + GlobalVariable.currentPlayer.playerLv;
            topInfo.transform.Find("PlayerClient").Find("Icon").Find("Exp").Find("ExpValue").GetComponent<Image>().fillAmount = GlobalVariable.currentPlayer.playerExp / (float)GlobalVariable.currentLevelUpExp;
            topInfo.transform.Find("PlayerClient").Find("Icon").Find("Coins").Find("CoinsValue").GetComponent<Text>().text = GlobalVariable.currentPlayer.playerCoins.ToString();
            topInfo.transform.Find("PlayerServer").Find("Icon").Find("Name").GetComponent<Text>().text = GlobalVariable.battlePlayer.playerName;
            topInfo.transform.Find("PlayerServer").Find("Icon").Find("Level").GetComponent<Text>().text = "Lv." + GlobalVariable.battlePlayer.playerLv;
            topInfo.transform.Find("PlayerServer").Find("Icon").Find("Exp").Find("ExpValue").GetComponent<Image>().fillAmount = GlobalVariable.battlePlayer.playerExp / (float)Utils.GetNextLevelExp(GlobalVariable.battlePlayer.playerLv);
            topInfo.transform.Find("PlayerServer").Find("Icon").Find("Coins").Find("CoinsValue").GetComponent<Text>().text = GlobalVariable.battlePlayer.playerCoins.ToString();
            gameInfo.transform.Find("Socres").Find("ServerScore").Find("Name").GetComponent<Text>().text = GlobalVariable.battlePlayer.playerName;
            gameInfo.transform.Find("Socres").Find("ClientScore").Find("Name").GetComponent<Text>().text = GlobalVariable.currentPlayer.playerName;
        }
        // Slides both icons to x = 0 over 0.3 seconds. TurnBegin then follows 3 seconds later.
        vsPanel.transform.Find("Player1").Find("Icon").DOLocalMoveX(0, 0.3f);
        vsPanel.transform.Find("Player2").Find("Icon").DOLocalMoveX(0, 0.3f);
        // Invoke calls methods by name string, so renaming TurnBegin, HideScore, ChangePlayer,
        // SendDownBottle, ShowScore or ReturnLobby silently stops that call.
        Invoke("TurnBegin", 3.0f);
    }
    //回合开始
    void TurnBegin()
    {
        // Opens the match: hides the VS panel, slides the top bar to y = 462, highlights player 1
        // and starts the turn timers. The machine whose index matches the current player gets a
        // controllable ball. The other machine moves its camera to the waiting view and spawns a
        // ball it does not control.
        vsPanel.SetActive(false);
        topInfo.transform.DOLocalMoveY(462, 0.3f);
        gameInfo.SetActive(true);
        player1Choose.enabled = true;
        player2Choose.enabled = false;
        isStartTime = true;
        if (GlobalVariable.lanPlayerIndex == GlobalVariable.lanPlayerCurrentIndex) {
            TurnAnim(true);
            CreateBowl(true);
            isBottleActivity = true;
			GameHelp.instance.PlayHelpArmature();
        }else
        {
            TurnAnim(false);
            mainCamera.DOMove(GlobalVariable.WAIT_PLAYER_CAMERA_POSITION, 1.0f);
            mainCamera.DORotate(GlobalVariable.WAIT_PLAYER_CAMERA_ROTATION, 1f);
			CreateBowl (false);
        }
        // The score panel hides 2 seconds after the first turn starts.
        Invoke("HideScore", 2.0f);
    }

    //展示回合动画
    void TurnAnim(bool isYour)
    {
        // The turn banner grows to full size over 0.3 seconds after a 0.5-second delay. It then
        // shrinks to 0 after one more second, so it is visible for about 2 seconds.
        turnImage.sprite = isYour ? yourTurn : oppoTurn;
        turnImage.SetNativeSize();
        turnImage.transform.DOScale(1, 0.3f).SetEase(Ease.InOutCirc).SetDelay(0.5f).OnComplete(() =>
        {
            turnImage.transform.DOScale(0, 0.3f).SetDelay(1);
        });
    }

    void HideScore()
    {
        ShowAndHideScore(false);
    }
    public void ShowAndHideScore(bool isShow)
    {
        // x = 260 is the shown anchor position and x = -120 the hidden one, reached in 0.2
        // seconds.
        scores.GetComponent<RectTransform>().DOAnchorPosX(isShow ? 260 : -120, 0.2f);
    }

    void CreateBowl(bool isController)
    {
        // A new ball is spawned at the start position for every roll, and ballRigidbody is
        // repointed to it, so FixedUpdate always moves the newest ball.
        ballRigidbody = GlobalVariable.gamePool.Spawn("BowlLan", new Vector3(0,0.2f,-9.2f), Quaternion.identity).GetComponent<Rigidbody>();
		ballRigidbody.GetComponent<MultiPlayerBallController>().InitBowl(isController);
    }

    //游戏开始
    public void GameStart()
    {
		// Public start of a match: shows the VS panel and fills it. The chain InitLanData,
		// TurnBegin, HideScore follows on timers.
		vsPanel.SetActive (true);
        InitLanData();
    }

	void BowlOutArea (object data) {
		// After the match has ended, balls leaving the lane no longer trigger reports.
		if(GlobalVariable.isGameOver)
            return;
		// The pin report is sent at 1.5 seconds and the score at 2 seconds, so the downed pins are
		// always sent before the score they produce.
		Invoke ("SendDownBottle",1.5f);
        Invoke("ShowScore",2f);
	}

	void SendDownBottle()
    {
        // Both branches send only when the current player index equals the local one, so only the
        // machine that rolled reports its downed pins.
        if (GlobalVariable.lanPlayerCurrentIndex == GlobalVariable.ONE)
        {
            if (GlobalVariable.lanPlayerCurrentIndex == GlobalVariable.lanPlayerIndex)
            {
                GameMgr.instance.SendDownResult(JsonMapper.ToJson(GlobalVariable.downBottleList));
            }
        }
        else if (GlobalVariable.lanPlayerCurrentIndex == GlobalVariable.lanPlayerIndex)
        {
            GameMgr.instance.SendDownResult(JsonMapper.ToJson(GlobalVariable.downBottleList));
        }
    }

    /// <summary>
    /// Records the server side's roll, then waits a second so the result is visible. If the frame
    /// closed on the machine that rolled, the turn passes to TWO and a switch is requested. The
    /// other machine only records the new round. Rolls that leave the frame open keep the same
    /// player, because ChangePlayer re-reads the unchanged current index.
    /// </summary>
    IEnumerator ShowServerScore(int score)
    {
        SetServerScore(score);
        yield return new WaitForSeconds(1);
        if (GlobalVariable.lanPlayerCurrentIndex == GlobalVariable.ONE)
        {
            if (GlobalVariable.lanPlayerCurrentIndex == GlobalVariable.lanPlayerIndex)
            {
                // Before the frame closes, serverTempRound equals serverRound. For example, a
                // first roll of 6 in frame 0 keeps both at 0, so there is no switch. The spare
                // that follows raises serverRound to 1, which triggers one switch.
                if (serverTempRound < serverRound)
                { 
                    GlobalVariable.lanPlayerCurrentIndex = GlobalVariable.TWO;
                    SwitchPlayer();
                    serverTempRound = serverRound;
                }
            } else
            {
                if (serverTempRound < serverRound)
                {
                    serverTempRound = serverRound;
                }
            }
        }
        // Clears the pending roll so a stale value is not shown again.
        serverTempSocre = 0;
        // Both sides have closed all five frames (0 to 4), which ends the match.
        if (serverRound == 5 && clientRound == 5)
        {
            isStartTime = false;
            SoundManage.Instance.StopBGM();
            GlobalVariable.isGameOver = true;
            // SetUpdate(true) lets this tween run even if the time scale is zero.
            topInfo.transform.DOLocalMoveY(580, 0.3f).SetUpdate(true);
            gameInfo.SetActive(false);
            gameOver.SetActive(true);
            GameOverData();
        }

        // No new turn after game over.
        if (!GlobalVariable.isGameOver)
        {
            Invoke("ChangePlayer", 1f);
        }
    }

    /// <summary>
    /// Mirror of ShowServerScore for the client side: the turn passes back to ONE when a client
    /// frame closes on the machine that rolled.
    /// </summary>
    IEnumerator ShowClientScore(int score)
    {
        SetClientScore(score);
        yield return new WaitForSeconds(1);
        if(GlobalVariable.lanPlayerCurrentIndex == GlobalVariable.TWO)
        {
            if (GlobalVariable.lanPlayerCurrentIndex == GlobalVariable.lanPlayerIndex)
            {
                if (clientTempRound < clientRound)
                { 
                    GlobalVariable.lanPlayerCurrentIndex = GlobalVariable.ONE;
                    SwitchPlayer();
                    clientTempRound = clientRound;
                }
            } else
            {
                if (clientTempRound < clientRound)
                {
					clientTempRound = clientRound;
                }
            }
        }
        clientTempScore = 0;

        // The end check runs on whichever side's score arrived last, so the game ends right after
        // the final frame closes on either side.
        if(serverRound == 5 && clientRound == 5) {
            isStartTime = false;
            SoundManage.Instance.StopBGM();
            GlobalVariable.isGameOver = true;
            topInfo.transform.DOLocalMoveY(580, 0.3f).SetUpdate(true);
            gameInfo.SetActive(false);
            gameOver.SetActive(true);
            GameOverData();
        }
        if (!GlobalVariable.isGameOver)
        {
            Invoke("ChangePlayer", 1f);
        }
    }

    private void ChangePlayerForServer()
    {
        
    }

    /// <summary>
    /// Only the machine that rolled sends its pending score, tagged with its own player index.
    /// </summary>
    void ShowScore()
    {
		if (GlobalVariable.lanPlayerCurrentIndex == GlobalVariable.ONE)
        {
            if (GlobalVariable.lanPlayerCurrentIndex == GlobalVariable.lanPlayerIndex)
            {
                GameMgr.instance.SendResult(serverTempSocre, GlobalVariable.lanPlayerIndex);
            }
        }
        else if (GlobalVariable.lanPlayerCurrentIndex == GlobalVariable.lanPlayerIndex)
        {
			GameMgr.instance.SendResult(clientTempScore, GlobalVariable.lanPlayerIndex);
        }
    }

    /// <summary>
    /// Runs after every recorded roll, not only when the turn changes. It reads the current player
    /// index to highlight the active side, clears the local downed-pin list, and spawns the next
    /// ball. The ball is controllable with the default camera on the machine whose turn it is, and
    /// passive with the waiting camera elsewhere.
    /// </summary>
    private void ChangePlayer()
    {
        if (GlobalVariable.lanPlayerCurrentIndex == GlobalVariable.lanPlayerIndex)
        {
            if (GlobalVariable.lanPlayerCurrentIndex == GlobalVariable.ONE)
            {
                player1Choose.enabled = true;
                player2Choose.enabled = false;
            } else
            {
                player1Choose.enabled = false;
                player2Choose.enabled = true;
            }
            GlobalVariable.downBottleList.Clear();
			GameHelp.instance.PlayHelpArmature();
            TurnAnim(true);
			mainCamera.DOMove(GlobalVariable.DEFAULT_CAMERA_POSITION, 1.0f);
			mainCamera.DORotate(GlobalVariable.DEFAULT_CAMERA_ROTATION, 1f);
			CreateBowl (true);
			isBottleActivity = true;



        }else
        {
			if (GlobalVariable.lanPlayerCurrentIndex == GlobalVariable.ONE)
            {
                player1Choose.enabled = true;
                player2Choose.enabled = false;
            } else
            {
                player1Choose.enabled = false;
                player2Choose.enabled = true;
            }
            GlobalVariable.downBottleList.Clear();
            TurnAnim(false);
            mainCamera.DOMove(GlobalVariable.WAIT_PLAYER_CAMERA_POSITION, 1.0f);
            mainCamera.DORotate(GlobalVariable.WAIT_PLAYER_CAMERA_ROTATION, 1f);
			CreateBowl (false);

        }
        // Clears and resets the pins for the next roll, then briefly shows the score panel for 2
        // seconds.
        EventsManage.GetInstance ().TriggerEvent (EventsKey.BottleClear,null);
        EventsManage.GetInstance ().TriggerEvent (EventsKey.BottleReset,null);
        ShowAndHideScore(true);
        Invoke("HideScore", 2.0f);
    }
    void CreateBottle()
    {
        // The rack is spawned from the pool under the lane scene at local z = -8.1. bottleObject
        // is the handle that FixedUpdate and ClearAllBottle use.
        bottleObject = GlobalVariable.gamePool.Spawn("BottleLan");
		bottleObject.parent = gameScene.transform;

		bottleObject.localPosition = new Vector3 (0, 0, -8.1f);
		bottleObject.localRotation = Quaternion.identity;
    }
    void ClearAllBottle()
    {
        // Every call site follows this with CreateBottle. The rack is destroyed at once, so
        // bottleObject refers to a destroyed object until the next spawn.
        EventsManage.GetInstance().TriggerEvent(EventsKey.BottleRestAll, null);
        DestroyImmediate(bottleObject.gameObject);
    }
    void ResetCamera()
    {
        // Snaps the main camera back to the default view. Used after every recorded roll.
        Camera.main.transform.position = GlobalVariable.cameraDefaultPosition;
        Camera.main.transform.rotation = Quaternion.Euler(GlobalVariable.cameraDefaultRotation);
    }

    /// <summary>
    /// Records one roll for the server side. In frames 0 to 3, a first roll of ten is a strike that
    /// closes the frame and racks new pins. Otherwise the first roll fills slot 0 and the second
    /// roll fills slot 1, with a spare when the two sum to ten, and the frame closes. For example,
    /// 7 then 3 gives slot 0 = 7 and slot 1 = 3 with isSpare set, and the round rises by one.
    /// </summary>
    void SetServerScore(int score)
    {
        if (serverRound < 4)
        {
            if (serverTempNumBowl == GlobalVariable.ONE)
            {
                if (score == GlobalVariable.TEN) {
                    print("Strike全中");
                    serverScoreItems[serverRound].isStrike = true;
                    serverScoreItems[serverRound].SetScore(0, score);
                    serverScoreItems[serverRound].ShowScore();
                    serverRound++;
                    serverTempNumBowl = GlobalVariable.ONE;
                    ClearAllBottle();
                    CreateBottle();
                    EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips, "strike");
                    SoundManage.Instance.ClapHand();
                }else
                {
                    serverScoreItems[serverRound].SetScore(0, score);
                    serverScoreItems[serverRound].ShowScore();
                    serverTempNumBowl = GlobalVariable.TWO;
                    EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips, "letSharp");
                }
                ResetCamera();
            }
            else if (serverTempNumBowl == GlobalVariable.TWO)
            {
                if (score + serverScoreItems[serverRound].scores[0].Value == GlobalVariable.TEN)
                {
					serverScoreItems[serverRound].isSpare = true;
					EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips, "sharp");
                    SoundManage.Instance.ClapHand();
                }
                serverScoreItems[serverRound].SetScore(serverTempNumBowl - 1, score);
                serverScoreItems[serverRound].ShowScore();
                serverRound++;
                serverTempNumBowl = GlobalVariable.ONE;
                ResetCamera();
                ClearAllBottle();
                CreateBottle();
            }
        }
        else if (serverRound == 4)
        {
            // The final frame allows up to three rolls. A first-roll strike racks fresh pins.
            // After a strike, the second roll always grants a third. Without a strike, only a
            // spare grants a third roll (on a fresh rack); otherwise the frame closes at two
            // rolls.
            if (serverTempNumBowl == GlobalVariable.ONE)
            {
                if (score == GlobalVariable.TEN)
                {
                    print("Strike全中");
                    serverScoreItems[serverRound].isStrike = true;
                    EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips, "strike");
                    SoundManage.Instance.ClapHand();
                    ClearAllBottle();
                    CreateBottle();
                }else
                {
					EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips, "letSharp");
				}
                serverScoreItems[serverRound].SetScore(serverTempNumBowl - 1, score);
                serverScoreItems[serverRound].ShowScore();
                serverTempNumBowl = GlobalVariable.TWO;
            } else if (serverTempNumBowl == GlobalVariable.TWO)
            {
                if (serverScoreItems[serverRound].isStrike == false)
                {
                    if (serverScoreItems[serverRound].scores[0].Value + score == GlobalVariable.TEN)
                    {
                        print("Spare补中");
                        serverScoreItems[serverRound].isSpare = true;
                        serverScoreItems[serverRound].SetScore(serverTempNumBowl - 1, score);
                        serverScoreItems[serverRound].ShowScore();
						serverTempNumBowl = GlobalVariable.THREE;
						EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips, "sharp");
                        SoundManage.Instance.ClapHand();
                        ClearAllBottle();
                        CreateBottle();
                    }
                    else
                    {
                        serverScoreItems[serverRound].SetScore(serverTempNumBowl - 1, score);
                        serverScoreItems[serverRound].ShowScore();
                        serverRound++;
                        ClearAllBottle();
                        CreateBottle();
                    }
                }
                else
                {
                    // After a final-frame strike, fresh pins are racked only if the second roll is
                    // also ten. Otherwise the third roll goes at the pins still standing.
                    if (score == GlobalVariable.TEN)
                    {
                        EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips, "strike");
                        ClearAllBottle();
                        CreateBottle();
                    }else
                    {
						EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips, "letSharp");
                        
                    }
                    serverScoreItems[4].SetScore(serverTempNumBowl - 1, score);
                    serverScoreItems[4].ShowScore();
					serverTempNumBowl = GlobalVariable.THREE;
                }


            } else if (serverTempNumBowl == GlobalVariable.THREE)
            {
                // The third roll fills slot 2 and closes the final frame, taking serverRound to 5.
                serverScoreItems[serverRound].SetScore(serverTempNumBowl - 1, score);
                serverScoreItems[serverRound].ShowScore();
                serverRound++;
                ClearAllBottle();
                CreateBottle();
            }
            
            ResetCamera();
        }
        // The total is rebuilt from every frame each time, so bonus points in earlier frames
        // update as later rolls arrive. Once serverRound is 5, only this recompute runs.
        serverAllScore = 0;
        foreach (MultiPlayerScoreItem item in serverScoreItems)
        {
            item.UpdateScore();
            serverAllScore += item.allScore;
        }
        playerServerTotalScore.text = "Total : " + serverAllScore;
    }

    /// <summary>
    /// Same frame rules as SetServerScore, applied to the client side's items, counters and total
    /// label.
    /// </summary>
    void SetClientScore(int score)
    {
        if (clientRound < 4)
        {
            if (clientTempNumBowl == GlobalVariable.ONE)
            {
                if (score == GlobalVariable.TEN)
                {
                    print("Strike全中");
                    clientScoreItems[clientRound].isStrike = true;
                    clientScoreItems[clientRound].SetScore(0, score);
                    clientScoreItems[clientRound].ShowScore();
                    clientRound++;
                    clientTempNumBowl = GlobalVariable.ONE;
                    ClearAllBottle();
                    CreateBottle();
					EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips, "strike");
					SoundManage.Instance.ClapHand();
                }
                else
                {
                    clientScoreItems[clientRound].SetScore(0, score);
                    clientScoreItems[clientRound].ShowScore();
                    clientTempNumBowl = GlobalVariable.TWO;
                    EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips, "letSharp");
                }
                ResetCamera();
            }
            else if (clientTempNumBowl == GlobalVariable.TWO)
            {
                if (score + clientScoreItems[clientRound].scores[0].Value == GlobalVariable.TEN)
                {
                    print("Spare补中");
                    clientScoreItems[clientRound].isSpare = true;
					EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips, "sharp");
                    SoundManage.Instance.ClapHand();
                } 
                clientScoreItems[clientRound].SetScore(clientTempNumBowl - 1, score);
                clientScoreItems[clientRound].ShowScore();
                clientRound++;
                clientTempNumBowl = GlobalVariable.ONE;
                ResetCamera();
                ClearAllBottle();
                CreateBottle();
            }
        }
        else if (clientRound == 4)
        {
            // The final client frame follows the same three-roll rules as the server side.
            if (clientTempNumBowl == GlobalVariable.ONE)
            {
                if (score == GlobalVariable.TEN)
                {
                    print("Strike全中");
                    clientScoreItems[clientRound].isStrike = true;
                    EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips, "strike");
                    SoundManage.Instance.ClapHand();
                    ClearAllBottle();
                    CreateBottle();
                }
                else
                {
					EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips, "letSharp");
                }
                clientScoreItems[clientRound].SetScore(clientTempNumBowl - 1, score);
                clientScoreItems[clientRound].ShowScore();
                clientTempNumBowl = GlobalVariable.TWO;
            } else if (clientTempNumBowl == GlobalVariable.TWO)
            {
                if (clientScoreItems[clientRound].isStrike == false)
                {
                    if (clientScoreItems[clientRound].scores[0].Value + score == GlobalVariable.TEN)
                    {
                        print("Spare补中");
                        clientScoreItems[clientRound].isSpare = true;
                        clientScoreItems[clientRound].SetScore(clientTempNumBowl - 1, score);
                        clientScoreItems[clientRound].ShowScore();
						clientTempNumBowl = GlobalVariable.THREE;
                        EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips, "sharp");
                        SoundManage.Instance.ClapHand();
                        ClearAllBottle();
                        CreateBottle();
                    }
                    else
                    {
                        clientScoreItems[clientRound].SetScore(clientTempNumBowl - 1, score);
                        clientScoreItems[clientRound].ShowScore();
                        clientRound++;
                        ClearAllBottle();
                        CreateBottle();
                    }
                }
                else
                {
                    if (score == GlobalVariable.TEN)
                    {
                        EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips, "strike");
                        ClearAllBottle();
                        CreateBottle();
                    }else
                    {
						EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips, "letSharp");
                    }
                    clientScoreItems[4].SetScore(clientTempNumBowl - 1, score);
                    clientScoreItems[4].ShowScore();
                    clientTempNumBowl = GlobalVariable.THREE;
                }
            } else if (clientTempNumBowl == GlobalVariable.THREE)
            {
                clientScoreItems[clientRound].SetScore(clientTempNumBowl - 1, score);
                clientScoreItems[clientRound].ShowScore();
                clientRound++;
                ClearAllBottle();
                CreateBottle();
            }
            ResetCamera();
        }
        // Sums every client frame after each item recomputes its own score.
        clientAllScore = 0;
        foreach (MultiPlayerScoreItem item in clientScoreItems)
        {
            item.UpdateScore();
            clientAllScore += item.allScore;
        }
        playerClientTotalScore.text = "Total : " + clientAllScore;
    }
    void SwitchPlayer()
    {
        GameMgr.instance.SwitchPlayType();
    }

	/// <summary>
	/// The higher total wins. On equal totals the side with less turn time wins, and if the times
	/// are also equal the client side wins. For example, 120 to 120 with 95.2 seconds against 101.0
	/// seconds goes to the server side. The win or lose picture depends on whether the winning side
	/// is the local player's index.
	/// </summary>
	void GameOverData(){
        if (serverAllScore != clientAllScore)
        {
            if (serverAllScore > clientAllScore)
            {
                if (GlobalVariable.lanPlayerIndex == GlobalVariable.ONE)
                {
                    SoundManage.Instance.ResultWin();
                    gameOver.transform.Find("WinOrLose").GetComponent<Image>().sprite = yourWin;
                }
                else
                {
                    SoundManage.Instance.ResultLose();
                    gameOver.transform.Find("WinOrLose").GetComponent<Image>().sprite = yourLose;
                }
                gameOver.transform.Find("Socres").Find("ServerScore").Find("Winner").gameObject.SetActive(true);
            }
            else
            {
                if (GlobalVariable.lanPlayerIndex == GlobalVariable.TWO)
                {
                    SoundManage.Instance.ResultWin();
                    gameOver.transform.Find("WinOrLose").GetComponent<Image>().sprite = yourWin;
                }
                else
                {
                    SoundManage.Instance.ResultLose();
                    gameOver.transform.Find("WinOrLose").GetComponent<Image>().sprite = yourLose;
                }
                gameOver.transform.Find("Socres").Find("ClientScore").Find("Winner").gameObject.SetActive(true);
            }
            // The return to the lobby is scheduled 4 seconds after the result is shown, in both
            // the decided and the tied case.
            Invoke("ReturnLobby", 4f);
        }else
        {
            if (playerServerTime < playerClientTime)
            {
                if (GlobalVariable.lanPlayerIndex == GlobalVariable.ONE)
                {
                    SoundManage.Instance.ResultWin();
                    gameOver.transform.Find("WinOrLose").GetComponent<Image>().sprite = yourWin;
                }
                else
                {
                    SoundManage.Instance.ResultLose();
                    gameOver.transform.Find("WinOrLose").GetComponent<Image>().sprite = yourLose;
                }
                gameOver.transform.Find("Socres").Find("ServerScore").Find("Winner").gameObject.SetActive(true);
            }
            else
            {
                if (GlobalVariable.lanPlayerIndex == GlobalVariable.TWO)
                {
                    SoundManage.Instance.ResultWin();
                    gameOver.transform.Find("WinOrLose").GetComponent<Image>().sprite = yourWin;
                }
                else
                {
                    SoundManage.Instance.ResultLose();
                    gameOver.transform.Find("WinOrLose").GetComponent<Image>().sprite = yourLose;
                }
                gameOver.transform.Find("Socres").Find("ClientScore").Find("Winner").gameObject.SetActive(true);
            }
            Invoke("ReturnLobby", 4f);
        }
        gameOver.transform.Find("WinOrLose").GetComponent<Image>().SetNativeSize();
        // Names are placed by side, so the local player appears under the side that matches
        // lanPlayerIndex.
        if (GlobalVariable.lanPlayerIndex == GlobalVariable.ONE)
        {
            gameOver.transform.Find("Socres").Find("ServerScore").Find("Name").GetComponent<Text>().text = GlobalVariable.currentPlayer.playerName;
            gameOver.transform.Find("Socres").Find("ClientScore").Find("Name").GetComponent<Text>().text = GlobalVariable.battlePlayer.playerName;
        }else
        {
            gameOver.transform.Find("Socres").Find("ServerScore").Find("Name").GetComponent<Text>().text = GlobalVariable.battlePlayer.playerName;
            gameOver.transform.Find("Socres").Find("ClientScore").Find("Name").GetComponent<Text>().text = GlobalVariable.currentPlayer.playerName;
        }
        gameOver.transform.Find("Socres").Find("ServerScore").Find("Score").Find("TotalScore").GetComponent<Text>().text = "Total:" + serverAllScore;
        gameOver.transform.Find("Socres").Find("ClientScore").Find("Score").Find("TotalScore").GetComponent<Text>().text = "Total:" + clientAllScore;
        // Times are shown in Utils.GetFormatTime format from the seconds accumulated in
        // FixedUpdate.
        gameOver.transform.Find("Socres").Find("ServerScore").Find("Time").GetComponent<Text>().text = "Time:" + Utils.GetFormatTime(playerServerTime);
        gameOver.transform.Find("Socres").Find("ClientScore").Find("Time").GetComponent<Text>().text = "Time:" + Utils.GetFormatTime(playerClientTime);
    }

    void ReturnLobby()
    {
        // Shows the loading screen targeting scene ZERO and then shuts down both network roles.
        loading.GetComponent<Loading>().scene = GlobalVariable.ZERO;
        loading.SetActive(true);
        FunctionInterface.ShowInterstitialForGamePage();

        LocalNetManager.instance.CloseServer();
        LocalNetManager.instance.CloseClient();
    }

	void OnApplicationQuit()
	{
		// Shuts down both network roles when the application quits during a match.
		LocalNetManager.instance.CloseServer();
		LocalNetManager.instance.CloseClient();
	}

    public void ShowPause()
    {
        // Only shows the panel. Game time and the turn timers keep running.
        pausePanel.SetActive(true);
    }

    public void PauseForExit()
    {
        // Notifies the other player before leaving, so the match does not wait for this one.
        GameMgr.instance.SendPlayerTimeOut ();
        ReturnLobby();
    }

    public void ShowTimeOut()
    {
        // Opened by FixedUpdate when isTimeOut is set.
        timeOutPanel.SetActive(true);
    }

    public void TimeOutReturnLobby()
    {
        // Leaves the match the same way as the end of the game, without sending a notice first.
        ReturnLobby();
    }
}
