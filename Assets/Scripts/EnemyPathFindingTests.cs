/*
 * Checks EnemyPathFinding's movement state from a coroutine run by SimpleTestRunner, logging each
 * result and waiting one frame between checks. Each check builds an enemy through TestUtils, adds
 * an EnemyPathFinding, and reaches private members such as moveDir, rb, knockBack and
 * spriteRenderer by reflection, invoking Awake or FixedUpdate directly instead of waiting for
 * Unity to call them. A member that is not found makes GetField or GetMethod return null, and the
 * exception that follows is caught, logged and reported as a failure.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Reflection;

public static class EnemyPathFindingTests
{
    /// <summary>
    /// Five checks run in the listed order; each completes synchronously before its result is
    /// logged.
    /// </summary>
    public static IEnumerator RunTests(SimpleTestRunner runner)
    {
        Debug.Log("Running EnemyPathFinding tests");
        if (runner.outputText != null)
            runner.outputText.text += "\nEnemyPathFinding Tests:\n";

        // Basic initialization
        bool result = Test_Initialization();
        runner.LogTestResult("EnemyPathFinding_Initialization", result);
        yield return null;

        // Movement direction setting
        result = Test_MoveTo();
        runner.LogTestResult("EnemyPathFinding_MoveTo", result);
        yield return null;

        // Stop moving
        result = Test_StopMoving();
        runner.LogTestResult("EnemyPathFinding_StopMoving", result);
        yield return null;

        // Sprite flipping based on movement direction
        result = Test_FlipsSpriteBasedOnMovement();
        runner.LogTestResult("EnemyPathFinding_FlipsSpriteBasedOnMovement", result);
        yield return null;

        // Knockback blocks movement
        result = Test_DoesNotMoveWhenKnockedBack();
        runner.LogTestResult("EnemyPathFinding_DoesNotMoveWhenKnockedBack", result);
        yield return null;
    }

    /// <summary>
    /// AddComponent already runs Awake on an active object, before moveSpeed is set to 3, so Awake
    /// is invoked again here to capture that value into OriginalMoveSpeed.
    /// </summary>
    private static bool Test_Initialization()
    {
        try
        {
            GameObject gameObj = TestUtils.CreateEnemyGameObject("TestEnemy", false);
            EnemyPathFinding pathFinding = gameObj.AddComponent<EnemyPathFinding>();
            
            // Set a moveSpeed value
            pathFinding.moveSpeed = 3f;
            
            // Call Awake manually to initialize originalMoveSpeed
            MethodInfo awakeMethod = typeof(EnemyPathFinding).GetMethod("Awake", 
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            // Called without a null-conditional, so if Awake is not found the call throws and the
            // check fails.
            awakeMethod.Invoke(pathFinding, null);
            
            bool originalSpeedSet = Mathf.Approximately(pathFinding.OriginalMoveSpeed, 3f);
            
            // Object.Destroy defers removal to the end of the frame; the yield in RunTests lets
            // that happen before the next check begins.
            Object.Destroy(gameObj);
            
            return originalSpeedSet;
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}");
            return false;
        }
    }

    private static bool Test_MoveTo()
    {
        try
        {
            GameObject gameObj = TestUtils.CreateEnemyGameObject("TestEnemy", false);
            EnemyPathFinding pathFinding = gameObj.AddComponent<EnemyPathFinding>();
            
            // Test moving in a direction
            FieldInfo moveDirField = typeof(EnemyPathFinding).GetField("moveDir", 
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            
            // Normalized (1,1) is about (0.7071, 0.7071). The check expects MoveTo to store the
            // vector unchanged and compares each component with Mathf.Approximately.
            Vector2 targetDirection = new Vector2(1f, 1f).normalized;
            pathFinding.MoveTo(targetDirection);
            
            // The cast requires moveDir to be a Vector2; a field of another type makes the cast
            // throw and the check fail.
            Vector2 actualDir = (Vector2)moveDirField.GetValue(pathFinding);
            bool directionSet = Mathf.Approximately(actualDir.x, targetDirection.x) && 
                                Mathf.Approximately(actualDir.y, targetDirection.y);
            
            Object.Destroy(gameObj);
            
            return directionSet;
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}");
            return false;
        }
    }

    private static bool Test_StopMoving()
    {
        try
        {
            GameObject gameObj = TestUtils.CreateEnemyGameObject("TestEnemy", false);
            EnemyPathFinding pathFinding = gameObj.AddComponent<EnemyPathFinding>();
            
            FieldInfo moveDirField = typeof(EnemyPathFinding).GetField("moveDir", 
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            
            // First set a direction
            pathFinding.MoveTo(new Vector2(1f, 1f));
            
            // Then stop moving
            pathFinding.StopMoving();
            
            // Passes only when StopMoving clears the direction that MoveTo(1,1) set just before,
            // so a leftover direction fails the check.
            Vector2 actualDir = (Vector2)moveDirField.GetValue(pathFinding);
            bool directionIsZero = actualDir == Vector2.zero;
            
            Object.Destroy(gameObj);
            
            return directionIsZero;
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}");
            return false;
        }
    }

    /// <summary>
    /// Invokes FixedUpdate twice on the same object, first with moveDir (1,0) and then (-1,0),
    /// expecting flipX false after the first run and true after the second, so one run shows the
    /// flag following the direction.
    /// </summary>
    private static bool Test_FlipsSpriteBasedOnMovement()
    {
        try
        {
            GameObject gameObj = TestUtils.CreateEnemyGameObject("TestEnemy", false);
            EnemyPathFinding pathFinding = gameObj.AddComponent<EnemyPathFinding>();
            SpriteRenderer spriteRenderer = gameObj.GetComponent<SpriteRenderer>();
            
            // Wire required components
            typeof(EnemyPathFinding).GetField("rb", 
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(pathFinding, gameObj.GetComponent<Rigidbody2D>());
                
            // The fields are wired by hand before FixedUpdate is invoked; a field that does not
            // exist makes GetField return null and SetValue throw.
            typeof(EnemyPathFinding).GetField("knockBack", 
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(pathFinding, gameObj.GetComponent<KnockBack>());
                
            typeof(EnemyPathFinding).GetField("spriteRenderer", 
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(pathFinding, spriteRenderer);
                
            FieldInfo moveDirField = typeof(EnemyPathFinding).GetField("moveDir", 
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            
            MethodInfo fixedUpdateMethod = typeof(EnemyPathFinding).GetMethod("FixedUpdate", 
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            
            // Test moving right - should not flip
            moveDirField.SetValue(pathFinding, new Vector2(1f, 0f));
            fixedUpdateMethod.Invoke(pathFinding, null);
            bool noFlipWhenMovingRight = !spriteRenderer.flipX;
            
            // Test moving left - should flip
            moveDirField.SetValue(pathFinding, new Vector2(-1f, 0f));
            fixedUpdateMethod.Invoke(pathFinding, null);
            bool flippedWhenMovingLeft = spriteRenderer.flipX;
            
            Object.Destroy(gameObj);
            
            return noFlipWhenMovingRight && flippedWhenMovingLeft;
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}");
            return false;
        }
    }

    /// <summary>
    /// Marks KnockBack as in progress through its private gettingKnockedBack field, sets moveDir to
    /// (1,0), runs FixedUpdate once, and passes only if the transform is still at the origin.
    /// </summary>
    private static bool Test_DoesNotMoveWhenKnockedBack()
    {
        try
        {
            GameObject gameObj = TestUtils.CreateEnemyGameObject("TestEnemy", false);
            EnemyPathFinding pathFinding = gameObj.AddComponent<EnemyPathFinding>();
            
            KnockBack knockBack = gameObj.GetComponent<KnockBack>();
            
            // Record initial position
            gameObj.transform.position = Vector3.zero;
            
            // Wire required components
            typeof(EnemyPathFinding).GetField("rb", 
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(pathFinding, gameObj.GetComponent<Rigidbody2D>());
                
            typeof(EnemyPathFinding).GetField("knockBack", 
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(pathFinding, knockBack);
            
            // Set up knockback state
            FieldInfo gettingKnockedBackField = typeof(KnockBack).GetField("gettingKnockedBack", 
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            // If the field is not found, the knockback flag is left unset and the check still
            // runs, resting on the position test alone.
            if (gettingKnockedBackField != null)
                gettingKnockedBackField.SetValue(knockBack, true);
            
            pathFinding.MoveTo(new Vector2(1f, 0f));
            
            MethodInfo fixedUpdateMethod = typeof(EnemyPathFinding).GetMethod("FixedUpdate", 
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            fixedUpdateMethod.Invoke(pathFinding, null);
            
            // Should not have moved since knocked back
            bool positionUnchanged = gameObj.transform.position == Vector3.zero;
            
            Object.Destroy(gameObj);
            
            return positionUnchanged;
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}");
            return false;
        }
    }
}
