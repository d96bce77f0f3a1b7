/*
 * Writes the player's progress to savefile.json in Application.persistentDataPath and reads it
 * back. SaveGame copies the upgrade slots of ten skills, gold, XP, four weapons, and armor and
 * boots into nested serializable classes, then writes them as one JSON document with JsonUtility.
 * LoadGame reads the file and replays the values through each manager's own upgrade and load
 * methods, or writes a fresh file when none exists. Awake starts an autosave loop that calls
 * SaveGame once a minute. Every manager is reached through its Instance, so each must exist
 * whenever saving or loading runs.
 */
using System.Collections;
using UnityEngine;

public class SaveSystem : Singleton<SaveSystem>
{
    /// <summary>
    /// Runs Singleton's Awake first and then starts the autosave loop. The loop lives on this
    /// component, so it stops if this GameObject is disabled or destroyed.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        StartCoroutine(AutoSaveCoroutine());
    }

    /// <summary>
    /// Builds the whole save from the current in-memory state and overwrites the file; nothing is
    /// merged with what the file held before.
    /// </summary>
    public void SaveGame()
    {
        // Each skill's four slots are read through Skill's public getters.
        SkillsManagerSaveData skillsManagerData = new SkillsManagerSaveData
        {
            orangeExplosion = new SkillSaveData { skillUpgradeLevel = SkillsManager.Instance.OrangeExplosion.SkillUpgradeLevel, upgradeOneLevel = SkillsManager.Instance.OrangeExplosion.UpgradeOneLevel, upgradeTwoLevel = SkillsManager.Instance.OrangeExplosion.UpgradeTwoLevel, upgradeThreeLevel = SkillsManager.Instance.OrangeExplosion.UpgradeThreeLevel },
            swordSpin = new SkillSaveData { skillUpgradeLevel = SkillsManager.Instance.SwordSpin.SkillUpgradeLevel, upgradeOneLevel = SkillsManager.Instance.SwordSpin.UpgradeOneLevel, upgradeTwoLevel = SkillsManager.Instance.SwordSpin.UpgradeTwoLevel, upgradeThreeLevel = SkillsManager.Instance.SwordSpin.UpgradeThreeLevel },
            flameDash = new SkillSaveData { skillUpgradeLevel = SkillsManager.Instance.FlameDash.SkillUpgradeLevel, upgradeOneLevel = SkillsManager.Instance.FlameDash.UpgradeOneLevel, upgradeTwoLevel = SkillsManager.Instance.FlameDash.UpgradeTwoLevel, upgradeThreeLevel = SkillsManager.Instance.FlameDash.UpgradeThreeLevel },
            salvo = new SkillSaveData { skillUpgradeLevel = SkillsManager.Instance.Salvo.SkillUpgradeLevel, upgradeOneLevel = SkillsManager.Instance.Salvo.UpgradeOneLevel, upgradeTwoLevel = SkillsManager.Instance.Salvo.UpgradeTwoLevel, upgradeThreeLevel = SkillsManager.Instance.Salvo.UpgradeThreeLevel },
            trap = new SkillSaveData { skillUpgradeLevel = SkillsManager.Instance.Trap.SkillUpgradeLevel, upgradeOneLevel = SkillsManager.Instance.Trap.UpgradeOneLevel, upgradeTwoLevel = SkillsManager.Instance.Trap.UpgradeTwoLevel, upgradeThreeLevel = SkillsManager.Instance.Trap.UpgradeThreeLevel },
            snipe = new SkillSaveData { skillUpgradeLevel = SkillsManager.Instance.Snipe.SkillUpgradeLevel, upgradeOneLevel = SkillsManager.Instance.Snipe.UpgradeOneLevel, upgradeTwoLevel = SkillsManager.Instance.Snipe.UpgradeTwoLevel, upgradeThreeLevel = SkillsManager.Instance.Snipe.UpgradeThreeLevel },
            vortex = new SkillSaveData { skillUpgradeLevel = SkillsManager.Instance.Vortex.SkillUpgradeLevel, upgradeOneLevel = SkillsManager.Instance.Vortex.UpgradeOneLevel, upgradeTwoLevel = SkillsManager.Instance.Vortex.UpgradeTwoLevel, upgradeThreeLevel = SkillsManager.Instance.Vortex.UpgradeThreeLevel },
            storm = new SkillSaveData { skillUpgradeLevel = SkillsManager.Instance.Storm.SkillUpgradeLevel, upgradeOneLevel = SkillsManager.Instance.Storm.UpgradeOneLevel, upgradeTwoLevel = SkillsManager.Instance.Storm.UpgradeTwoLevel, upgradeThreeLevel = SkillsManager.Instance.Storm.UpgradeThreeLevel },
            stormStep = new SkillSaveData { skillUpgradeLevel = SkillsManager.Instance.StormStep.SkillUpgradeLevel, upgradeOneLevel = SkillsManager.Instance.StormStep.UpgradeOneLevel, upgradeTwoLevel = SkillsManager.Instance.StormStep.UpgradeTwoLevel, upgradeThreeLevel = SkillsManager.Instance.StormStep.UpgradeThreeLevel },
            chainDash = new SkillSaveData { skillUpgradeLevel = SkillsManager.Instance.ChainDash.SkillUpgradeLevel, upgradeOneLevel = SkillsManager.Instance.ChainDash.UpgradeOneLevel, upgradeTwoLevel = SkillsManager.Instance.ChainDash.UpgradeTwoLevel, upgradeThreeLevel = SkillsManager.Instance.ChainDash.UpgradeThreeLevel },
        };

        GoldSaveData goldData = new GoldSaveData
        {
            gold = GoldManager.Instance.gold
        };

        // XPSystem builds its own XPSaveData, so the XP fields written are whatever SaveXP fills
        // in.
        XPSaveData xpData = XPSystem.Instance.SaveXP();

        // Every WeaponSaveData carries all four gold-spent fields, but each weapon writes only its
        // own; the other three stay at 0 in its entry.
        AllWeaponsSaveData weaponsSaveData = new AllWeaponsSaveData
        {
            sword = new WeaponSaveData
            {
                weaponLevel = WeaponManager.Instance.swordWeapon.weaponLevel,
                damageUpgradeLevel = WeaponManager.Instance.swordWeapon.damageUpgradeLevel,
                lifeLeechUpgradeLevel = WeaponManager.Instance.swordWeapon.lifeLeechUpgradeLevel,
                attackSpeedUpgradeLevel = WeaponManager.Instance.swordWeapon.attackSpeedUpgradeLevel,
                weaponDamage = WeaponManager.Instance.swordWeapon.weaponDamage,
                lifeLeechPercentage = WeaponManager.Instance.swordWeapon.lifeLeechPercentage,
                weaponCooldown = WeaponManager.Instance.swordWeapon.weaponCooldown,
                weaponRange = WeaponManager.Instance.swordWeapon.weaponRange,
                playerMoveSpeed = WeaponManager.Instance.swordWeapon.playerMoveSpeed,
                swordGoldSpent = WeaponManager.Instance.swordWeapon.swordGoldSpent,
            },
            bow = new WeaponSaveData
            {
                weaponLevel = WeaponManager.Instance.bowWeapon.weaponLevel,
                damageUpgradeLevel = WeaponManager.Instance.bowWeapon.damageUpgradeLevel,
                lifeLeechUpgradeLevel = WeaponManager.Instance.bowWeapon.lifeLeechUpgradeLevel,
                attackSpeedUpgradeLevel = WeaponManager.Instance.bowWeapon.attackSpeedUpgradeLevel,
                weaponDamage = WeaponManager.Instance.bowWeapon.weaponDamage,
                lifeLeechPercentage = WeaponManager.Instance.bowWeapon.lifeLeechPercentage,
                weaponCooldown = WeaponManager.Instance.bowWeapon.weaponCooldown,
                weaponRange = WeaponManager.Instance.bowWeapon.weaponRange,
                playerMoveSpeed = WeaponManager.Instance.bowWeapon.playerMoveSpeed,
                bowGoldSpent = WeaponManager.Instance.bowWeapon.bowGoldSpent,
            },
            staff = new WeaponSaveData
            {
                weaponLevel = WeaponManager.Instance.staffWeapon.weaponLevel,
                damageUpgradeLevel = WeaponManager.Instance.staffWeapon.damageUpgradeLevel,
                lifeLeechUpgradeLevel = WeaponManager.Instance.staffWeapon.lifeLeechUpgradeLevel,
                attackSpeedUpgradeLevel = WeaponManager.Instance.staffWeapon.attackSpeedUpgradeLevel,
                weaponDamage = WeaponManager.Instance.staffWeapon.weaponDamage,
                lifeLeechPercentage = WeaponManager.Instance.staffWeapon.lifeLeechPercentage,
                weaponCooldown = WeaponManager.Instance.staffWeapon.weaponCooldown,
                weaponRange = WeaponManager.Instance.staffWeapon.weaponRange,
                playerMoveSpeed = WeaponManager.Instance.staffWeapon.playerMoveSpeed,
                staffGoldSpent = WeaponManager.Instance.staffWeapon.staffGoldSpent,
            },
            daggers = new WeaponSaveData
            {
                weaponLevel = WeaponManager.Instance.daggersWeapon.weaponLevel,
                damageUpgradeLevel = WeaponManager.Instance.daggersWeapon.damageUpgradeLevel,
                lifeLeechUpgradeLevel = WeaponManager.Instance.daggersWeapon.lifeLeechUpgradeLevel,
                attackSpeedUpgradeLevel = WeaponManager.Instance.daggersWeapon.attackSpeedUpgradeLevel,
                weaponDamage = WeaponManager.Instance.daggersWeapon.weaponDamage,
                lifeLeechPercentage = WeaponManager.Instance.daggersWeapon.lifeLeechPercentage,
                weaponCooldown = WeaponManager.Instance.daggersWeapon.weaponCooldown,
                weaponRange = WeaponManager.Instance.daggersWeapon.weaponRange,
                playerMoveSpeed = WeaponManager.Instance.daggersWeapon.playerMoveSpeed,
                daggersGoldSpent = WeaponManager.Instance.daggersWeapon.daggersGoldSpent,
            },
        };

        // Armor and boots share one flat ClothingSaveData, armor fields first and boots fields
        // after. LoadGame reads them back in two separate calls.
        ClothingSaveData clothingSaveData = new ClothingSaveData
        {
            armorLevel = ClothingManager.Instance.armorClothing.armorLevel,
            currentUpgradeLevel = ClothingManager.Instance.armorClothing.currentUpgradeLevel,
            blockChanceUpgradeLevel = ClothingManager.Instance.armorClothing.blockChanceUpgradeLevel,
            absorbUpgradeLevel = ClothingManager.Instance.armorClothing.absorbUpgradeLevel,
            deflectUpgradeLevel = ClothingManager.Instance.armorClothing.deflectUpgradeLevel,
            armorBlockChance = ClothingManager.Instance.armorClothing.armorBlockChance,
            armorAbsorb = ClothingManager.Instance.armorClothing.armorAbsorb,
            armorDeflect = ClothingManager.Instance.armorClothing.armorDeflect,
            armorGoldSpent = ClothingManager.Instance.armorClothing.armorGoldSpent,

            bootsLevel = ClothingManager.Instance.bootsClothing.bootsLevel,
            staminaRegenUpgradeLevel = ClothingManager.Instance.bootsClothing.staminaRegenUpgradeLevel,
            movementSpeedUpgradeLevel = ClothingManager.Instance.bootsClothing.movementSpeedUpgradeLevel,
            dodgeChanceUpgradeLevel = ClothingManager.Instance.bootsClothing.dodgeChanceUpgradeLevel,
            bootsStaminaRegen = ClothingManager.Instance.bootsClothing.bootsStaminaRegen,
            bootsMovementSpeed = ClothingManager.Instance.bootsClothing.bootsMovementSpeed,
            bootsDodgeChance = ClothingManager.Instance.bootsClothing.bootsDodgeChance,
            bootsGoldSpent = ClothingManager.Instance.bootsClothing.bootsGoldSpent,
        };

        // Groups the five parts under one root, so a single JSON object holds the whole save.
        GameSaveData saveData = new GameSaveData
        {
            skillsData = skillsManagerData,
            goldData = goldData,
            xpData = xpData,
            weaponsData = weaponsSaveData,
            clothingData = clothingSaveData
        };

        // JsonUtility writes the public fields of [Serializable] classes, so a field added to the
        // data classes below is saved with no other change here.
        string json = JsonUtility.ToJson(saveData);
        // WriteAllText creates the file or replaces its contents. An I/O error throws out of
        // SaveGame and, when the autosave loop made the call, ends that coroutine.
        System.IO.File.WriteAllText(Application.persistentDataPath + "/savefile.json", json);
        // Logged only after the write returns, so the message means the file was written.
        Debug.Log("Game Saved");
    }

    /// <summary>
    /// Applies a saved game on top of the current state. Skill and weapon levels are raised through
    /// UpgradeSkill and UpgradeWeapon rather than assigned, and a missing file is answered by
    /// writing a new one.
    /// </summary>
    public void LoadGame()
    {
        // Must match the path in SaveGame, or loading would read a different file from the one
        // saving writes.
        string path = Application.persistentDataPath + "/savefile.json";

        if (System.IO.File.Exists(path))
        {
            // Load save data from JSON file
            string json = System.IO.File.ReadAllText(path);
            // FromJson fills the keys present in the text; a field missing from an older file
            // keeps its default value, such as 0 for an int.
            GameSaveData saveData = JsonUtility.FromJson<GameSaveData>(json);

            // Load skills data
            SkillsManagerSaveData skillsManagerData = saveData.skillsData;
            // Each stored slot level (0 or 1) is multiplied by its slot's upgrade number for
            // UpgradeSkill: 0 does nothing, and a set slot gets its own number (1 the base tier, 2-4
            // upgrades one to three).
            SkillsManager.Instance.OrangeExplosion.UpgradeSkill(skillsManagerData.orangeExplosion.skillUpgradeLevel);
            // Passing 0 returns early in UpgradeSkill, so loading only sets slots and never clears
            // one that is already 1.
            SkillsManager.Instance.OrangeExplosion.UpgradeSkill(skillsManagerData.orangeExplosion.upgradeOneLevel * 2);
            SkillsManager.Instance.OrangeExplosion.UpgradeSkill(skillsManagerData.orangeExplosion.upgradeTwoLevel * 3);
            SkillsManager.Instance.OrangeExplosion.UpgradeSkill(skillsManagerData.orangeExplosion.upgradeThreeLevel * 4);
            // The order of the four calls per skill does not matter, because each call sets a
            // different slot.
            SkillsManager.Instance.SwordSpin.UpgradeSkill(skillsManagerData.swordSpin.skillUpgradeLevel);
            SkillsManager.Instance.SwordSpin.UpgradeSkill(skillsManagerData.swordSpin.upgradeOneLevel * 2);
            SkillsManager.Instance.SwordSpin.UpgradeSkill(skillsManagerData.swordSpin.upgradeTwoLevel * 3);
            SkillsManager.Instance.SwordSpin.UpgradeSkill(skillsManagerData.swordSpin.upgradeThreeLevel * 4);
            SkillsManager.Instance.FlameDash.UpgradeSkill(skillsManagerData.flameDash.skillUpgradeLevel);
            SkillsManager.Instance.FlameDash.UpgradeSkill(skillsManagerData.flameDash.upgradeOneLevel * 2);
            SkillsManager.Instance.FlameDash.UpgradeSkill(skillsManagerData.flameDash.upgradeTwoLevel * 3);
            SkillsManager.Instance.FlameDash.UpgradeSkill(skillsManagerData.flameDash.upgradeThreeLevel * 4);
            SkillsManager.Instance.Salvo.UpgradeSkill(skillsManagerData.salvo.skillUpgradeLevel);
            SkillsManager.Instance.Salvo.UpgradeSkill(skillsManagerData.salvo.upgradeOneLevel * 2);
            SkillsManager.Instance.Salvo.UpgradeSkill(skillsManagerData.salvo.upgradeTwoLevel * 3);
            SkillsManager.Instance.Salvo.UpgradeSkill(skillsManagerData.salvo.upgradeThreeLevel * 4);
            SkillsManager.Instance.Trap.UpgradeSkill(skillsManagerData.trap.skillUpgradeLevel);
            SkillsManager.Instance.Trap.UpgradeSkill(skillsManagerData.trap.upgradeOneLevel * 2);
            SkillsManager.Instance.Trap.UpgradeSkill(skillsManagerData.trap.upgradeTwoLevel * 3);
            SkillsManager.Instance.Trap.UpgradeSkill(skillsManagerData.trap.upgradeThreeLevel * 4);
            SkillsManager.Instance.Snipe.UpgradeSkill(skillsManagerData.snipe.skillUpgradeLevel);
            SkillsManager.Instance.Snipe.UpgradeSkill(skillsManagerData.snipe.upgradeOneLevel * 2);
            SkillsManager.Instance.Snipe.UpgradeSkill(skillsManagerData.snipe.upgradeTwoLevel * 3);
            SkillsManager.Instance.Snipe.UpgradeSkill(skillsManagerData.snipe.upgradeThreeLevel * 4);
            SkillsManager.Instance.Vortex.UpgradeSkill(skillsManagerData.vortex.skillUpgradeLevel);
            SkillsManager.Instance.Vortex.UpgradeSkill(skillsManagerData.vortex.upgradeOneLevel * 2);
            SkillsManager.Instance.Vortex.UpgradeSkill(skillsManagerData.vortex.upgradeTwoLevel * 3);
            SkillsManager.Instance.Vortex.UpgradeSkill(skillsManagerData.vortex.upgradeThreeLevel * 4);
            SkillsManager.Instance.Storm.UpgradeSkill(skillsManagerData.storm.skillUpgradeLevel);
            SkillsManager.Instance.Storm.UpgradeSkill(skillsManagerData.storm.upgradeOneLevel * 2);
            SkillsManager.Instance.Storm.UpgradeSkill(skillsManagerData.storm.upgradeTwoLevel * 3);
            SkillsManager.Instance.Storm.UpgradeSkill(skillsManagerData.storm.upgradeThreeLevel * 4);
            SkillsManager.Instance.StormStep.UpgradeSkill(skillsManagerData.stormStep.skillUpgradeLevel);
            SkillsManager.Instance.StormStep.UpgradeSkill(skillsManagerData.stormStep.upgradeOneLevel * 2);
            SkillsManager.Instance.StormStep.UpgradeSkill(skillsManagerData.stormStep.upgradeTwoLevel * 3);
            SkillsManager.Instance.StormStep.UpgradeSkill(skillsManagerData.stormStep.upgradeThreeLevel * 4);
            SkillsManager.Instance.ChainDash.UpgradeSkill(skillsManagerData.chainDash.skillUpgradeLevel);
            SkillsManager.Instance.ChainDash.UpgradeSkill(skillsManagerData.chainDash.upgradeOneLevel * 2);
            SkillsManager.Instance.ChainDash.UpgradeSkill(skillsManagerData.chainDash.upgradeTwoLevel * 3);
            SkillsManager.Instance.ChainDash.UpgradeSkill(skillsManagerData.chainDash.upgradeThreeLevel * 4);

            // Load gold data
            GoldSaveData goldData = saveData.goldData;
            // Gold is assigned directly, replacing the current amount.
            GoldManager.Instance.gold = goldData.gold;

            // Load XP data
            XPSaveData xpData = saveData.xpData;
            // XP is restored through LoadXP with the current amount, the goal and the level, in
            // that order.
            XPSystem.Instance.LoadXP(xpData.currentXP, xpData.xpGoal, xpData.level);

            // Load all weapons data
            AllWeaponsSaveData weaponsData = saveData.weaponsData;
            // Each weapon gets its name before any upgrade. UpgradeWeapon is then called once per
            // stored level, in turn: weapon level, damage, life leech, attack speed.
            WeaponManager.Instance.swordWeapon.weaponName = "Sword";
            WeaponManager.Instance.swordWeapon.UpgradeWeapon(weaponsData.sword.weaponLevel);
            WeaponManager.Instance.swordWeapon.UpgradeWeapon(weaponsData.sword.damageUpgradeLevel);
            WeaponManager.Instance.swordWeapon.UpgradeWeapon(weaponsData.sword.lifeLeechUpgradeLevel);
            WeaponManager.Instance.swordWeapon.UpgradeWeapon(weaponsData.sword.attackSpeedUpgradeLevel);
            // Assigned after the four upgrade calls, so this stored total is the value left in
            // place.
            WeaponManager.Instance.swordWeapon.swordGoldSpent = weaponsData.sword.swordGoldSpent;

            // The bow follows the same order: name, four upgrade calls, then gold spent.
            WeaponManager.Instance.bowWeapon.weaponName = "Bow";
            WeaponManager.Instance.bowWeapon.UpgradeWeapon(weaponsData.bow.weaponLevel);
            WeaponManager.Instance.bowWeapon.UpgradeWeapon(weaponsData.bow.damageUpgradeLevel);
            WeaponManager.Instance.bowWeapon.UpgradeWeapon(weaponsData.bow.lifeLeechUpgradeLevel);
            WeaponManager.Instance.bowWeapon.UpgradeWeapon(weaponsData.bow.attackSpeedUpgradeLevel);
            WeaponManager.Instance.bowWeapon.bowGoldSpent = weaponsData.bow.bowGoldSpent;

            // The staff follows the same order as the sword and bow.
            WeaponManager.Instance.staffWeapon.weaponName = "Staff";
            WeaponManager.Instance.staffWeapon.UpgradeWeapon(weaponsData.staff.weaponLevel);
            WeaponManager.Instance.staffWeapon.UpgradeWeapon(weaponsData.staff.damageUpgradeLevel);
            WeaponManager.Instance.staffWeapon.UpgradeWeapon(weaponsData.staff.lifeLeechUpgradeLevel);
            WeaponManager.Instance.staffWeapon.UpgradeWeapon(weaponsData.staff.attackSpeedUpgradeLevel);
            WeaponManager.Instance.staffWeapon.staffGoldSpent = weaponsData.staff.staffGoldSpent;

            // The daggers follow the same order, ending with their own gold-spent field.
            WeaponManager.Instance.daggersWeapon.weaponName = "Daggers";
            WeaponManager.Instance.daggersWeapon.UpgradeWeapon(weaponsData.daggers.weaponLevel);
            WeaponManager.Instance.daggersWeapon.UpgradeWeapon(weaponsData.daggers.damageUpgradeLevel);
            WeaponManager.Instance.daggersWeapon.UpgradeWeapon(weaponsData.daggers.lifeLeechUpgradeLevel);
            WeaponManager.Instance.daggersWeapon.UpgradeWeapon(weaponsData.daggers.attackSpeedUpgradeLevel);
            WeaponManager.Instance.daggersWeapon.daggersGoldSpent = weaponsData.daggers.daggersGoldSpent;

            // Load clothing data
            ClothingSaveData clothingData = saveData.clothingData;
            // Armor takes nine values, including currentUpgradeLevel, and the argument order must
            // match LoadClothingData's parameters.
            ClothingManager.Instance.armorClothing.LoadClothingData(
                clothingData.armorLevel,
                clothingData.currentUpgradeLevel,
                clothingData.blockChanceUpgradeLevel,
                clothingData.absorbUpgradeLevel,
                clothingData.deflectUpgradeLevel,
                clothingData.armorBlockChance,
                clothingData.armorAbsorb,
                clothingData.armorDeflect,
                clothingData.armorGoldSpent
            );
            // Boots take eight values; the boots part of the format has no separate current
            // upgrade level.
            ClothingManager.Instance.bootsClothing.LoadClothingData(
                clothingData.bootsLevel,
                clothingData.staminaRegenUpgradeLevel,
                clothingData.movementSpeedUpgradeLevel,
                clothingData.dodgeChanceUpgradeLevel,
                clothingData.bootsStaminaRegen,
                clothingData.bootsMovementSpeed,
                clothingData.bootsDodgeChance,
                clothingData.bootsGoldSpent
            );

            // Reached only after every part above has been applied without an exception.
            Debug.Log("Game Loaded: Skills, Gold, XP, Weapons, and Clothing loaded");
        }
        else
        {
            // With no file, the current state is saved first and XP is reset afterwards. The new
            // file therefore holds the XP values from before ResetXP until the next save.
            SaveGame();
            XPSystem.Instance.ResetXP();
            Debug.Log("No save file found, new save created");
        }
    }

    /// <summary>
    /// The first save comes 60 s after Awake, then one every 60 s for as long as the coroutine
    /// runs.
    /// </summary>
    private IEnumerator AutoSaveCoroutine()
    {
        float timeBetweenSaves = 60;

        // WaitForSeconds uses scaled time, so with Time.timeScale at 0 the autosave waits until
        // time runs again.
        yield return new WaitForSeconds(timeBetweenSaves);
        // The first wait sits before the loop, so Awake does not save immediately.
        while (true)
        {
            SaveGame();
            yield return new WaitForSeconds(timeBetweenSaves);
        }
    }

    /// <summary>
    /// Field names are the JSON keys, so renaming one makes older files load that field as its
    /// default value.
    /// </summary>
    [System.Serializable]
    public class SkillsManagerSaveData
    {
        /// <summary>
        /// One entry per skill, each in the same four-slot shape.
        /// </summary>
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
    /// Mirrors Skill's four slots: the base tier and upgrades one to three.
    /// </summary>
    [System.Serializable]
    public class SkillSaveData
    {
        /// <summary>
        /// LoadGame passes this value unchanged and multiplies the other three by 2, 3 and 4, so
        /// only 0 and 1 restore the same slot. For example, an upgradeOneLevel of 2 becomes 4 and
        /// sets upgrade three instead.
        /// </summary>
        public int skillUpgradeLevel;
        public int upgradeOneLevel;
        public int upgradeTwoLevel;
        public int upgradeThreeLevel;
    }

    /// <summary>
    /// Root object of the file; its five fields become the top-level JSON keys.
    /// </summary>
    [System.Serializable]
    public class GameSaveData
    {
        public SkillsManagerSaveData skillsData;
        public GoldSaveData goldData;
        public XPSaveData xpData;
        public AllWeaponsSaveData weaponsData;
        public ClothingSaveData clothingData;
    }
    
    [System.Serializable]
    public class GoldSaveData
    {
        public int gold;
    }
    
    [System.Serializable]
    public class XPSaveData
    {
        public float currentXP;
        public float xpGoal;
        public int level;
        public int skillPoints;
    }

    /// <summary>
    /// One shape serves all four weapons; only the gold-spent field named for that weapon is filled
    /// on save and read on load.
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

    /// <summary>
    /// Holds one WeaponSaveData per weapon, each under its own key.
    /// </summary>
    [System.Serializable]
    public class AllWeaponsSaveData
    {
        public WeaponSaveData sword;
        public WeaponSaveData bow;
        public WeaponSaveData staff;
        public WeaponSaveData daggers;
    }

    [System.Serializable]
    public class ClothingSaveData
    {
        /// <summary>
        /// currentUpgradeLevel belongs to the armor and is passed second to the armor's
        /// LoadClothingData.
        /// </summary>
        public int currentUpgradeLevel;
        public int armorLevel;
        public int blockChanceUpgradeLevel;
        public int absorbUpgradeLevel;
        public int deflectUpgradeLevel;
        public float armorBlockChance;
        public float armorAbsorb;
        public float armorDeflect;
        public int armorGoldSpent;
        /// <summary>
        /// The boots fields start here, and LoadGame passes them to bootsClothing in this order.
        /// </summary>
        public int bootsLevel;
        public int staminaRegenUpgradeLevel;
        public int movementSpeedUpgradeLevel;
        public int dodgeChanceUpgradeLevel;
        public float bootsStaminaRegen;
        public float bootsMovementSpeed;
        public float bootsDodgeChance;
        public int bootsGoldSpent;
    }
}
