/*
 * Spawns a damage pop-up near a point, offset randomly by up to 0.25 units on x and y. It sets the
 * pop-up's text and face color and destroys it after destroyDuration seconds, which caps how much
 * of the animation curves is played.
 */
using TMPro;
using UnityEngine;

public class DamagePopUpGenerator : Singleton<DamagePopUpGenerator>
{
    [SerializeField]
    private GameObject damagePopUpPrefab;
    [SerializeField] private float destroyDuration = 1f;

    public void CreatePopUp(Vector3 position, string text, Color color)
    {
        Vector3 spawnPosition = new Vector3(position.x + Random.Range(-0.25f, 0.25f), position.y + Random.Range(-0.25f, 0.25f), position.z);
        GameObject popUp = Instantiate(damagePopUpPrefab, spawnPosition, Quaternion.identity);
        TextMeshProUGUI tmp = popUp.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        tmp.text = text;
        tmp.faceColor = color;
        Destroy(popUp, destroyDuration);
    }
}
