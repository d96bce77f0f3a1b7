/*
 * Runs as a coroutine from the test runner. It logs its start and end, then yields once so the
 * runner can step it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public static class EnemyAITests
{
    public static IEnumerator RunTests(SimpleTestRunner runner)
    {
        Debug.Log("Starting EnemyAI tests...");

        Debug.Log("End of EnemyAI tests.");
        yield return null;
    }

}
