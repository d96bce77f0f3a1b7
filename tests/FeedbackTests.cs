/*
 * Checks what the player sees and feels through the host's screen dump: the info message timed in
 * real seconds, damage numbers, camera follow and shake, the custom cursor with its tooltip, the
 * area-change fade, and shift's slow motion with its mana cost.
 */
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FeedbackTests
{
    [Fact]
    public void InfoTextShowsForTwoRealSecondsAlsoWhilePaused()
    {
        Session s = Play.Start();
        // The walk up then left ends in the god-mode zone, whose message appears, and escape
        // pauses the game right after.
        s.Do("hold w", "wait 0.67", "release w", "hold a", "wait 1.4", "release a", "press escape");
        Assert.Contains("text InfoTextMessage: GODMODE ON", Session.Screen());
        // The message is still there 1.5 s later and gone by 1.9 s, while timeScale is 0, so its
        // two seconds run on unscaled time.
        s.Do("wait 1.5");
        Assert.Contains("text InfoTextMessage: GODMODE ON", Session.Screen());
        s.Do("wait 0.4");
        Assert.DoesNotContain("InfoTextMessage", Session.Screen());
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void HitEnemyShowsItsDamageInTheWeaponColourForOneSecond()
    {
        Session s = Play.InArea();
        GameObject.Find("Slime").GetComponent<EnemyHealth>().TakeDamage(25, false);
        Assert.Contains("text DamageText: 25", Session.Screen());
        // Sword damage is shown in orange, (1, 0.5, 0).
        Assert.Equal(new Color(1f, 0.5f, 0f), GameObject.Find("DamageText").GetComponent<TMP_Text>().faceColor);
        s.Do("wait 1.1");
        Assert.DoesNotContain("DamageText", Session.Screen());
    }

    [Fact]
    public void CameraFollowsThePlayerAndShakesWhenThePlayerIsHit()
    {
        Session s = Play.Start();
        s.Do("hold d", "wait 0.5", "release d");
        // The screen line only has to begin with x = 3, so the camera has followed the player
        // about three units right.
        Assert.Contains("camera at (3", Session.Screen());
        PlayerHealth.Instance.TakeDamage(10, false, null);
        Assert.Contains("shaking", Session.Screen());
        Assert.Equal(1, Object.FindObjectOfType<CinemachineImpulseSource>().ImpulseCount);
        s.Do("wait 0.3");
        Assert.DoesNotContain("shaking", Session.Screen());
    }

    [Fact]
    public void CursorImageFollowsThePointerAndTheTooltipShowsWhileOverItsIcon()
    {
        Session s = Play.Start();
        s.Do("mouse 8.3 4.4");
        Assert.False(Cursor.visible);
        Assert.Equal((Vector2)Input.mousePosition, (Vector2)GameObject.Find("Cursor").GetComponent<Image>().rectTransform.position);
        Assert.Contains("text HelpTooltip", Session.Screen());
        s.Do("mouse 0 0");
        Assert.DoesNotContain("HelpTooltip", Session.Screen());
    }

    [Fact]
    public void AreaExitFadesToBlackAndBackAfterTheLoad()
    {
        Session s = Play.Start();
        s.Do("hold s", "wait 1.6", "release s", "wait 0.8");
        Assert.StartsWith("-- Town", Session.Screen());
        // "alpha 0." matches any fraction, so the fade is only partway done while Town is still
        // active.
        Assert.Contains("image UICanvas/UIFade (alpha 0.", Session.Screen());
        s.Do("wait 0.4");
        Assert.StartsWith("-- Area1", Session.Screen());
        Assert.Contains("image UICanvas/UIFade", Session.Screen());
        s.Do("wait 1");
        Assert.DoesNotContain("UIFade", Session.Screen());
    }

    [Fact]
    public void HoldingShiftSlowsTimeAndDrainsManaUntilReleased()
    {
        Session s = Play.InArea();
        s.Do("hold leftShift", "wait 0.3");
        Assert.Equal(0.1f, Time.timeScale);
        // A prefix match: any mana value starting with 9 passes, e.g. 90 after a short drain.
        Assert.Contains("text ManaNumberText: 9", Session.Screen());
        s.Do("release leftShift", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("slider ManaSlider: 100/100", Session.Screen());
    }
}
