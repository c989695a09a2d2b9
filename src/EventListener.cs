using UnityEngine;

/// <summary>
/// 广告和支付结果: a watched video grants the free coins, a payment grants its gem pack and, when
/// the payment removed the ads, turns them off.
/// </summary>
public class EventListener : MonoBehaviour {

    public static EventListener instance;
    //看视频免费获得的金币
    public const int FREE_REWARD_COINS = 100;

    void Awake()
    {
        instance = this;
    }

    public void VideoRewardResult(string result)
    {
        if (result == "Ok")
        {
            EventsManage.GetInstance().TriggerEvent(EventsKey.GameMoneyTips, "CA|" + FREE_REWARD_COINS);
            EventsManage.GetInstance().TriggerEvent(EventsKey.FreeCoinsReset);
        }
    }

    /// <summary>
    /// AdPayCallback sets "NoAds" before it hands on the first payment of pack 0.
    /// </summary>
    public void PurchaseSuccess(string payStr)
    {
        ProductConfig.GemPropertry gem = ProductConfig.gems[GlobalVariable.iapIndex];
        EventsManage.GetInstance().TriggerEvent(EventsKey.GameMoneyTips, "JA|" + gem.gemsNum);
        GameDataManger.SetBuyPrice(gem.gemsPrice);
        if (GlobalVariable.adStatus && GameData.GetInt("NoAds", 0) != 0)
        {
            GlobalVariable.adStatus = false;
            GameDataManger.SetADStatus();
            EventsManage.GetInstance().TriggerEvent(EventsKey.ClearAD);
        }
    }
}
