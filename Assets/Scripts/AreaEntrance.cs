/*
 * When this entrance's transitionName matches the name stored before the scene load, fades in,
 * moves the player here and reattaches the camera.
 */
using UnityEngine;

public class AreaEntrance : MonoBehaviour
{
    [SerializeField] private string transitionName;

    private void Start()
    {
        if (transitionName == Singleton<SceneManagement>.Instance.SceneTransitionName)
        {
            Singleton<UIFade>.Instance.FadeToClear();
            Singleton<PlayerController>.Instance.transform.position = transform.position;
            Singleton<CameraController>.Instance.SetPlayerCameraFollow();
        }
    }
}
