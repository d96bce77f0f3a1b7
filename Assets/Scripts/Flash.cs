/*
 * Plays a hit flash by driving the "_FlashAmount" float on the sprite's material. A caller runs
 * FlashRoutine as a coroutine. It swaps in whiteFlashMat if one is set and waits restoreMaxTime.
 * It then raises the amount by basicFlashAmount times flashIntensity every flashTime until it
 * reaches maxFlashAmount, and lowers it by basicFlashAmount until it reaches zero. Finally it
 * waits restoreDefaultMatTime and puts back the material captured in Awake. With the defaults the
 * amount goes 0.5, 1.0, then 0.75, 0.5, 0.25, 0: six waits of 0.05 s, about half a second in all.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Flash : MonoBehaviour
{
    /// <summary>
    /// Optional: a material worn only while flashing; restoreDefaultMatTime after the flash the
    /// sprite's own material (defaultMat) is put back. Without it the sprite's own material flashes.
    /// </summary>
    [SerializeField] private Material whiteFlashMat;
    [SerializeField] private float restoreDefaultMatTime = .1f;
    [SerializeField] private float restoreMaxTime = .1f;
    [SerializeField] private float maxFlashAmount = 1f;
    [SerializeField] private float basicFlashAmount = .25f;
    [SerializeField] private float flashIntensity = 2f;
    [SerializeField] private float flashTime = .05f;

    private Material defaultMat;
    /// <summary>
    /// Reads the renderer's current material on every use, so SetFloat reaches whichever material
    /// is being worn at that moment.
    /// </summary>
    private Material material => spriteRenderer.material;
    private SpriteRenderer spriteRenderer;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        defaultMat = spriteRenderer.material;
    }

    public float GetRestoreMaxTime()
    {
        return restoreMaxTime;
    }

    public IEnumerator FlashRoutine()
    {
        float currentFlashAmount = 0f;
        float restoreMaxTimer = 0f;
        if (whiteFlashMat) spriteRenderer.material = whiteFlashMat;

        while (restoreMaxTimer < restoreMaxTime)
        {
            restoreMaxTimer += Time.deltaTime;
            yield return null;
        }

        // basicFlashAmount times flashIntensity must be above zero, or this loop never ends.
        while (currentFlashAmount < maxFlashAmount)
        {
            currentFlashAmount += basicFlashAmount * flashIntensity;
            material.SetFloat("_FlashAmount", currentFlashAmount);
            yield return new WaitForSeconds(flashTime);
        }

        while (currentFlashAmount > 0)
        {
            currentFlashAmount -= basicFlashAmount;
            material.SetFloat("_FlashAmount", currentFlashAmount);
            yield return new WaitForSeconds(flashTime);

        }

        yield return new WaitForSeconds(restoreDefaultMatTime);
        spriteRenderer.material = defaultMat;
    }
}
