/*
 * Provides a lazily created, process-wide instance of T through the instance property. Creation
 * uses double-checked locking on a shared lock object so concurrent first reads build only one T.
 * Depose resets the field to default, so the next read constructs a new T.
 */
using UnityEngine;
/************************************************************************/
/* 单例
 */
/************************************************************************/

public class Singleton<T> where T : new()
{
    protected Singleton() { }

    public static void Depose()
    {
        _instance = default(T);
    }

    protected static T _instance = default(T);
    private static object _objLock = new object();

    //懒加载
    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                lock (_objLock)
                {
                    if (_instance == null)
                    {
                        _instance = new T();
                    }
                }
            }
            return _instance;
        }
    }

}
