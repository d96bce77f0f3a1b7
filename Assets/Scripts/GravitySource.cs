using System.Collections;
using UnityEngine;

// This script checks for any object within a certain distance and pulls it towards the gravity source
public class GravitySource : MonoBehaviour
{
    [SerializeField] public float pullRadius = 3f;      // How far will gravity reach
    [SerializeField] public float pullForce = 10f;      // How strong is gravity
    [SerializeField] private bool turnOffMass = false;

    private void FixedUpdate()
    {
        // All colliders in the radius are checked every physics step. An object with several
        // colliders is pulled once per collider.
        Collider2D[] objectPool = Physics2D.OverlapCircleAll(transform.position, pullRadius);

        foreach (Collider2D obj in objectPool)
        {
            if (obj.gameObject.GetComponent<EnemyAI>() || obj.gameObject.GetComponent<PickupItem>())
            {
                if (turnOffMass)
                {
                    StartCoroutine(TurnOffMassRoutine(obj.gameObject));
                }

                Vector2 direction = (Vector2)transform.position - (Vector2)obj.transform.position;
                Rigidbody2D rb = obj.GetComponent<Rigidbody2D>();
                // Objects without a Rigidbody2D pass the filter but are not pulled.
                if (rb != null)
                {
                    // The direction is normalized, so the pull does not grow or fade with
                    // distance. E.g. pullForce 10 at a 0.02 fixed step adds 10 * 1000 * 0.02 = 200
                    // per step.
                    Vector2 forceToAdd = direction.normalized * (pullForce * 1000f) * Time.fixedDeltaTime;
                    rb.AddForce(forceToAdd, ForceMode2D.Force);
                }
            }
        }
    }

    // enemies have a high mass and resist the gravity well, so their mass is turned off for a period to gain the desired effect
    private IEnumerator TurnOffMassRoutine(GameObject objectToTurnOffMass)
    {
        Rigidbody2D rb = objectToTurnOffMass.GetComponent<Rigidbody2D>();
        // Without a Rigidbody2D there is no mass to turn off, and a mass already held at 1 by an
        // earlier routine must not be kept as the original.
        if (rb == null || rb.mass == 1)
        {
            yield break;
        }
        float tempMass = rb.mass;
        // Mass is held at 1 for the Vortex duration, then restored.
        rb.mass = 1;

        float duration = SkillsManager.Instance.GetComponent<Vortex>().duration;
        yield return new WaitForSeconds(duration);

        // The body may be destroyed during the wait, so it is checked before restoring mass.
        if (rb != null)
        {
            rb.mass = tempMass;
        }
    }

    private void OnDrawGizmosSelected()
    {
        // This draws a wire sphere in the Unity Editor to visualize the pull radius
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, pullRadius);
    }
}
