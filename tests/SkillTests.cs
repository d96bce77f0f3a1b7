/*
 * Runs each weapon's Q, E and F skills, the chain dash and the berserk and second-chance effects
 * through scripted input, then checks the Slime, the player and the on-screen text. Every test
 * starts with Fight, which equips a weapon, freezes the Slime at a set offset from the player and
 * points the mouse at it. The small helpers read enemy damage, the mark objects attached to an
 * enemy, the player's x and a skill's private cooldown timer. Tests read shared singletons such as
 * PlayerController.Instance and SkillsManager.Instance, so they depend on the state Fight sets up.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SkillTests
{
    /// <summary>Walks into Area1, takes weapon 1-4 and stands the Slime still at (dx, dy) from the player, under the mouse.</summary>
    static (Session, EnemyHealth) Fight(string weapon, float dx = 2, float dy = 0)
    {
        Session s = Play.InArea();
        s.Do("press " + weapon);
        // First throws InvalidOperationException if no active EnemyHealth is named Slime, so the
        // area must contain one.
        EnemyHealth slime = UnityEngine.Object.FindObjectsOfType<EnemyHealth>().First(e => e.name == "Slime");
        // With the AI disabled and the pathfinder stopped, the Slime stays where the next line
        // puts it, so only the skill can move or hurt it.
        slime.GetComponent<EnemyAI>().enabled = false;
        slime.GetComponent<EnemyPathFinding>().StopMoving();
        slime.transform.position = PlayerController.Instance.transform.position + new Vector3(dx, dy);
        // Invariant formatting keeps '.' as the decimal separator under any current culture, so
        // the mouse command gets "2.5" and not "2,5".
        s.Do(FormattableString.Invariant($"mouse {slime.transform.position.x} {slime.transform.position.y}"));
        return (s, slime);
    }

    /// <summary>
    /// This compares against starting health, so it is true after any damage and needs no exact
    /// damage value.
    /// </summary>
    static bool Hurt(EnemyHealth e) => e.GetCurrentHealth() < e.GetStartingHealth();
    /// <summary>
    /// Transform.Find returns null when no child has that name, and Unity's Object-to-bool
    /// conversion turns null into false; marks are checked as child objects named like
    /// MarkStunned(Clone).
    /// </summary>
    static bool Marked(EnemyHealth e, string mark) => e.transform.Find("Mark" + mark + "(Clone)");
    static float X => PlayerController.Instance.transform.position.x;
    /// <summary>
    /// Reads the private cooldownTimer field by reflection; if that field is renamed, GetField
    /// returns null and this throws NullReferenceException.
    /// </summary>
    static float Timer(Skill skill) => (float)typeof(Skill).GetField("cooldownTimer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(skill);

    [Fact]
    public void SwordSpinHitsAroundThePlayerThenCoolsDown()
    {
        // A dx of -1.2 puts the Slime on the player's left, so the hit shows the spin reaches
        // around the player.
        var (s, slime) = Fight("1", -1.2f);
        s.Do("press q", "wait 0.7");
        Assert.True(Hurt(slime));
        Assert.True(PlayerController.Instance.InSkill);
        Assert.Contains("text SkillQCooldown: 7", Session.Screen());
        // Pressing Q again while it is cooling down must only show the cooldown message.
        s.Do("press q");
        Assert.Contains("text InfoTextMessage: Skill on Cooldown!", Session.Screen());
        // After 2.7 s in total, the spin's skill state must have ended.
        s.Do("wait 2");
        Assert.False(PlayerController.Instance.InSkill);
    }

    [Fact]
    public void OrangeExplosionBlastsAroundThePlayer()
    {
        var (s, slime) = Fight("1");
        s.Do("press e", "wait 0.3");
        Assert.True(Hurt(slime));
        Assert.Contains("text SkillECooldown: 6", Session.Screen());
    }

    [Fact]
    public void FlameDashCarriesThePlayerThroughTheEnemy()
    {
        // The Slime is 3 units ahead, so a move of more than 4.5 units means the dash carried the
        // player past it.
        var (s, slime) = Fight("1", 3);
        float x = X;
        s.Do("press f", "wait 0.4");
        Assert.True(X - x > 4.5f);
        Assert.True(Hurt(slime));
        Assert.Contains("text SkillFCooldown: 5", Session.Screen());
    }

    [Fact]
    public void SalvoShootsVolleysAtTheMouse()
    {
        var (s, slime) = Fight("2", 3);
        s.Do("press q", "wait 0.2");
        Assert.True(Hurt(slime));
        Assert.Contains("text SkillQCooldown: 8", Session.Screen());
    }

    [Fact]
    public void SnipeChargesTwoSecondsThenFires()
    {
        var (s, slime) = Fight("2", 4);
        // The two waits bracket the charge: no damage at 1.5 s, damage by 2.5 s.
        s.Do("press e", "wait 1.5");
        Assert.False(Hurt(slime));
        s.Do("wait 1");
        Assert.True(Hurt(slime));
    }

    [Fact]
    public void TrapAtTheMouseHoldsTheEnemy()
    {
        // The offset (4, 1) is off the horizontal, so the trap must follow the mouse.
        var (s, slime) = Fight("2", 4, 1);
        s.Do("press f", "wait 0.1");
        // A Static body holds the Slime in place; after 4 more seconds it must be Dynamic again.
        Assert.Equal(RigidbodyType2D.Static, slime.GetComponent<Rigidbody2D>().bodyType);
        Assert.True(Marked(slime, "Stunned"));
        s.Do("wait 4");
        Assert.Equal(RigidbodyType2D.Dynamic, slime.GetComponent<Rigidbody2D>().bodyType);
    }

    [Fact]
    public void VortexSlowsAtTheMouseButNotOverWater()
    {
        var (s, slime) = Fight("3", 4);
        // The point (9, 0) must be refused with "Wrong position!" before the valid cast on the
        // Slime.
        s.Do("mouse 9 0", "press q");
        Assert.Contains("text InfoTextMessage: Wrong position!", Session.Screen());
        s.Do(FormattableString.Invariant($"mouse {slime.transform.position.x} {slime.transform.position.y}"), "press q", "wait 0.1");
        Assert.True(Marked(slime, "Slowed"));
        Assert.Contains("sprite Vortex(Clone)", Session.Screen());
    }

    [Fact]
    public void VortexDrawsTheSlimeInAndAHitAfterwardsKeepsItNear()
    {
        var (s, slime) = Fight("3", 4);
        // Unlike the other tests, the AI is switched back on, so the Slime moves by itself while
        // the vortex acts.
        slime.GetComponent<EnemyAI>().enabled = true;
        // The vortex centre is 1.5 right and 1 up from the Slime; being within 1 unit of it after
        // a second means the Slime was drawn in.
        Vector2 centre = slime.transform.position + new Vector3(1.5f, 1);
        s.Do(FormattableString.Invariant($"mouse {centre.x} {centre.y}"), "press q", "wait 1");
        Assert.True(Vector2.Distance(slime.transform.position, centre) < 1);
        // Waits for the vortex to end, then switches to the sword for the follow-up hit.
        s.Do("wait 5", "press 1");
        slime.transform.position = PlayerController.Instance.transform.position + new Vector3(1.2f, 0);
        Vector2 hitAt = slime.transform.position;
        s.Do(FormattableString.Invariant($"mouse {hitAt.x} {hitAt.y}"), "press leftButton", "wait 1");
        Assert.True(Hurt(slime));
        // The sword hit must not leave the Slime 3 or more units from where it was struck.
        Assert.True(Vector2.Distance(slime.transform.position, hitAt) < 3);
    }

    [Fact]
    public void StormStrikesLightningAroundTheMouse()
    {
        var (s, slime) = Fight("3", 4);
        // Seeding Unity's random generator makes the lightning positions the same on each run.
        UnityEngine.Random.InitState(1);
        s.Do("press e", "wait 6");
        Assert.True(Hurt(slime));
        // Only the label prefix is checked, not a particular cooldown value.
        Assert.Contains("text SkillECooldown: ", Session.Screen());
    }

    [Fact]
    public void StormStepTeleportsAndStuns()
    {
        var (s, slime) = Fight("3", 4);
        float x = X;
        s.Do("press f", "wait 0.2");
        // This is the float overload with a tolerance: the player must land 4 units right, the
        // Slime's offset, within 0.01.
        Assert.Equal(x + 4, X, 0.01f);
        Assert.True(Marked(slime, "Stunned"));
        Assert.True(Hurt(slime));
    }

    [Fact]
    public void VampiricCurseCursesAndRefundsItsCooldownPerEnemy()
    {
        var (s, slime) = Fight("4");
        SkillsManager.Instance.VampiricCurse.UpgradeSkill(1);
        s.Do("press q", "wait 0.1");
        Assert.True(slime.IsCursed);
        Assert.True(Marked(slime, "VampiricCurse"));
        // After one cursed enemy, the private timer must sit between 9.5 and 9.6.
        Assert.InRange(Timer(SkillsManager.Instance.VampiricCurse), 9.5f, 9.6f);
    }

    [Fact]
    public void BloodMistHidesThePlayerAndBlocksOtherSkills()
    {
        var (s, slime) = Fight("4");
        SkillsManager.Instance.BloodMist.UpgradeSkill(1);
        s.Do("press e", "wait 0.1");
        Assert.True(Marked(slime, "Weak"));
        // The trailing space matches only the Player's own sprite line.
        Assert.DoesNotContain("sprite Player ", Session.Screen());
        s.Do("press q");
        Assert.Contains("text InfoTextMessage: You are in skill!", Session.Screen());
        // Once 6.1 s have passed, the mist has ended and the Player sprite is drawn again.
        s.Do("wait 6.1");
        Assert.Contains("sprite Player ", Session.Screen());
    }

    [Fact]
    public void ChainDashSpendsChargesThatRefillOverTime()
    {
        var (s, slime) = Fight("4", 3);
        s.Do("wait 3");
        Assert.Contains("text DashCountText: 2", Session.Screen());
        float x = X;
        s.Do("press f", "wait 0.3");
        Assert.True(X - x > 4.5f);
        Assert.True(Hurt(slime));
        // The third F press comes right after the second dash, with no charge left.
        s.Do("press f", "wait 0.3", "press f");
        Assert.Contains("text DashCountText: 0", Session.Screen());
        Assert.Contains("text InfoTextMessage: No Dash Charges!", Session.Screen());
        // The refill counts from the first dash taken at full charges, not from the second.
        s.Do("wait 2.5");
        Assert.Contains("text DashCountText: 1", Session.Screen());
    }

    [Fact]
    public void BerserkAtLowHealthThenSecondChanceRevives()
    {
        Session s = Fight("1").Item1;
        PlayerHealth.Instance.TakeDamage(75, false, null);
        s.Do("wait 0.1");
        Assert.Contains("text InfoTextMessage: You are in BERSERK mode!", Session.Screen());
        WeaponInfo sword = ((Sword)ActiveWeapon.Instance.CurrentActiveWeapon).GetWeaponInfo();
        // Damage is rounded before the compare because the boosted value may not be an exact
        // float; speed is compared exactly.
        Assert.Equal((30, 7.5f), (Mathf.Round(sword.weaponDamage), sword.playerMoveSpeed));
        s.Do("wait 5");
        // After 5 s, the sword is back to its base 25 damage and 6 speed.
        Assert.Equal((25f, 6f), (sword.weaponDamage, sword.playerMoveSpeed));
        PlayerHealth.Instance.TakeDamage(30, false, null);
        s.Do("wait 0.1");
        Assert.False(PlayerHealth.Instance.IsDead);
        // The player is expected to survive the 30 damage and show 15 HP.
        Assert.Contains("text HPNumberText: 15", Session.Screen());
    }
}
