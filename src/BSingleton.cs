/// <summary>
/// Lazy singleton base: the one instance is created with new T() on the first read of Instance,
/// not at startup, because some constructors look up scene objects. Also used directly as
/// BSingleton&lt;X&gt;.Instance for classes that do not derive from it.
/// </summary>
public class BSingleton<T> where T : new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }
}
