using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// Attached to scenery that fades; it has no members.
/// </summary>
public class TransparentDetection : MonoBehaviour
{
}
