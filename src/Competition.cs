/*
 * Runs the online-match flow of the personal panel. It tracks which of three scene pages is shown
 * and sets the arrow buttons to match, checks the coin balance against the entry fee, then swaps
 * to the VS panel. While matching, a marker jumps over the world map every half second. Once a
 * random delay runs out, SearchPlayer asks the users server for one random user and builds the
 * opponent from it, falling back to MatchingAI on failure. Either path writes
 * GlobalVariable.vsBattle; StopMatch, the reward text tween and StartGame then run in turn before
 * Lobby.ChangeScene(3), and ExitMaching can cancel any stage of this chain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using LitJson;
using DG.Tweening;
public class Competition : MonoBehaviour {

    public GameObject vsPanel;                   // 匹配界面
    public GameObject scenes;                    // 场景选择界面
    public GameObject worldMap;                  // 世界图
    public GameObject player1;                   // 玩家1
    public GameObject player2;                   // 玩家2
    public GameObject coins;                     // 奖金预制体
    public GameObject facebookLoginBtn;          // Facebook
    public GameObject EquipmentBtn;              // 装备
    public GameObject exitMatchingBtn;           // ExitMatching按钮
    public Transform leftButton;                 // 左键
    public Transform rightButton;                // 右键
    public Transform coins1;                     // 奖金1
    public Transform coins2;                     // 奖金2
    public RectTransform title;                  // 飞盘拖尾
    public UUICenterOnChild sceneList;           // 场景列表
    public DOTweenAnimation bottomBanner;        // 底部Banner
    public DOTweenAnimation topBanner;           // 顶部Banner

    /// <summary>
    /// Seconds left before a search starts. StartMatching sets it to 1 or 2, and each MatchPlayer
    /// tick lowers it by 0.5.
    /// </summary>
    private float matchingTime;                   // 动画时间
    private Transform playerTransform;           // 机器人位置
    /// <summary>
    /// Scene page 0 to 2 shown in sceneList. SearchPlayer and MatchingAI also use it to pick the
    /// prize.
    /// </summary>
    private int index;                           // 当前scene
    /// <summary>
    /// Number of CoinsAnim ticks so far; the repeat is cancelled once this reaches 10.
    /// </summary>
    private int animTimes;                       // 奖金动画次数

    //local var play online
    private bool isMatch;
    /// <summary>
    /// Handle of the latest SearchPlayer run, kept so ExitMaching can stop it. A retry inside
    /// SearchPlayer replaces it with the new run.
    /// </summary>
    private Coroutine searchCoroutine;

    void Start()
    {
        // index starts at 0, so the left arrow is hidden and the right one shown.
        RefreshButton();
        facebookLoginBtn.SetActive(false);
        EquipmentBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,-280);
    }

    void Update()
    {
        // Because && binds tighter than ||, Escape counts only on Android while F12 works on any
        // platform. The dialog is requested only while the VS panel is up.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.F12))
        {
            if (vsPanel.activeInHierarchy)
            {
                StopMatching();
            }
        }

    }
    void OnEnable()
    {
        
        // Added in OnEnable and removed in OnDisable, so a disabled panel gets no Facebook status
        // updates.
        EventsManage.GetInstance().AttachEvent(EventsKey.RefreshFacebookStatus, RefreshFBStatus);

    }
    void OnDisable()
    {
 
        EventsManage.GetInstance().DetachEvent(EventsKey.RefreshFacebookStatus, RefreshFBStatus);
    }

    /// <summary>
    /// Reapplies the Start layout whenever Facebook status changes: the login button is hidden and
    /// the equipment button is pinned at the same anchored position.
    /// </summary>
    void RefreshFBStatus(object data)
    {
        facebookLoginBtn.SetActive(false);
        EquipmentBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -280);
    }
    /// <summary>
    /// 滑动
    /// </summary>
    public void TouchMove()
    {
        // Called on swipe. index and the arrows change only when sceneList reports a different
        // page; for example, a swipe from page 0 to 1 shows both arrows.
        if (index != sceneList.GetCurrentPageIndex())
        {
            index = sceneList.GetCurrentPageIndex();
            RefreshButton();
        }
    }

    /// <summary>
    /// 按钮移动场景
    /// </summary>
    /// <param name="isLeft"></param>
    public void MoveScene(bool isLeft)
    {
        // Left stops at page 0 and right at page 2, so a tap at either end changes nothing.
        // RefreshButton then sets the same scale that was just set here.
        if (isLeft)
        {
            if (index > 0)
            {
                index--;
                if (index <= 0)
                {
                    leftButton.localScale = Vector3.zero;
                }
                RefreshButton();
            }
        }
        else
        {
            
            if (index < 2)
            {
                index++;
                if (index >= 2)
                {
                    rightButton.localScale = Vector3.zero;
                }
                RefreshButton();
            }
           
        }
    }

    /// <summary>
    /// 刷新按钮状态
    /// </summary>
    void RefreshButton()
    {
        // Shows arrows by scale: page 0 shows only the right arrow, page 1 shows both, and page 2
        // shows only the left. Values below 0 act as 0, and values above 2 act as 2.
        if (index <= 0)
        {
            leftButton.localScale = Vector3.zero;
            rightButton.localScale = Vector3.one;
        }else if(index >0 && index < 2)
        {
            leftButton.localScale = Vector3.one;
            rightButton.localScale = Vector3.one;
        }else if(index >= 2)
        {
            leftButton.localScale = Vector3.one;
            rightButton.localScale = Vector3.zero;
        }
     
    }
    /// <summary>
    /// 场景选择 匹配
    /// </summary>
    public void SceneChoose(int index)
    {
        // A second tap before JoinGame runs is not charged again.
        if (IsInvoking("JoinGame"))
        {
            return;
        }
        // The network check runs before the coin check, so an offline player sees the network
        // message even when short of coins.
        if (HttpManage.GetNetworkStatus())
        {
            // The argument index picks the fee and is stored in lanSceneIndex. The field index,
            // which SearchPlayer and MatchingAI use for the prize, is not changed here.
            if (GlobalVariable.currentPlayer.playerCoins >= ProductConfig.scenes[index].entryFee)
            {
                // Sends the fee as text after "CD|" to the GameMoneyTips handler.
                EventsManage.GetInstance().TriggerEvent(EventsKey.GameMoneyTips, "CD|" + ProductConfig.scenes[index].entryFee);
                GlobalVariable.isChampionships = false;
                // The 0.5 s delay is the window that the IsInvoking check above guards.
                Invoke("JoinGame", 0.5f);
                GlobalVariable.lanSceneIndex = index;

            }
            else
            {
                SoundManage.Instance.NoMoney();
                EventsManage.GetInstance().TriggerEvent(EventsKey.GameMessgae, "Lack of coins");
            }
        }
        else
        {
            SoundManage.Instance.NoMoney();
            EventsManage.GetInstance().TriggerEvent(EventsKey.GameMessgae, "Please check your network");
        }
    }

    void JoinGame()
    {
        // Cleared so MatchPlayer starts exactly one search for this match.
        isMatch = false;
        scenes.SetActive(false);
        vsPanel.SetActive(true);

        //背景音乐切换
        SoundManage.Instance.StopBGM();

        // With no icon texture, the head icon keeps whatever sprite it already has. A pivot of
        // (0,0) puts the sprite's origin at its bottom-left corner.
        if (GlobalVariable.currentPlayer.playerIcon != null)
        {
            player1.transform.Find("Icon").Find("IconRound").Find("HeadIcon").GetComponent<Image>().sprite =
                Sprite.Create(GlobalVariable.currentPlayer.playerIcon, new Rect(0, 0, GlobalVariable.currentPlayer.playerIcon.width, GlobalVariable.currentPlayer.playerIcon.height), new Vector2(0, 0));
        }
      
        player1.transform.Find("Icon").Find("Name").GetComponent<Text>().text = GlobalVariable.currentPlayer.playerName;
        player1.transform.Find("Icon").Find("Level").Find("Value").GetComponent<Text>().text = "Lv:" + GlobalVariable.currentPlayer.playerLv;

        //匹配
        Matching(true);
        // Matching(true) on the line above only animates the UI. StartMatching starts the
        // half-second ticks that later launch SearchPlayer.
        StartMatching();
    }

    /// <summary>
    /// 匹配
    /// </summary>
    /// <param name="isStart"></param>
    public void Matching(bool isStart)
    {
        //开始
        if (isStart)
        {
            // The same tweens run forward here and backward on exit, so both banners return to
            // where they started. The title moves to a different anchored Y in each branch.
            bottomBanner.DOPlayForward();
            topBanner.DOPlayForward();
            title.DOAnchorPosY(-125, 0.3f, false).SetEase(Ease.OutQuad);
            leftButton.localScale = Vector3.zero;
            rightButton.localScale = Vector3.zero;
        }
        //退出
        else
        {
            bottomBanner.DOPlayBackwards();
            topBanner.DOPlayBackwards();
            title.DOAnchorPosY(-212, 0.3f, false).SetEase(Ease.OutQuad);
            RefreshButton();
        }
    }


    /// <summary>
    /// Coroutine started by MatchPlayer. A 2 s request fetches one random user, and any non-200
    /// code, including a timeout, gives the generic "Player" opponent. If the user has the local
    /// player's Facebook id, the coroutine starts itself again and stores the new handle, repeating
    /// until a different user comes back. Otherwise it fetches the avatar and builds the opponent
    /// here.
    /// </summary>
    IEnumerator SearchPlayer()
    {

        string url = GlobalVariable.usersServer + "/v1/facebookUsers/selectRandom?userCount=1";
       
        UnityWebRequest request = UnityWebRequest.Get(url);
        request.timeout = 2;
        yield return request.Send();

        // Only logs; the responseCode check below decides the path.
        if (request.isError)
        {
            print("TimeOut==>");
        }
        print("request.responseCode==>" + request.responseCode);

        if (request.responseCode == 200)
        {
            //解析玩家数据
            string resultData = request.downloadHandler.text;
            print(resultData);
            JsonData data = JsonMapper.ToObject(resultData);
            // Expects JSON shaped as data.resultObject[0] holding facebookId and username, both
            // read as strings.
            string facebookId = (string)data["data"]["resultObject"][0]["facebookId"];
            string username = (string)data["data"]["resultObject"][0]["username"];
            if (GlobalVariable.currentPlayer.playerFBId != facebookId)  //本地的Fb不等于服务器的Fb
            {
                //获取玩家头像
                UnityWebRequest www = UnityWebRequest.GetTexture("http://graph.facebook.com/" + facebookId + "/picture?type=normal");
                // The avatar gets 15 s, far more than the 2 s lookup. If it fails, the fetched
                // username is kept and MatchingAI gives a bundled icon.
                www.timeout = 15;
                yield return www.Send();

                //超时
                if (www.isError)
                {
                     MatchingAI(username);
                    yield break;
                }
                // LoadImage replaces the 100x100 size with the size of the downloaded image, so
                // the sprite rect below uses the real size.
                Texture2D tex = new Texture2D(100, 100);
                tex.wrapMode = TextureWrapMode.Clamp;
                tex.LoadImage(www.downloadHandler.data);

                //构建假玩家
                Player vsPlayer = new Player();
                vsPlayer.playerName = username;
                // Integer Random.Range excludes the upper bound, so the level is +0, +1 or +2.
                // Coins are Random.Range(10, level*10)*100; for example, level 3 gives 1000 to
                // 2900 in steps of 100.
                vsPlayer.playerLv = GlobalVariable.currentPlayer.playerLv + Random.Range(0, 3);
                vsPlayer.playerIcon = tex;
                vsPlayer.playerCoins = Random.Range(10, GlobalVariable.currentPlayer.playerLv * 10) * 100;
                vsPlayer.playerBallIndex = 0;
                vsPlayer.playerLaneIndex = 0;
                vsPlayer.playerPinIndex = 0;
                vsPlayer.playerFBId = facebookId;

                GlobalVariable.vsBattle = null;

                //描述一场战斗
                GlobalVariable.vsBattle = new Battle();
                GlobalVariable.vsBattle.player1 = GlobalVariable.currentPlayer;
                GlobalVariable.vsBattle.player2 = vsPlayer;
                // The prize comes from the field index (the current page), not from the argument
                // SceneChoose received.
                GlobalVariable.vsBattle.rewardCoins = ProductConfig.scenes[index].prizeNum;
                GlobalVariable.vsBattle.battleResult = 0;
                GlobalVariable.vsBattle.isOver = false;

                player2.transform.Find("Icon").Find("IconRound").Find("HeadIcon").GetComponent<Image>().sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
                player2.transform.Find("Icon").Find("Name").GetComponent<Text>().text = vsPlayer.playerName;
                player2.transform.Find("Icon").Find("Level").Find("Value").GetComponent<Text>().text = "Lv:" + vsPlayer.playerLv;
                // Freezes the world map tween and stops the marker ticks before StopMatch runs one
                // second later.
                vsPanel.transform.Find("WorldMap").GetComponent<DOTweenAnimation>().DOPause();
                CancelInvoke("MatchPlayer");

                Invoke("StopMatch", 1f);

                SoundManage.Instance.MatchingSuccess();


            }
            else
            {
                searchCoroutine = StartCoroutine(SearchPlayer());
            }

        }
        else //获取玩家失败
        {
            MatchingAI("Player");
        }

    }

    /// <summary>
    /// Builds an opponent without a Facebook account. The name "Player" marks a failed lookup and
    /// leaves the player2 head icon untouched. Any other name comes from a failed avatar download
    /// and gets one of the bundled icons Icon/1 to Icon/15. It then does the same battle setup and
    /// hand-off to StopMatch as SearchPlayer.
    /// </summary>
    private void MatchingAI(string name)
    {
        Texture2D icon = null;

        if (name != "Player") //name不是Player则为机器人
        {
            //玩家头像
            icon = Resources.Load<Texture2D>("Icon/" + Random.Range(1, 16));
        }
        // Level and coins follow the same random rules as SearchPlayer.
        Player vsPlayer = new Player(name, null,
            //获取玩家头像
            icon,
            GlobalVariable.currentPlayer.playerLv + Random.Range(0, 3),
            0, 0,
            Random.Range(10, GlobalVariable.currentPlayer.playerLv * 10) * 100,
            0, 0, 0, 0, 1);

        GlobalVariable.vsBattle = null;

        //描述一场战斗
        GlobalVariable.vsBattle = new Battle();
        GlobalVariable.vsBattle.player1 = GlobalVariable.currentPlayer;
        GlobalVariable.vsBattle.player2 = vsPlayer;
        GlobalVariable.vsBattle.rewardCoins = ProductConfig.scenes[index].prizeNum;
        GlobalVariable.vsBattle.battleResult = 0;
        GlobalVariable.vsBattle.isOver = false;

        if (icon != null)
        {
            player2.transform.Find("Icon").Find("IconRound").Find("HeadIcon").GetComponent<Image>().sprite = Sprite.Create(icon, new Rect(0, 0, icon.width, icon.height), new Vector2(0, 0));
        }

        player2.transform.Find("Icon").Find("Name").GetComponent<Text>().text = vsPlayer.playerName;
        player2.transform.Find("Icon").Find("Level").Find("Value").GetComponent<Text>().text = "Lv:" + vsPlayer.playerLv;
        vsPanel.transform.Find("WorldMap").GetComponent<DOTweenAnimation>().DOPause();
        CancelInvoke("MatchPlayer");
        Invoke("StopMatch", 1f);

        SoundManage.Instance.MatchingSuccess();
    }


    void StartMatching()
    {
        worldMap.SetActive(true);
        // Integer Random.Range gives 1 or 2. MatchPlayer runs at once and then every 0.5 s, so a
        // value of 1 starts the search on the second tick (0.5 s) and a value of 2 on the fourth
        // (1.5 s).
        matchingTime = Random.Range(1, 3);
        playerTransform = worldMap.transform.Find("Player");
        InvokeRepeating("MatchPlayer", 0f, 0.5f);
    }

    void MatchPlayer()
    {
        SoundManage.Instance.MatchingBattle();

        // Integer ranges give x from -135 to 135 and y from -5 to 230.
        float x = Random.Range(-135, 136);
        float y = Random.Range(-5, 231);
        playerTransform.GetComponent<RectTransform>().localPosition = new Vector2(x, y);
        matchingTime -= 0.5f;

        //停止匹配
        if (!isMatch && matchingTime <= 0)
        {
            // The flag stops later ticks from starting a second search. Those ticks still move the
            // marker until a result cancels them.
            isMatch = true;
           searchCoroutine = StartCoroutine(SearchPlayer());

        }
    }

    /// <summary>
    /// Runs one second after an opponent is set. The reward text scrambles for 1.8 s after a 1.2 s
    /// delay, so StartGame begins 3 s after StopMatch. CoinsAnim fires every 0.1 s from the 1 s
    /// mark.
    /// </summary>
    void StopMatch()
    {
        vsPanel.transform.Find("WorldMap").gameObject.SetActive(false);
        playerTransform.gameObject.SetActive(false);
        vsPanel.transform.Find("Coins").gameObject.SetActive(true);

        vsPanel.transform.Find("Player2").Find("Icon").DOLocalMoveX(0f,0.3f,false);
        vsPanel.transform.Find("Coins").Find("Num").GetComponent<Text>().DOText(GlobalVariable.vsBattle.rewardCoins.ToString(), 1.8f, false, ScrambleMode.All).SetDelay(1.2f).
            OnComplete(() =>
            {
                StartCoroutine(StartGame());
            });

        InvokeRepeating("CoinsAnim", 1f, 0.1f);
       
    }

    /// <summary>
    /// Waits one second before the VS animation and another before the scene change.
    /// </summary>
    IEnumerator StartGame()
    {
        yield return new WaitForSeconds(1f);
        exitMatchingBtn.SetActive(false);
        vsPanel.transform.Find("Coins").gameObject.SetActive(false);
        vsPanel.transform.Find("VS").gameObject.SetActive(true);
        DragonAnimManage.GetInstance().PlayAnimation(vsPanel.transform.Find("VS").gameObject, "newAnimation");
        yield return new WaitForSeconds(1f);
        GlobalVariable.VSPlayerIndex = 1;
        GlobalVariable.VSPlayerBattleIndex = GlobalVariable.VSPlayerIndex;
        // Needs a Lobby component two parents up. ChangeScene(3) passes that scene index to its
        // loading screen.
        transform.parent.parent.GetComponent<Lobby>().ChangeScene(3);
    }

    void CoinsAnim()
    {
        // Each tick spawns one coin under coins1 and one under coins2. Each flies to (0,-30) in
        // 0.2 s and is destroyed on arrival; only the first coin plays a sound.
        Transform coin1 = Object.Instantiate(coins, coins1).transform;
        coin1.localPosition = new Vector3(170, 150, 0);
        coin1.DOLocalMove(new Vector3(0, -30f, 0), 0.2f, false).OnComplete(() =>
         {
             SoundManage.Instance.SmallCoins();
             Destroy(coin1.gameObject);
         });

        Transform coin2 = Object.Instantiate(coins, coins2).transform;
        coin2.localPosition = new Vector3(170, -240, 0);
        coin2.DOLocalMove(new Vector3(0, -30f, 0), 0.2f, false).OnComplete(() =>
        {
            Destroy(coin2.gameObject);
        });

        animTimes++;
        // At 0.1 s per tick, this gives about one second of coins.
        if (animTimes >= 10)
        {
            CancelInvoke("CoinsAnim");
        }
    }

    public void StopMatching()
    {
        SoundManage.Instance.BtnClick();
        // Only raises the ExitMatching dialog; nothing is stopped here.
        EventsManage.GetInstance().TriggerEvent(EventsKey.ShowDialog, "ExitMatching");
    }

    public void LoginFacebook()
    {
        // Login is attempted only when the status is 0; any other value shows the
        // already-logged-in message.
        if (GlobalVariable.currentPlayer.playerFacebookStatus == 0)
        {
            SoundManage.Instance.BtnClick();
            FunctionInterface.LoginFacebook();
        }
        else
        {
            EventsManage.GetInstance().TriggerEvent(EventsKey.GameMessgae, "You've been logged in");
        }

    }

    /// <summary>
    /// Stops the search, the marker ticks and a found match's countdown to the game before swapping
    /// panels. Matching(false) restores the arrows for the current page.
    /// </summary>
    public void ExitMaching()
    {
        
        SoundManage.Instance.PlayLobbyBGM();
        if (searchCoroutine != null)
        {
            StopCoroutine(searchCoroutine);
        }
        CancelInvoke("MatchPlayer");
        CancelInvoke("StopMatch");
        CancelInvoke("CoinsAnim");
        vsPanel.transform.Find("Coins").Find("Num").GetComponent<Text>().DOKill();
        StopAllCoroutines();
        // playerTransform is set in StartMatching, so this expects a match to have started. The
        // marker is shown again because StopMatch hid it.
        playerTransform.gameObject.SetActive(true);
        vsPanel.transform.Find("Coins").gameObject.SetActive(false);
        worldMap.SetActive(false);
        vsPanel.SetActive(false);
        scenes.SetActive(true);
        Matching(false);
    }
}
