/*
 * Drives the main lobby. On start it plays music and shows the daily check-in at most once a day
 * while fewer than seven login days are recorded. It switches to the championships panel above
 * level 1 and shows the result of a finished non-championship battle. Buttons either open panels
 * or, through ChangeScene, pass a scene index to the loading screen; Competition uses the same
 * call to start a match.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Lobby : MonoBehaviour {

    public GameObject lan_room;        // LAN房间界面
    public GameObject personal;        // 个人对战界面
    public GameObject lobby;           // 大厅界面
    public GameObject championships;   // 冠军赛
    public GameObject moreAdBtn;       // 推荐应用按钮
    public GameObject setting;         // 设置按钮
    public GameObject back;            // 返回按钮
    public GameObject loading;         // 加载界面
    public GameObject no_ad;           // 不打广告 


    void Awake()
    {
        Debug.Log("Awake>>>");
        Adunion4Unity.Instance.CloseBanner();
    }

    // Use this for initialization
    void Start ()
    {
        if (!GlobalVariable.musicStatus)
        {
            SoundManage.Instance.TurnOnOrOffMusic(false);
        }
        SoundManage.Instance.PlayLobbyBGM();
        //判断是否已签到
        if (GlobalVariable.currentLoginDays<7)
        {
            // Compares today's day of the year with the value GameDataManger stores, so the dialog
            // appears at most once per calendar day. The same day number a year later counts as
            // already done.
            if (DateTime.Now.DayOfYear != GameDataManger.GetLoginDays())
            {
                if(GlobalVariable.currentLoginDays==1)
                    FunctionInterface.TrackTomorrowTurnOn();
                else if(GlobalVariable.currentLoginDays==4)     //第五天打开签到界面 (Unity4.0是从0开始的))
                    FunctionInterface.TrackFiveDaysTurnOn();
                // CheckIn plays a click sound and opens the CheckInShow dialog one second later.
                Invoke("CheckIn", 1f);
            }
        }
        #region 判断是否显示冠军赛按钮
        if (GlobalVariable.championshipsLevel > 1)
        {
            lobby.SetActive(false);
            championships.SetActive(true);
        }
        #endregion

        #region 判断冠军赛还是局域网 或者类似的两人对战 结束之后显示结果
        // isOver is cleared so the result shows once, not every time the lobby starts again.
        if (!GlobalVariable.isChampionships && GlobalVariable.vsBattle!=null && GlobalVariable.vsBattle.isOver)
        {
            GlobalVariable.vsBattle.isOver = false;
            EventsManage.GetInstance().TriggerEvent(EventsKey.ShowDialog, "Result");
        }
        #endregion
        FunctionInterface.HideBanner();
        if (!GlobalVariable.adStatus)
            no_ad.SetActive(false);
    }

    // Update is called once per frame
    void Update ()
    {
        // As in Competition, F12 works on any platform and Escape only on Android. Exiting needs
        // the lobby shown without the LAN room. The personal panel closes only while its VS panel
        // is hidden, so a back press during matching is left to Competition.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.F12))
        {
            if (lobby.activeInHierarchy && !lan_room.activeInHierarchy)
            {
                FunctionInterface.ExitGame();
            }
            //个人对战界面点返回按钮如果不在匹配则返回大厅
            if (personal.activeInHierarchy && !personal.GetComponent<Competition>().vsPanel.activeInHierarchy)
            {
                BackLobby(personal);
                setting.SetActive(true);
                back.SetActive(false);
            }
        }
    }

    void OnEnable()
    {
        Debug.Log("+++ lobby.OnEnable() : Void");
        // Requested each time the lobby is enabled.
        AdVedioCallBack.Instance.ShowDelayFullScreen("15");
        EventsManage.GetInstance().AttachEvent(EventsKey.ClearAD, ClearAD);
    }

    void OnDisable()
    {
        EventsManage.GetInstance().DetachEvent(EventsKey.ClearAD, ClearAD);
    }

    void ClearAD(object data)
    {
        if (!GlobalVariable.adStatus)
            no_ad.SetActive(false);
    }

    public void BtnClick(string btnName)
    {
        switch (btnName)
        {
            // "Personal" goes straight to scene 1 through the loading screen, while "Global" opens
            // the personal panel in this scene.
            case "Personal":
                SoundManage.Instance.BtnClick();
                ChangeScene(1);
                break;
            case "Global":
                if (!HttpManage.GetNetworkStatus())
                {
                    SoundManage.Instance.NoMoney();
                    EventsManage.GetInstance().TriggerEvent(EventsKey.GameMessgae, "Please check your network");
                    return;
                }
                SoundManage.Instance.BtnClick();
                SceneChoose();
                break;
            case "Championships":
                if (!HttpManage.GetNetworkStatus())
                {
                    SoundManage.Instance.NoMoney();
                    EventsManage.GetInstance().TriggerEvent(EventsKey.GameMessgae, "Please check your network");
                    return;
                }
                SoundManage.Instance.BtnClick();
                EventsManage.GetInstance().TriggerEvent(EventsKey.ShowDialog, "ChampionshipsShow");
                break;
            case "LAN":
                SoundManage.Instance.BtnClick();
                LANRoom();
                break;
            default:
                break;
        }
    }

    public void BackLobby(GameObject obj)
    {
        // Only a panel that is shown is closed, and the interstitial ad appears only when that
        // panel's name is "Championships". The lobby is shown either way.
        if (obj.activeInHierarchy)
        {
            if (obj.name == "Championships")
                FunctionInterface.ShowInterstitialForGamePage();
            obj.SetActive(false);

        }
        SoundManage.Instance.BtnBack();
        lobby.SetActive(true);


    }

    public void CheckIn()
    {
        SoundManage.Instance.BtnClick();
        EventsManage.GetInstance().TriggerEvent(EventsKey.ShowDialog, "CheckInShow");

    }

    public void Setting()
    {
        SoundManage.Instance.BtnClick();
        EventsManage.GetInstance().TriggerEvent(EventsKey.ShowDialog, "Setting");
    }
    void LANRoom()
    {
        lan_room.SetActive(true);
    }

    void SceneChoose()
    {
        lobby.SetActive(false);
        personal.SetActive(true);
    }

    void SceneChampionships()
    {
        lobby.SetActive(false);
    }

    public void ChangeScene(int index)
    {
        // scene is assigned before activation, so any enable-time code on Loading already sees it.
        // BtnClick passes 1 and Competition passes 3.
        loading.GetComponent<Loading>().scene = index;
        loading.SetActive(true);
    }

    public void ShowMore()
    {
        FunctionInterface.ShowMoreAD();
    }

}
