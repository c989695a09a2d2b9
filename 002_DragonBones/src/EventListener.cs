/// <summary>
/// Receives the results of rewarded videos and purchases; the rewards are still to come.
/// </summary>
public class EventListener : Singleton<EventListener>
{
    public void VideoRewardResult(string result)
    {
    }

    public void PurchaseSuccess(string payStr)
    {
    }
}
