/*
 * Holds state shared across scenes: the transition name that AreaExit sets before a load and
 * AreaEntrance reads afterwards, a shop flag, and the pause state. PauseGame works as a toggle
 * that stops Time.timeScale and can swap in the pause menu. ResumeGame restores time and the main
 * UI.
 */
using UnityEngine;

public class SceneManagement : Singleton<SceneManagement>
{
    public bool GamePaused
    {
        get
        {
            return gamePaused;
        }
    }
    public bool ShopOpened { get; set; }
    public string SceneTransitionName { get; private set; }

    private bool gamePaused = false;

    public void SetTransitionName(string sceneTransitionName)
    {
        SceneTransitionName = sceneTransitionName;
    }

    public void PauseGame(bool withPauseMenu)
    {
        // A call made while already paused, or while the skill tree is open, resumes instead.
        if (!gamePaused && !Singleton<PlayerController>.Instance.IsSkillTreeOpened)
        {
            gamePaused = true;
            // A timeScale of 0 also halts scaled waits such as AreaExit's one-second delay.
            Time.timeScale = 0;
            if (withPauseMenu)
            {
                Singleton<UIManager>.Instance.PauseMenuUI.SetActive(true);
                Singleton<UIManager>.Instance.MainUI.SetActive(false);
                Singleton<UIManager>.Instance.ShopUI.SetActive(false);
                Singleton<UIManager>.Instance.SkillTreeUI.SetActive(false);
                Singleton<UIManager>.Instance.WelcomeScreenUI.SetActive(false);
            }
        }
        else
        {
            ResumeGame();
        }
    }

    public void ResumeGame()
    {
        gamePaused = false;
        Singleton<UIManager>.Instance.PauseMenuUI.SetActive(false);
        Singleton<UIManager>.Instance.MainUI.SetActive(true);
        Time.timeScale = 1;
    }
}
