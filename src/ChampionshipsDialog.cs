/*
 * Lets the player enter a championship from the lobby when online and holding at least 10000
 * coins. On entry it raises a GameMoneyTips event for the 10000-coin fee, sets the global
 * championship flag, closes itself, and swaps the lobby view for the championship view. Otherwise
 * it shows a message.
 */
using UnityEngine;

/// <summary>
/// 锦标赛界面面板组件
/// </summary>
public class ChampionshipsDialog : MonoBehaviour {

    //表示当前对战系统在大厅模式的界面
    public GameObject lobby;
    //表示当前对战系统在直接模式的界面
    public GameObject championships;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 开始游戏按钮
    /// </summary>
    public void JoinGame()
    {
        if(HttpManage.GetNetworkStatus())
        {
            // No coins are subtracted here; only the "CD|10000" event is raised.
            if(GlobalVariable.currentPlayer.playerCoins >= 10000)
            {
                EventsManage.GetInstance().TriggerEvent(EventsKey.GameMoneyTips,"CD|"+10000);
                GlobalVariable.isChampionships = true;
                Close();
                lobby.SetActive(false);
                championships.SetActive(true);
            }
            else
            {
                SoundManage.Instance.NoMoney();
                EventsManage.GetInstance().TriggerEvent(EventsKey.GameMessgae, "Lack of coins");
            }
        }
        else
        {
            EventsManage.GetInstance().TriggerEvent(EventsKey.GameMessgae, "Please your network");
        }
    }


    /// <summary>
    /// 关闭按钮
    /// </summary>
    public void Close()
    {
        SoundManage.Instance.BtnBack();
        EventsManage.GetInstance().TriggerEvent(EventsKey.CloseDialog, this.gameObject);
    }
}
