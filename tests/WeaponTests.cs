// Attacking with each weapon in the combat area, as a player does: equip by key, walk up, point the
// mouse at the Slime and click.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class WeaponTests
{
    /// <summary>Steers toward the Slime (plus an offset) with short key presses, then points the mouse at it.</summary>
    static EnemyHealth AimAtSlime(Session s, float dx)
    {
        // GameObject.Find returns null when no active object is named Slime, and then .transform
        // throws.
        Transform slime = GameObject.Find("Slime").transform;
        // The cap of 200 steps, 10 s of holds, keeps the loop finite if the player is blocked.
        for (int i = 0; i < 200; i++)
        {
            // The target is dx along x from the Slime; dx = -1 stands one unit to its left.
            Vector2 d = (Vector2)slime.position + new Vector2(dx, 0) - (Vector2)PlayerController.Instance.transform.position;
            // Each step moves the player a fixed amount, so the loop stops within 0.4 units
            // instead of an exact point.
            if (d.magnitude < 0.4f) break;
            // Steps along the axis with the larger gap, so the path closes x first when x is the
            // larger gap.
            string key = Mathf.Abs(d.x) > Mathf.Abs(d.y) ? (d.x > 0 ? "d" : "a") : (d.y > 0 ? "w" : "s");
            s.Do("hold " + key, "wait 0.05", "release " + key);
        }
        s.Do(string.Format(CultureInfo.InvariantCulture, "mouse {0} {1}", slime.position.x, slime.position.y));
        return slime.GetComponent<EnemyHealth>();
    }

    /// <summary>
    /// The trailing space stops the name from matching longer sprite names that share its prefix.
    /// </summary>
    static int Count(string sprite) => Session.Screen().Split('\n').Count(l => l.StartsWith("sprite " + sprite + " "));

    [Fact]
    public void SwordSwingHurtsTheSlimeOncePerCooldown()
    {
        Session s = Play.InArea();
        EnemyHealth slime = AimAtSlime(s, -1);
        s.Do("press leftButton");
        Assert.Equal(1, Count("SlashAnimPrefab(Clone)"));
        s.Do("wait 0.1");
        // One sword swing leaves the Slime at 25 health; the staff test treats 50 as its starting
        // health.
        Assert.Equal(25, slime.GetCurrentHealth());
        Assert.Contains("text DamageText", Session.Screen());
        // A press 0.5 s after the first swing makes no slash, but a press at 0.8 s does.
        s.Do("wait 0.4", "press leftButton");
        Assert.Equal(0, Count("SlashAnimPrefab(Clone)"));
        s.Do("wait 0.3", "press leftButton");
        Assert.Equal(1, Count("SlashAnimPrefab(Clone)"));
    }

    [Fact]
    public void BowShootsOneArrowPerCooldownThatHurtsTheSlime()
    {
        Session s = Play.InArea();
        s.Do("press 2");
        EnemyHealth slime = AimAtSlime(s, -2.5f);
        // The second press, right after the first, must not fire another arrow.
        s.Do("press leftButton", "press leftButton");
        Assert.Equal(1, Count("Arrow(Clone)"));
        s.Do("wait 0.3");
        Assert.Equal(35, slime.GetCurrentHealth());
    }

    [Fact]
    public void StaffLaserGrowsToTheSlimeAndHurtsIt()
    {
        Session s = Play.InArea();
        s.Do("press 3");
        EnemyHealth slime = AimAtSlime(s, -2.2f);
        // A second press 0.2 s later still leaves only one laser.
        s.Do("press leftButton", "wait 0.2", "press leftButton");
        Assert.Equal(1, Count("MagicLaser(Clone)"));
        s.Do("wait 1.5");
        Assert.True(slime.GetCurrentHealth() < 50);
    }

    [Fact]
    public void DaggersSlashTwiceAndHurtTheSlime()
    {
        Session s = Play.InArea();
        s.Do("press 4");
        EnemyHealth slime = AimAtSlime(s, -1);
        s.Do("press leftButton");
        Assert.Equal(1, Count("DaggersSlashOne(Clone)"));
        Assert.Equal(1, Count("DaggersSlashTwo(Clone)"));
        s.Do("wait 0.1");
        // Together, the two slashes leave the Slime at 40.
        Assert.Equal(40, slime.GetCurrentHealth());
    }

    [Fact]
    public void NoAttackInTownWhileStunnedOrAfterAttackCancel()
    {
        Session s = Play.Start();
        // In town, left click makes no slash.
        s.Do("press leftButton");
        Assert.Equal(0, Count("SlashAnimPrefab(Clone)"));

        s.Do("hold s", "wait 2", "release s", "wait 1.5");
        // A 0.5 s stun blocks the attack pressed during it.
        PlayerController.Instance.StunPlayer(0.5f);
        s.Do("press leftButton");
        Assert.Equal(0, Count("SlashAnimPrefab(Clone)"));

        s.Do("wait 0.5", "hold leftButton");
        Assert.Equal(1, Count("SlashAnimPrefab(Clone)"));
        // AttackCancel must stop the held attack, so no slash remains after 1 s.
        ActiveWeapon.Instance.AttackCancel();
        s.Do("wait 1");
        Assert.Equal(0, Count("SlashAnimPrefab(Clone)"));
    }

    [Fact]
    public void SwordHitsFollowDamageUpgradesBoughtAfterTheFirstSwing()
    {
        Session s = Play.InArea();
        // The first swing aims far below at (0, -20), so it hits nothing before the upgrades are
        // bought.
        s.Do("mouse 0 -20", "press leftButton", "wait 0.7");
        EconomyManager.Instance.SetGold(100);
        s.Do("click ShopUI SetActive", "click SwordShop SetActive", "click Damage Upgrade", "wait 0.1", "click Damage Upgrade");
        EnemyHealth slime = AimAtSlime(s, -1);
        s.Do("press leftButton", "wait 0.1");
        // 30.25 is 25 × 1.1 × 1.1, checked to 3 decimal places.
        Assert.Equal(50 - 30.25f, slime.GetCurrentHealth(), 3);

        // After the refund, the next hit must show the base 25 damage again.
        s.Do("click RefundUpgrades RefundWeaponUpgrades", "wait 0.7");
        AimAtSlime(s, -1);
        s.Do("press leftButton", "wait 0.1");
        Assert.Contains("text DamageText: 25\n", Session.Screen());
    }
}
