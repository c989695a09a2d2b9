/*
 * Gives each T one shared instance, created through its parameterless constructor when the class
 * is first used.
 */
using System;

/// <summary>
/// 单例模式
/// </summary>
/// <typeparam name="T"></typeparam>
public class Singleton<T>
{
    public static T instance
    {
        get
        {
            return ms_instance;
        }
    }

    protected static readonly T ms_instance = Activator.CreateInstance<T>();
}
