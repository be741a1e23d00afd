using UnityEngine;

/// <summary>
/// 앱 이벤트(포커스, 일시정지, 종료)를 받는 MonoBehaviour 싱글톤의 기반 (AppController)
/// </summary>
public abstract class MonoAppEvent<T> : MonoBehaviour where T : MonoAppEvent<T>
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = (T)this;
        Init();
    }

    protected virtual void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    protected virtual void Init()
    {
    }

    protected virtual void OnApplicationFocus(bool focused)
    {
    }

    protected virtual void OnApplicationPause(bool paused)
    {
    }

    protected virtual void OnApplicationQuit()
    {
    }
}
