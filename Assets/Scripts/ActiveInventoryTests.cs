/*
 * Checks the four slot highlights of an active-inventory object built by
 * TestUtils.CreateActiveInventoryGameObject by toggling them directly with SetActive and reading
 * activeSelf back. RunTests is a coroutine driven by SimpleTestRunner. It appends a section
 * header, runs each test synchronously, reports each boolean through runner.LogTestResult, and
 * yields one frame between tests. Each test builds its own object and destroys it in a finally
 * block, so no state carries from one test to the next. Any exception, including GetChild on a
 * missing child, is logged and counted as a failure.
 */
using System.Collections;
using UnityEngine;

public static class ActiveInventoryTests
{
    public static IEnumerator RunTests(SimpleTestRunner runner)
    {
        Debug.Log("Running ActiveInventory tests");
        // The implicit Unity object check skips the header when no output text component is
        // assigned; results are still logged through the runner.
        if (runner.outputText)
        {
            runner.outputText.text += "\nActiveInventory Tests:\n";
        }

        bool result = Test_HighlightFunctionality();
        runner.LogTestResult("ActiveInventory_HighlightFunctionality", result);
        yield return null;

        result = Test_DisableHighlightFunctionality();
        runner.LogTestResult("ActiveInventory_DisableHighlightFunctionality", result);
        yield return null;
    }

    /// <summary>
    /// Expects slot i's highlight at transform.GetChild(i).GetChild(0) for i from 0 to 3, so the
    /// built object needs at least four children, each with its own first child.
    /// </summary>
    private static bool Test_HighlightFunctionality()
    {
        GameObject activeInventoryObj = null;

        try
        {
            activeInventoryObj = TestUtils.CreateActiveInventoryGameObject();
            if (activeInventoryObj == null)
            {
                return false;
            }
            bool initiallyAllOff = true;
            for (int i = 0; i < 4; i++)
            {
                if (activeInventoryObj.transform.GetChild(i).GetChild(0).gameObject.activeSelf)
                {
                    initiallyAllOff = false;
                    break;
                }
            }
            if (!initiallyAllOff)
            {
                Debug.LogError("Not all highlights were initially inactive");
                return false;
            }
            // Turning on slot 0 must leave slots 1 to 3 off; the test passes only if both
            // conditions hold.
            activeInventoryObj.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            bool firstHighlightActive = activeInventoryObj.transform.GetChild(0).GetChild(0).gameObject.activeSelf;
            bool otherHighlightsInactive = true;
            for (int i = 1; i < 4; i++)
            {
                if (activeInventoryObj.transform.GetChild(i).GetChild(0).gameObject.activeSelf)
                {
                    otherHighlightsInactive = false;
                    break;
                }
            }
            return firstHighlightActive && otherHighlightsInactive;
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}\n{ex.StackTrace}");
            return false;
        }
        finally
        {
            if (activeInventoryObj != null)
            {
                // DestroyImmediate removes the object at once rather than at the end of the frame,
                // so the next test starts with no leftover hierarchy.
                Object.DestroyImmediate(activeInventoryObj);
            }
        }
    }

    /// <summary>
    /// Turns all four highlights on, confirms that, then turns them all off; a failed activation is
    /// reported separately before the off check runs.
    /// </summary>
    private static bool Test_DisableHighlightFunctionality()
    {
        GameObject activeInventoryObj = null;

        try
        {
            activeInventoryObj = TestUtils.CreateActiveInventoryGameObject();
            if (activeInventoryObj == null)
            {
                return false;
            }
            for (int i = 0; i < 4; i++)
            {
                activeInventoryObj.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
            }
            bool allOn = true;
            for (int i = 0; i < 4; i++)
            {
                if (!activeInventoryObj.transform.GetChild(i).GetChild(0).gameObject.activeSelf)
                {
                    allOn = false;
                    break;
                }
            }
            if (!allOn)
            {
                Debug.LogError("Failed to activate all highlights");
                return false;
            }
            for (int i = 0; i < 4; i++)
            {
                activeInventoryObj.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
            }
            bool allOff = true;
            for (int i = 0; i < 4; i++)
            {
                if (activeInventoryObj.transform.GetChild(i).GetChild(0).gameObject.activeSelf)
                {
                    allOff = false;
                    break;
                }
            }
            return allOff;
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}\n{ex.StackTrace}");
            return false;
        }
        finally
        {
            if (activeInventoryObj != null)
            {
                Object.DestroyImmediate(activeInventoryObj);
            }
        }
    }
}
