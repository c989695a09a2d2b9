/*
 * Runs the daily check-in for a seven-step reward track. Start disables the button when the stored
 * check-in day of year equals today's or when seven check-ins are done. CheckIn pays the reward
 * listed in ProductConfig.logins at the current count. It then raises the count, saves today's day
 * of year and the count, raises RefreshLogin, and closes the dialog two seconds later.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// 每日签到界面组件
/// </summary>
public class CheckInDialog : MonoBehaviour {

    //签到按钮
    public Button checkIn;
    

	// Use this for initialization
	void Start () {

        //当日直接不让可以进行领取
        if(DateTime.Now.DayOfYear == GameDataManger.GetLoginDays() || GlobalVariable.currentLoginDays >=7)
        {
            checkIn.interactable = false;
        }

    }

    // Update is called once per frame
    void Update()
    {
	
	}

    /// <summary>
    /// 关闭按钮
    /// </summary>
    public void CloseDialog()
    {
        SoundManage.Instance.BtnBack();
        EventsManage.GetInstance().TriggerEvent(EventsKey.CloseDialog, this.gameObject);
    }

    /// <summary>
    /// 签到按钮
    /// </summary>
    public void CheckIn()
    {
       
        // The current count indexes the reward table. Money rewards are paid through
        // GameMoneyTips, with "CA|" for coins and "JA|" for gems.
        if(ProductConfig.logins[GlobalVariable.currentLoginDays].reward == RewardType.MONEY)//钱
        {
            if (ProductConfig.logins[GlobalVariable.currentLoginDays].rewardType == UnlockType.COINS)//钱
            {
                EventsManage.GetInstance().TriggerEvent(EventsKey.GameMoneyTips, "CA|" + ProductConfig.logins[GlobalVariable.currentLoginDays].rewardNum);
            }
            else if (ProductConfig.logins[GlobalVariable.currentLoginDays].rewardType == UnlockType.GEMS)//宝石
            {
                EventsManage.GetInstance().TriggerEvent(EventsKey.GameMoneyTips, "JA|"+ProductConfig.logins[GlobalVariable.currentLoginDays].rewardNum);
            }
        }
        else//球或则球Pin
        {
            if (ProductConfig.logins[GlobalVariable.currentLoginDays].reward == RewardType.BALL)//成功获得球
            {
                // Item rewards unlock only when rewardType is CHECKIN, and the item slot is fixed
                // whatever the table row holds: ball 4 here, pin 2 below.
                if (ProductConfig.logins[GlobalVariable.currentLoginDays].rewardType == UnlockType.CHECKIN)
                {
                    EventsManage.GetInstance().TriggerEvent(EventsKey.GameMessgae, "Get Agate Ball");
                    GameDataManger.SetBallStatus(4, new BallModel(1));
                }
            }
            else if (ProductConfig.logins[GlobalVariable.currentLoginDays].reward == RewardType.PIN)//成功获得Pin
            {
                if (ProductConfig.logins[GlobalVariable.currentLoginDays].rewardType == UnlockType.CHECKIN)
                {
                    EventsManage.GetInstance().TriggerEvent(EventsKey.GameMessgae, "Get Illusion Pin");
                    GameDataManger.SetPinStatus(2, new PinModel(PinStatus.UNLOCK));
                }
            }
        }


        //累计登录天数
        SoundManage.Instance.CheckIn();
        // The count goes up before saving, because SetCheckInDay stores the global value: the
        // first check-in saves 1.
        GlobalVariable.currentLoginDays++;
        GameDataManger.SetLoginDays();
        GameDataManger.SetCheckInDay();
        EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshLogin, null);
        checkIn.interactable = false;
        // Invoke finds CheckInExit by its name, so renaming that method silently stops the
        // auto-close.
        Invoke("CheckInExit", 2.0f); 
       

    }

    /// <summary>
    /// 2秒后调用
    /// </summary>
    void CheckInExit()
    {
        CloseDialog();
    }



}
