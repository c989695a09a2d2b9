using UnityEngine;
public class BallModel{

	/// <summary>
	/// 0 locked, 1 unlocked; parameterless constructor allows deserialization.
	/// </summary>
	public int status { get; set; }//0未解锁1已解锁

    public BallModel()
    {
        
    }

    /// <summary>
    /// 玩家购买球或则签到获取状态
    /// </summary>
    /// <param name="status"></param>
    public BallModel(int status)
    {
        this.status = status;
    }
}
