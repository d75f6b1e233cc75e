/*
 * Thread-safe lazy singleton for plain classes. The new() constraint lets Activator build T on
 * first access.
 */
using System;

public abstract class ISingleton<T> where T : class, new()
{
    private static T _instance;
    private static object _lock = new object();

    protected ISingleton()
    {

    }

    public static T Instance
    {
        get
        {
            // Checking before locking skips the lock once created; the inner check stops two
            // threads both creating.
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = Activator.CreateInstance<T>();
                    }
                }
            }
            return _instance;
        }
    }
}
