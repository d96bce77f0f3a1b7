/*
 * Runs as a coroutine from the test runner. It logs its start and end, then yields once so the
 * runner can step through it.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public static class EnemyPathFindingTests
{
    public static IEnumerator RunTests(SimpleTestRunner runner)
    {
        Debug.Log("Starting EnemyPathFinding tests...");

        Debug.Log("End of EnemyPathFinding tests.");
        yield return null;
    }

}
