using UnityEngine;

public class DamageOverTimeSource : MonoBehaviour
{
    Collider2D _handle;
    
    // Check the damage source to see this
    private float _normalDamageOverTimePerSecond;
    private float _skillDamageOverTimePerSecond;

    public void SetDamage(float damage, bool isSkillDamage)
    {
    }


}
