/*
 * Tracks the player's stamina as a singleton. RefreshStamina sets the maximum from the
 * StaminaModifier stat plus the StaminaModifier of each clothing item in the inventory's clothing
 * slots, and fills stamina to it. A coroutine started in Start gives back one point at a time, and
 * UseStamina takes one away. Every change redraws staminaBar. Start reads Player.Instance and
 * UI_Inventory.Instance, so both must already be registered.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Stamina : Singleton<Stamina>
{

    public int CurrentStamina { get; private set; }

    [SerializeField] private UI_StaminaBar staminaBar;
    [SerializeField] private ClothingInfo clothingInfo;

    private int maxStamina;

    protected override void Awake()
    {
        base.Awake();
    }

    private void Start()
    {
        // The maximum has to be set before the regen loop starts; until then maxStamina is 0 and
        // RegainStamina adds nothing.
        RefreshStamina();
        StartCoroutine(RegainStaminaRoutine());
    }

    /// <summary>
    /// Gives back one point, up to the maximum RefreshStamina set (stamina regen and stamina globes).
    /// </summary>
    public void RegainStamina()
    {
        if (CurrentStamina < maxStamina)
        {
            CurrentStamina++;
            staminaBar.UpdateStaminaBar();
        }
    }

    /// <summary>
    /// One point every bootsStaminaRegen seconds, read anew each time so the boots upgrade takes
    /// effect on the next point.
    /// </summary>
    private IEnumerator RegainStaminaRoutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(clothingInfo.bootsStaminaRegen);
            RegainStamina();
        }
    }

    public void UseStamina()
    {
        // Does nothing at zero, so stamina never goes below 0.
        if (CurrentStamina > 0)
        {
            CurrentStamina--;
            staminaBar.UpdateStaminaBar();
            Debug.Log("used stamina; current = " + CurrentStamina);
        }
    }

    public void RefreshStamina()
    {
        // The base is 10 plus half the StaminaModifier stat, passed through CeilToInt. Clothing
        // bonuses are then added once for each filled slot that holds ClothingEquipment. Other
        // items and empty slots add nothing.
        maxStamina = 10 + Mathf.CeilToInt(Player.Instance.Stats.GetStat(Stat.StaminaModifier) / 2);
        for (int equipmentIndex = 0; equipmentIndex < UI_Inventory.Instance.clothingItemSlotArray.Length; equipmentIndex++)
        {
            if (UI_Inventory.Instance.clothingItemSlotArray[equipmentIndex].GetItem() is ClothingEquipment clothingEquipment)
            {
                maxStamina += clothingEquipment.ClothingInfo.StaminaModifier;
            }
        }
        // Refreshing also fills stamina to the new maximum, so any call restores all points.
        this.CurrentStamina = maxStamina;
        staminaBar.UpdateStaminaBar();
    }

    /// <summary>
    /// Computes the same total as RefreshStamina but writes it straight into CurrentStamina and
    /// leaves maxStamina untouched.
    /// </summary>
    public void ReplenishStaminaOnDeath()
    {
        CurrentStamina = 10 + Mathf.CeilToInt(Player.Instance.Stats.GetStat(Stat.StaminaModifier) / 2);
        for (int equipmentIndex = 0; equipmentIndex < UI_Inventory.Instance.clothingItemSlotArray.Length; equipmentIndex++)
        {
            if (UI_Inventory.Instance.clothingItemSlotArray[equipmentIndex].GetItem() is ClothingEquipment clothingEquipment)
            {
                CurrentStamina += clothingEquipment.ClothingInfo.StaminaModifier;
            }
        }
        StartCoroutine(ReplenishStaminaOnDeathCo());
    }

    private IEnumerator ReplenishStaminaOnDeathCo()
    {
        // Redraws the bar once for each point, half a second apart; 12 points give 12 redraws over
        // about six seconds. CurrentStamina is read again on each pass, so regen or use during the
        // loop changes how many passes run.
        for (int staminaAmount = 0; staminaAmount < CurrentStamina; staminaAmount++)
        {
            staminaBar.UpdateStaminaBar();
            yield return new WaitForSeconds(0.5f);
        }
    }
}
