/*
 * Persists player progress (skill upgrade levels, gold, XP and level, four weapons' stats, and
 * armor and boot stats) as one indented JSON file under the persistent data path. The nested
 * serializable classes mirror that file's layout, with GameSaveData as its root. SaveGame starts a
 * coroutine that waits until the player is out of combat, skills and god mode, fills a fresh
 * GameSaveData from the managers and info assets, then overwrites the file. LoadGame reads it back
 * and pushes each section into the same objects, setting skill fields by reflection. On startup it
 * waits for SkillsManager, loads an existing save or writes a new one, then autosaves every three
 * minutes.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class SaveSystem : Singleton<SaveSystem>
{
    /// <summary>
    /// Mirrors the four level values read from, and written back to, a Skill.
    /// </summary>
    [System.Serializable]
    public class SkillSaveData
    {
        public int skillUpgradeLevel;
        public int upgradeOneLevel;
        public int upgradeTwoLevel;
        public int upgradeThreeLevel;
    }

    /// <summary>
    /// One slot per skill; SaveSkill leaves a slot null when the manager's reference to that skill
    /// is null.
    /// </summary>
    [System.Serializable]
    public class SkillsManagerSaveData
    {
        public SkillSaveData orangeExplosion;
        public SkillSaveData swordSpin;
        public SkillSaveData flameDash;
        public SkillSaveData salvo;
        public SkillSaveData trap;
        public SkillSaveData snipe;
        public SkillSaveData vortex;
        public SkillSaveData storm;
        public SkillSaveData stormStep;
        public SkillSaveData chainDash;
        public SkillSaveData vampiricCurse;
        public SkillSaveData bloodMist;
    }

    /// <summary>
    /// Filled from and restored to PlayerXPManager.
    /// </summary>
    [System.Serializable]
    public class XPSaveData
    {
        public float currentXP;
        public float xpGoal;
        public int level;
        public int skillPoints;
    }
    
    [System.Serializable]
    public class GoldSaveData
    {
        public int gold;
    }
    
    /// <summary>
    /// Every weapon record carries all four gold-spent counters, because SaveWeapon copies each
    /// WeaponInfo field the same way regardless of weapon.
    /// </summary>
    [System.Serializable]
    public class WeaponSaveData
    {
        public int weaponLevel;
        public int damageUpgradeLevel;
        public int lifeLeechUpgradeLevel;
        public int attackSpeedUpgradeLevel;
        public float weaponDamage;
        public float lifeLeechPercentage;
        public float weaponCooldown;
        public float weaponRange;
        public float playerMoveSpeed;
        public int swordGoldSpent;
        public int bowGoldSpent;
        public int staffGoldSpent;
        public int daggersGoldSpent;
    }
    
    [System.Serializable]
    public class AllWeaponsSaveData
    {
        public WeaponSaveData sword;
        public WeaponSaveData bow;
        public WeaponSaveData staff;
        public WeaponSaveData daggers;
    }
    
    /// <summary>
    /// A single ClothingInfo supplies both the armor group and the boots group.
    /// </summary>
    [System.Serializable]
    public class ClothingSaveData
    {
        // Armor upgrade tracking
        public int currentUpgradeLevel;
        
        // Upgrade tracking
        public int armorLevel;
        public int blockChanceUpgradeLevel;
        public int absorbUpgradeLevel;
        public int deflectUpgradeLevel;
        
        // Armor stats
        public float armorBlockChance;
        public float armorAbsorb;
        public float armorDeflect;
        public int armorGoldSpent;
        
        // Boot upgrade tracking
        public int bootsLevel;
        public int staminaRegenUpgradeLevel;
        public int movementSpeedUpgradeLevel;
        public int dodgeChanceUpgradeLevel;
        
        // Boot stats
        public float bootsStaminaRegen;
        public float bootsMovementSpeed;
        public float bootsDodgeChance;
        public int bootsGoldSpent;
    }

    [System.Serializable]
    public class GameSaveData
    {
        /// <summary>
        /// The initializers and constructor make every section object exist, so the Save methods
        /// write into them without null checks; the skill slots inside skillsData still start null.
        /// </summary>
        public SkillsManagerSaveData skillsData = new SkillsManagerSaveData();
        public GoldSaveData goldData = new GoldSaveData();
        public XPSaveData xpData = new XPSaveData();
        public AllWeaponsSaveData weaponsData = new AllWeaponsSaveData();
        public ClothingSaveData clothingData = new ClothingSaveData();
        
        public GameSaveData()
        {
            weaponsData.sword = new WeaponSaveData();
            weaponsData.bow = new WeaponSaveData();
            weaponsData.staff = new WeaponSaveData();
            weaponsData.daggers = new WeaponSaveData();
        }
    }

    /// <summary>
    /// Assets read on save and overwritten on load; if any of the four weapon infos is unassigned,
    /// the weapons section is neither saved nor loaded.
    /// </summary>
    [SerializeField] private WeaponInfo swordInfo;
    [SerializeField] private WeaponInfo bowInfo;
    [SerializeField] private WeaponInfo staffInfo;
    [SerializeField] private WeaponInfo daggersInfo;
    [SerializeField] private ClothingInfo clothingInfo;
    
    /// <summary>
    /// Static, so it outlives this instance and scene loads; a later SaveSystem in the same session
    /// neither auto-loads nor writes an initial save. It is separate from SessionManager's field of
    /// the same name.
    /// </summary>
    private static bool hasLoadedSaveThisSession;

    private string savePath;
    /// <summary>
    /// Set only by DelayedStartRoutine; until then LoadGame skips skills but still loads the other
    /// sections.
    /// </summary>
    private bool skillManagerInitialized = false;
    /// <summary>
    /// Decided in Awake and acted on only after the startup wait.
    /// </summary>
    private bool shouldLoadOnStart = false;
    
    // Coroutine control flags
    private bool saveInProgress = false;

    private PlayerControls playerControls;

    protected override void Awake()
    {
        base.Awake();
        // One fixed file; each save replaces it whole.
        savePath = Path.Combine(Application.persistentDataPath, "savedata.json");
        playerControls = new PlayerControls();
        
        // Check if save file exists but don't load yet
        if (!hasLoadedSaveThisSession && File.Exists(savePath))
        {
            shouldLoadOnStart = true;
        }
    }

    private void OnEnable()
    {
        // Awake runs before OnEnable, so playerControls has already been created here.
        playerControls.Enable();
    }

    void Start()
    {
        // The input callback context is ignored; both actions simply call the public entry points.
        playerControls.Saving.SaveGame.performed += _ => SaveGame();
        playerControls.Saving.LoadGame.performed += _ => LoadGame();
        // Start the delayed auto save/load routine instead of doing it immediately
        StartCoroutine(DelayedStartRoutine());
    }

    #region Skill Save/Load Methods

    private void SaveSkillsData(GameSaveData saveData)
    {
        if (SkillsManager.Instance == null)
        {
            Debug.LogError("Cannot save skills: SkillsManager.Instance is null");
            return;
        }

        // Save each skill's data
        saveData.skillsData.orangeExplosion = SaveSkill(SkillsManager.Instance.OrangeExplosion);
        saveData.skillsData.swordSpin = SaveSkill(SkillsManager.Instance.SwordSpin);
        saveData.skillsData.flameDash = SaveSkill(SkillsManager.Instance.FlameDash);
        saveData.skillsData.salvo = SaveSkill(SkillsManager.Instance.Salvo);
        saveData.skillsData.trap = SaveSkill(SkillsManager.Instance.Trap);
        saveData.skillsData.snipe = SaveSkill(SkillsManager.Instance.Snipe);
        saveData.skillsData.vortex = SaveSkill(SkillsManager.Instance.Vortex);
        saveData.skillsData.storm = SaveSkill(SkillsManager.Instance.Storm);
        saveData.skillsData.stormStep = SaveSkill(SkillsManager.Instance.StormStep);
        saveData.skillsData.chainDash = SaveSkill(SkillsManager.Instance.ChainDash);
        saveData.skillsData.vampiricCurse = SaveSkill(SkillsManager.Instance.VampiricCurse);
        saveData.skillsData.bloodMist = SaveSkill(SkillsManager.Instance.BloodMist);
    }

    /// <summary>
    /// Reads the public level properties; a null skill yields a null slot in the save.
    /// </summary>
    private SkillSaveData SaveSkill(Skill skill)
    {
        if (skill == null)
        {
            return null;
        }

        return new SkillSaveData
        {
            skillUpgradeLevel = skill.SkillUpgradeLevel,
            upgradeOneLevel = skill.UpgradeOneLevel,
            upgradeTwoLevel = skill.UpgradeTwoLevel,
            upgradeThreeLevel = skill.UpgradeThreeLevel
        };
    }

    /// <summary>
    /// Hands each skill its saved slot; a null skill or slot is logged and skipped without stopping
    /// the others.
    /// </summary>
    private void LoadSkillsData(GameSaveData saveData)
    {
        if (SkillsManager.Instance == null)
        {
            Debug.LogError("Cannot load skills: SkillsManager.Instance is null");
            return;
        }

        if (saveData.skillsData == null)
        {
            Debug.LogError("Cannot load skills: saveData.skillsData is null");
            return;
        }

        // Load each skill's data
        LoadSkill(SkillsManager.Instance.OrangeExplosion, saveData.skillsData.orangeExplosion);
        LoadSkill(SkillsManager.Instance.SwordSpin, saveData.skillsData.swordSpin);
        LoadSkill(SkillsManager.Instance.FlameDash, saveData.skillsData.flameDash);
        LoadSkill(SkillsManager.Instance.Salvo, saveData.skillsData.salvo);
        LoadSkill(SkillsManager.Instance.Trap, saveData.skillsData.trap);
        LoadSkill(SkillsManager.Instance.Snipe, saveData.skillsData.snipe);
        LoadSkill(SkillsManager.Instance.Vortex, saveData.skillsData.vortex);
        LoadSkill(SkillsManager.Instance.Storm, saveData.skillsData.storm);
        LoadSkill(SkillsManager.Instance.StormStep, saveData.skillsData.stormStep);
        LoadSkill(SkillsManager.Instance.ChainDash, saveData.skillsData.chainDash);
        LoadSkill(SkillsManager.Instance.VampiricCurse, saveData.skillsData.vampiricCurse);
        LoadSkill(SkillsManager.Instance.BloodMist, saveData.skillsData.bloodMist);
    }

    /// <summary>
    /// Writes Skill's non-public level fields by reflection, then calls UpdateUpgradeLevels so
    /// subclasses refresh their own copies of those levels.
    /// </summary>
    private void LoadSkill(Skill skill, SkillSaveData saveData)
    {
        if (skill == null)
        {
            Debug.LogError("Cannot load skill: skill is null");
            return;
        }

        if (saveData == null)
        {
            Debug.LogError("Cannot load skill: saveData is null");
            return;
        }

        try
        {
            // Access the fields directly with reflection since they might be private
            var skillType = typeof(Skill);
            // Lookups use the base Skill type, so the names must match its field declarations
            // exactly; a mismatched name yields null and only that one value is skipped.
            var skillUpgradeLevelField = skillType.GetField("skillUpgradeLevel", 
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var upgradeOneLevelField = skillType.GetField("upgradeOneLevel", 
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var upgradeTwoLevelField = skillType.GetField("upgradeTwoLevel", 
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var upgradeThreeLevelField = skillType.GetField("upgradeThreeLevel", 
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

            if (skillUpgradeLevelField != null)
            {
                skillUpgradeLevelField.SetValue(skill, saveData.skillUpgradeLevel);
            }
            else
            {
                Debug.LogError("skillUpgradeLevelField is null");
            }

            if (upgradeOneLevelField != null)
            {
                upgradeOneLevelField.SetValue(skill, saveData.upgradeOneLevel);
            }
            else
            {
                Debug.LogError("upgradeOneLevelField is null");
            }
            
            if (upgradeTwoLevelField != null)
            {
                upgradeTwoLevelField.SetValue(skill, saveData.upgradeTwoLevel);
            }
            else
            {
                Debug.LogError("upgradeTwoLevelField is null");
            }
            
            if (upgradeThreeLevelField != null)
            {
                upgradeThreeLevelField.SetValue(skill, saveData.upgradeThreeLevel);
            }
            else
            {
                Debug.LogError("upgradeThreeLevelField is null");
            }

            // Call UpdateUpgradeLevels with reflection since it's protected
            var updateUpgradeLevelsMethod = skillType.GetMethod("UpdateUpgradeLevels", 
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            
            // MethodInfo.Invoke dispatches virtually, so a subclass override such as Salvo's runs,
            // not only the base version.
            if (updateUpgradeLevelsMethod != null)
            {
                updateUpgradeLevelsMethod.Invoke(skill, null);
            }
            else
            {
                Debug.LogError("updateUpgradeLevelsMethod is null");
            }
        }
        
        catch (System.Exception e)

        {
            // A failure here is caught per skill, so the remaining skills still load.
            Debug.LogError($"Error when loading skill data: {e.Message}");
        }
    }

    private void SavePlayerLevelData(GameSaveData saveData)
    {
        // Skipped when the manager is missing, leaving the zero defaults in xpData.
        if (PlayerXPManager.Instance == null) return;
        
        // Access data from PlayerXPManager
        saveData.xpData.currentXP = PlayerXPManager.Instance.CurrentXP;
        saveData.xpData.xpGoal = PlayerXPManager.Instance.XpGoal;
        saveData.xpData.level = PlayerXPManager.Instance.Level;
        saveData.xpData.skillPoints = PlayerXPManager.Instance.SkillPoints;
    }

    private void LoadPlayerLevelData(GameSaveData saveData)
    {
        if (PlayerXPManager.Instance == null || saveData.xpData == null) return;
        
        // Load data using PlayerXPManager's methods
        PlayerXPManager.Instance.SetValuesForLoad(
            saveData.xpData.currentXP,
            saveData.xpData.xpGoal,
            saveData.xpData.level
        );
        
        // Set skill points
        PlayerXPManager.Instance.SetSkillPoints(saveData.xpData.skillPoints);
        
        // Update UI
        PlayerXPManager.Instance.UpdateSkillPointAmountText();
        // Both UI refreshes come after all values and skill points are set, so the bar and counter
        // show the loaded numbers.
        PlayerXPManager.Instance.UpdateXPSlider();
    }

    #endregion

    #region Gold Save/Load Methods
    
    private void SaveGoldData(GameSaveData saveData)
    {
        // Skipped when the manager is missing, leaving gold at zero in the save.
        if (EconomyManager.Instance == null) return;
        
        // Access gold data from EconomyManager
        saveData.goldData.gold = EconomyManager.Instance.CurrentGold;
    }
    
    private void LoadGoldData(GameSaveData saveData)
    {
        // A missing manager or gold section leaves current gold unchanged.
        if (EconomyManager.Instance == null || saveData.goldData == null) return;
        
        // Load gold data using EconomyManager's methods
        EconomyManager.Instance.SetGold(saveData.goldData.gold);
    }
    
    #endregion
    
    #region Weapon Save/Load Methods
    
    private void SaveWeaponsData(GameSaveData saveData)
    {
        // All four must be assigned; otherwise the empty records made by GameSaveData's
        // constructor stay in the file.
        if (swordInfo == null || bowInfo == null || staffInfo == null || daggersInfo == null)
            return;
            
        // Save each weapon's data
        saveData.weaponsData.sword = SaveWeapon(swordInfo);
        saveData.weaponsData.bow = SaveWeapon(bowInfo);
        saveData.weaponsData.staff = SaveWeapon(staffInfo);
        saveData.weaponsData.daggers = SaveWeapon(daggersInfo);
    }
    
    private WeaponSaveData SaveWeapon(WeaponInfo weapon)
    {
        if (weapon == null)
            return null;
            
        // Reset modifiers before saving
        if (weapon.Modifiers > 0)
        {
            // Called on the live asset before reading, so the saved numbers are those after the
            // reset, and the reset also stays in effect after saving.
            weapon.ResetModifiers();
        }
        
        return new WeaponSaveData
        {
            weaponLevel = weapon.weaponLevel,
            damageUpgradeLevel = weapon.damageUpgradeLevel,
            lifeLeechUpgradeLevel = weapon.lifeLeechUpgradeLevel,
            attackSpeedUpgradeLevel = weapon.attackSpeedUpgradeLevel,
            weaponDamage = weapon.weaponDamage,
            lifeLeechPercentage = weapon.lifeLeechPercentage,
            weaponCooldown = weapon.weaponCooldown,
            weaponRange = weapon.weaponRange,
            playerMoveSpeed = weapon.playerMoveSpeed,
            swordGoldSpent = weapon.swordGoldSpent,
            bowGoldSpent = weapon.bowGoldSpent,
            staffGoldSpent = weapon.staffGoldSpent,
            daggersGoldSpent = weapon.daggersGoldSpent
        };
    }
    
    private void LoadWeaponsData(GameSaveData saveData)
    {
        // Each weapon's record is null-checked again in LoadWeapon, so one missing record does not
        // block the others.
        if (swordInfo == null || bowInfo == null || staffInfo == null || 
            daggersInfo == null || saveData.weaponsData == null)
            return;
            
        // Load each weapon's data
        LoadWeapon(swordInfo, saveData.weaponsData.sword);
        LoadWeapon(bowInfo, saveData.weaponsData.bow);
        LoadWeapon(staffInfo, saveData.weaponsData.staff);
        LoadWeapon(daggersInfo, saveData.weaponsData.daggers);
    }
    
    private void LoadWeapon(WeaponInfo weapon, WeaponSaveData saveData)
    {
        if (weapon == null || saveData == null)
            return;
            
        // Plain field copies, the reverse of SaveWeapon; a field added to WeaponSaveData needs a
        // line in both methods.
        weapon.weaponLevel = saveData.weaponLevel;
        weapon.damageUpgradeLevel = saveData.damageUpgradeLevel;
        weapon.lifeLeechUpgradeLevel = saveData.lifeLeechUpgradeLevel;
        weapon.attackSpeedUpgradeLevel = saveData.attackSpeedUpgradeLevel;
        weapon.weaponDamage = saveData.weaponDamage;
        weapon.lifeLeechPercentage = saveData.lifeLeechPercentage;
        weapon.weaponCooldown = saveData.weaponCooldown;
        weapon.weaponRange = saveData.weaponRange;
        weapon.playerMoveSpeed = saveData.playerMoveSpeed;
        weapon.swordGoldSpent = saveData.swordGoldSpent;
        weapon.bowGoldSpent = saveData.bowGoldSpent;
        weapon.staffGoldSpent = saveData.staffGoldSpent;
        weapon.daggersGoldSpent = saveData.daggersGoldSpent;
    }
    
    #endregion

    #region Clothing Save/Load Methods
    
    private void SaveClothingData(GameSaveData saveData)
    {
        if (clothingInfo == null)
            return;
        
        // Reset modifiers before saving
        if (clothingInfo.Modifiers > 0)
        {
            // Same reset-before-read step as for weapons, applied to the shared clothing asset.
            clothingInfo.ResetModifiers();
        }
        
        // Save armor upgrade tracking
        saveData.clothingData.currentUpgradeLevel = clothingInfo.currentUpgradeLevel;
        
        // Save upgrade tracking
        saveData.clothingData.armorLevel = clothingInfo.armorLevel;
        saveData.clothingData.blockChanceUpgradeLevel = clothingInfo.blockChanceUpgradeLevel;
        saveData.clothingData.absorbUpgradeLevel = clothingInfo.absorbUpgradeLevel;
        saveData.clothingData.deflectUpgradeLevel = clothingInfo.deflectUpgradeLevel;
        
        // Save armor stats
        saveData.clothingData.armorBlockChance = clothingInfo.armorBlockChance;
        saveData.clothingData.armorAbsorb = clothingInfo.armorAbsorb;
        saveData.clothingData.armorDeflect = clothingInfo.armorDeflect;
        saveData.clothingData.armorGoldSpent = clothingInfo.armorGoldSpent;
        
        // Save boot upgrade tracking
        saveData.clothingData.bootsLevel = clothingInfo.bootsLevel;
        saveData.clothingData.staminaRegenUpgradeLevel = clothingInfo.staminaRegenUpgradeLevel;
        saveData.clothingData.movementSpeedUpgradeLevel = clothingInfo.movementSpeedUpgradeLevel;
        saveData.clothingData.dodgeChanceUpgradeLevel = clothingInfo.dodgeChanceUpgradeLevel;
        
        // Save boot stats
        saveData.clothingData.bootsStaminaRegen = clothingInfo.bootsStaminaRegen;
        saveData.clothingData.bootsMovementSpeed = clothingInfo.bootsMovementSpeed;
        saveData.clothingData.bootsDodgeChance = clothingInfo.bootsDodgeChance;
        saveData.clothingData.bootsGoldSpent = clothingInfo.bootsGoldSpent;
    }
    
    private void LoadClothingData(GameSaveData saveData)
    {
        // Field-for-field reverse of SaveClothingData; a missing asset or section leaves clothing
        // unchanged.
        if (clothingInfo == null || saveData.clothingData == null)
            return;
        
        // Load armor upgrade tracking
        clothingInfo.currentUpgradeLevel = saveData.clothingData.currentUpgradeLevel;
        
        // Load upgrade tracking
        clothingInfo.armorLevel = saveData.clothingData.armorLevel;
        clothingInfo.blockChanceUpgradeLevel = saveData.clothingData.blockChanceUpgradeLevel;
        clothingInfo.absorbUpgradeLevel = saveData.clothingData.absorbUpgradeLevel;
        clothingInfo.deflectUpgradeLevel = saveData.clothingData.deflectUpgradeLevel;
        
        // Load armor stats
        clothingInfo.armorBlockChance = saveData.clothingData.armorBlockChance;
        clothingInfo.armorAbsorb = saveData.clothingData.armorAbsorb;
        clothingInfo.armorDeflect = saveData.clothingData.armorDeflect;
        clothingInfo.armorGoldSpent = saveData.clothingData.armorGoldSpent;
        
        // Load boot upgrade tracking
        clothingInfo.bootsLevel = saveData.clothingData.bootsLevel;
        clothingInfo.staminaRegenUpgradeLevel = saveData.clothingData.staminaRegenUpgradeLevel;
        clothingInfo.movementSpeedUpgradeLevel = saveData.clothingData.movementSpeedUpgradeLevel;
        clothingInfo.dodgeChanceUpgradeLevel = saveData.clothingData.dodgeChanceUpgradeLevel;
        
        // Load boot stats
        clothingInfo.bootsStaminaRegen = saveData.clothingData.bootsStaminaRegen;
        clothingInfo.bootsMovementSpeed = saveData.clothingData.bootsMovementSpeed;
        clothingInfo.bootsDodgeChance = saveData.clothingData.bootsDodgeChance;
        clothingInfo.bootsGoldSpent = saveData.clothingData.bootsGoldSpent;
    }

    #endregion

    #region Public Save/Load Methods

    /// <summary>
    /// Saves the game on demand.
    /// </summary>
    public void SaveGame()
    {
        // Check if already saving
        if (saveInProgress)
        {
            // Duplicate requests from the key binding, the autosave or startup are dropped while
            // one save is pending.
            Debug.Log("Save already in progress, skipping this request");
            return;
        }
        
        // Start the coroutine version
        StartCoroutine(SaveGameCoroutine());
    }
    
    // Coroutine to save the game
    private IEnumerator SaveGameCoroutine()
    {
        // Set before the wait so the guard in SaveGame covers the waiting period too.
        saveInProgress = true;
        
        // Wait until player is not in combat, not using a skill, and GodMode is off; an absent or
        // destroyed player has nothing to wait for
        while ((PlayerController.Instance != null && (PlayerController.Instance.InCombat || PlayerController.Instance.InSkill))
            || (PlayerHealth.Instance != null && PlayerHealth.Instance.GodModeOn))
        {
            Debug.Log("Waiting for combat/skill/GodMode to end before saving...");
            // Polled every half second; nothing is captured while waiting, so the saved state is
            // the one at the moment the condition clears.
            yield return new WaitForSeconds(0.5f);
        }

        // The wait loop sits outside this block because C# forbids yield return inside a try that
        // has a catch.
        try
        {
            // A fresh root each time, so nothing from an earlier save carries over.
            GameSaveData saveData = new GameSaveData();

            // Ensure all required managers are initialized
            if (SkillsManager.Instance != null
                && PlayerXPManager.Instance != null
                && EconomyManager.Instance != null)
            {
                // All sections go into one object and one write; a throw before the write leaves
                // the previous file untouched.
                SaveSkillsData(saveData);
                SaveGoldData(saveData);
                SavePlayerLevelData(saveData);
                SaveWeaponsData(saveData);
                SaveClothingData(saveData);

                // Serialize to JSON
                string json = JsonUtility.ToJson(saveData, true);
                // WriteAllText replaces the whole file rather than appending.
                File.WriteAllText(savePath, json);
                Debug.Log($"Game saved to: {savePath}");
            }
            else
            {
                // With any of the three managers missing nothing is written, not even the weapon
                // and clothing sections.
                Debug.LogWarning("Cannot save game: One or more required managers are not initialized");
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError($"Error saving game: {e.Message}");
        }
        finally
        {
            // Runs after success, warning or exception alike, so a failed save does not block
            // later ones.
            saveInProgress = false;
        }
    }

    /// <summary>
    /// Loads the game, restoring skill states if available.
    /// </summary>
    public void LoadGame()
    {
        // Loading runs at once with no combat wait, unlike saving.
        if (!File.Exists(savePath))
        {
            Debug.Log($"No save file found at: {savePath}");
            return;
        }

        // One try covers every section; a throw in gold, XP, weapon or clothing loading stops the
        // sections after it, while skill errors are caught inside LoadSkill.
        try
        {
            string json = File.ReadAllText(savePath);
            GameSaveData saveData = JsonUtility.FromJson<GameSaveData>(json);

            // JsonUtility returns null for empty input, which ends the load before any section is
            // touched.
            if (saveData == null)
            {
                Debug.LogError("Failed to parse JSON save data");
                return;
            }
            
            // Load skills if available
            if (SkillsManager.Instance != null && skillManagerInitialized)
            {
                // Load skills data
                LoadSkillsData(saveData);
                Debug.Log("Skills loaded from save");
            }
            else
            {
                // Reached for a manual load before DelayedStartRoutine has set
                // skillManagerInitialized; the remaining sections still load.
                Debug.LogError("Cannot load skills: SkillsManager not initialized");
            }
            
            // Load gold data
            if (EconomyManager.Instance != null)
            {
                LoadGoldData(saveData);
            }

            // Load player level data
            if (PlayerXPManager.Instance != null)
            {
                LoadPlayerLevelData(saveData);
            }
            
            // Load weapons data
            LoadWeaponsData(saveData);
            
            // Load clothing data
            LoadClothingData(saveData);

            Debug.Log($"Game loaded from: {savePath}");
        }
        catch (System.Exception e)
        {
            Debug.LogError($"Failed to load game: {e.Message}\n{e.StackTrace}");
        }
    }

    #endregion

    #region Auto Save/Load and Coroutines

    /// <summary>
    /// Waits for SkillsManager to initialize before performing the initial save/load.
    /// </summary>
    private IEnumerator DelayedStartRoutine()
    {
        // Wait two frames to ensure all managers are initialized
        yield return null;
        // Two frames give other singletons time to run their Awake and Start before anything is
        // read.
        yield return null;
        // A SkillsManager that comes later still is waited for, so an existing save is loaded
        // rather than skipped and then overwritten
        while (SkillsManager.Instance == null)
        {
            // Yields once per frame; if SkillsManager never appears, no load, initial save or
            // autosave starts.
            yield return null;
        }

        // Store whether the SkillManager instance is available
        skillManagerInitialized = SkillsManager.Instance != null;
        // The loop above means this is true whenever this line is reached.
        Debug.Log($"SkillsManager initialized: {skillManagerInitialized}");

        // Auto-load if a save file exists but hasn't been loaded yet
        if (shouldLoadOnStart && skillManagerInitialized)
        {
            Debug.Log("Save file found and automatically loaded on startup");
            // The flag is set afterwards regardless of the outcome, so it is set even if LoadGame
            // logged a failure.
            LoadGame();
            hasLoadedSaveThisSession = true;
        }
        else if (!hasLoadedSaveThisSession)
        {
            // Reached on the first startup of a session when Awake found no file; the file is
            // written only once the save coroutine's wait clears.
            Debug.Log("No save file found or couldn't load, creating a new one");
            SaveGame();
            // Set at once, before the save coroutine has actually written anything.
            hasLoadedSaveThisSession = true;
        }

        // Start the periodic saving every three minutes
        StartCoroutine(PeriodicSaveGameRoutine(3f * 60));
    }

    /// <summary>
    /// Periodically saves the game every X seconds.
    /// </summary>
    /// <param name="timeBetweenSaves">The interval (in seconds).</param>
    private IEnumerator PeriodicSaveGameRoutine(float timeBetweenSaves)
    {
        // Loops for the object's lifetime with a 180-second interval; each pass goes through
        // SaveGame, so an autosave that falls during a pending save is dropped.
        while (true)
        {
            yield return new WaitForSeconds(timeBetweenSaves);
            Debug.Log("Auto save:");

            SaveGame();
        }
    }

    #endregion
}
