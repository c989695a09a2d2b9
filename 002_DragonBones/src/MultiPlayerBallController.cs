using UnityEngine;

/// <summary>
/// 局域网对战的球; InitBowl says whether this side rolls it. The throwing itself is still to come.
/// </summary>
public class MultiPlayerBallController : MonoBehaviour
{
    public void InitBowl(bool isController)
    {
    }
}
