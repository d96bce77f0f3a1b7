/// <summary>
/// Contract for enemies that can attack and be weakened for a float duration.
/// </summary>
public interface IEnemy
{
    void Attack();
    void ApplyWeakStatus(float duration);
}
