/*
 * Component singleton that resolves to an existing scene object or a newly created one. The first
 * one to wake persists across scenes, and later duplicates destroy their whole GameObject.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Component
{
    protected static T _instance;

    public static T Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if(_instance == null)
                {
                    GameObject obj = new GameObject();
                    _instance = obj.AddComponent<T>();
                }
            }

            return _instance;
        }
    }

    protected virtual void Awake()
    {
        if(_instance == null)
        {
            // If Instance assigned this object before Awake, neither branch runs.
            _instance = this as T;
            DontDestroyOnLoad(transform.gameObject);
        }
        else if (this != _instance)
        {
            Destroy(gameObject);
        }
    }
}
