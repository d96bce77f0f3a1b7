// The combat area's enemies: roaming and attacks, taking hits, death, and the status effect sources.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test starts a session, puts the player in the combat area and then drives time with "wait"
/// commands, so every timing below is game seconds after that walk.
/// </summary>
public class EnemyTests
{
    /// <summary>
    /// Matches the HP slider line of the host's screen dump, always out of 100, e.g. "slider
    /// HPSlider: 92/100".
    /// </summary>
    static void AssertPlayerHP(int hp) => Assert.Contains($"slider HPSlider: {hp}/100", Session.Screen());

    [Fact]
    public void TheShooterRoamsThenShootsThePlayerInRange()
    {
        Session s = Play.InArea();
        // The shooter has moved off (-6, 4) during the walk in, so it roams before any player is
        // near.
        Assert.NotEqual(new Vector3(-6, 4), GameObject.Find("Shooter").transform.position);
        Assert.False(PlayerController.Instance.InCombat);
        // Three units to the right puts the player in the shooter's range, which is what turns
        // InCombat on after the next wait.
        PlayerController.Instance.transform.position = GameObject.Find("Shooter").transform.position + new Vector3(3, 0);
        s.Do("wait 0.1");
        Assert.True(PlayerController.Instance.InCombat);
        Assert.Contains("sprite ShooterBullet(Clone)", Session.Screen());
        s.Do("wait 0.5");
        // One bullet takes 8 from the full 100.
        AssertPlayerHP(92);
    }

    [Fact]
    public void TheSlimeHurtsOnContactAndTheGrapeLobsASplatterAtThePlayer()
    {
        Session s = Play.InArea();
        Transform player = PlayerController.Instance.transform;
        player.position = GameObject.Find("Slime").transform.position;
        s.Do("wait 0.1");
        // Contact with the slime costs 10 (100 to 90) and starts the player's knock-back.
        AssertPlayerHP(90);
        Assert.True(player.GetComponent<KnockBack>().GettingKnockedBack);

        player.position = GameObject.Find("Grape").transform.position + new Vector3(3, 0);
        s.Do("wait 0.5");
        Assert.Contains("sprite GrapeProjectile(Clone)", Session.Screen());
        s.Do("wait 1");
        Assert.Contains("sprite GrapeSplatter(Clone)", Session.Screen());
        // From 90 to 70, so the grape's lob and its splatter together take 20.
        AssertPlayerHP(70);
    }

    [Fact]
    public void AHitEnemyLosesHealthIsKnockedBackFlashesAndLeechesLife()
    {
        Session s = Play.InArea();
        // The player is hurt first so a life-leech gain can show. From 100 HP a 20-point hit
        // leaves 80, and the 81 checked below is that 80 plus 1 leeched from the 20 dealt to the
        // slime.
        PlayerHealth.Instance.TakeDamage(20, false, PlayerController.Instance.transform);
        GameObject slime = GameObject.Find("Slime");
        var health = slime.GetComponent<EnemyHealth>();
        Vector3 before = slime.transform.position;
        health.TakeDamage(20, true);
        s.Do("wait 0.15");
        // The slime starts at 50, so 20 damage leaves 30.
        Assert.Equal(30, health.GetCurrentHealth());
        AssertPlayerHP(81);
        Assert.True(slime.GetComponent<KnockBack>().GettingKnockedBack);
        // The slime must end more than a unit further from the player than it started, so the
        // knock-back pushes it away.
        Assert.True(Vector3.Distance(slime.transform.position, PlayerController.Instance.transform.position) > Vector3.Distance(before, PlayerController.Instance.transform.position) + 1);
        Assert.True(slime.GetComponent<SpriteRenderer>().material.GetFloat("_FlashAmount") > 0);
        Assert.Contains("text DamageText: 20", Session.Screen());
    }

    [Fact]
    public void AKilledEnemyGivesXpDropsAndTheGrapeLeavesASplatter()
    {
        Session s = Play.InArea();
        GameObject.Find("Slime").GetComponent<EnemyHealth>().TakeDamage(100, false);
        GameObject.Find("Grape").GetComponent<EnemyHealth>().TakeDamage(100, false);
        s.Do("wait 0.5");
        Assert.Null(GameObject.Find("Slime"));
        Assert.Null(GameObject.Find("Grape"));
        // 30 XP in all; the progression tests show the slime alone gives 10, so the grape gives
        // 20.
        Assert.Equal(30, PlayerXPManager.Instance.CurrentXP);
        Assert.NotNull(GameObject.Find("EnemyDeathVFX(Clone)"));
        Assert.NotNull(GameObject.Find("GrapeSplatter(Clone)"));
        // The drop is one of three pickups, which is why a pattern is matched and not a single
        // name.
        Assert.Matches("sprite (GoldCoin|HealthHeart|StaminaGlobe)\\(Clone\\)", Session.Screen());
    }

    [Fact]
    public void EachStatusEffectSourceAppliesItsEffectAndMark()
    {
        Session s = Play.InArea();
        GameObject slime = GameObject.Find("Slime"), shooter = GameObject.Find("Shooter"), grape = GameObject.Find("Grape");
        Source<BurningStatusEffectSource>(slime);
        Source<BleedingStatusEffectSource>(shooter);
        Source<SlowStatusEffectSource>(grape);
        Source<StaticElectricityStatusEffectSource>(slime, "damage", 5f);
        // The stun source is aimed at enemies, and its stunDuration is raised to 2 s so the stun
        // is still running at the 0.1 s check.
        GameScenes.Set(Source<StunnedStatusEffectSource>(shooter, "againstEnemy", true), "stunDuration", 2f);
        Source<WeakStatusEffectSource>(slime);
        Source<VampiricCurseSource>(grape);
        s.Do("wait 0.1");

        Assert.NotNull(slime.transform.Find("MarkBurning(Clone)"));
        // The slime starts at 50 HP, so any burn tick shows as a lower value.
        Assert.True(slime.GetComponent<EnemyHealth>().GetCurrentHealth() < 50);
        Assert.True(slime.GetComponent<EnemyHealth>().HasStaticElectricity);
        Assert.NotNull(slime.transform.Find("MarkStaticElectricity(Clone)"));
        Assert.NotNull(shooter.transform.Find("MarkBleeding(Clone)"));
        // The shooter starts at 40 HP, so bleeding shows as a lower value.
        Assert.True(shooter.GetComponent<EnemyHealth>().GetCurrentHealth() < 40);
        Assert.NotNull(shooter.transform.Find("MarkStunned(Clone)"));
        Assert.Equal(0, shooter.GetComponent<EnemyPathFinding>().moveSpeed);
        Assert.NotNull(grape.transform.Find("MarkSlowed(Clone)"));
        // A slowed grape moves at 0.5.
        Assert.Equal(0.5f, grape.GetComponent<EnemyPathFinding>().moveSpeed);
        Assert.NotNull(slime.transform.Find("MarkWeak(Clone)"));
        // A weakened slime moves at 0.75.
        Assert.Equal(0.75f, slime.GetComponent<EnemyPathFinding>().moveSpeed);
        // Weak brings the slime's contact damage to 5, half of the 10 it dealt in the contact
        // test.
        Assert.Equal(5, slime.GetComponent<Bumper>().GetDamage());
        Assert.NotNull(grape.transform.Find("MarkVampiricCurse(Clone)"));
        Assert.True(grape.GetComponent<EnemyHealth>().IsCursed);
        Assert.NotNull(grape.GetComponent<HealPlayerOnDeath>());
    }

    [Fact]
    public void AStunDuringAStunLeavesTheEnemyItsSpeedAfterwards()
    {
        Session s = Play.InArea();
        GameObject shooter = GameObject.Find("Shooter");
        var path = shooter.GetComponent<EnemyPathFinding>();
        // The second stun lands at 0.5 s, while the first still holds the speed at 0. The first
        // would end at 1.0 s and the second at 1.5 s, and the 1.7 s in all waited covers both. The
        // speed must come back to OriginalMoveSpeed, not to the 0 that was current when the second
        // stun began.
        shooter.GetComponent<EnemyAI>().StunEnemy(1);
        s.Do("wait 0.5");
        shooter.GetComponent<EnemyAI>().StunEnemy(1);
        s.Do("wait 1.2");
        Assert.True(path.OriginalMoveSpeed > 0);
        Assert.Equal(path.OriginalMoveSpeed, path.moveSpeed);
    }

    /// <summary>A status effect source's trigger (as a skill's hit area carries one) put over the enemy.</summary>
    static T Source<T>(GameObject enemy, string field = null, object value = null) where T : MonoBehaviour
    {
        // The object is named after the source type and placed on the enemy, and its trigger
        // collider gives the overlap that fires the source's trigger handling on the next physics
        // step.
        var go = new GameObject(typeof(T).Name);
        go.transform.position = enemy.transform.position;
        go.AddComponent<CircleCollider2D>().isTrigger = true;
        T source = go.AddComponent<T>();
        // The field is set before any frame runs, so the source already holds the value when it
        // first acts.
        if (field != null) GameScenes.Set(source, field, value);
        return source;
    }
}
