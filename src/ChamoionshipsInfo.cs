/*
 * Shows a head-to-head intro for two players: it fills each side's avatar, name and level, slides
 * both sides to the centre, plays the versus animation, then hides the panel four seconds later.
 * CloseInfo puts the two sides back at 450 and -450, so the next ShowPlayer slides them in again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChamoionshipsInfo : MonoBehaviour
{

    public Transform icon1;
    public Transform icon2;
    public GameObject vsAnim;

    void Start()
    {

    }

    void Update()
    {

    }

    public void ShowPlayer(Player player1, Player player2)
    {
        // When the icon is null the image keeps whatever sprite it had before.
        if (player1.playerIcon != null)
            icon1.Find("IconRound").Find("HeadIcon").GetComponent<Image>().sprite = Sprite.Create(player1.playerIcon, new Rect(0, 0, player1.playerIcon.width, player1.playerIcon.height), new Vector2(0, 0));
        icon1.Find("Name").GetComponent<Text>().text = player1.playerName;
        icon1.Find("Level").Find("Value").GetComponent<Text>().text = "Lv:" + player1.playerLv;

        if (player2.playerIcon != null)
            icon2.Find("IconRound").Find("HeadIcon").GetComponent<Image>().sprite = Sprite.Create(player2.playerIcon, new Rect(0, 0, player2.playerIcon.width, player2.playerIcon.height), new Vector2(0, 0));
        icon2.Find("Name").GetComponent<Text>().text = player2.playerName;
        icon2.Find("Level").Find("Value").GetComponent<Text>().text = "Lv:" + player2.playerLv;
        // Each side moves to x 0 over 0.3 seconds.
        icon1.DOLocalMoveX(0, 0.3f);
        icon2.DOLocalMoveX(0, 0.3f);
        vsAnim.SetActive(true);
        DragonAnimManage.GetInstance().PlayAnimation(vsAnim, "newAnimation");
        // CloseInfo is called by its name as a string, so renaming that method breaks this call.
        Invoke("CloseInfo", 4);
    }

    void CloseInfo()
    {
        icon1.DOLocalMoveX(450, 0f);
        icon2.DOLocalMoveX(-450, 0f);
        gameObject.SetActive(false);
    }
}
