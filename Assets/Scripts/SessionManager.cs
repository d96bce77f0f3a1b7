/*
 * Exposes one static bool, initially false, shared across instances and scene loads.
 */
using UnityEngine;

public class SessionManager : Singleton<SessionManager>
{
    public static bool hasLoadedSaveThisSession = false;
}
