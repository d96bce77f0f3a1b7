/*
 * Reports test results: each one is logged to the console and added as a line of outputText. Awake
 * clears outputText first.
 */
using UnityEngine;
using TMPro;

public class SimpleTestRunner : MonoBehaviour
{
    public TMP_Text outputText;

    void Awake()
    {
        outputText.text = "";
    }

    void Start()
    {

    }

    public void LogTestResult(string testName, bool passed)
    {
        // A false value prints FAILED. There is no third state for skipped tests.
        string result = passed ? "✓ PASSED" : "✗ FAILED";
        
        Debug.Log($"{testName}: {result}");
        outputText.text += $"{testName}: {result}" + "\n";
    }
}
