using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GrapeProjectile : MonoBehaviour
{
    public void Initialize(EnemyHealth enemy)
    {
        // Both positions are captured once at the call, so the arc aims at where the enemy stood
        // then, not where it moves.
        StartCoroutine(ProjectileCurveRoutine(transform.position, enemy.transform.position));

        IEnumerator ProjectileCurveRoutine(Vector3 startPos, Vector3 endPos)
        {
            GameObject grapeShadow = null;
            SpriteRenderer grapeShadowSpriteRenderer = null;
            yield return new WaitForEndOfFrame();
        }

        IEnumerator MoveProjectileCoroutine(Vector3 startPos, Vector3 endPos)
        {
            yield return new WaitForEndOfFrame();
        }
    }
}
