using System.Collections;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// Attached to scenery that fades: while the player is behind it (inside its trigger) its sprite
/// or tilemap fades to transparencyAmount, and it comes back when the player leaves.
/// </summary>
public class TransparentDetection : MonoBehaviour
{
    [SerializeField] private float transparencyAmount = 0.5f;
    [SerializeField] private float fadeTime = 0.4f;

    private SpriteRenderer spriteRenderer;
    private Tilemap tilemap;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        tilemap = GetComponent<Tilemap>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<PlayerController>())
        {
            StopAllCoroutines();
            StartCoroutine(FadeRoutine(transparencyAmount));
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<PlayerController>())
        {
            StopAllCoroutines();
            StartCoroutine(FadeRoutine(1f));
        }
    }

    /// <summary>
    /// Moves alpha from opaque to transparencyAmount (or back) in fadeTime seconds of scaled time.
    /// </summary>
    private IEnumerator FadeRoutine(float targetAlpha)
    {
        Color color = spriteRenderer ? spriteRenderer.color : tilemap.color;
        while (!Mathf.Approximately(color.a, targetAlpha))
        {
            color.a = Mathf.MoveTowards(color.a, targetAlpha, (1f - transparencyAmount) * Time.deltaTime / fadeTime);
            if (spriteRenderer) spriteRenderer.color = color;
            else tilemap.color = color;
            yield return null;
        }
    }
}
