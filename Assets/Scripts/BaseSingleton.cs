/// <summary>
/// Empty Singleton subclass; it only gets the base instance and persistence behaviour.
/// </summary>
public class BaseSingleton : Singleton<BaseSingleton>
{
}
