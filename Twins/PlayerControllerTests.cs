/*
 * Runs as a coroutine from the test runner. It logs its start and end, then yields once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using TMPro;

public static class PlayerControllerTests
{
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

    public static IEnumerator RunTests(SimpleTestRunner runner)
    {
        Debug.Log("Starting PlayerController tests...");

        Debug.Log("End of PlayerController tests.");
        yield return null;
    }
}
