/*
 * Runs as a coroutine from the test runner. It builds the shared singletons and logs its start and
 * end, and it reports no results.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public static class ClothingInfoTests
{
    public static IEnumerator RunTests(SimpleTestRunner runner)
    {
        Debug.Log("Starting ClothingInfo tests...");

        yield return TestUtils.SetupRequiredSingletons(); // also awakens all

        
        Debug.Log("End of ClothingInfo tests.");
    }

}
