/*
 * Runs a five-frame practice game. Start points GlobalVariable.gamePool at GamePool, resets the
 * score items, and spawns the pins and the first ball. Each BowlOutArea event schedules ShowScore
 * two seconds later. ShowScore writes tempScore into the current frame through SetScore, then
 * either ends the game after the fifth frame or spawns the next ball and raises the pin events.
 * round is the frame index and tempNumBowl the ball within it; SetScore alone advances both.
 */
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 单人练习: five frames against the pins, with the strike and spare rules of the VS scene; the
/// last frame gives a third ball after a strike or a spare.
/// </summary>
public class GameManage : MonoBehaviour
{
    public static GameManage Instance;

    /// <summary>
    /// Indexed by round, 0 to 4, so at least five items are needed.
    /// </summary>
    public ScoreItem[] scoreItems;
    public Text totalScore;
    public GameObject gameOver;
    public Text gameOverScore;
    public GameObject loading;
    public GameObject pause;

    //当前球击倒的瓶子数
    public int tempScore = 0;
    private int round;
    /// <summary>
    /// Ball number within the frame, 1 to 3; SetScore stores the pin count in slot tempNumBowl − 1.
    /// </summary>
    private int tempNumBowl = 1;
    private int allScore;
    private Transform bottleObject;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        EventsManage.GetInstance().AttachEvent(EventsKey.BowlOutArea, BowlOutArea);
    }

    void OnDisable()
    {
        EventsManage.GetInstance().DetachEvent(EventsKey.BowlOutArea, BowlOutArea);
    }

    void Start()
    {
        // This must run before CreateBottle and CreateBowl, which spawn from this pool.
        GlobalVariable.gamePool = PoolManager.Pools["GamePool"];
        GlobalVariable.isGameOver = false;
        SoundManage.Instance.PlayGameBGM();
        totalScore.text = "Total : 0";
        foreach (ScoreItem item in scoreItems)
        {
            item.Init();
            item.ShowScore();
        }
        CreateBottle();
        CreateBowl();
    }

    void Update()
    {
        // Escape works only on Android; F12 works everywhere.
        if ((Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)) || Input.GetKeyDown(KeyCode.F12))
        {
            Pause();
        }
    }

    private void CreateBowl()
    {
        // Every spawn needs InitBowl, since pooled balls keep their old state. The current frame's
        // block is shown here, and the previous frame's is hidden at the end of SetScore.
        GlobalVariable.gamePool.Spawn("Bowl", new Vector3(0, 0.2f, -9.2f), Quaternion.identity).GetComponent<BallController>().InitBowl();
        scoreItems[round].ShowBlock(true);
    }

    private void CreateBottle()
    {
        bottleObject = GlobalVariable.gamePool.Spawn("Bottle");
        bottleObject.localPosition = new Vector3(0, 0, -8.1f);
        bottleObject.localRotation = Quaternion.Euler(Vector3.zero);
    }

    //清除所有瓶子，重新摆放
    private void ResetAllBottle()
    {
        // Listeners hear BottleRestAll first. Then the old set is destroyed at once rather than
        // returned to the pool, and a new one is spawned.
        EventsManage.GetInstance().TriggerEvent(EventsKey.BottleRestAll);
        DestroyImmediate(bottleObject.gameObject);
        CreateBottle();
    }

    private void BowlOutArea(object data)
    {
        if (GlobalVariable.isGameOver)
        {
            return;
        }
        // Invoke finds ShowScore by name, so renaming the method breaks this without a compile
        // error.
        Invoke("ShowScore", 2f);
    }

    private void ShowScore()
    {
        SetScore(tempScore);
        // Cleared so the next ball counts from zero.
        tempScore = 0;
        Camera.main.transform.position = GlobalVariable.cameraDefaultPosition;
        Camera.main.transform.rotation = Quaternion.Euler(GlobalVariable.cameraDefaultRotation);

        // round reaches 5 only through NextRound on the last frame's final ball.
        if (round == 5)
        {
            GlobalVariable.isGameOver = true;
            SoundManage.Instance.StopBGM();
            SoundManage.Instance.ResultWin();
            gameOverScore.text = "Total:" + allScore;
            gameOver.SetActive(true);
            Invoke("ReturnLobby", 4f);
        }
        else
        {
            CreateBowl();
            EventsManage.GetInstance().TriggerEvent(EventsKey.BottleClear);
            EventsManage.GetInstance().TriggerEvent(EventsKey.BottleReset);
        }
    }

    private void SetScore(int score)
    {
        // Taken before SetScore may advance round, so the ball is written to the frame it was
        // thrown in.
        ScoreItem item = scoreItems[round];
        item.SetScore(tempNumBowl - 1, score);
        if (tempNumBowl == 1)
        {
            // Worked case for the last frame (round 4). A first-ball strike resets the pins and
            // sets tempNumBowl to 2. The second ball then takes the branch below and sets it to 3.
            // The third ball falls to the last branch, whose NextRound makes round 5, so ShowScore
            // ends the game.
            if (score == GlobalVariable.Round_Max_Score)
            {
                item.isStrike = true;
                Tips("strike");
                // Frames 0 to 3 end at once on a strike.
                if (round < 4)
                {
                    NextRound();
                }
                else
                {
                    ResetAllBottle();
                    tempNumBowl = 2;
                }
            }
            else
            {
                // ResetAllBottle is not called here, unlike when a frame ends.
                EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips, "letSharp");
                tempNumBowl = 2;
            }
        }
        else if (tempNumBowl == 2 && round == 4 && (item.isStrike || item.scores[0].Value + score == GlobalVariable.Round_Max_Score))
        {
            //最后一局全中或补中，再投第三球
            if (!item.isStrike)
            {
                item.isSpare = true;
                Tips("sharp");
                ResetAllBottle();
            }
            else if (score == GlobalVariable.Round_Max_Score)
            {
                Tips("strike");
                ResetAllBottle();
            }
            else
            {
                // After a strike, a second ball short of a strike leaves the pins as they are for
                // the third ball.
                EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips, "letSharp");
            }
            tempNumBowl = 3;
        }
        else
        {
            // Reached by a frame's second ball outside the case above, and by the last frame's
            // third ball, which never marks a spare since tempNumBowl is then 3.
            if (tempNumBowl == 2 && item.scores[0].Value + score == GlobalVariable.Round_Max_Score)
            {
                item.isSpare = true;
                Tips("sharp");
            }
            NextRound();
        }
        item.ShowScore();

        allScore = 0;
        // The total is rebuilt from every item on each ball, after calling UpdateScore on each.
        foreach (ScoreItem scoreItem in scoreItems)
        {
            scoreItem.UpdateScore();
            allScore += scoreItem.allScore;
        }
        totalScore.text = "Total : " + allScore;
        // After NextRound, this hides the block of the frame just finished.
        if (round > 0)
        {
            scoreItems[round - 1].ShowBlock(false);
        }
    }

    private void NextRound()
    {
        round++;
        tempNumBowl = 1;
        ResetAllBottle();
    }

    private void Tips(string tips)
    {
        EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips, tips);
        SoundManage.Instance.ClapHand();
    }

    private void ReturnLobby()
    {
        FunctionInterface.ShowInterstitialForGamePage();
        // Loading is pointed at scene 0 before it is activated.
        loading.GetComponent<Loading>().scene = 0;
        loading.SetActive(true);
    }

    public void Pause()
    {
        // Only the panel is shown; the time scale and the game's input keep running.
        pause.SetActive(true);
    }

    public void PauseOK()
    {
        ReturnLobby();
    }

    public void PauseCancel()
    {
        pause.SetActive(false);
    }
}
