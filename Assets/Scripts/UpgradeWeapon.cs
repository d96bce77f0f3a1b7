/*
 * Drives one weapon-upgrade button in a shop: it pays for a percentage boost to one WeaponInfo
 * stat and keeps the level, cost and gold texts current. Awake caches the economy manager and the
 * three text components, and Start maps the serialized UpgradeType to a display string. That
 * string then selects the stat in both Upgrade and UpdateTexts. Each frame, Update recomputes the
 * cost from upgradeLevel, then UpdateTexts copies the level back from the matching WeaponInfo
 * counter. WeaponInfo therefore holds the authoritative level, and this component's upgradeLevel
 * follows it.
 */
using TMPro;
using UnityEngine;

public class UpgradeWeapon : MonoBehaviour
{

    [SerializeField] public int startingUpgradeCost = 20;
    [SerializeField] private int upgradeCostStep = 15;
    [SerializeField] private int maxUpgradeLevel = 4;

    [SerializeField] private UpgradeType upgradeType;
    public enum UpgradeType
    {
        AttackSpeed,
        Damage,
        LifeLeech,
    }

    [SerializeField] private WeaponInfo weaponInfo;

    public int upgradeLevel;
    public int upgradeCost;

    TMP_Text upgradeLevelText;
    TMP_Text shopGoldAmountText;
    TMP_Text upgradeCostText;

    EconomyManager economyManager;

    string upgradeTypeString;

    private const string GOLDAMOUNTTEXT_TEXT = "GoldAmountText";
    private const string UPGRADELEVEL_TEXT = "UpgradeLevel";
    private const string UPGRADECOST_TEXT = "UpgradeCost";

    private const string ATTACKSPEED_TEXT = "Attack Speed";
    private const string DAMAGE_TEXT = "Damage";
    private const string LIFELEECH_TEXT = "Life Leech";

    void Awake()
    {
        // EconomyManager.Instance must already be set when this Awake runs; the cached reference
        // is used by every later Upgrade call and text update.
        economyManager = EconomyManager.Instance;

        // UpgradeLevel and UpgradeCost are looked up among direct children, and GoldAmountText
        // anywhere in the scene; a missing object makes this Awake throw.
        upgradeLevelText = gameObject.transform.Find(UPGRADELEVEL_TEXT).GetComponent<TMP_Text>();
        upgradeLevelText.text = upgradeLevel.ToString() + "/" + maxUpgradeLevel.ToString();

        upgradeCostText = gameObject.transform.Find(UPGRADECOST_TEXT).GetComponent<TMP_Text>();
        upgradeCostText.text = startingUpgradeCost.ToString();
        upgradeCost = startingUpgradeCost;

        shopGoldAmountText = GameObject.Find(GOLDAMOUNTTEXT_TEXT).GetComponent<TMP_Text>();
    }

    private void Start()
    {
        upgradeTypeString = GetUpgradeType();
    }

    void Update()
    {
        // The cost grows linearly: with the defaults 20 and 15, level 0 costs 20, level 2 costs 50
        // and level 3 costs 65.
        upgradeCost = startingUpgradeCost + upgradeCostStep * upgradeLevel;
        UpdateTexts();
    }

    public void Upgrade()
    {
        // Fails when gold is short or the level is capped. The cap is checked first inside, so at
        // max level the max message wins even when gold is also short. A message is skipped if
        // InfoText is already showing one, though the log line is still written.
        if (economyManager.CurrentGold < upgradeCost || maxUpgradeLevel <= upgradeLevel)
        {
            if (maxUpgradeLevel <= upgradeLevel)
            {
                if (!InfoText.Instance.IsCoroutineRunning)
                {
                    StartCoroutine(InfoText.Instance.InfoTextRoutine("Max upgrade level reached!"));
                }
                Debug.Log("Max upgrade level reached!");
            }
            else
            {
                if (!InfoText.Instance.IsCoroutineRunning)
                {
                    StartCoroutine(InfoText.Instance.InfoTextRoutine("Not enough gold!"));
                }
                Debug.Log("Not enough gold!");
            }
            return;
        }

        switch (upgradeTypeString)
        {
            case ATTACKSPEED_TEXT:
                // Each step scales the current value, so boosts compound: cooldown 1.0 becomes
                // 0.9, damage 20 becomes 22, and life leech 10 becomes 11.5.
                weaponInfo.weaponCooldown -= weaponInfo.weaponCooldown / 100 * 10f;
                weaponInfo.attackSpeedUpgradeLevel++;
                break;
            case DAMAGE_TEXT:
                weaponInfo.weaponDamage += weaponInfo.weaponDamage / 100 * 10f;
                weaponInfo.damageUpgradeLevel++;
                break;
            case LIFELEECH_TEXT:
                weaponInfo.lifeLeechPercentage += weaponInfo.lifeLeechPercentage / 100 * 15f;
                weaponInfo.lifeLeechUpgradeLevel++;
                break;
            default:
                Debug.Log("Invalid upgrade type!");
                break;
        }

        // Matches the WeaponInfo asset name to pick which gold-spent total the cost is added to.
        switch (weaponInfo.name)
        {
            case "Sword":
                weaponInfo.swordGoldSpent += upgradeCost;
                break;
            case "Bow":
                weaponInfo.bowGoldSpent += upgradeCost;
                break;
            case "Staff":
                weaponInfo.staffGoldSpent += upgradeCost;
                break;
            case "Daggers":
                weaponInfo.daggersGoldSpent += upgradeCost;
                break;
            default:
                Debug.Log("Invalid weapon type!");
                break;
        }

        // Gold spent is recorded before the gold is subtracted, and both use the cost computed in
        // the last Update.
        economyManager.SubtractGold(upgradeCost);

        weaponInfo.weaponLevel++;
        upgradeLevel++;

        if (!InfoText.Instance.IsCoroutineRunning)
        {
            StartCoroutine(InfoText.Instance.InfoTextRoutine($"{upgradeTypeString} upgraded!"));
        }
    }

    void UpdateTexts()
    {
        switch (upgradeTypeString)
        {
            case ATTACKSPEED_TEXT:
                upgradeLevel = weaponInfo.attackSpeedUpgradeLevel;
                break;
            case DAMAGE_TEXT:
                upgradeLevel = weaponInfo.damageUpgradeLevel;
                break;
            case LIFELEECH_TEXT:
                upgradeLevel = weaponInfo.lifeLeechUpgradeLevel;
                break;
            default:
                Debug.Log("Invalid upgrade type!");
                break;
        }

        shopGoldAmountText.text = economyManager.CurrentGold.ToString();
        upgradeLevelText.text = upgradeLevel.ToString() + "/" + maxUpgradeLevel.ToString();

        // A dash replaces the cost only when the level equals the maximum exactly.
        if (upgradeLevel == maxUpgradeLevel)
        {
            upgradeCostText.text = "-";
        }
        else
        {
            upgradeCostText.text = upgradeCost.ToString();
        }
    }

    private string GetUpgradeType()
    {
        switch (upgradeType)
        {
            case UpgradeType.AttackSpeed:
                return ATTACKSPEED_TEXT;
            case UpgradeType.Damage:
                return DAMAGE_TEXT;
            case UpgradeType.LifeLeech:
                return LIFELEECH_TEXT;
            default:
                return "";
        }
    }
}
