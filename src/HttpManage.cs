using UnityEngine;

/// <summary>
/// 网络管理
/// </summary>
public class HttpManage
{
    /// <summary>
    /// True while any network is reachable, carrier data or local area network.
    /// </summary>
    public static bool GetNetworkStatus()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}
