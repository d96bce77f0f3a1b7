/*
 * Drives one shop button that buys upgrades for a single stat of armor or boots and writes the
 * result into a shared ClothingInfo asset. Awake finds the child TMP texts and the EconomyManager,
 * and Start turns the inspector enums into string keys. Each Update re-reads the stat's counter
 * from the asset, recomputes the cost and refreshes the labels. Upgrade checks gold plus two caps,
 * one per stat and one per clothing. It then raises the stat, records gold spent, bumps the
 * counters and subtracts gold. Instances sharing one asset share its total cap.
 */
using UnityEngine;
using TMPro;
using System;

/// <summary>
/// This class handles the upgrades of the clothing.
/// The upgrades are fetched from the clothing's ScriptableObject.
/// </summary>
public class UpgradeClothing : MonoBehaviour
{
    #region Constants

    /// <summary>
    /// Names of GameObjects looked up with Find; if no object has exactly this name, Find returns
    /// null and the chained GetComponent throws.
    /// </summary>
    private const string GOLDAMOUNTTEXT_TEXT = "GoldAmountText";
    private const string UPGRADEITEMLEVEL_TEXT = "UpgradeLevel";
    private const string UPGRADELEVEL_TEXT = "ClothingLevelText";
    private const string UPGRADECOST_TEXT = "UpgradeCost";

    /// <summary>
    /// String keys produced by GetUpgradeTypes and compared in Upgrade and UpdateTexts.
    /// </summary>
    private const string ARMOR_TEXT = "Armor";
    private const string BOOTS_TEXT = "Boots";

    private const string BLOCKCHANCE_TEXT = "BlockChance";
    private const string ABSORB_TEXT = "Absorb";
    private const string DEFLECT_TEXT = "Deflect";

    private const string STAMINAREGEN_TEXT = "StaminaRegen";
    private const string MOVEMENTSPEED_TEXT = "MovementSpeed";
    private const string DODGECHANCE_TEXT = "DodgeChance";

    private const string NOTHING_TEXT = "Nothing";

    #endregion

    #region Parameters

    [SerializeField] private ClothingToUpgrade clothingToUpgrade;
    [SerializeField] private ArmorUpgradeType armorUpgradeType;
    [SerializeField] private BootsUpgradeType bootsUpgradeType;
    [SerializeField] private ClothingInfo clothingInfo;

    /// <summary>
    /// Cost of this stat's first purchase; each earlier purchase adds upgradeCostStep, e.g. with 10
    /// and 10 the costs run 10, 20, 30, 40.
    /// </summary>
    [SerializeField] public int startingUpgradeCost = 10;
    [SerializeField] private int upgradeCostStep = 10;
    /// <summary>
    /// maxItemUpgradeLevel caps purchases of this one stat; maxUpgradeLevel caps the asset's
    /// currentUpgradeLevel, which every stat of the same clothing increments.
    /// </summary>
    [SerializeField] private int maxItemUpgradeLevel = 4;
    [SerializeField] private int maxUpgradeLevel = 12;
    /// <summary>
    /// Public, but each frame UpdateTexts copies this level from the asset and Update derives
    /// upgradeCost from it, so values set elsewhere do not last.
    /// </summary>
    public int upgradeItemLevel;
    public int upgradeCost;

    #endregion

    #region Components

    TMP_Text upgradeItemLevelText;
    TMP_Text upgradeLevelText;
    TMP_Text shopGoldAmountText;
    TMP_Text upgradeCostText;
    EconomyManager economyManager;

    #endregion

    string clothingToUpgradeString;
    string armorUpgradeTypeString;
    string bootsUpgradeTypeString;

    public enum ClothingToUpgrade
    {
        Armor, Boots
    }

    public enum ArmorUpgradeType
    {
        BlockChance, Absorb, Deflect, Nothing
    }

    public enum BootsUpgradeType
    {
        StaminaRegen, MovementSpeed, DodgeChance, Nothing
    }

    /// <summary>
    /// Only the enum for the chosen clothing stays meaningful; the other is set to Nothing, which
    /// maps to NOTHING_TEXT and matches no case.
    /// </summary>
    private void OnValidate()
    {
        if(clothingToUpgrade == ClothingToUpgrade.Armor)
        {
            bootsUpgradeType = BootsUpgradeType.Nothing;
        }
        else
        {
            armorUpgradeType = ArmorUpgradeType.Nothing;
        }
    }

    private void Awake()
    {
        // Singleton used both to read the gold balance and to spend it.
        economyManager = Singleton<EconomyManager>.Instance;

        // Fetch the clothing upgrade level text
        upgradeItemLevelText = gameObject.transform.Find(UPGRADEITEMLEVEL_TEXT)
            .GetComponent<TMP_Text>();

        // Fetch the clothing max upgrade level text and set it to max upgrade level
        // amount
        upgradeItemLevelText.text = upgradeItemLevel.ToString() + "/" 
            + maxItemUpgradeLevel.ToString();

        // Fetch the clothing upgrade cost text and set it to upgrade cost amount
        upgradeCostText = gameObject.transform.Find(UPGRADECOST_TEXT).GetComponent<TMP_Text>();
        // Initial values only; from the first Update on, the cost and level text are derived from
        // the asset's counters.
        upgradeCostText.text = startingUpgradeCost.ToString();
        upgradeCost = startingUpgradeCost;

        // Fetch the gold amount text
        shopGoldAmountText = GameObject.Find(GOLDAMOUNTTEXT_TEXT).GetComponent<TMP_Text>();
    }

    private void Start()
    {
        // Get the clothing to upgrade and the upgrade types
        (clothingToUpgradeString, armorUpgradeTypeString, bootsUpgradeTypeString) 
            = GetUpgradeTypes();
    }

    private void Update()
    {
        // Fetch the clothing upgrade level text
        upgradeLevelText = GameObject.Find(UPGRADELEVEL_TEXT).GetComponent<TMP_Text>();

        // Update the upgrade cost
        upgradeCost = startingUpgradeCost + upgradeCostStep * upgradeItemLevel;

        // Update the texts
        UpdateTexts();
    }

    /// <summary>
    /// This method is called when the player clicks on the upgrade button.
    /// The method checks if the player has enough gold and the upgrade limits are not reached.
    /// If so, the method upgrades the clothing and subtracts the gold amount.
    /// </summary>
    public void Upgrade()
    {
        // Check if the player has enough gold to upgrade the clothing
        if (economyManager.CurrentGold < upgradeCost
            || maxItemUpgradeLevel <= upgradeItemLevel
            || maxUpgradeLevel <= clothingInfo.currentUpgradeLevel)
        {
            // The total cap is reported first, then the per-stat cap, then lack of gold, so only
            // one message shows even if several conditions hold.
            if(maxUpgradeLevel <= clothingInfo.currentUpgradeLevel)
            {
                // The message is skipped while an info text is already running, but the log and
                // the return still happen.
                if (!Singleton<InfoText>.Instance.IsCoroutineRunning)
                {
                    StartCoroutine(Singleton<InfoText>.Instance
                        .InfoTextRoutine("Max clothing upgrade level reached!"));
                }

                Debug.Log("Max clothing upgrade level reached!");
                return;
            }

            if (maxItemUpgradeLevel <= upgradeItemLevel)
            {
                if (!Singleton<InfoText>.Instance.IsCoroutineRunning)
                {
                    StartCoroutine(Singleton<InfoText>.Instance
                        .InfoTextRoutine("Max upgrade level reached!"));
                }

                Debug.Log("Max upgrade level reached!");
                return;
            }

            if (!Singleton<InfoText>.Instance.IsCoroutineRunning)
            {
                StartCoroutine(Singleton<InfoText>.Instance.InfoTextRoutine("Not enough gold!"));
            }
            Debug.Log("Not enough gold!");
            return;
        }

        // Upgrade the clothing's selected stat
        if (clothingToUpgradeString == ARMOR_TEXT)
        {
            // Each stat moves by a fixed step per purchase; e.g. three block-chance purchases give
            // 0.15.
            switch (armorUpgradeTypeString)
            {
                case BLOCKCHANCE_TEXT:
                    clothingInfo.armorBlockChance += 0.05f;
                    clothingInfo.armorGoldSpent += upgradeCost;
                    clothingInfo.blockChanceUpgradeLevel++;
                    break;
                case ABSORB_TEXT:
                    clothingInfo.armorAbsorb += 0.1f;
                    clothingInfo.armorGoldSpent += upgradeCost;
                    clothingInfo.absorbUpgradeLevel++;
                    break;
                case DEFLECT_TEXT:
                    clothingInfo.armorDeflect += 0.05f;
                    clothingInfo.armorGoldSpent += upgradeCost;
                    clothingInfo.deflectUpgradeLevel++;
                    break;
                default:
                    Debug.Log("Invalid upgrade type!");
                    break;
            }

            // Counts armor purchases across all its stats, separately from the per-stat counters
            // above.
            clothingInfo.armorLevel++;
        }

        else
        {
            switch (bootsUpgradeTypeString)
            {
                case STAMINAREGEN_TEXT:
                    // Stamina regen is lowered rather than raised: from the default 6, four
                    // purchases give 3.
                    clothingInfo.bootsStaminaRegen -= 0.75f;
                    clothingInfo.bootsGoldSpent += upgradeCost;
                    clothingInfo.staminaRegenUpgradeLevel++;
                    break;
                case MOVEMENTSPEED_TEXT:
                    clothingInfo.bootsMovementSpeed += 0.075f;
                    clothingInfo.bootsGoldSpent += upgradeCost;
                    clothingInfo.movementSpeedUpgradeLevel++;
                    break;
                case DODGECHANCE_TEXT:
                    clothingInfo.bootsDodgeChance += 0.05f;
                    clothingInfo.bootsGoldSpent += upgradeCost;
                    clothingInfo.dodgeChanceUpgradeLevel++;
                    break;
                default:
                    Debug.Log("Invalid upgrade type!");
                    break;
            }

            // Counts boots purchases across all its stats.
            clothingInfo.bootsLevel++;
        }

        // Subtract the gold amount
        economyManager.SubtractGold(upgradeCost);

        // Increment the upgrade item level and the clothing upgrade level
        upgradeItemLevel++;
        clothingInfo.currentUpgradeLevel++;

        if (!Singleton<InfoText>.Instance.IsCoroutineRunning)
        {
            StartCoroutine(Singleton<InfoText>.Instance
                .InfoTextRoutine(clothingToUpgradeString + " upgraded!"));
        }
    }

    /// <summary>
    /// This method updates the gold amount text and the upgrade level text.
    /// </summary>
    private void UpdateTexts()
    {
        // Update the upgrade item level text
        if (clothingToUpgradeString == ARMOR_TEXT)
        {
            // Copying from the asset keeps several buttons for the same stat, and resets through
            // SetArmorValuesToDefault or SetBootsValuesToDefault, in step from the next frame.
            switch (armorUpgradeTypeString)
            {
                case BLOCKCHANCE_TEXT:
                    upgradeItemLevel = clothingInfo.blockChanceUpgradeLevel;
                    break;
                case ABSORB_TEXT:
                    upgradeItemLevel = clothingInfo.absorbUpgradeLevel;
                    break;
                case DEFLECT_TEXT:
                    upgradeItemLevel = clothingInfo.deflectUpgradeLevel;
                    break;
                default:
                    Debug.Log("Invalid upgrade type!");
                    break;
            }
        }

        else
        {
            switch (bootsUpgradeTypeString)
            {
                case STAMINAREGEN_TEXT:
                    upgradeItemLevel = clothingInfo.staminaRegenUpgradeLevel;
                    break;
                case MOVEMENTSPEED_TEXT:
                    upgradeItemLevel = clothingInfo.movementSpeedUpgradeLevel;
                    break;
                case DODGECHANCE_TEXT:
                    upgradeItemLevel = clothingInfo.dodgeChanceUpgradeLevel;
                    break;
                default:
                    Debug.Log("Invalid upgrade type!");
                    break;
            }
        }

        // Update the gold amount text
        shopGoldAmountText.text = economyManager.CurrentGold.ToString();

        // Update the max item upgrade level text
        upgradeItemLevelText.text = upgradeItemLevel.ToString() + "/"
            + maxItemUpgradeLevel.ToString();

        // Update the max upgrade level text
        upgradeLevelText.text = clothingInfo.currentUpgradeLevel.ToString() + "/"
            + maxUpgradeLevel.ToString();

        // Update the upgrade cost text
        upgradeCostText.text = upgradeItemLevel != maxItemUpgradeLevel 
            ? upgradeCost.ToString() : "-";
    }

    /// <summary>
    /// This method converts the upgrade types to strings.
    /// </summary>
    private Tuple<string, string, string> GetUpgradeTypes()
    {
        // Local variables shadow the fields of the same names; Start assigns the fields from the
        // returned tuple.
        string clothingToUpgradeString;
        // Any value other than Armor maps to Boots.
        if (clothingToUpgrade == ClothingToUpgrade.Armor)
        {
            clothingToUpgradeString = ARMOR_TEXT;
        }
        else
        {
            clothingToUpgradeString = BOOTS_TEXT;
        }

        string armorUpgradeTypeString;        
        // Nothing, and any value outside the listed members, maps to NOTHING_TEXT.
        if (armorUpgradeType == ArmorUpgradeType.BlockChance)
        {
            armorUpgradeTypeString = BLOCKCHANCE_TEXT;
        }
        else if (armorUpgradeType == ArmorUpgradeType.Absorb)
        {
            armorUpgradeTypeString = ABSORB_TEXT;
        }
        else if (armorUpgradeType == ArmorUpgradeType.Deflect)
        {
            armorUpgradeTypeString = DEFLECT_TEXT;
        }
        else
        {
            armorUpgradeTypeString = NOTHING_TEXT;
        }

        string bootsUpgradeTypeString;        
        if (bootsUpgradeType == BootsUpgradeType.StaminaRegen)
        {
            bootsUpgradeTypeString = STAMINAREGEN_TEXT;
        }
        else if (bootsUpgradeType == BootsUpgradeType.MovementSpeed)
        {
            bootsUpgradeTypeString = MOVEMENTSPEED_TEXT;
        }
        else if (bootsUpgradeType == BootsUpgradeType.DodgeChance)
        {
            bootsUpgradeTypeString = DODGECHANCE_TEXT;
        }
        else
        {
            bootsUpgradeTypeString = NOTHING_TEXT;
        }

        // Start deconstructs this tuple into the three string fields.
        return Tuple.Create(clothingToUpgradeString, armorUpgradeTypeString, bootsUpgradeTypeString);

    }
}
