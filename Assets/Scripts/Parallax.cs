/*
 * Moves this object by a fraction of the main camera's travel since Start; with offset -0.15, a
 * 10-unit camera move shifts it -1.5 units.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{

    Camera cam;
    Vector2 travel => (Vector2) cam.transform.position - startPos;
    Vector2 startPos;
    [SerializeField] float parallaxOffset = -0.15f;

    private void Awake()
    {
        cam = Camera.main;       
    }

    private void Start()
    {
        startPos = transform.position;
    }

    private void FixedUpdate()
    {
        transform.position = startPos + travel * parallaxOffset;
    }
}
