using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GrapeProjectile : MonoBehaviour
{
    [SerializeField] private float duration = 1f;
    // Height of the arc over the flight: 0 at both ends, heightY at 1.
    [SerializeField] private AnimationCurve animCurve;
    [SerializeField] private float heightY = 3f;
    [SerializeField] private GameObject grapeProjectileShadow;
    // Needs a GrapeSplatter component.
    [SerializeField] private GameObject splatterPrefab;

    private readonly Vector3 shadowOffset = new Vector3(0f, -0.3f, 0f);

    /// <summary>
    /// Lobs the grape from here to the player's position; it lands there as a splatter linked to
    /// the grape that threw it.
    /// </summary>
    public void Initialize(EnemyHealth enemy)
    {
        Grape grape = enemy.GetComponent<Grape>();
        // Both positions are captured once at the call, so the arc aims at where the player stood
        // then, not where it moves.
        StartCoroutine(ProjectileCurveRoutine(transform.position, Singleton<PlayerController>.Instance.transform.position));

        // Slides the shadow along the ground, fainter the higher the grape is, then lands.
        IEnumerator ProjectileCurveRoutine(Vector3 startPos, Vector3 endPos)
        {
            GameObject grapeShadow = null;
            SpriteRenderer grapeShadowSpriteRenderer = null;
            grapeShadow = Instantiate(grapeProjectileShadow, startPos + shadowOffset, Quaternion.identity);
            grapeShadowSpriteRenderer = grapeShadow.GetComponent<SpriteRenderer>();
            Color shadowColor = grapeShadowSpriteRenderer.color;
            StartCoroutine(MoveProjectileCoroutine(startPos, endPos));

            float timePassed = 0f;
            while (timePassed < duration)
            {
                timePassed += Time.deltaTime;
                float linearT = timePassed / duration;
                grapeShadow.transform.position = Vector3.Lerp(startPos, endPos, linearT) + shadowOffset;
                grapeShadowSpriteRenderer.color = new Color(shadowColor.r, shadowColor.g, shadowColor.b, shadowColor.a * (1f - animCurve.Evaluate(linearT) / 2f));
                yield return null;
            }

            Destroy(grapeShadow);
            GameObject splatter = Instantiate(splatterPrefab, endPos, Quaternion.identity);
            splatter.GetComponent<GrapeSplatter>().Initialize(enemy, grape);
            Destroy(gameObject);
        }

        // Moves the grape itself along the arc over the same duration.
        IEnumerator MoveProjectileCoroutine(Vector3 startPos, Vector3 endPos)
        {
            float timePassed = 0f;
            while (timePassed < duration)
            {
                timePassed += Time.deltaTime;
                float linearT = timePassed / duration;
                float height = Mathf.Lerp(0f, heightY, animCurve.Evaluate(linearT));
                transform.position = Vector3.Lerp(startPos, endPos, linearT) + new Vector3(0f, height, 0f);
                yield return null;
            }
        }
    }
}
