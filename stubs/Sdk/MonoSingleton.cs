// Stand-in for the maker's SDK: the singleton base that its Analytics and the game's AnalyticsManager derive from.
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<T>();

            return instance;
        }
    }

    protected virtual void Awake()
    {
        instance = (T)this;
    }
}
