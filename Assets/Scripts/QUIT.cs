/*
 * Saves and quits only when the player is neither in combat nor using a skill and god mode is off;
 * in any other case it shows a two-second message, unless one is already showing.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class QUIT : MonoBehaviour
{
    public void ExitAndSaveGame()
    {
        if (!Singleton<PlayerController>.Instance.InCombat && !Singleton<PlayerController>.Instance.InSkill)
        {
            if (Singleton<PlayerHealth>.Instance.GodModeOn)
            {
                if (!Singleton<InfoText>.Instance.IsCoroutineRunning)
                    StartCoroutine(Singleton<InfoText>.Instance.InfoTextRoutine("TURN OFF GODE MODE!"));

                return;
            }

            Debug.Log("Exiting the game...");
            Singleton<SaveSystem>.Instance.SaveGame();
            Application.Quit();
        }
        else
        {
            if (!Singleton<InfoText>.Instance.IsCoroutineRunning)
                StartCoroutine(Singleton<InfoText>.Instance.InfoTextRoutine("You are in combat!"));
        }
    }
}
