/*
 * Receives payment results as comma-separated strings, records each successful payment in
 * persistent game data, and passes the payment string to a one-shot callback. The single instance
 * registers itself as the static Instance in Awake and survives scene loads. Adunion4Unity.Init
 * creates its GameObject and registers that object's name with the native payment class. The
 * payment count kept under "PAYTIMES" decides whether a first payment with id 0 sets "NoAds".
 */
using System;
using UnityEngine;

public class AdPayCallback : MonoBehaviour
{
    private Action<string> callback_Str;
    private static AdPayCallback mInstance;

    public static AdPayCallback Instance
    {
        get
        {
            return mInstance;
        }
    }

    void Awake()
    {
        Debug.Log("+++AdPayCallback Awake: ");

        // Instance stays null until some AdPayCallback has run Awake.
        mInstance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void handleResult(string result)
    {
        Debug.Log("+++AdPayCallback handleResult: " + result);
        if(!string.IsNullOrEmpty(result))
        {
            // Expected form is "status,payid,payStr": "1,0,abc" counts a payment, calls
            // CheckADFree(0) and hands "abc" to the callback; any status other than "1" does
            // nothing.
            string[] split = result.Split(',');
        	if(split[0].Equals("1"))
        	{
                Debug.Log("+++AdPayCallback payid : " + split[1]);
        		Debug.Log("+++AdPayCallback payStr : " + split[2]);
                //根据unid检查移除广告
                CheckADFree(int.Parse(split[1]));
                if (callback_Str != null)
                {
                    callback_Str(split[2]);
                    // Cleared so each SetCallback fires at most once.
                    callback_Str = null;
                }
            }
        }
    }

    public void SetCallback(Action<string> action)
    { 
        this.callback_Str = action;
    }

    #region CheckADFree
    public void CheckADFree(int payID)
    {
        //付费次数
        CountPayTimes();
        // CountPayTimes has already incremented the count, so <= 1 holds only on the first counted
        // payment: first payment with id 0 gives count 1 and sets NoAds, a later one gives 2 and
        // does not.
        if (payID == 0 && GetPayTimes <= 1)
        {
            //移除广告
            //加这一行逻辑为防止有些SDK是无限次付费，可用作变更数量的判断
            GameData.SetInt("NoAds", 1);
        }
    }

    public void CountPayTimes()
    {
        GameData.SetInt("PAYTIMES", (GetPayTimes + 1));
    }
    #endregion

    #region get

    public int GetPayTimes
    {
        get
        { return GameData.GetInt("PAYTIMES", 0); }
    }
    #endregion
}
