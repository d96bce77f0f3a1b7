using UnityEngine;

/// <summary>
/// Only laserGrowTime and laserWidth show in the inspector; UpdateLaserRange ignores its argument.
/// </summary>
public class MagicLaser : MonoBehaviour
{

    [SerializeField] private float laserGrowTime = 2f;
    [SerializeField] private int laserWidth = 12;

    private float laserRange;

    public void UpdateLaserRange(float laserRange)
    {
    }
}
