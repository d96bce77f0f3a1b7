/*
 * When the player touches this trigger outside combat and skills, fades out, stores the transition
 * name for the next scene's AreaEntrance, loads sceneToLoad and saves; otherwise it shows a
 * message.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AreaExit : MonoBehaviour
{
    [SerializeField] private string sceneToLoad;
    [SerializeField] private string sceneTransitionName;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<PlayerController>() && !Singleton<PlayerController>.Instance.InSkill && !Singleton<PlayerController>.Instance.InCombat)
        {
            StartCoroutine(LoadSceneRoutine());
        }
        else if (other.gameObject.GetComponent<PlayerController>() && !Singleton<InfoText>.Instance.IsCoroutineRunning)
        {
            StartCoroutine(Singleton<InfoText>.Instance.InfoTextRoutine("You are in combat!"));
        }
    }

    private IEnumerator LoadSceneRoutine()
    {
        Singleton<UIFade>.Instance.FadeToBlack();
        // WaitForSeconds runs on scaled time, so while Time.timeScale is 0 the load waits.
        yield return new WaitForSeconds(1f);
        Singleton<SceneManagement>.Instance.SetTransitionName(sceneTransitionName); // must be before load scene
        Singleton<InfoText>.Instance.ClearInfoText();
        SceneManager.LoadScene(sceneToLoad);
        // LoadScene completes on the next frame, so this save runs while the old scene is still
        // loaded.
        Singleton<SaveSystem>.Instance.SaveGame();
    }
}
