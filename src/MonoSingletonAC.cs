/// <summary>
/// Component singleton that is created by its first Inst; see MonoSingleton.
/// </summary>
public abstract class MonoSingletonAC<T> : MonoSingleton<T> where T : MonoSingletonAC<T>
{
}
