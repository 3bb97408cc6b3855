/// <summary>
/// Hands out one shared T per type argument, created on the first GetInstance call. The check
/// repeated inside the lock stops racing threads from creating two.
/// </summary>
public class GenerateSingleton<T> where T:class,new()
{
    private static volatile T _singletOnInstance;
    private static object lockingObject=new object();

    private GenerateSingleton()
    {

    }
    public static T GetInstance()
    {
        if (_singletOnInstance == null)
        {
            lock (lockingObject)
            {
                if (_singletOnInstance == null)
                {
                    _singletOnInstance = new T();
                }
            }
        }
        return _singletOnInstance;
    }
    
}
