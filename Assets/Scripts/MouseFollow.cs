/*
 * Unless the game is paused, each frame turns this object so its local right axis points from its
 * position toward the mouse's world position.
 */
using UnityEngine;

public class MouseFollow : MonoBehaviour
{
 
    void Update()
    {
        FaceMouse();
    }

    private void FaceMouse()
    {
        if (SceneManagement.Instance.GamePaused) {return;}

        Vector3 mousePos = Input.mousePosition;
        mousePos = Camera.main.ScreenToWorldPoint(mousePos);
        Vector2 direction = (Vector2)transform.position - (Vector2)(mousePos);
        transform.right = -direction;
    }
}
