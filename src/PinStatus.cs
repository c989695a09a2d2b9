/// <summary>
/// Pin unlock status as stored in PinModel.status.
/// </summary>
public static class PinStatus
{
    public const int LOCK = 0;
    public const int UNLOCK = 1;
}
