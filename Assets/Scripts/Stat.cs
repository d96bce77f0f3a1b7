/// <summary>
/// Names of the player stats that Player.Stats holds.
/// </summary>
public enum Stat
{
    StaminaModifier
}
