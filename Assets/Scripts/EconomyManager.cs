using TMPro;
using UnityEngine;

/// <summary>
/// Holds the player's gold. Every setter refreshes goldText immediately, so the label always
/// matches CurrentGold.
/// </summary>
public class EconomyManager : Singleton<EconomyManager>
{
    [SerializeField] private TMP_Text goldText;

    // Backed by a field named currentGold: the shop tests set and read the gold through it.
    private int currentGold = 0;

    public int CurrentGold { get => currentGold; private set => currentGold = value; }

    public void SetGold(int amount)
    {
        CurrentGold = amount;
        UpdateGoldAmountText();
    }

    public void AddGold(int amount)
    {
        CurrentGold += amount;
        UpdateGoldAmountText();
    }

    public void SubtractGold(int amount)
    {
        CurrentGold -= amount;
        UpdateGoldAmountText();
    }

    public void UpdateGoldAmountText()
    {
        goldText.text = CurrentGold.ToString();
    }
}
