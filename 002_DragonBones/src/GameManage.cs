using UnityEngine;

/// <summary>
/// 单人游戏管理: holds the single player's frames and the pins knocked down on the current ball.
/// </summary>
public class GameManage : MonoBehaviour
{
    public static GameManage Instance;
    public int tempScore = 0;
    public ScoreItem[] scoreItems;

    void Awake()
    {
        Instance = this;
    }
}
