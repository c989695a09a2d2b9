/*
 * Fills in the battle result panel each time it is shown, then reports the rewards when the player
 * confirms. Init reads GlobalVariable.vsBattle and the current player's equipped ball, lane and
 * pin indexes. It picks the win or loss rewards, adds buffs from ProductConfig, and writes each
 * figure into the child Text named "Value". The totals stay in rewardCoins and expValue so that Ok
 * can send them in one GameMoneyTips event and close the dialog.
 */
using UnityEngine;

/// <summary>
/// 战斗结果面板组件
/// </summary>
public class BattleResultDialog : MonoBehaviour {

    //获得金币的对象
    public GameObject coins;
    //获得经验的对象
    public GameObject exp;
    //球加成的金币
    public GameObject coinsBuff;
    //Pin加成的经验
    public GameObject expBuff;
    //失败玩家获取的金币
    public GameObject coinsLose;

    //表示金币值
    private int rewardCoins;
    //表示经验值
    private int expValue;

	// Use this for initialization
	void Start () {
       
	}

    // Update is called once per frame
    void Update()
    {
       
    }
    /// <summary>
    /// OnEnable rather than Start, so the rewards are worked out again for every battle the reused
    /// panel shows.
    /// </summary>
    private void OnEnable()
    {
        Init();
    }


    private void Init()
    {
        // Any result other than 1 takes the loss branch.
        if(GlobalVariable.vsBattle.battleResult != 1)//普通场失败，获得游戏金币
        {
            coins.SetActive(false);
            coinsBuff.SetActive(false);
            //若用户有球道加成
            if (GlobalVariable.currentPlayer.playerLaneIndex != 0)
            {
                coinsLose.SetActive(true);
                // On a loss the lane buff applies to half the prize, and the halving is integer
                // division done first: a prize of 101 gives 50, and a 0.2 buff then gives
                // round(10.0) = 10 coins.
                rewardCoins = Mathf.RoundToInt((GlobalVariable.vsBattle.rewardCoins / 2) * ProductConfig.lanes[GlobalVariable.currentPlayer.playerLaneIndex].coinsBuff);
                coinsLose.transform.Find("Value").GetComponent<UnityEngine.UI.Text>().text = "+" + rewardCoins; ;
            }
            else
            {
                coinsLose.SetActive(false);
                rewardCoins = 0;
            }
            // Experience starts at 20 for a loss and 50 for a win, before the pin buff.
            expValue = 20;
        }
        else//普通场胜利，获得游戏金币
        {
            coins.SetActive(true);
            coinsLose.SetActive(false);
            rewardCoins = GlobalVariable.vsBattle.rewardCoins;
            coins.transform.Find("Value").GetComponent<UnityEngine.UI.Text>().text = "+"+rewardCoins;
            if(GlobalVariable.currentPlayer.playerBallIndex != 0)
            {
                coinsBuff.SetActive(true);
                // The ball buff is added on top of the base prize: 100 coins with a 0.5 buff shows
                // +50 here and leaves rewardCoins at 150.
                coinsBuff.transform.Find("Value").GetComponent<UnityEngine.UI.Text>().text = "+" + Mathf.RoundToInt(rewardCoins * ProductConfig.balls[GlobalVariable.currentPlayer.playerBallIndex].coinsBuff);
                rewardCoins += Mathf.RoundToInt(rewardCoins * ProductConfig.balls[GlobalVariable.currentPlayer.playerBallIndex].coinsBuff);
            }
            else
            {
                coinsBuff.SetActive(false);
            }
            expValue = 50;
        }
        exp.SetActive(true);
        exp.transform.Find("Value").GetComponent<UnityEngine.UI.Text>().text = "+"+expValue;
        // The pin buff applies after either branch, and its coinsBuff value scales experience: 50
        // exp with a 0.1 buff shows +5 and totals 55.
        if (GlobalVariable.currentPlayer.playerPinIndex != 0)
        {
            expBuff.SetActive(true);
            expBuff.transform.Find("Value").GetComponent<UnityEngine.UI.Text>().text = "+" + Mathf.RoundToInt(expValue * ProductConfig.pins[GlobalVariable.currentPlayer.playerPinIndex].coinsBuff);
            expValue += Mathf.RoundToInt(expValue * ProductConfig.pins[GlobalVariable.currentPlayer.playerPinIndex].coinsBuff);
        }
        else
        {
            expBuff.SetActive(false);
        }

    }

    /// <summary>
    /// 确认按钮
    /// </summary>
    public void Ok()
    {
        SoundManage.Instance.BtnBack();
        EventsManage.GetInstance().TriggerEvent(EventsKey.CloseDialog, this.gameObject);
        // A zero coin total, such as a loss without a lane buff, sends an experience-only message;
        // otherwise the message carries coins, then experience.
        if(rewardCoins == 0)
        {
            EventsManage.GetInstance().TriggerEvent(EventsKey.GameMoneyTips, "EA|" + expValue);
        }
        else
        {
            EventsManage.GetInstance().TriggerEvent(EventsKey.GameMoneyTips, "CAEA|" + rewardCoins + "|" + expValue);
        }
    }

}
