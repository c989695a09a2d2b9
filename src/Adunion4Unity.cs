/*
 * Wraps the native Android ad and payment classes for Unity behind a lazily created singleton. The
 * first Instance access runs Init, which looks up both Java classes and the current Unity activity
 * and passes the activity to each. Init also creates the two callback GameObjects whose names are
 * registered with the native side, so results can reach AdVedioCallBack and AdPayCallback. Later
 * calls forward ad, dialog, payment and video-icon requests as static Java calls. Full-screen ads
 * and banners return early once "NoAds" is set.
 */
using UnityEngine;

public class Adunion4Unity
{
    private static Adunion4Unity mInstance;
    private readonly string AndroidAdPackageName = "com.ltsdk.Sdk4Unity";
    private readonly string UnityPlayerName = "com.unity3d.player.UnityPlayer";
    private readonly string AndroidPayClassName = "com.ltjoy.LtPaySdk2.LtPayJoy";
    private AndroidJavaClass mAndroidAdClass;
    private AndroidJavaClass mAndroidPayClass;
    private AndroidJavaObject mActivity;

    public static Adunion4Unity Instance
    {
        get
        {
            // Init runs right after construction, so the first access from anywhere builds the
            // Java bridges and both callback objects.
            if (mInstance == null)
            {
                mInstance = new Adunion4Unity();
                mInstance.Init();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// 对应Androidwoke 的onCreate方法成Unity
    /// </summary>
    void Init()
    {
        if (null == mAndroidAdClass)
        {
            mAndroidAdClass = new AndroidJavaClass(AndroidAdPackageName);
        }
        if (null == mAndroidPayClass)
        {
            mAndroidPayClass = new AndroidJavaClass(AndroidPayClassName);
        }

        if (null == mActivity)
        {
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass(UnityPlayerName))
            {
                // The using block disposes only the UnityPlayer class handle; the activity
                // reference is kept for every later call.
                mActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }

        // 将Android主类的实例传入
        if (mAndroidAdClass != null && mActivity != null)
        {
            mAndroidAdClass.CallStatic("init", mActivity);
        }
        
        // 将Android主类的实例传入
        if (mAndroidPayClass != null && mActivity != null)
        {
            mAndroidPayClass.CallStatic("onCreate", mActivity);
        }
        // 获取广告回调
        GameObject AdObject = new GameObject();
        AdObject.name = "AdVedioCallBack";
        SetHandleName(AdObject.name);
        // AddComponent runs Awake, which sets AdVedioCallBack.Instance and marks the object to
        // survive scene loads.
        AdObject.AddComponent<AdVedioCallBack>();

        // 支付回调
        GameObject PayObject = new GameObject();
        PayObject.name = "PayCallback";
        if (mAndroidPayClass != null)
        {
            // The pay class receives only the object name, while the ad class also receives the
            // activity.
            mAndroidPayClass.CallStatic("setHandleName", PayObject.name);
        }
        PayObject.AddComponent<AdPayCallback>();
    }

    private void SetHandleName(string name)
    {
        mAndroidAdClass.CallStatic("setHandleName", mActivity, name);
    }
        
    /// <summary>
    /// 显示横幅广告
    /// </summary>
    public void ShowBanner(string position)
    {
        // Banners make no native call; the NoAds check only suppresses the log.
        if (GameData.GetInt("NoAds", 0) != 0) return;
        Debug.Log("+++ ShowBanner: " + position);
    }

    /// <summary>
    /// 关闭横幅广告
    /// </summary>
    public void CloseBanner()
    {
        Debug.Log("+++ CloseBanner: ");
    }

    /// <summary>
    /// 播放全屏广告
    /// </summary>
    /// <param name="type">广告编号</param>
    public void ShowFullScreenAd(string type)
    {
        if (GameData.GetInt("NoAds", 0) != 0) return;
        Debug.Log("+++ ShowFullScreenAd: " + type);
        // Skipped once AdPayCallback.CheckADFree has set NoAds.
        mAndroidAdClass.CallStatic("showFullAd", mActivity, type);
    }

    /// <summary>
    /// 播放视频广告
    /// </summary>
    public void ShowVideoAd(string type)
    {
        Debug.Log("+++ ShowVideoAd: " + type);
        // Video ads are not gated by NoAds.
        mAndroidAdClass.CallStatic("showVideo", mActivity, type);
    }

    /// <summary>
    /// 更多游戏
    /// </summary>
    public void MoreGame()
    {
        Debug.Log("+++ MoreGame: ");
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void ExitGame()
    {
        if (mAndroidAdClass != null) 
		{
			Debug.Log("+++ ExitGame: ");
			mAndroidAdClass.CallStatic("showExitDialog", mActivity, "Are you sure exit game?");
        }
    }

    /// <summary>
    /// 显示Toast
    /// </summary>
    public void Toast(string msg)
    {
        Debug.Log("+++ Show Toast:" + msg);
        mAndroidAdClass.CallStatic("showAlertDialog", msg);
    }

    public void Pay(int payid, string payStr)
    {
        if (mAndroidPayClass != null)
        {
            Debug.Log("+++ pay id: " + payid);
            Debug.Log("+++ pay Str: " + payStr);
            // Nothing is returned here; AdPayCallback.handleResult is the receiving side for
            // results addressed to the PayCallback object.
            mAndroidPayClass.CallStatic("doCharge", payid, payStr);
        }
    }

    public void ShowVideoRewardDlg(int gold, int coin)
    {
        //双倍现金奖励通知
        string message = string.Format("Congratulations! Get a double rewards, Gold: {0}, Cash: {1}", gold * 2, coin * 2);
        Toast(message);
    }

    #region DoubleRewardIcon
    public void ShowVideoIcon(string imgName, string position, int x, int y, int w, int h, bool animation)
    {
        // The flag is set before the Java call so CheckInVideoIconArea starts forwarding touches
        // at once.
        isShowVideoIcon = true;
        mAndroidAdClass.CallStatic("showVideoIcon", imgName, position, x, y, w, h, animation);
    }

    public void HideVideoIcon()
    {
        isShowVideoIcon = false;
        mAndroidAdClass.CallStatic("hiddenVideoIcon");
    }

    public void ShowVideoIcon()
    {
        // Uses the fixed image name and position "14", the same value LateUpdate passes to
        // ShowVideoAd.
        ShowVideoIcon("doublereward_icon", "14", 0, 0, 0, 0, true);
    }

    private bool isShowVideoIcon = false;
    //检查当前触摸点是否在视频Icon区域
    public bool CheckInVideoIconArea()
    {
        // While the icon is hidden, no Java call is made each frame.
        if (!isShowVideoIcon) return false;
        // Only the first touch's Began phase counts, so a held finger triggers once. The screen
        // point in Unity pixels is handed to the native side, which decides whether it hits the
        // icon.
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
        {
            float touchX = Input.GetTouch(0).position.x;
            float touchY = Input.GetTouch(0).position.y;
            bool flag = mAndroidAdClass.CallStatic<bool>("checkVideoIconClick", touchX, touchY);
            Debug.Log("+++ CheckInVideoIconArea : x: " + touchX + " y: " + touchY+ "flag: " + flag);
            return flag;
        }
        return false;
    }
    #endregion DoubleRewardIcon
}
