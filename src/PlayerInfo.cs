/*
 * Shows the current player's name, level, gems, coins, experience bar and Facebook icon, all read
 * from GlobalVariable.currentPlayer. Start fills the fields once. While the object is enabled,
 * RefreshPlayerInfo events carry a key naming which part to redraw, and number changes animate
 * with DOTween. After a completed personal stage, Start also restores normal time scale and then
 * raises a coin tip.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Networking;
using System.Collections;

public class PlayerInfo : MonoBehaviour {
    public Text playerName;
    public Text playerLevel;
    public Text playerJewel;
    public Text playerCoins;
    public Image playerExp;
    public Image playerIcon;

    /// <summary>
    /// Attaching in OnEnable and detaching in OnDisable means only an enabled panel receives
    /// refresh events.
    /// </summary>
    void OnEnable()
    {
        EventsManage.GetInstance().AttachEvent(EventsKey.RefreshPlayerInfo, PlayerInfoRefresh);
    }

    void OnDisable()
    {
        EventsManage.GetInstance().DetachEvent(EventsKey.RefreshPlayerInfo, PlayerInfoRefresh);
    }

    void Start () {
        playerName.text = GlobalVariable.currentPlayer.playerName;
        playerLevel.text = "Lv."+GlobalVariable.currentPlayer.playerLv;
        playerJewel.text = GlobalVariable.currentPlayer.playerJewel.ToString();
        playerCoins.text = GlobalVariable.currentPlayer.playerCoins.ToString();
        // Both conditions must hold; otherwise playerIcon keeps whatever sprite it already has.
        if (GlobalVariable.currentPlayer.playerFacebookStatus!=0&&GlobalVariable.currentPlayer.playerFBId!=null) {
            StartCoroutine(DownLoadIcon());
        }

        // The threshold is cached globally for the Exp refresh; a threshold of zero would make the
        // float division give infinity or NaN.
        GlobalVariable.currentLevelUpExp = Utils.GetNextLevelExp(GlobalVariable.currentPlayer.playerLv);
        playerExp.fillAmount = (float)GlobalVariable.currentPlayer.playerExp / (float)GlobalVariable.currentLevelUpExp;

        if (GlobalVariable.personalIsCompleted)
        {
            // Invoke runs on scaled time, so with a time scale of zero the delayed coin tip would
            // never fire.
            if (Time.timeScale!=1)
            {
                Time.timeScale = 1;
            }
            Invoke("AddCoin",0.3f);
            // Clearing the flag stops the tip from being raised again the next time this object
            // starts.
            GlobalVariable.personalIsCompleted = false;
        }

    }

    void Update () {

    }

    void AddCoin()
    {
        EventsManage.GetInstance().TriggerEvent(EventsKey.GameMoneyTips, "CA|500");
    }


IEnumerator DownLoadIcon()
    {
        UnityWebRequest www = UnityWebRequest.GetTexture("http://graph.facebook.com/" + GlobalVariable.currentPlayer.playerFBId + "/picture?type=normal");
        yield return www.Send();
        print("isError==>"+www.error);
        if (www.isError || www.responseCode >= 400)
        {
            // On failure, an HTTP error status too, the current icon stays as it was.
            yield break;
        }

        // LoadImage replaces the 100 by 100 size with the downloaded image's own dimensions.
        Texture2D tex = new Texture2D(100, 100);
        tex.wrapMode = TextureWrapMode.Clamp;
        tex.LoadImage(www.downloadHandler.data);
        GlobalVariable.currentPlayer.playerIcon = tex;
        // The sprite covers the whole texture, with its pivot at the bottom-left corner.
        playerIcon.sprite = Sprite.Create(GlobalVariable.currentPlayer.playerIcon, new Rect(0, 0, GlobalVariable.currentPlayer.playerIcon.width, GlobalVariable.currentPlayer.playerIcon.height), new Vector2(0, 0));
    }

    private void PlayerInfoRefresh(object data)
    {
        // Unlisted keys and ShopExchange change nothing. Exp divides by
        // GlobalVariable.currentLevelUpExp as currently set, not by a fresh value from
        // Utils.GetNextLevelExp.
        switch (data.ToString())
        {
            case "Jewel":
                playerJewel.DOText(GlobalVariable.currentPlayer.playerJewel.ToString(), 0.3f, true, ScrambleMode.All);
                break;
            case "Coin":
                playerCoins.DOText(GlobalVariable.currentPlayer.playerCoins.ToString(), 0.3f, true, ScrambleMode.All);
                break;
            case "ShopExchange":
                break;
            case "Exp":
                playerLevel.text = "Lv." + GlobalVariable.currentPlayer.playerLv;
                playerExp.DOFillAmount((float)GlobalVariable.currentPlayer.playerExp / (float)GlobalVariable.currentLevelUpExp, 0.3f);
                break;
            case "Player":
                playerName.text = GlobalVariable.currentPlayer.playerName;
                if (GlobalVariable.currentPlayer.playerFacebookStatus!=0 && GlobalVariable.currentPlayer.playerFBId!=null)
                {
                    StartCoroutine(DownLoadIcon());
                }
                break;
        }
    }




}
