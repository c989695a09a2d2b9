/*
 * Receives video-ad results and runs a one-shot callback when the result is 1. It also delays
 * full-screen ads through a named coroutine and turns touches on the video icon into video ads.
 * Like AdPayCallback, it registers a static Instance in Awake and persists across scenes.
 * LateUpdate polls Adunion4Unity every frame; that check reports a hit only while the icon is
 * shown.
 */
using System;
using System.Collections;
using UnityEngine;

public class AdVedioCallBack : MonoBehaviour
{
    private Action callback;
    private static AdVedioCallBack mInstance;

    public static AdVedioCallBack Instance
    {
        get
        {
            return mInstance;
        }
    }


    void Awake()
    {
        Debug.Log("+++AdVedioCallBack Awake: ");

        mInstance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void handleResult(string result)
    {
        Debug.Log("+++AdVedioCallBack handleResult: " + result);
        if (!string.IsNullOrEmpty(result))
        {
            // Only a result equal to 1 runs the callback, which is then cleared so it fires once.
            if (int.Parse(result) == 1)
            {
                Debug.Log("+++AdVedioCallBack");
                if (callback != null)
                {
                    callback();
                    callback = null;
                }
            }
        }
    }

    public void SetCallback(Action action)
    { 
        this.callback = action;
    }
        
    IEnumerator IEShowDelay(string adNumber)
    {
        float delay = 0.0f;
        Debug.Log("+++ IEnumerator IEShowDelay()");
        if (adNumber == "11")
        {
            delay = 5.0f;//为了防止出现广告，图片不够情况暂停暂时多停歇5s
        }
        else
        {
            delay = 0.3f;//普通广告0.3s的停顿
        }
        // realtimeSinceStartup ignores Time.timeScale, so the wait still ends while the game is
        // paused; "11" waits 5 s, any other value 0.3 s.
        var latestTime = Time.realtimeSinceStartup + delay;
        while (Time.realtimeSinceStartup < latestTime)
        {
            // Yields one frame per check until the deadline passes.
            yield return 0;
        }
        Adunion4Unity.Instance.ShowFullScreenAd(adNumber);
        Debug.Log("+++ Show Delay Ad after " + delay + " seconds");

    }
    #region 延时显示全屏广告
    public void ShowDelayFullScreen(string adNumber)
    {
        // Stopping any running delay first means repeated calls restart the wait and only the
        // latest ad number is shown; the coroutine is started by name so this name-based
        // StopCoroutine can stop it.
        CancelPauseAd();

        Debug.Log("+++ void ShowDelayFullScreen(string adNumber)");
        StartCoroutine("IEShowDelay", adNumber);

    }
        
    public void CancelPauseAd()
    {
        Debug.Log("+++ void CancelPauseAd()");
        StopCoroutine("IEShowDelay");
    }
    #endregion

    public void LateUpdate()
    {
        //尽量在LateUpdate方法里调用
        if (Adunion4Unity.Instance.CheckInVideoIconArea())
        {
            //视频
            Adunion4Unity.Instance.ShowVideoAd("14");
        }
    }
}
