namespace DragonBones
{
    /// <summary>
    /// - The listener of an event of the given type.
    /// </summary>
    public delegate void ListenerDelegate<T>(string type, T eventObject);
}
