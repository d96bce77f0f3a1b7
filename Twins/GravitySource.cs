/*
 * Holds a pull radius and pull force as public, inspector-editable values.
 */
using UnityEngine;

public class GravitySource : MonoBehaviour
{
    [SerializeField] public float pullRadius;
    [SerializeField] public float pullForce;
}
