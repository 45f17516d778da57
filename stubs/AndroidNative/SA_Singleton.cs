// Stand-in for the Android native plug-in's SA_Singleton<T>: one T on a hidden object kept across scenes, made on first use.
using UnityEngine;

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;
    static bool isDestroyed;

    static SA_Singleton()
    {
        EngineHost.Resetting += () => isDestroyed = false;
    }

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                instance = go.AddComponent<T>();
                isDestroyed = false;
            }
            return instance;
        }
    }

    public static bool IsDestroyed { get { return isDestroyed; } }

    void OnDestroy()
    {
        isDestroyed = true;
    }
}
