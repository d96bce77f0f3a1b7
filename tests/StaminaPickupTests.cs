/*
 * Tests stamina spending and regeneration, the three pickups, breaking the pot and the tree
 * fading, driving play through Session commands. Results are read from the Stamina, PlayerHealth
 * and EconomyManager singletons and from the Session.Screen() text dump.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StaminaPickupTests
{
    [Fact]
    public void DashSpendsOneStaminaAndStopsAtZero()
    {
        Session s = Play.InArea();
        // The full bar shows the StaminaSlot4 image.
        Assert.Contains("image StaminaContainer/StaminaSlot4", Session.Screen());
        s.Do("press space");
        Assert.Equal(9, Stamina.Instance.CurrentStamina);
        Assert.True(PlayerController.Instance.IsDashing);
        // Dashes are spaced 1.3 s apart; the cap of 20 ends the loop even if stamina never reaches
        // zero.
        for (int i = 0; i < 20 && Stamina.Instance.CurrentStamina > 0; i++) s.Do("wait 1.3", "press space");
        Assert.DoesNotContain("StaminaSlot0", Session.Screen());
        // A dash at zero stamina must not start.
        s.Do("wait 1.3", "press space");
        Assert.False(PlayerController.Instance.IsDashing);
        Assert.Equal(0, Stamina.Instance.CurrentStamina);
    }

    [Fact]
    public void StaminaComesBackOnePointEveryBootsStaminaRegenSecondsUpToTheMaximum()
    {
        Session s = Play.InArea();
        // Two dashes are spent so that two separate regained points can be timed.
        s.Do("press space", "wait 1.3", "press space");
        float[] regained = new float[2];
        for (int i = 0; i < 2; i++)
        {
            int before = Stamina.Instance.CurrentStamina;
            // Polls in 0.05 s steps, up to 200 steps or 10 s, until the value changes; that step
            // size sits within the 0.1 s tolerance used below.
            for (int t = 0; t < 200 && Stamina.Instance.CurrentStamina == before; t++) s.Do("wait 0.05");
            regained[i] = Time.time;
        }
        Assert.Equal(6f, regained[1] - regained[0], 0.1f);
        // 13 s is long enough to refill to the maximum of 10, and the check shows it goes no
        // higher.
        s.Do("wait 13");
        Assert.Equal(10, Stamina.Instance.CurrentStamina);
    }

    [Fact]
    public void WalkingOverEachPickupGivesGoldHealthAndStaminaAndRemovesIt()
    {
        Session s = Play.Start();
        PlayerHealth.Instance.TakeDamage(30, false, PlayerHealth.Instance.transform);
        Stamina.Instance.UseStamina();
        string[] kinds = { "GoldCoin", "HealthHeart", "StaminaGlobe" };
        for (int i = 0; i < 3; i++)
            Object.Instantiate(Resources.FindObjectsOfTypeAll<GameObject>().First(o => o.name == kinds[i]), new Vector3(1 + i, 0), Quaternion.identity);
        s.Do("hold d", "wait 0.6", "release d");
        Assert.Equal(5, EconomyManager.Instance.CurrentGold);
        Assert.Contains("slider HPSlider: 90/100", Session.Screen());
        Assert.Equal(10, Stamina.Instance.CurrentStamina);
        // The equipped Sword(Clone) is taken out first, so any remaining "(Clone) at (" line means
        // a pickup was not collected.
        Assert.DoesNotContain("(Clone) at (", Session.Screen().Replace("Sword(Clone)", ""));
    }

    [Fact]
    public void HittingThePotBreaksItWithDropsAndEffect()
    {
        Session s = Play.InArea();
        s.Do("mouse -3 8", "press leftButton", "wait 0.1");
        string screen = Session.Screen();
        Assert.DoesNotContain("sprite Pot", screen);
        // The effect and the drop appear at the pot's position (-1.5, 8), not at the mouse's (-3,
        // 8).
        Assert.Contains("sprite DestroyVFX(Clone) at (-1.5, 8)", screen);
        Assert.Matches(@"sprite (GoldCoin|HealthHeart|StaminaGlobe)\(Clone\) at \(-1.5, 8\)", screen);
    }

    [Fact]
    public void TheTreeFadesWhileThePlayerIsBehindItAndComesBack()
    {
        Session s = Play.Start();
        s.Do("hold w", "wait 0.5", "release w", "hold a", "wait 0.4", "release a", "wait 0.5");
        Assert.Contains("sprite Tree at (-3, 3) alpha 0.5", Session.Screen());
        s.Do("hold d", "wait 0.5", "release d", "wait 0.5");
        // A newline right after the position means no alpha suffix; removing "\r" lets the check
        // pass with CRLF line ends.
        Assert.Contains("sprite Tree at (-3, 3)\n", Session.Screen().Replace("\r", ""));
    }
}
