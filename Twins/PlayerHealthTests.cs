/*
 * Builds the player-health test scene step by step, yielding between steps. It adds the shared
 * singletons, then the game managers, then the UI objects, and last the player object. The player
 * comes last so that its components' Awake can find the managers and UI that already exist. It
 * logs start and end and reports no results.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public static class PlayerHealthTests
{
    /// <summary>
    /// An IWeapon that does nothing, with null info, for tests that need a weapon object.
    /// </summary>
    private class TestWeapon : MonoBehaviour, IWeapon
    {
        public WeaponInfo GetWeaponInfo() { return null; }

        public void Attack()
        {
        }

        public void AttackSpecial()
        {
        }
    }
    /// <summary>
    /// A skill stub that always reports it can be used.
    /// </summary>
    private class TestSecondChanceSkill : ISkill
    {
        public bool CanUseSkill()
        {
            return true;
        }
    }

    public static IEnumerator RunTests(SimpleTestRunner runner)
    {
        Debug.Log("Starting PlayerHealth tests...");

        // Setup required singletons for the test
        yield return TestUtils.SetupRequiredSingletons();
        yield return TestUtils.SetupPlayerTestGameManagers(); // also awakes included singletons
        yield return TestUtils.SetupPlayerTestUIObjects();

        // Set up the player with the health component
        yield return TestUtils.SetupPlayerSingletons();

        Debug.Log("End of PlayerHealth tests.");
    }

}
