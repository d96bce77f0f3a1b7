// XP, skill tree, shop, save and load, areas, quit, god mode and death, through the host's Town scene.
using System.IO;
using UnityEngine;
using Xunit;

public class ProgressionTests
{
    /// <summary>
    /// Substring match against the host's whole screen dump, so a prefix such as "LVL. 2" is
    /// enough.
    /// </summary>
    static void Assert_Shows(string text) => Assert.Contains(text, Session.Screen());

    /// <summary>
    /// Up-right for half a second, then right for half a second, reaches the shopkeeper from the
    /// Town start, and e opens the shop.
    /// </summary>
    static void WalkToShopkeeper(Session s) =>
        s.Do("hold d", "hold w", "wait 0.5", "release w", "wait 0.5", "release d", "press e");

    /// <summary>
    /// The cast assumes the sword is the active weapon, which holds after Play.Start.
    /// </summary>
    static WeaponInfo SwordInfo => ((Sword)ActiveWeapon.Instance.CurrentActiveWeapon).GetWeaponInfo();

    [Fact]
    public void KillsFillTheXpBarAndLevelUpWithASkillPoint()
    {
        Session s = Play.InArea();
        GameObject.Find("Slime").GetComponent<EnemyHealth>().TakeDamage(1000, false);
        s.Do("wait 0.5");
        // The slime gives 10 of the 100 XP that level 1 needs.
        Assert_Shows("text XPNumberText: 10/100");
        GameObject shooter = GameObject.Find("Shooter");
        // With the shooter's gain set to 240 the total is 250. Level 1 takes 100, which leaves 150
        // toward level 2's 300, and the one point gained joins the one unspent from the start to
        // give 2.
        GameScenes.Set(shooter.GetComponent<EnemyAI>(), "playerXpGain", 240f);
        shooter.GetComponent<EnemyHealth>().TakeDamage(1000, false);
        s.Do("wait 0.5");
        Assert_Shows("text XPNumberText: 150/300");
        Assert_Shows("text LevelText: LVL. 2");
        Assert_Shows("text SkillPointAmountText: 2");
    }

    [Fact]
    public void SkillUpgradesSpendPointsRefuseAtZeroAndAtMaxAndRefund()
    {
        Session s = Play.Start();
        // A new game has one skill point, so the first upgrade succeeds and the second click is
        // refused.
        s.Do("press k", "click SwordSpinPage SetActive", "click Cyclone_OneManArmy Upgrade");
        Assert_Shows("text Cyclone_OneManArmyLevel: 1/3");
        Assert_Shows("text SwordSkillsLevel: 1/27");
        Assert_Shows("text SPAmountText: 0");
        s.Do("click Cyclone_OneManArmy Upgrade");
        Assert_Shows("You don't have skill points!");
        Assert_Shows("text Cyclone_OneManArmyLevel: 1/3");

        PlayerXPManager.Instance.SetSkillPoints(3);
        // The 2.1 s wait lets the earlier message clear. With 3 points two clicks reach 3/3, the
        // third is refused at max, and 1 point is left.
        s.Do("wait 2.1", "click Cyclone_OneManArmy Upgrade", "click Cyclone_OneManArmy Upgrade", "click Cyclone_OneManArmy Upgrade");
        Assert_Shows("Upgrade is at max level!");
        Assert_Shows("text Cyclone_OneManArmyLevel: 3/3");
        Assert_Shows("text SPAmountText: 1");

        s.Do("click RefundSwordSkills Refund");
        // The refund gives back the 3 points spent, so 1 + 3 = 4, and every sword skill level
        // returns to 0.
        Assert_Shows("text SPAmountText: 4");
        Assert_Shows("text Cyclone_OneManArmyLevel: 0/3");
        Assert_Shows("text SwordSkillsLevel: 0/27");
    }

    [Fact]
    public void ShopUpgradesChargeRefuseAndRefund()
    {
        Session s = Play.Start();
        EconomyManager.Instance.SetGold(190);
        WalkToShopkeeper(s);
        s.Do("click SwordShop SetActive");
        // Four damage upgrades cost 170 of the 190, leaving 20, and each multiplies the base 25
        // damage by 1.1.
        for (int i = 0; i < 4; i++) s.Do("click Damage Upgrade", "wait 0.1");
        Assert_Shows("text Damage/UpgradeLevel: 4/4");
        Assert_Shows("text Damage/UpgradeCost: -");
        Assert_Shows("text GoldAmountText: 20");
        Assert.Equal(25f * 1.1f * 1.1f * 1.1f * 1.1f, SwordInfo.weaponDamage, 3);
        // Each wait of 2.1 s clears the last message, so the text checked next comes from the
        // click just before it.
        s.Do("wait 2.1", "click Damage Upgrade");
        Assert_Shows("Max upgrade level reached!");
        s.Do("wait 2.1", "click AttackSpeed Upgrade", "wait 2.1", "click LifeLeech Upgrade");
        // The attack speed upgrade takes the last 20 gold and the life leech one is refused.
        Assert_Shows("Not enough gold!");
        Assert_Shows("text GoldAmountText: 0");
        s.Do("wait 2.1", "click SwordShop SetActive false", "click SwordShop SetActive");
        // Five levels out of 12: the four damage upgrades and the one attack speed upgrade.
        Assert_Shows("text WeaponLevelText: 5/12");

        s.Do("click RefundUpgrades RefundWeaponUpgrades", "wait 0.1");
        // The refund returns all 190 gold spent and resets the sword damage to 25.
        Assert_Shows("Sword upgrades refunded and 190 gold added!");
        Assert_Shows("text GoldAmountText: 190");
        Assert_Shows("text Damage/UpgradeLevel: 0/4");
        Assert.Equal(25f, SwordInfo.weaponDamage);

        s.Do("click SwordShop SetActive false", "click BootsShop SetActive", "click MovementSpeed Upgrade", "wait 0.1");
        Assert_Shows("text ClothingLevelText: 1/12");
        Assert_Shows("text MovementSpeed/UpgradeLevel: 1/4");
        // One movement speed level costs 10, and its refund brings the gold back to 190.
        Assert_Shows("text GoldAmountText: 180");
        s.Do("wait 2.1", "click RefundUpgrades RefundBootsUpgrades", "wait 0.1");
        Assert_Shows("text GoldAmountText: 190");
        Assert_Shows("text ClothingLevelText: 0/12");
    }

    [Fact]
    public void F5SavesAndF9LoadsTheSavedState()
    {
        Session s = Play.Start();
        EconomyManager.Instance.SetGold(100);
        WalkToShopkeeper(s);
        s.Do("click SwordShop SetActive", "click Damage Upgrade", "click SwordShop SetActive false",
             "click ArmorShop SetActive", "click Absorb Upgrade", "click CloseShopButton CloseShop",
             "press k", "click SwordSpinPage SetActive", "click Cyclone_OneManArmy Upgrade", "press k");
        string saved = $"{EconomyManager.Instance.CurrentGold} {SwordInfo.weaponDamage} {SwordInfo.damageUpgradeLevel} {SkillsManager.Instance.SwordSpin.UpgradeOneLevel} {PlayerXPManager.Instance.SkillPoints}";
        // From 100 gold the damage and absorb upgrades cost 30 together, damage becomes 25 × 1.1 =
        // 27.5, and the skill upgrade uses the only point.
        Assert.Equal("70 27.5 1 1 0", saved);
        s.Do("press f5");
        string file = Path.Combine(Application.persistentDataPath, "savedata.json");
        Assert.Contains("\"gold\": 70", File.ReadAllText(file));
        Assert.Contains("\"armorAbsorb\": 0.1", File.ReadAllText(file));

        // The state is changed on purpose so that F9 has to restore every value from the file.
        EconomyManager.Instance.SetGold(5);
        SwordInfo.SetWeaponValuesToDefault();
        SkillsManager.Instance.SwordSpin.RefundSkillUpgrades();
        s.Do("press f9");
        Assert.Equal(saved, $"{EconomyManager.Instance.CurrentGold} {SwordInfo.weaponDamage} {SwordInfo.damageUpgradeLevel} {SkillsManager.Instance.SwordSpin.UpgradeOneLevel} {PlayerXPManager.Instance.SkillPoints}");
        // The skill point label is checked as well, so the load also refreshes the UI and not just
        // the data.
        Assert_Shows("text SkillPointAmountText: 0");
    }

    [Fact]
    public void AreaExitsLoadTheAreaAndBringThePlayerBackToTheTownEntrance()
    {
        Session s = Play.InArea();
        // The area is entered at (0, 8), and the save file already exists, so the area change
        // itself writes a save.
        Assert.Equal(new Vector3(0, 8), PlayerController.Instance.transform.position);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "savedata.json")));
        PlayerHealth.Instance.TakeDamage(10, false, null);
        s.Do("hold w", "wait 0.5", "release w", "wait 1.1");
        Assert_Shows("-- Town");
        // Back in Town the player stands at (0, -8) by the exit, not at the Town start.
        Assert.Equal(new Vector3(0, -8), PlayerController.Instance.transform.position);
        s.Do("press 3");
        Assert_Shows("sprite Staff(Clone)");
        // The 10 damage taken in the area is still missing, so HP carries across the load.
        Assert_Shows("text HPNumberText: 90");

        // With InCombat set the exit is refused with a message, and the player is still in Town
        // after the load delay.
        PlayerController.Instance.InCombat = true;
        s.Do("hold s", "wait 0.5", "release s");
        Assert_Shows("You are in combat!");
        s.Do("wait 1.1");
        Assert_Shows("-- Town");
    }

    [Fact]
    public void QuitIsRefusedInCombatInASkillAndInGodModeElseItSavesAndEndsTheRun()
    {
        Session s = Play.Start();
        string file = Path.Combine(Application.persistentDataPath, "savedata.json");
        s.Do("wait 0.2", "press escape");
        // The save file is deleted after the menu opens, so the later File.Exists proves that
        // quitting wrote it.
        File.Delete(file);
        PlayerController.Instance.InCombat = true;
        s.Do("click QuitButton ExitAndSaveGame");
        Assert_Shows("You are in combat!");
        PlayerController.Instance.InCombat = false;
        PlayerController.Instance.InSkill = true;
        // Skill use gives the same combat refusal; the wait clears the first message so the check
        // sees the new one.
        s.Do("wait 2.1", "click QuitButton ExitAndSaveGame");
        Assert_Shows("You are in combat!");
        PlayerController.Instance.InSkill = false;
        PlayerHealth.Instance.GodMode(true);
        s.Do("wait 2.1", "click QuitButton ExitAndSaveGame");
        Assert_Shows("TURN OFF GODE MODE!");
        Assert.False(s.Quit);
        // Every refused quit keeps the run going and writes no save.
        Assert.False(File.Exists(file));

        PlayerHealth.Instance.GodMode(false);
        s.Do("click QuitButton ExitAndSaveGame");
        Assert.True(s.Quit);
        Assert.True(File.Exists(file));
    }

    [Fact]
    public void TheGodModeZoneTogglesGodModeOnAndOff()
    {
        Session s = Play.Start();
        EconomyManager.Instance.SetGold(42);
        // Left and then up walks into the god-mode zone, which sets HP, skill points and gold to
        // their god-mode values.
        s.Do("hold a", "wait 1.333", "release a", "hold w", "wait 0.667", "release w");
        Assert.True(PlayerHealth.Instance.GodModeOn);
        Assert_Shows("text HPNumberText: 999999");
        Assert_Shows("text SkillPointAmountText: 999");
        Assert.Equal(9999, EconomyManager.Instance.CurrentGold);
        // Walking out and back in turns it off and puts back the real values: 100 HP, 1 skill
        // point and the 42 gold set before.
        s.Do("hold w", "wait 0.5", "release w", "hold s", "wait 0.5", "release s");
        Assert.False(PlayerHealth.Instance.GodModeOn);
        Assert_Shows("text HPNumberText: 100");
        Assert_Shows("text SkillPointAmountText: 1");
        Assert.Equal(42, EconomyManager.Instance.CurrentGold);
    }

    [Fact]
    public void DeathShowsYouDiedAndBringsThePlayerBackToTown()
    {
        Session s = Play.InArea();
        // A 100-point hit at full health is expected to leave 20 HP rather than kill.
        PlayerHealth.Instance.TakeDamage(100, false, null);
        s.Do("wait 0.3");
        Assert_Shows("text HPNumberText: 20");
        PlayerHealth.Instance.TakeDamage(100, false, null);
        s.Do("wait 0.1");
        Assert_Shows("text HPNumberText: You Died!");
        // The weapon is gone from the screen while the player is dead.
        Assert.DoesNotContain("Sword(Clone)", Session.Screen());
        s.Do("wait 2");
        Assert_Shows("-- Town");
        Assert_Shows("text HPNumberText: 100");
        Assert.False(PlayerHealth.Instance.IsDead);
        // After the two-second return to Town the player is alive with full HP and some stamina.
        Assert.True(Stamina.Instance.CurrentStamina > 0);
    }
}
