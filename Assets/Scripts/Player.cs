using UnityEngine;

/// <summary>
/// Holds the player's stats, set in the inspector. Stamina adds half the StaminaModifier stat,
/// rounded up, to the player's maximum stamina.
/// </summary>
public class Player : Singleton<Player>
{
    [SerializeField] private PlayerStats stats = new PlayerStats();

    public PlayerStats Stats => stats;

    [System.Serializable]
    public class PlayerStats
    {
        [SerializeField] private float staminaModifier;

        public float GetStat(Stat stat)
        {
            switch (stat)
            {
                case Stat.StaminaModifier:
                    return staminaModifier;
                default:
                    return 0f;
            }
        }
    }
}
