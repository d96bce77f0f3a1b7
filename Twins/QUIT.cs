using UnityEngine;
using UnityEngine.InputSystem;

// Stupid solution: Simply quit since it saves when the player changes rooms
public class QUIT : MonoBehaviour
{
    public void ExitAndSaveGame()
    {
        #if UNITY_EDITOR
        UnityEditor.EditorApplication.isPlaying = false;
        #else
        Application.Quit();
        #endif
    }
}
