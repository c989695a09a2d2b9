/*
 * Prepares the global game state once, at scene start. Awake loads the stored GameData, then sets
 * the frame rate, keeps the screen awake and works out the screen scale. On the first run it
 * creates a default player and unlocks ball, pin and lane 0. It also turns music, sound and ads on
 * and saves all of it. On later runs it reads those values back into GlobalVariable.
 */
using UnityEngine;

public class DataInit : MonoBehaviour {

	// Use this for initialization
	void Awake () {

        // Load has to come first, because every read in Init goes through GameData.
        GameData.Load();
        Init();

    }
	
	// Update is called once per frame
	void Update () {
        
	}

    void Start()
    {
     
    }

    /// <summary>
     /// 游戏初始化
     /// </summary>
    private void Init()
    {
        //设置游戏平台帧率
        Application.targetFrameRate = 60;

        Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;

        ScreenScale();//计算屏幕缩放比列

        // A missing flag defaults to true, so an empty store counts as a first run.
        if(GameData.GetBool(GameKey.FIRST_RUN.ToString(),true))//第一次运行游戏时
        {
            //进来先创建一个角色
            GlobalVariable.currentPlayer = new Player("Player", string.Empty, null, 1, 
                0, 0, 0, 0, 0, 0, 0,1);
            GameDataManger.SetPlayerInfo();

            //球，球道，Pin等初始化
            GameDataManger.SetBallStatus(0, new BallModel(1));
            GameDataManger.SetPinStatus(0, new PinModel(PinStatus.UNLOCK));
            GameDataManger.SetLaneStatus(0, new LaneModel(1));

            //设置音效
            GlobalVariable.musicStatus = true;
            GlobalVariable.soundStatus = true;
            GlobalVariable.adStatus = true;
            GameDataManger.SetMusicStatus();
            GameDataManger.SetSoundStatus();
            GameDataManger.SetADStatus();

            //设置登录天数
            GlobalVariable.currentLoginDays = 0;

            // The flag is cleared only after the defaults are written, and it is saved at once.
            GameData.SetBool(GameKey.FIRST_RUN.ToString(), false);
            GameData.Save(false);


        }
        else//不是第一次运行游戏时
        {
            //获取玩家信息
            GlobalVariable.currentPlayer = GameDataManger.GetPlayerInfo();
            //当前登录天数
            GlobalVariable.currentLoginDays = GameDataManger.GetCheckInDay();
            //获取音效状态
            GlobalVariable.musicStatus = GameDataManger.GetMusicStatus();
            GlobalVariable.soundStatus = GameDataManger.GetSoundStatus();
            GlobalVariable.adStatus = GameDataManger.GetADStatus();

            
        }

        GlobalVariable.isFreeReward = false;
    }

    /// <summary>
    /// 设置屏幕尺寸
    /// </summary>
    private void ScreenScale()
    {
        GlobalVariable.scaleX = Screen.width / 1080.0f;
        GlobalVariable.scaleY = Screen.height / 1920.0f;

        float rate = (float)Screen.width / (float)Screen.height;
        // The aspect ratio picks the scale mode: 1080x2340 gives 0.46 and mode 0, while 1080x1920
        // gives 0.5625 and mode 1.
        if(rate <= 0.5f)
        {
            GlobalVariable.scaleWidthOrHeight = 0;
        }
        else
        {
            GlobalVariable.scaleWidthOrHeight = 1;
        }
    }

}
