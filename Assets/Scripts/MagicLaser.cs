using System.Collections;
using UnityEngine;

/// <summary>
/// Only laserGrowTime and laserWidth show in the inspector. The laser's trigger collider grows
/// along its local right from 1 to laserRange over laserGrowTime, so its DamageSource hits what it
/// reaches; then SpriteFade removes it.
/// </summary>
public class MagicLaser : MonoBehaviour
{

    [SerializeField] private float laserGrowTime = 2f;
    [SerializeField] private int laserWidth = 12;

    private float laserRange;

    public void UpdateLaserRange(float laserRange)
    {
        this.laserRange = laserRange;
        StartCoroutine(IncreaseLaserLengthRoutine());
    }

    private IEnumerator IncreaseLaserLengthRoutine()
    {
        CapsuleCollider2D laserCollider = GetComponent<CapsuleCollider2D>();
        float timePassed = 0f;

        while (laserCollider.size.x < laserRange)
        {
            timePassed += Time.deltaTime;
            float length = Mathf.Lerp(1f, laserRange, timePassed / laserGrowTime);
            // The offset keeps the laser's start at its spawn point while it lengthens.
            laserCollider.size = new Vector2(length, laserCollider.size.y);
            laserCollider.offset = new Vector2(length / 2, laserCollider.offset.y);
            yield return null;
        }

        StartCoroutine(GetComponent<SpriteFade>().SlowFadeRoutine());
    }
}
