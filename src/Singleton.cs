/// <summary>
/// Plain singleton, created on the first read of Inst.
/// </summary>
public abstract class Singleton<T> where T : Singleton<T>, new()
{
    private static T _inst;

    public static T Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new T();
            }
            return _inst;
        }
    }
}
