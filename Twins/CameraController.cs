/*
 * Makes the first CinemachineCamera found in the scene follow the player. The field set in the
 * inspector is overwritten on each call.
 */
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraController : Singleton<CameraController>
{
    [SerializeField] private CinemachineCamera startingCamera;

    public void SetPlayerCameraFollow()
    {
        startingCamera = FindFirstObjectByType<CinemachineCamera>();
        startingCamera.Follow = Player.Instance.transform;
    }
}
