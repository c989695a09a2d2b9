/*
 * Shows the splash only on the first load: later loads hide it and open the lobby. PlayGame plays
 * its DOTween animation forward while opening the lobby.
 */
using UnityEngine;

public class Splash : MonoBehaviour
{
    public GameObject lobby;

    // Use this for initialization
    void Start()
    {
        if (!GlobalVariable.isSplash)
        {
            gameObject.SetActive(false);
            lobby.SetActive(true);
        }
        else
            GlobalVariable.isSplash = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayGame()
    {
        SoundManage.Instance.BtnClick();
        gameObject.GetComponent<DG.Tweening.DOTweenAnimation>().DOPlayForward();
        lobby.SetActive(true);
    }
}
