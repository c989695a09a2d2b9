/*
 * Controls the free-coins button. It starts disabled, Update enables it once
 * GlobalVariable.isFreeReward is set, and ShowVideo plays an ad whose callback reports "Ok" to
 * EventListener. The FreeCoinsReset event disables the button again, sets rewardTime to 180 and
 * re-arms Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeReward : MonoBehaviour {

    public Text freeCoinsTime;

    /// <summary>
    /// Latch so that Update changes the button and label only once per cycle.
    /// </summary>
    private bool isReady = true;

    void Start()
    {
        gameObject.GetComponent<Button>().interactable = false;

    }

    /// <summary>
    /// Enables the button once, when TimeManage's countdown has run out after Start or
    /// FreeCoinsReset.
    /// </summary>
    void Update()
    {
        if (isReady && GlobalVariable.isFreeReward)
        {
            gameObject.GetComponent<Button>().interactable = true;
            freeCoinsTime.text = "Free coins";
            isReady = false;
        }
    }

    void OnEnable()
    {
        //观看视频成功免费奖励重置
        EventsManage.GetInstance().AttachEvent(EventsKey.FreeCoinsReset, FreeCoinsReset);
    }

    void OnDisable()
    {
        EventsManage.GetInstance().DetachEvent(EventsKey.FreeCoinsReset, FreeCoinsReset);
    }
    /// <summary>
    /// 获取视频广告
    /// </summary>

    public void ShowVideo()
    {
        Adunion4Unity.Instance.ShowVideoAd("14");
        AdVedioCallBack.Instance.SetCallback(VideoCallBack);
    }

    void FreeCoinsReset(object data)
    {
        gameObject.GetComponent<Button>().interactable = false;
        // Clearing isFreeReward and setting isReady below starts a new cycle.
        GlobalVariable.rewardTime = 180;
        GlobalVariable.isFreeReward = false;
        isReady = true;
    }

    /// <summary>
    /// Adunion广告视频回调
    /// </summary>
    public void VideoCallBack()
    {
        EventListener.instance.VideoRewardResult("Ok");
    }

}
