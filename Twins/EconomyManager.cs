/*
 * A singleton that exposes the current gold and has methods to set, add or subtract an amount of
 * gold and to refresh the gold text.
 */
using TMPro;
using UnityEngine;

public partial class EconomyManager : Singleton<EconomyManager>
{
    /// <summary>
    /// Has no setter; changes to gold go through the methods below.
    /// </summary>
    public int CurrentGold
    {
        get
        {
            return currentGold;
        }
    }

    public void SetGold(int amount)
    {
    }

    public void AddGold(int amount)
    {
    }

    public void SubtractGold(int amount)
    {
    }

    public void UpdateGoldAmountText()
    {
    }
}
