/*
 * After each scene load, creates an EventSystem with an Input System UI module if the new scene
 * lacks one, so UI input keeps working.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem.UI;

public class EventSystemManager : Singleton<EventSystemManager>
{
    private void OnLevelWasLoaded(int level)
    {
        if (FindObjectOfType<EventSystem>() == null)
        {
            GameObject go = new GameObject("EventSystem");
            go.AddComponent<EventSystem>();
            go.AddComponent<InputSystemUIInputModule>();
        }
    }
}
