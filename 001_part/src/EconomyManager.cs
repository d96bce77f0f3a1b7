using TMPro;
using UnityEngine;

/// <summary>
/// Holds the player's gold. Every setter refreshes goldText immediately, so the label always
/// matches CurrentGold.
/// </summary>
public class EconomyManager : Singleton<EconomyManager>
{
    [SerializeField] private TMP_Text goldText;

    public int CurrentGold { get; private set; } = 0;

    public void SetGold(int amount)
    {
        CurrentGold = amount;
        UpdateGoldAmoutText();
    }

    public void AddGold(int amount)
    {
        CurrentGold += amount;
        UpdateGoldAmoutText();
    }

    public void SubtractGold(int amount)
    {
        CurrentGold -= amount;
        UpdateGoldAmoutText();
    }

    public void UpdateGoldAmoutText()
    {
        goldText.text = CurrentGold.ToString();
    }
}
