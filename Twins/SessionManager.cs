/// <summary>
/// Singleton with a static flag, false at start, marking a save loaded this session.
/// </summary>
public class SessionManager : Singleton<SessionManager>
{
    public static bool hasLoadedSaveThisSession = false;
}
