/// <summary>
/// One lazily created instance per type; OnInitialize runs once, when the instance is first needed.
/// </summary>
public class KJSingleton<T> where T : KJSingleton<T>, new()
{
    static T _Singleton;
    static bool _HasBeenInitialized;

    public static T Singleton
    {
        get
        {
            Initialize();
            return _Singleton;
        }
    }

    public static bool HasBeenInitialized
    {
        get { return _HasBeenInitialized; }
    }

    public static void Initialize()
    {
        if (_HasBeenInitialized)
        {
            return;
        }
        _HasBeenInitialized = true;
        _Singleton = new T();
        _Singleton.OnInitialize();
    }

    protected virtual void OnInitialize()
    {
    }
}
