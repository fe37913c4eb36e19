/// <summary>
/// Lazily creates one T via its public parameterless constructor on first Instance read, without
/// locking.
/// </summary>
public class Singleton<T> where T : new()
{
    private static T _Instance;

    public static T Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new T();
            }
            return _Instance;
        }
    }
}
