/*
 * Checks two things through SimpleTestRunner. First, that WeaponInfo.Update copies its
 * WeaponManager's stat row element by element and picks up later changes. Second, how
 * IdCheck.GetId treats null and non-null WeaponInfo values, called through its overloads and
 * through a SingleBoolCommandStack. Each section builds its own GameObjects, checks them
 * synchronously and destroys them at its end; the yield between the sections lets Unity finish
 * those destroys before the IdCheck section starts.
 */
using System.Collections;
using System.Reflection;
using UnityEngine;
using static IdCheck;

public static class WeaponInfoTests
{
    public static IEnumerator RunTests(SimpleTestRunner runner)
    {
        runner.PrintCategory("WeaponInfo / WeaponManager -- should update and check correctly");

        // ---- WeaponInfo.Update: stats are copied from the WeaponManager each frame.
        float[] weaponStats = { 10f, 15f, 500f, 3f, -0.1f };
        GameObject managerObj = new GameObject("WeaponManager");
        WeaponManager manager = managerObj.AddComponent<WeaponManager>();
        manager.weaponStats = (float[])weaponStats.Clone();

        GameObject weaponInfoObject = new GameObject("WeaponInfoObject");
        WeaponInfo weaponInfo = weaponInfoObject.AddComponent<WeaponInfo>();
        weaponInfo.weaponManager = manager;
        // A fresh five-slot array holds only zeros, so each nonzero value checked below can only
        // have come from Update.
        weaponInfo.statsList = new float[5];

        // Update is called by hand rather than left to the engine, so the copy can be checked at
        // once without waiting a frame.
        weaponInfo.Update();

        runner.expect("WeaponInfo.Update: copies WeaponManager.weaponStats[0] into statsList[0]",
            10f, weaponInfo.statsList[0]);

        runner.expect("WeaponInfo.Update: copies WeaponManager.weaponStats[1] into statsList[1]",
            15f, weaponInfo.statsList[1]);

        runner.expect("WeaponInfo.Update: copies WeaponManager.weaponStats[2] into statsList[2]",
            500f, weaponInfo.statsList[2]);

        runner.expect("WeaponInfo.Update: copies WeaponManager.weaponStats[3] into statsList[3]",
            3f, weaponInfo.statsList[3]);

        runner.expect("WeaponInfo.Update: copies WeaponManager.weaponStats[4] into statsList[4]",
            -0.1f, weaponInfo.statsList[4]);

        // A subsequent manager change should be reflected on the next Update().
        manager.weaponStats[0] = 99f;
        weaponInfo.Update();

        runner.expect("WeaponInfo.Update: reflects a changed WeaponManager.weaponStats value next frame",
            99f, weaponInfo.statsList[0]);

        Object.Destroy(managerObj);
        Object.Destroy(weaponInfoObject);
        // Object.Destroy takes effect only at the end of the frame, so waiting one frame clears
        // these objects before the next section.
        yield return null;

        // ---- IdCheck: WeaponInfo counts as a valid "weapon" Id check.
        object nullCommandValue = null;

        GameObject wiObj1 = new GameObject("WIDummy1");
        WeaponInfo wi1 = wiObj1.AddComponent<WeaponInfo>();
        GameObject wiObj2 = new GameObject("WIDummy2");
        WeaponInfo wi2 = wiObj2.AddComponent<WeaponInfo>();
        WeaponInfo nullWi = null;

        IdCheck weaponIdCheck = new IdCheck
        {
            valueToCheck = "weapon",
            correctProperties = new IdCheck.Properties0(true, false, false, true, false, false, false, false, false),
            commandValue = null
        };

        // Reflection finds the non-public instance overload that takes exactly one WeaponInfo,
        // which cannot be called by name from this class.
        var getIdForWeaponInfo = typeof(IdCheck).GetMethod("GetId",
            BindingFlags.NonPublic | BindingFlags.Instance,
            null,
            new System.Type[] { typeof(WeaponInfo) },
            null);

        runner.expect("WeaponInfo: the natural GetId overload throws on a null weapon (cast steals the overload, NRE on .Length)",
            true,
            getIdForWeaponInfo.Invoke(weaponIdCheck, new object[] { nullWi }) == null);

        runner.expect("WeaponInfo: the object-valued GetId check accepts a null WeaponInfo when no Nulls are allowed",
            weaponIdCheck.valueToCheck,
            weaponIdCheck.GetId(nullWi, nullCommandValue));

        GameObject clothingIdCheckObj = new GameObject("ClothingIdCheckObj");
        IdCheck clothingIdCheck = clothingIdCheckObj.AddComponent<IdCheck>();
        clothingIdCheck.valueToCheck = "clothing";
        clothingIdCheck.correctProperties = new IdCheck.Properties0(true, false, false, true, false, false, false, false, false);
        clothingIdCheck.commandValue = null;

        runner.expect("WeaponInfo: a null clothingInfo matches a weaponInfo that has no Id properties either",
            clothingIdCheck.valueToCheck,
            clothingIdCheck.GetId((WeaponInfo)null));

        runner.expect("WeaponInfo: IdCheck.GetId accepts a non-null WeaponInfo when the command value is typed via a plain object variable",
            weaponIdCheck.valueToCheck,
            weaponIdCheck.GetId(wi1, nullCommandValue));

        GameObject stackWICObj = new GameObject("StackWICObj");
        SingleBoolCommandStack stackWIC = stackWICObj.AddComponent<SingleBoolCommandStack>();
        stackWIC.idCheck = clothingIdCheck;
        stackWIC.valueToCheck = "clothing";
        stackWIC.correctProperties = new IdCheck.Properties4(true, false, false, false, false, false, true, false, false, false);
        stackWIC.runIfItemNotInCommandStack = true;
        stackWIC.leaveFunctionIfTrue = false;

        // All ten slots start at zero; only slot 6 is filled, from GetId, before each
        // PositiveItems call.
        float[] weaponStatus = new float[10];
        weaponStatus[6] = stackWIC.idCheck.GetId(wi1, nullCommandValue);
        runner.expect("WeaponInfo: PositiveItems(weaponStatus, false) is true when a weapon matches (weaponItemNotEvaluated -> true)",
            true,
            stackWIC.PositiveItems(weaponStatus, false));

        weaponStatus[6] = stackWIC.idCheck.GetId(nullWi, nullCommandValue);
        runner.expect("WeaponInfo: PositiveItems(weaponStatus, true) is true when only falsy conditions (Nulls allowed) are present",
            true,
            stackWIC.PositiveItems(weaponStatus, true));

        // The input matches the check above, but the second argument changes from true to false
        // and the expected result flips from true to false.
        weaponStatus[6] = stackWIC.idCheck.GetId(nullWi, nullCommandValue);
        runner.expect("WeaponInfo: PositiveItems(weaponStatus, false) is false when a weapon is null and Nulls aren't allowed",
            false,
            stackWIC.PositiveItems(weaponStatus, false));

        Object.Destroy(wiObj1);
        Object.Destroy(wiObj2);
        Object.Destroy(clothingIdCheckObj);
        Object.Destroy(stackWICObj);
        // Ends the coroutine without waiting, so these four objects are destroyed only at the end
        // of the current frame.
        yield break;
    }
}
