/*
 * Unity component that runs every registered test suite once when it starts and tallies the
 * results. Start launches RunAllTests, which waits on each suite's coroutine in turn so suites
 * never overlap. Each suite calls LogTestResult, which counts passes and failures and appends the
 * name of each failure to outputText. After the last suite, the totals go to the console and, when
 * outputText is assigned, to the screen.
 */
using UnityEngine;
using TMPro;
using System.Collections;

public class SimpleTestRunner : MonoBehaviour
{
    /// <summary>
    /// Optional: every write checks it first, so results still reach the console when it is
    /// unassigned.
    /// </summary>
    public TMP_Text outputText;
    private int passedTests = 0;
    private int failedTests = 0;

    void Start()
    {
        StartCoroutine(RunAllTests());
    }

    IEnumerator RunAllTests()
    {
        Debug.Log("Starting tests...");
        if (outputText)
        {
            outputText.text = "Running tests...\n";
        }
        
        if (outputText)
        {
            // This assignment replaces the text set just above, leaving a header under which
            // LogTestResult appends one line per failure.
            outputText.text = "FAILED TESTS:\n";
        }

        // Each yield waits for that suite's coroutine to finish before the next one starts;
        // PlayerHealthTests runs last.
        yield return StartCoroutine(EnemyPathFindingTests.RunTests(this));
        yield return StartCoroutine(ClothingInfoTests.RunTests(this));
        yield return StartCoroutine(WeaponInfoTests.RunTests(this));
        yield return StartCoroutine(UpgradeClothingTests.RunTests(this));
        yield return StartCoroutine(UpgradeWeaponTests.RunTests(this));
        yield return StartCoroutine(ActiveInventoryTests.RunTests(this));
        yield return StartCoroutine(EnemyHealthTests.RunTests(this));
        yield return StartCoroutine(EnemyAITests.RunTests(this));
        yield return StartCoroutine(PlayerControllerTests.RunTests(this));
        yield return StartCoroutine(PlayerHealthTests.RunTests(this));

        // The totals include every LogTestResult call from all suites, for example 40 passed and 2
        // failed.
        string result = $"Tests completed: {passedTests} passed, {failedTests} failed";
        Debug.Log(result);
        
        if (outputText)
        {
            outputText.text += "\n" + result;
        }
        
        if (outputText)
        {
            outputText.text += "\n\nMORE INFORMATION IN CONSOLE.";
        }
    }

    /// <summary>
    /// Passes go only to the console; failures are logged as errors and also appended to
    /// outputText.
    /// </summary>
    public void LogTestResult(string testName, bool passed)
    {
        if (passed)
        {
            passedTests++;
            Debug.Log($"PASS: {testName}");
        }
        else
        {
            failedTests++;
            Debug.LogError($"FAIL: {testName}");
            if (outputText)
            {
                outputText.text += $"FAIL: {testName}\n";
            }
        }
    }
}
