/*
 * Tests town controls through Session input: walking, the pause and skill-tree menus that set
 * Time.timeScale, the key-bind overlay, the shop, weapon switching and the empty slot. Each test
 * starts from Play.Start() and checks singletons, Time.timeScale or the Session.Screen() text.
 */
using UnityEngine;
using Xunit;

public class TownTests
{
    [Fact]
    public void HoldingDMovesThePlayerRightAtTheWeaponSpeed()
    {
        Session s = Play.Start();
        float x = PlayerController.Instance.transform.position.x;
        s.Do("hold d", "wait 1", "release d");
        // Holding for 1 s must move the player 5.5 to 6.5 units, about 6 units per second.
        Assert.InRange(PlayerController.Instance.transform.position.x - x, 5.5f, 6.5f);
        Assert.Contains("sprite Player at (6", Session.Screen());
    }

    [Fact]
    public void EscapePausesWithTheMenuAndResumeGameResumes()
    {
        Session s = Play.Start();
        s.Do("press escape");
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("text PausedText", Session.Screen());
        // A click command names the object and then the method to call on it.
        s.Do("click SceneManagement ResumeGame");
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain("PausedText", Session.Screen());
    }

    [Fact]
    public void HoldingTabShowsTheKeyBindsUntilReleased()
    {
        Session s = Play.Start();
        s.Do("hold tab");
        Assert.Contains("text KeyBindsText", Session.Screen());
        s.Do("release tab");
        Assert.DoesNotContain("KeyBindsText", Session.Screen());
    }

    [Fact]
    public void KOpensTheSkillTreePausedAndClosesIt()
    {
        Session s = Play.Start();
        s.Do("press k");
        // Opening the tree shows 1 skill point and pauses the game.
        Assert.Contains("text SPAmountText: 1", Session.Screen());
        Assert.Equal(0, Time.timeScale);
        s.Do("press k");
        Assert.DoesNotContain("SPAmountText", Session.Screen());
        Assert.Equal(1, Time.timeScale);
        // Reopens the tree, opens the SwordSpin page and buys the first of 3 levels.
        s.Do("press k", "click SwordSpinPage SetActive", "click Cyclone_OneManArmy Upgrade");
        Assert.Contains("text Cyclone_OneManArmyLevel: 1/3", Session.Screen());
    }

    [Fact]
    public void WithTheEmptySecondarySlotThePlayerStillWalks()
    {
        Session s = Play.Start();
        int exceptions = 0;
        // Counts only messages logged with LogType.Exception.
        System.Action<string, string, LogType> count = (text, stack, type) => exceptions += type == LogType.Exception ? 1 : 0;
        Application.logMessageReceived += count;
        s.Do("press 6", "hold d", "wait 1", "release d");
        // Application.logMessageReceived is static, so the handler is removed before later tests
        // run.
        Application.logMessageReceived -= count;
        Assert.Contains("image SlotEmpty/Highlight", Session.Screen());
        Assert.InRange(PlayerController.Instance.transform.position.x, 5.5f, 6.5f);
        Assert.Equal(0, exceptions);
    }

    [Fact]
    public void NearTheShopkeeperEOpensTheShopAndCloseShopClosesIt()
    {
        Session s = Play.Start();
        // Far from the shopkeeper, E must open nothing.
        s.Do("press e");
        Assert.DoesNotContain("GoldAmountText", Session.Screen());
        // D is held the whole time and W for the first 0.5 s, moving up and right toward the
        // shopkeeper.
        s.Do("hold d", "hold w", "wait 0.5", "release w", "wait 0.5", "release d", "wait 0.1");
        Assert.Contains("text ShopkeeperText", Session.Screen());
        s.Do("press e");
        Assert.Contains("text GoldAmountText: 0", Session.Screen());
        s.Do("click CloseShopButton CloseShop");
        Assert.DoesNotContain("GoldAmountText", Session.Screen());
        Assert.Contains("text HPNumberText", Session.Screen());
    }

    [Fact]
    public void NumberKeysAndTheWheelSwitchTheWeapon()
    {
        Session s = Play.Start();
        Assert.Contains("sprite Sword(Clone)", Session.Screen());
        s.Do("press 2");
        Assert.Contains("sprite Bow(Clone)", Session.Screen());
        Assert.Contains("image SlotBow/Highlight", Session.Screen());
        s.Do("wait 0.1");
        // The old weapon's sprite is still listed straight after the switch and gone after 0.1 s.
        Assert.DoesNotContain("Sword(Clone)", Session.Screen());
        // Scrolling by -2 moves from the Bow to the Staff.
        s.Do("scroll -2", "wait 0.1");
        Assert.Contains("sprite Staff(Clone)", Session.Screen());
        Assert.Contains("image SlotStaff/Highlight", Session.Screen());
    }
}
