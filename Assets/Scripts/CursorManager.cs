/*
 * Hides the system cursor and moves this object's UI Image to the mouse position every frame, so
 * the Image serves as the visible cursor.
 */
using UnityEngine;
using UnityEngine.UI;

public class CursorManager : MonoBehaviour
{
    private Image cursorImage;

    private void Awake()
    {
        this.cursorImage = GetComponent<Image>();
    }

    private void Start()
    {
        Cursor.visible = false;

        // In play mode the lock state is None, so the hidden pointer can leave the window.
        // Confined is used only when not playing.
        if(Application.isPlaying)
        {
            Cursor.lockState = CursorLockMode.None;
        }
        else
        {
            Cursor.lockState = CursorLockMode.Confined;
        }
    }

    private void Update()
    {
        Vector2 cursorPosition = Input.mousePosition;
        this.cursorImage.rectTransform.position = cursorPosition;
    }
}
