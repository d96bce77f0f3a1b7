/*
 * Fires the bow by triggering the Fire animation, playing one random fire sound and spawning an
 * arrow that faces the way ActiveWeapon is rotated, with the weapon's range handed to its
 * Projectile.
 */
using UnityEngine;

public class Bow : MonoBehaviour, IWeapon
{
    [SerializeField] private WeaponInfo weaponInfo;
    [SerializeField] private GameObject arrowPrefab;
    [SerializeField] private Transform arrowSpawnPoint;
    [SerializeField] private AudioClip[] arrowFireSounds;

    private readonly int FIRE_HASH = Animator.StringToHash("Fire");

    private Animator myAnimator;
    private AudioSource audioSource;

    private void Awake()
    {
        myAnimator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        // Adds an AudioSource when the object has none, so the sound step in Attack has a source.
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
    }

    public void Attack()
    {
        myAnimator.SetTrigger(FIRE_HASH);

        if (arrowFireSounds != null && arrowFireSounds.Length > 0)
        {
            if (audioSource != null)
            {
                // The int overload excludes the maximum, so with 3 clips the index is 0, 1 or 2.
                AudioClip arrowFireClip = arrowFireSounds[Random.Range(0, arrowFireSounds.Length)];
                audioSource.PlayOneShot(arrowFireClip);
            }
        }

        GameObject arrow = Instantiate(arrowPrefab, arrowSpawnPoint.position, Singleton<ActiveWeapon>.Instance.transform.rotation);
        arrow.GetComponent<Projectile>().UpdateProjectileRange(weaponInfo.weaponRange);
    }

    public WeaponInfo GetWeaponInfo()
    {
        return weaponInfo;
    }
}
