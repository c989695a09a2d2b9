using UnityEngine;

/// <summary>
/// 玩家金币、宝石、经验变化: GameMoneyTips "CA|n" adds coins, "CD|n" takes coins, "JA|n" adds
/// gems, "JD|n" takes gems, "EA|n" adds experience and "CAEA|c|e" adds coins and experience. The
/// player is saved after each change.
/// </summary>
public class MoneyManage : MonoBehaviour {

    void OnEnable()
    {
        EventsManage.GetInstance().AttachEvent(EventsKey.GameMoneyTips, MoneyTips);
    }

    void OnDisable()
    {
        EventsManage.GetInstance().DetachEvent(EventsKey.GameMoneyTips, MoneyTips);
    }

    void MoneyTips(object data)
    {
        string[] tips = data.ToString().Split('|');
        switch (tips[0])
        {
            case "CA":
                AddCoins(int.Parse(tips[1]));
                break;
            case "CD":
                AddCoins(-int.Parse(tips[1]));
                break;
            case "JA":
                AddJewel(int.Parse(tips[1]));
                break;
            case "JD":
                AddJewel(-int.Parse(tips[1]));
                break;
            case "EA":
                AddExp(int.Parse(tips[1]));
                break;
            case "CAEA":
                AddCoins(int.Parse(tips[1]));
                AddExp(int.Parse(tips[2]));
                break;
        }
        GameDataManger.SetPlayerInfo();
    }

    void AddCoins(int coins)
    {
        GlobalVariable.currentPlayer.playerCoins += coins;
        EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshPlayerInfo, "Coin");
    }

    void AddJewel(int jewel)
    {
        GlobalVariable.currentPlayer.playerJewel += jewel;
        EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshPlayerInfo, "Jewel");
    }

    /// <summary>
    /// Reaching the level's experience raises the level; the rest carries over.
    /// </summary>
    void AddExp(int exp)
    {
        Player player = GlobalVariable.currentPlayer;
        player.playerExp += exp;
        while (player.playerExp >= Utils.GetNextLevelExp(player.playerLv))
        {
            player.playerExp -= Utils.GetNextLevelExp(player.playerLv);
            player.playerLv++;
        }
        GlobalVariable.currentLevelUpExp = Utils.GetNextLevelExp(player.playerLv);
        EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshPlayerInfo, "Exp");
    }
}
