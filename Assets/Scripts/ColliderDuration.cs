using System.Collections;
using UnityEngine;

public class ColliderDuration : MonoBehaviour
{
    [SerializeField] private float delayBeforeEnable = 1f;
    [SerializeField] private float enableDuration = 1f;
    private Collider2D myCollider2D;

    private void Awake()
    {
        myCollider2D = GetComponent<Collider2D>();

        if (myCollider2D == null)
        {
            Debug.LogError("Collider2D component not found on the GameObject.");
        }
    }
    /// <summary>
    /// Runs again on every enable, so a reused object replays the whole window.
    /// </summary>
    private void OnEnable()
    {
        StartCoroutine(EnableColliderAfterDelay());
    }

    /// <summary>
    /// Disabling stops the coroutine, so the collider is turned off here rather than left live.
    /// </summary>
    private void OnDisable()
    {
        myCollider2D.enabled = false;
    }

    /// <summary>
    /// The collider should start disabled, or it is live during the delay. With the defaults it is
    /// active from 1 s to 2 s after enable.
    /// </summary>
    private IEnumerator EnableColliderAfterDelay()
    {
        // Wait for the specified delay
        yield return new WaitForSeconds(delayBeforeEnable);

        // Enable the collider
        myCollider2D.enabled = true;

        // Wait for the specified duration
        yield return new WaitForSeconds(enableDuration);

        // Disable the collider after the specified duration
        myCollider2D.enabled = false;
    }
}
