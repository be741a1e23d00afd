/// <summary>
/// Creates the single T in the static constructor, before Instance is first read, and calls Init
/// once; T needs a parameterless constructor.
/// </summary>
public abstract class Singleton<T> where T : Singleton<T>, new()
{
    protected abstract void Init();

    static Singleton()
    {
        if (Instance == null)
        {
            Instance = System.Activator.CreateInstance<T>();
            Instance.Init();
        }
    }

    protected Singleton()
    {
    }

    public static T Instance { get; private set; }
}
