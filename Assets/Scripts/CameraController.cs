/*
 * Points the scene's Cinemachine virtual camera at the player, looking it up again on each call so
 * a camera from a newly loaded scene is used.
 */
using Cinemachine;

public class CameraController : Singleton<CameraController>
{
    private CinemachineVirtualCamera cinemachineVirtualCamera;

    private void Start()
    {
        SetPlayerCameraFollow();
    }

    public void SetPlayerCameraFollow()
    {
        cinemachineVirtualCamera = FindObjectOfType<CinemachineVirtualCamera>();
        cinemachineVirtualCamera.Follow = Singleton<PlayerController>.Instance.transform;
    }
}
