/*
 * Tracks the pause flag, the shop-open flag and the name of the scene transition. PauseGame stops
 * time and can show the pause menu. ResumeGame closes all UI and restarts time.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class SceneManagement : Singleton<SceneManagement>
{
    public bool GamePaused { get; private set; }
    public bool ShopOpened { get; set; }

    public string SceneTransitionName { get; private set; }

    public void SetTransitionName(string sceneTransitionName)
    {
        this.SceneTransitionName = sceneTransitionName;
    }

    public void PauseGame(bool withPauseMenu)
    {
        // Pausing is refused while already paused or while the shop is open, so the pause menu
        // cannot open over the shop.
        if (!GamePaused && !ShopOpened)
        {
            GamePaused = true;
            Time.timeScale = 0;

            if (withPauseMenu)
            {
                MenuControl.Instance.pauseUI.SetActive(true);
            }
        }
    }

    public void ResumeGame()
    {
        if (GamePaused)
        {
            UI.Instance.closeAllUI();
            GamePaused = false;
            // Time scale goes back to exactly 1, not to any value it had before the pause.
            Time.timeScale = 1;
        }
    }
}
