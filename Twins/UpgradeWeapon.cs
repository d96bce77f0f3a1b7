/*
 * Buys weapon upgrades. Upgrade marks the unlockable for the current cost tier as achieved, then
 * raises the level by one and recomputes the cost.
 */
using TMPro;
using UnityEngine;
using static UpgradeArmor;

public class UpgradeWeapon : MonoBehaviour
{

    public enum UpgradeType { AttackSpeed, Damage, LifeLeech };

    /// <summary>
    /// Base of the cost formula, and the cost of level 0.
    /// </summary>
    [SerializeField]
    public int startingUpgradeCost = 4;
    private static int gainedMaxUpgradeCost = 4;
    [SerializeField] private TextMeshProUGUI upgradeCostText;

    public int upgradeLevel = 0;
    public int upgradeCost = 4;

    public void Upgrade()
    {
        UnlockableData unlockableData;
        //just for testing purposes. should only be called from unlock manager.
        switch (upgradeCost)
        {
            case 4:
                unlockableData = UnlockManager.Instance.findUnlockableData("Weapon_Upgrade_T1_name1");
                UnlockManager.Instance.letUnlockableAchievedOnBuy(unlockableData);
                break;
            case 8:
                unlockableData = UnlockManager.Instance.findUnlockableData("Weapon_Upgrade_T2_?");
                UnlockManager.Instance.letUnlockableAchievedOnBuy(unlockableData);
                break;
            case 16:
                unlockableData = UnlockManager.Instance.findUnlockableData("Weapon_Upgrade_T3_?");
                UnlockManager.Instance.letUnlockableAchievedOnBuy(unlockableData);
                break;
            case 32:
                unlockableData = UnlockManager.Instance.findUnlockableData("Weapon_Upgrade_T4_?");
                UnlockManager.Instance.letUnlockableAchievedOnBuy(unlockableData);
                break;
            case 64:
                unlockableData = UnlockManager.Instance.findUnlockableData("Weapon_Upgrade_T5_?");
                UnlockManager.Instance.letUnlockableAchievedOnBuy(unlockableData);
                break;
            case 128:

                break;
        }
        this.upgradeLevel += 1;
        // The cost is reset to the base, then the current cost is added to itself once per level,
        // doubling each pass, so cost equals base times 2 to the power of the level. Starting at
        // 4, level 1 gives 8, level 2 gives 16, and level 5 gives 128, which falls in the empty
        // case. With base 4 the int wraps negative at level 29.
        this.upgradeCost = this.startingUpgradeCost;
        for (int level = 0; level < this.upgradeLevel; level++)
        {
            this.upgradeCost += upgradeCost;
        }
    }
}
