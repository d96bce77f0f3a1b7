/*
 * Builds its test scene entirely in code: plain GameObjects get WeaponManager, WeaponInfo,
 * WeaponsUI, UpgradeWeapon and WeaponAndClothingManager components, wired together by field
 * assignment. It then calls OpenChest and the chest getters and reports their effects through
 * runner.expect. Four scenarios run in order: two identical WeaponInfo objects are compared, a
 * chest is opened while the player's sword is marked as already upgraded, the chest's child
 * WeaponInfo is read back, and a second chest is opened against a basic bow. Every check runs
 * synchronously, and the coroutine yields only once, at the end.
 */
using System.Collections;
using UnityEngine;

public static class UpgradeWeaponTests
{
    public static IEnumerator RunTests(SimpleTestRunner runner)
    {
        runner.PrintCategory("UpgradeWeapon / WeaponInfo -- should match");

        // Stat rows are compared by position only; each object below gets a Clone of a row, so a
        // write through one object never changes the shared source arrays or another object's
        // copy.
        float[] weapon3Stats = { 120f, 30f, 200f, 6f, -0.2f };
        float[] weapon4Stats = { 170f, 35f, 230f, 6f, -0.2f };
        float[] weapon5Stats = { 220f, 40f, 260f, 7f, -0.2f };
        float[] handSwordStats = { 40f, 20f, 190f, 5f, -0.15f };
        float[] swordStats = { 80f, 25f, 170f, 5f, -0.2f };
        float[] basicBowStats = { 40f, 25f, 15f, 200f, 5f, -0.15f };

        WeaponManager realWeaponManager = new GameObject("WeaponManager").AddComponent<WeaponManager>();
        // Both managers are handed the same three array instances rather than clones, so a write
        // to a tier row through either manager shows up in the other.
        realWeaponManager.weapon3Stats = weapon3Stats;
        realWeaponManager.weapon4Stats = weapon4Stats;
        realWeaponManager.weapon5Stats = weapon5Stats;

        WeaponManager fakeWeaponManager = new GameObject("FakeWeaponManager").AddComponent<WeaponManager>();
        fakeWeaponManager.weapon3Stats = weapon3Stats;
        fakeWeaponManager.weapon4Stats = weapon4Stats;
        fakeWeaponManager.weapon5Stats = weapon5Stats;

        // Clone of the "real" weapon3 -> a match for what WeaponInfo is compared against.
        GameObject weapon3 = new GameObject("Weapon3");
        // weapon3 carries its own WeaponManager that points back to realWeaponManager and holds a
        // copy of the tier-three row; both WeaponInfo objects below and both chests use it.
        WeaponManager weapon3_WM = weapon3.AddComponent<WeaponManager>();
        weapon3_WM.weaponManager = realWeaponManager;
        weapon3_WM.weaponStats = (float[])weapon3Stats.Clone();
        weapon3_WM.type = WeaponManager.WeaponType.Sword;

        // ---- WeaponInfo: identical stats -> Equals/== true and weaponIsAtTop == true.
        GameObject weaponInfoObject = new GameObject("WeaponInfoObject");
        WeaponInfo weaponInfo = weaponInfoObject.AddComponent<WeaponInfo>();
        weaponInfo.type = WeaponInfo.WeaponType.Sword;
        weaponInfo.statsList = (float[])weapon3Stats.Clone();
        weaponInfo.weaponManager = weapon3_WM;

        WeaponInfo weaponInfo2 = new GameObject("WeaponInfo2").AddComponent<WeaponInfo>();
        weaponInfo2.type = WeaponInfo.WeaponType.Sword;
        weaponInfo2.statsList = (float[])weapon3Stats.Clone();
        weaponInfo2.weaponManager = weapon3_WM;

        // The two WeaponInfo objects share type and manager and hold separate array instances with
        // equal contents, so this check passes only if Equals does not depend on the arrays being
        // the same object.
        runner.expect("WeaponInfo: Equals() returns true for identical sword stats",
            true,
            weaponInfo.Equals(weaponInfo2));
        // weaponIsAtTop is never assigned on weaponInfo here, so the expected true has to come
        // from WeaponInfo itself, with its row equal to weapon3Stats.
        runner.expect("WeaponInfo: weaponIsAtTop is true when stats match its type's top stats",
            true,
            weaponInfo.weaponIsAtTop);

        // ---- UpgradeWeapon (Hand Sword, player opens the chest already upgraded).
        GameObject playerWeaponUIObj = new GameObject("DynamicWeapon");
        playerWeaponUIObj.AddComponent<SpriteRenderer>();
        WeaponsUI playerUI = playerWeaponUIObj.AddComponent<WeaponsUI>();
        playerUI.weaponType = WeaponsUI.WeaponType.Sword;
        playerUI.weaponIcon = Resources.Load<Sprite>("Pink Jewel Knife 16x16");

        GameObject upgradeWeaponObj = new GameObject("Upgrade Weapon");
        upgradeWeaponObj.AddComponent<SpriteRenderer>();
        UpgradeWeapon upgradeWeapon = upgradeWeaponObj.AddComponent<UpgradeWeapon>();
        upgradeWeapon.pickupWeapon = weapon3;
        upgradeWeapon.pickedUponWeaponUI = playerUI;
        upgradeWeapon.type = UpgradeWeapon.UpgradeType.Weapon;

        // Player's sword statsList points at Hand Sword (already upgraded -> weaponIsAtTop == true).
        WeaponInfo incomingWeaponInfo = new GameObject("IncomingWeaponInfo").AddComponent<WeaponInfo>();
        incomingWeaponInfo.type = WeaponInfo.WeaponType.Sword;
        incomingWeaponInfo.statsList = (float[])handSwordStats.Clone();
        // Set directly, so the chest sees the player's equipped sword as already upgraded, which
        // is the case this section covers.
        incomingWeaponInfo.weaponIsAtTop = true;

        GameObject pickedUpWeaponManagerObj = new GameObject("PlayerWeaponManager");
        WeaponManager pickedUpWeaponManager = pickedUpWeaponManagerObj.AddComponent<WeaponManager>();
        pickedUpWeaponManager.weaponStats = (float[])handSwordStats.Clone();
        pickedUpWeaponManager.weaponInfo = incomingWeaponInfo;
        pickedUpWeaponManager.type = WeaponManager.WeaponType.Sword;

        WeaponAndClothingManager wrManager = new GameObject("WeaponAndClothingManager").AddComponent<WeaponAndClothingManager>();
        // wrManager and pickedUpWeaponManager point at the same incomingWeaponInfo instance, so a
        // type written through either one is what the check on wrManager.weaponInfo.type reads.
        wrManager.currentlyEquippedWeapon = pickedUpWeaponManager;
        wrManager.weaponInfo = incomingWeaponInfo;

        // The flag is static, so this write clears it for every reader and gives OpenChest a state
        // with no save loaded this session.
        if (Singleton<SessionManager>.Instance != null)
        {
            SessionManager.hasLoadedSaveThisSession = false;
        }

        // No frame passes between OpenChest and the checks below, so they see only what the call
        // changes synchronously.
        upgradeWeapon.OpenChest();

        runner.expect("UpgradeWeapon: OpenChest with already-upgraded weapon disables the chest's SpriteRenderer",
            false,
            upgradeWeapon.GetComponent<SpriteRenderer>().enabled);

        runner.expect("UpgradeWeapon: OpenChest with already-upgraded weapon swaps in the new weapon's icon sprite",
            true,
            playerUI.GetComponent<SpriteRenderer>().sprite != null);

        runner.expect("UpgradeWeapon: OpenChest overwrites the player's info.type with the picked-up weapon's type",
            WeaponInfo.WeaponType.Sword,
            wrManager.weaponInfo.type);

        // ---- UpgradeWeapon.GetWeaponInfo / GetWeaponType.
        GameObject weaponInfoChildObj = new GameObject("WeaponInfoChild");
        // Parenting under the chest puts this WeaponInfo in the chest's child hierarchy, where
        // GetWeaponInfo and GetWeaponType are expected to find it.
        weaponInfoChildObj.transform.SetParent(upgradeWeaponObj.transform);
        WeaponInfo chestWeaponInfo = weaponInfoChildObj.AddComponent<WeaponInfo>();
        chestWeaponInfo.type = WeaponInfo.WeaponType.Sword;
        chestWeaponInfo.statsList = (float[])swordStats.Clone();

        WeaponInfo retrievedInfo = upgradeWeapon.GetWeaponInfo();
        runner.expect("UpgradeWeapon.GetWeaponInfo returns the child WeaponInfo component's statsList",
            swordStats,
            retrievedInfo != null ? retrievedInfo.statsList : null);

        runner.expect("UpgradeWeapon.GetWeaponType reflects the child WeaponInfo's weapon type",
            WeaponInfo.WeaponType.Sword,
            upgradeWeapon.GetWeaponType());

        // ---- UpgradeWeapon (basic Bow) when the player's bow is more upgraded.
        GameObject playerBowUIObj = new GameObject("PlayerWeaponUI");
        playerBowUIObj.AddComponent<SpriteRenderer>();
        WeaponsUI playerBowUI = playerBowUIObj.AddComponent<WeaponsUI>();
        playerBowUI.weaponType = WeaponsUI.WeaponType.Bow;
        playerBowUI.weaponIcon = Resources.Load<Sprite>("Pink Jewel Knife 16x16");

        PlayerController bowPlayer = new GameObject("Player").AddComponent<PlayerController>();
        // The player is tagged and given a WeaponIconFlip, so the bow scenario has icon fields
        // that can be inspected after the chest opens.
        bowPlayer.gameObject.tag = "Player";

        WeaponIconFlip bowPlayerFlip = new GameObject("Bow").AddComponent<WeaponIconFlip>();
        bowPlayerFlip.spriteRenderer = playerBowUIObj.AddComponent<SpriteRenderer>();
        // All four icon fields start null; the last two checks expect OpenChest to leave
        // straightIcon and diagonalIcon unchanged.
        bowPlayerFlip.diagonalIconUp = null;
        bowPlayerFlip.diagonalIconDown = null;
        bowPlayerFlip.straightIcon = null;
        bowPlayerFlip.diagonalIcon = null;
        bowPlayer.weaponIconFlip = bowPlayerFlip;

        GameObject upgradeBowObj = new GameObject("Upgrade Bow");
        upgradeBowObj.AddComponent<SpriteRenderer>();
        UpgradeWeapon upgradeBow = upgradeBowObj.AddComponent<UpgradeWeapon>();
        // The same weapon3 object is the pickup for both chests, so this scenario starts from
        // whatever state the first OpenChest left on it.
        upgradeBow.pickupWeapon = weapon3;
        upgradeBow.pickedUponWeaponUI = playerBowUI;
        upgradeBow.type = UpgradeWeapon.UpgradeType.Weapon;

        WeaponInfo bowIncomingWeaponInfo = new GameObject("BowIncomingWeaponInfo").AddComponent<WeaponInfo>();
        bowIncomingWeaponInfo.type = WeaponInfo.WeaponType.Bow;
        bowIncomingWeaponInfo.statsList = (float[])basicBowStats.Clone();

        WeaponManager bowPickedUpWeaponManager = new GameObject("PlayerBowManager").AddComponent<WeaponManager>();
        bowPickedUpWeaponManager.weaponStats = (float[])basicBowStats.Clone();
        bowPickedUpWeaponManager.weaponInfo = bowIncomingWeaponInfo;
        bowPickedUpWeaponManager.type = WeaponManager.WeaponType.Bow;

        WeaponAndClothingManager bowWrManager = new GameObject("BowWRManager").AddComponent<WeaponAndClothingManager>();
        bowWrManager.currentlyEquippedWeapon = bowPickedUpWeaponManager;
        // As in the sword case, bowWrManager and the bow manager share one WeaponInfo, whose type
        // starts as Bow and is expected to stay Bow after OpenChest.
        bowWrManager.weaponInfo = bowIncomingWeaponInfo;

        upgradeBow.OpenChest();

        runner.expect("UpgradeWeapon: OpenChest with weaker basic bow disables the chest's Collider2D",
            false,
            upgradeBow.GetComponent<Collider2D>().enabled);

        runner.expect("UpgradeWeapon: OpenChest with weaker basic bow leaves the chest's own SpriteRenderer enabled",
            true,
            upgradeBow.GetComponent<SpriteRenderer>().enabled);

        // weaponsUI is never assigned on bowWrManager here, so this check expects the link to be
        // empty once OpenChest returns.
        runner.expect("UpgradeWeapon: OpenChest with weaker basic bow clears the player's weaponsUI link",
            null,
            bowWrManager.weaponsUI);

        runner.expect("UpgradeWeapon: OpenChest with weaker basic bow does NOT overwrite the player's info.type",
            WeaponInfo.WeaponType.Bow,
            bowWrManager.weaponInfo.type);

        runner.expect("UpgradeWeapon: OpenChest with weaker basic bow swaps in the new weapon's icon sprite",
            true,
            playerBowUI.GetComponent<SpriteRenderer>().sprite != null);

        runner.expect("UpgradeWeapon: OpenChest with weaker basic bow leaves straightIcon at its default (null)",
            null,
            bowPlayerFlip.straightIcon);

        runner.expect("UpgradeWeapon: OpenChest with weaker basic bow leaves diagonalIcon at its default (null)",
            null,
            bowPlayerFlip.diagonalIcon);

        // This is the only yield: 0.1 seconds of scaled time pass before control returns to the
        // runner.
        yield return new WaitForSeconds(0.1f);
    }
}
