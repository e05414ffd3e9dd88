/// <summary>
/// Lazily creates one shared T on first Instance access; a static lock serializes the null check
/// and creation across threads.
/// </summary>
public class SingletonNoMono<T> where T : new()
{
    private static object _lock = new object();
    private static T mInstance = default(T);
    public static T Instance
    {
        get
        {
            lock (_lock)
            {
                if (mInstance == null)
                {
                    mInstance = new T();
                }
                return mInstance;
            }
        }
    }
}
