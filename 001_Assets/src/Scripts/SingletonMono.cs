/*
 * Instance points to whichever T component ran Awake last, since each Awake overwrites it and then
 * calls Init.
 */
using UnityEngine;

public abstract class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    protected SingletonMono()
    {
    }

    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = GetComponent<T>();
        Init();
    }

    protected virtual void Init()
    {
    }
}
