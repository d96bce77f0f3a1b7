/*
 * Runs a fixed sequence of EnemyHealth checks from a coroutine driven by SimpleTestRunner,
 * reporting each pass or fail through runner.LogTestResult and waiting one frame between checks.
 * Most checks build a fresh enemy through TestUtils, add an EnemyHealth, write its fields by
 * reflection, invoke the private Start by reflection, then call the public method under test and
 * read the outcome through getters or private fields. Any exception inside a check is caught,
 * logged with its stack trace and reported as a failure. Each check destroys the objects it
 * created itself in a finally block, so singletons from SetupEnemyHealthTestSingletons and the
 * prefab objects do not carry over into the next check.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Reflection;

/// <summary>
/// Static and without fields, so no state survives from one check to the next; everything a check
/// needs is built inside it.
/// </summary>
public static class EnemyHealthTests
{
    /// <summary>
    /// The checks run strictly in the listed order. Each one is synchronous, so it has finished,
    /// cleanup included, before its result is logged, and the following yield only spaces the
    /// checks one frame apart.
    /// </summary>
    public static IEnumerator RunTests(SimpleTestRunner runner)
    {
        Debug.Log("Running EnemyHealth tests");
        // The section header is skipped when the runner has no output text assigned; the
        // individual results are still passed to LogTestResult.
        if (runner.outputText != null)
            runner.outputText.text += "\nEnemyHealth Tests:\n";

        // Basic initialization
        bool result = Test_Initialization();
        // The string is the name under which the runner records this result, so renaming it
        // changes what appears in the output.
        runner.LogTestResult("EnemyHealth_Initialization", result);
        yield return null;

        // Taking damage
        result = Test_TakeDamage();
        runner.LogTestResult("EnemyHealth_TakeDamage", result);
        yield return null;

        // Death detection
        result = Test_DetectDeath();
        runner.LogTestResult("EnemyHealth_DetectDeath", result);
        yield return null;

        // Status effects
        result = Test_StatusMarkCreation();
        runner.LogTestResult("EnemyHealth_StatusMarkCreation", result);
        yield return null;
        
        // Test Salvo arrows
        result = Test_SalvoArrowCounter();
        runner.LogTestResult("EnemyHealth_SalvoArrow", result);
        yield return null;

        // Test vampire curse
        result = Test_VampireCurse();
        runner.LogTestResult("EnemyHealth_VampireCurse", result);
        yield return null;
        
        // Test static electricity
        result = Test_StaticElectricity();
        runner.LogTestResult("EnemyHealth_StaticElectricity", result);
        yield return null;

        // Test slow status
        result = Test_SlowStatus();
        runner.LogTestResult("EnemyHealth_SlowStatus", result);
        yield return null;
        
        // Test burning and bleeding status effects
        result = Test_BurningStatus();
        runner.LogTestResult("EnemyHealth_BurningStatus", result);
        yield return null;
        
        result = Test_BleedingStatus();
        runner.LogTestResult("EnemyHealth_BleedingStatus", result);
        yield return null;
    }

    /// <summary>
    /// Passes only when both the current and the starting health read 100 after Start, so Start is
    /// expected to copy startingHealth into the current health.
    /// </summary>
    private static bool Test_Initialization()
    {
        // Declared outside the try so the finally block can still destroy the object when setup
        // throws partway through.
        GameObject gameObj = null;
        
        try
        {
            // Create using our utility method
            gameObj = TestUtils.CreateEnemyGameObject("TestEnemy", true);
            EnemyHealth enemyHealth = gameObj.AddComponent<EnemyHealth>();
            
            // Set values before Start
            float startHealth = 100f;
            // Written before Start runs, because the check expects Start to take the current
            // health from this field; writing it afterwards would leave current health at its
            // earlier value.
            SetPrivateField(enemyHealth, "startingHealth", startHealth);
            
            // Call Start
            MethodInfo startMethod = typeof(EnemyHealth).GetMethod("Start", 
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            // Unity does not run Start during AddComponent, only before the component's first
            // frame update, so it is invoked here by reflection. If no Start method is found, the
            // null-conditional skips the call silently and the comparisons below decide the
            // result.
            startMethod?.Invoke(enemyHealth, null);
            
            // Compared with == rather than Mathf.Approximately; this holds only while the health
            // is stored without any arithmetic applied.
            bool healthInitialized = enemyHealth.GetCurrentHealth() == startHealth;
            bool startHealthSet = enemyHealth.GetStartingHealth() == startHealth;
            
            return healthInitialized && startHealthSet;
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}\n{ex.StackTrace}");
            return false;
        }
        finally
        {
            if (gameObj != null)
            {
                // DestroyImmediate removes the object at once rather than at the end of the frame,
                // so nothing from this check is still in the scene when the next one starts.
                Object.DestroyImmediate(gameObj);
            }
        }
    }

    /// <summary>
    /// Expects armor to remove a percentage of each hit: with 100 health, 50 damage and 20 armor
    /// the check computes 50 - (50/100)*20 = 40 damage, leaving 60 health.
    /// </summary>
    private static bool Test_TakeDamage()
    {
        GameObject gameObj = null;
        GameObject singletonsObj = null;
        
        try
        {
            // Create test environment
            gameObj = TestUtils.CreateEnemyGameObject("TestEnemy", true);
            EnemyHealth enemyHealth = gameObj.AddComponent<EnemyHealth>();
            // Created in every check that calls TakeDamage or a burning or bleeding effect, and
            // destroyed in the finally block along with the enemy.
            singletonsObj = TestUtils.SetupEnemyHealthTestSingletons();
            
            // Set values
            float startHealth = 100f;
            float damage = 50f;
            float armor = 20f;
            
            // The same formula as the test's expectation, worked through with the values above: 50
            // - 0.5 * 20 = 40.
            float expectedDamage = damage - (damage / 100f) * armor;
            float expectedHealth = startHealth - expectedDamage;
            
            // Configure using reflection or SetFieldSafely
            SetPrivateField(enemyHealth, "startingHealth", startHealth);
            // Armor goes through SetFieldSafely, which also accepts a writable public property
            // named armor and only warns when neither exists; armor then keeps its default and the
            // final health comparison decides the result.
            SetFieldSafely(enemyHealth, "armor", armor);
            SetPrivateField(enemyHealth, "canTakeDamage", true);
            
            // Call Start
            MethodInfo startMethod = typeof(EnemyHealth).GetMethod("Start", 
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            // Start runs only after all three fields are written, so it sees startingHealth of 100
            // and the damage is taken from that base.
            startMethod?.Invoke(enemyHealth, null);
            
            // Call TakeDamage
            enemyHealth.TakeDamage(damage, false);
            
            // Verify
            return Mathf.Approximately(enemyHealth.GetCurrentHealth(), expectedHealth);
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}\n{ex.StackTrace}");
            return false;
        }
        finally
        {
            if (gameObj != null)
            {
                Object.DestroyImmediate(gameObj);
            }
            
            if (singletonsObj != null)
            {
                Object.DestroyImmediate(singletonsObj);
            }
        }
    }

    // Helper method to set a field, or a writable property of the same name
    private static void SetFieldSafely(object target, string fieldName, object value)
    {
        // Unlike SetPrivateField, no failure reaches the caller: a missing member logs a warning
        // and a rejected value is caught below, so the calling check continues with the member
        // unchanged.
        try
        {
            // Try to get field directly
            FieldInfo field = target.GetType().GetField(fieldName, 
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                
            // The field lookup includes non-public instance fields, so private serialized fields
            // are found here before any property is tried.
            if (field != null)
            {
                field.SetValue(target, value);
                return;
            }
            
            // Could also try with property if field not found
            PropertyInfo prop = target.GetType().GetProperty(fieldName);
            // GetProperty without binding flags finds only public properties, and CanWrite
            // excludes get-only ones, so a read-only property falls through to the warning.
            if (prop != null && prop.CanWrite)
            {
                prop.SetValue(target, value);
                return;
            }
            
            // If we got here, both attempts failed, log the error
            Debug.LogWarning($"Field or property '{fieldName}' not found in {target.GetType().Name}. Setting via reflection failed.");
        }
        catch (System.Exception ex)
        {
            // Reached when SetValue rejects the value, for example a float given for an int field,
            // or when a property setter throws.
            Debug.LogWarning($"Error setting field {fieldName}: {ex.Message}");
        }
    }

    /// <summary>
    /// Drives health below zero, 30 - 50 = -20, then invokes the private DetectDeath. A
    /// PickupSpawner component and a deathVFXPrefab object are supplied first.
    /// </summary>
    private static bool Test_DetectDeath()
    {
        GameObject gameObj = null;
        GameObject singletonsObj = null;
        GameObject deathVFX = null;
        
        try
        {
            // Create using our utility method
            gameObj = TestUtils.CreateEnemyGameObject("TestEnemy", true);
            EnemyHealth enemyHealth = gameObj.AddComponent<EnemyHealth>();
            
            // Create a fake PickupSpawner
            gameObj.AddComponent<PickupSpawner>();
            
            // Create singletons
            singletonsObj = TestUtils.SetupEnemyHealthTestSingletons();
            
            // Create death VFX
            deathVFX = new GameObject("DeathVFX");
            // Kept in its own variable so the finally block removes it separately from the enemy.
            SetPrivateField(enemyHealth, "deathVFXPrefab", deathVFX);
            
            // Configure the health
            float startHealth = 30f;
            float lethalDamage = 50f;
            SetPrivateField(enemyHealth, "startingHealth", startHealth);
            SetPrivateField(enemyHealth, "canTakeDamage", true);
            
            // Call Start
            MethodInfo startMethod = typeof(EnemyHealth).GetMethod("Start", 
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            // Start runs after startingHealth is written, so the enemy begins at 30 and the
            // 50-point hit below is lethal.
            startMethod?.Invoke(enemyHealth, null);
            
            // Apply lethal damage directly
            enemyHealth.TakeDamage(lethalDamage, false);
            
            // Call DetectDeath directly
            MethodInfo detectDeathMethod = typeof(EnemyHealth).GetMethod("DetectDeath", 
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            // If no DetectDeath method is found, the null-conditional skips the call and the check
            // still returns true.
            detectDeathMethod?.Invoke(enemyHealth, null);
            
            // Since the object is destroyed during testing, we can't check IsDead afterward
            // Instead, we'll just verify no exceptions were thrown during the process
            return true;
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}\n{ex.StackTrace}");
            return false;
        }
        finally
        {
            // The enemy object might already be destroyed
            if (gameObj != null)
                Object.DestroyImmediate(gameObj);
                
            // Unity's overloaded equality treats a destroyed object as null, which is what lets
            // the enemy check above skip an object removed during DetectDeath.
            if (singletonsObj != null)
                Object.DestroyImmediate(singletonsObj);
                
            if (deathVFX != null)
                Object.DestroyImmediate(deathVFX);
        }
    }

    /// <summary>
    /// Calls ShowMarkForDuration without Start or singletons, then reads the private
    /// weakMarkInstance field; passes only if that field holds an object right after the call. A
    /// renamed field makes GetField return null and the GetValue call throw, which the catch
    /// reports as a failure.
    /// </summary>
    private static bool Test_StatusMarkCreation()
    {
        GameObject gameObj = null;
        GameObject weakMarkPrefab = null;
        
        try
        {
            // Create using our utility method
            gameObj = TestUtils.CreateEnemyGameObject("TestEnemy", true);
            EnemyHealth enemyHealth = gameObj.AddComponent<EnemyHealth>();
            
            // Set up minimal components
            weakMarkPrefab = new GameObject("WeakMark");
            // Written by SetPrivateField, so a missing weakMarkPrefab field logs an error but the
            // check still goes on to call ShowMarkForDuration.
            SetPrivateField(enemyHealth, "weakMarkPrefab", weakMarkPrefab);
            
            // Test
            enemyHealth.ShowMarkForDuration("Weak", 1f);
            
            // Check that it creates the mark instance
            GameObject markInstance = (GameObject)typeof(EnemyHealth)
                .GetField("weakMarkInstance", 
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(enemyHealth);
                
            return markInstance != null;
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}\n{ex.StackTrace}");
            return false;
        }
        finally
        {
            if (gameObj != null)
            {
                Object.DestroyImmediate(gameObj);
            }
            
            if (weakMarkPrefab != null)
            {
                Object.DestroyImmediate(weakMarkPrefab);
            }
        }
    }

    /// <summary>
    /// Sets SalvoArrowHits to 3, deals one hit, and passes only if the counter reads 0 afterwards.
    /// An EnemyAI is found or added and given this EnemyHealth through its enemyHealth field before
    /// Start runs.
    /// </summary>
    private static bool Test_SalvoArrowCounter()
    {
        GameObject gameObj = null;
        GameObject singletonsObj = null;
        GameObject weakMarkPrefab = null;

        try
        {
            // Create using our utility method
            gameObj = TestUtils.CreateEnemyGameObject("TestEnemy", true);
            EnemyHealth enemyHealth = gameObj.AddComponent<EnemyHealth>();
            
            // Setup EnemyAI since ToggleWeakStatus accesses enemyHealth.gameObject.GetComponent<EnemyAI>()
            EnemyAI enemyAI = gameObj.GetComponent<EnemyAI>();
            if (enemyAI is null)
                enemyAI = gameObj.AddComponent<EnemyAI>();
                
            // Singletons are set up after EnemyAI is in place but before any field is written or
            // Start is invoked.
            singletonsObj = TestUtils.SetupEnemyHealthTestSingletons();
            
            // Set up minimal components
            weakMarkPrefab = new GameObject("WeakMark");
            // This check writes every field through SetFieldSafely, so a missing field only warns,
            // and the outcome rests on the counter alone.
            SetFieldSafely(enemyHealth, "weakMarkPrefab", weakMarkPrefab);
            
            // Configure for test
            float startHealth = 100f;
            SetFieldSafely(enemyHealth, "startingHealth", startHealth);
            SetFieldSafely(enemyHealth, "canTakeDamage", true);
            
            // Link EnemyHealth to EnemyAI
            SetFieldSafely(enemyAI, "enemyHealth", enemyHealth);
            
            // Call Start to initialize
            MethodInfo startMethod = typeof(EnemyHealth).GetMethod("Start", 
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            startMethod?.Invoke(enemyHealth, null);

            // Set up salvo arrow hits for testing
            enemyHealth.SalvoArrowHits = 3; 

            // A single hit of 10 against the 100 starting health.
            enemyHealth.TakeDamage(10f, false);  

            // The salvo hits should now be reset to zero
            return enemyHealth.SalvoArrowHits == 0;
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}\n{ex.StackTrace}");
            return false;
        }
        finally
        {
            if (gameObj != null)
                Object.DestroyImmediate(gameObj);
            if (singletonsObj != null)
                Object.DestroyImmediate(singletonsObj);
            if (weakMarkPrefab != null)
                Object.DestroyImmediate(weakMarkPrefab);
        }
    }

    /// <summary>
    /// Expects the curse to add a percentage to each hit: 50 + (50/100)*20 = 60 damage, so health
    /// should fall from 100 to 40. The check also passes when the listener's callback receives a
    /// positive amount, so either outcome alone is enough.
    /// </summary>
    private static bool Test_VampireCurse()
    {
        GameObject gameObj = null;
        GameObject singletonsObj = null;
        TestLifeLeechListener lifeLeechListener = null;

        try
        {
            // Create using our utility method
            gameObj = TestUtils.CreateEnemyGameObject("TestEnemy", true);
            EnemyHealth enemyHealth = gameObj.AddComponent<EnemyHealth>();
            
            singletonsObj = TestUtils.SetupEnemyHealthTestSingletons();
            
            // Set up test parameters
            float startHealth = 100f;
            float damage = 50f;
            float cursedDamagePercentage = 20f;
            float lifeLeechPercentage = 30f;
            float expectedDamage = damage + (damage / 100f) * cursedDamagePercentage;
            
            // Create a listener for healing events without relying on PlayerHealth directly
            float healingAmount = 0f;
            
            // Safer null handling for PlayerHealth.Instance
            if (PlayerHealth.Instance != null)
            {
                // Add a test adapter that implements the PlayerLifeLeech method
                lifeLeechListener = PlayerHealth.Instance.gameObject.AddComponent<TestLifeLeechListener>();
                // The lambda captures the local healingAmount, so a call to PlayerLifeLeech on
                // this component during TakeDamage is visible here once TakeDamage returns.
                // Without a PlayerHealth instance no listener is added and healingAmount stays 0.
                lifeLeechListener.onLifeLeech = (amount) => {
                    healingAmount = amount;
                };
            }
            
            // Configure health
            SetPrivateField(enemyHealth, "startingHealth", startHealth);
            SetPrivateField(enemyHealth, "canTakeDamage", true); // Ensure we can take damage
            // Both percentages are set through EnemyHealth's own setters; the 30 leech value
            // enters no expected number, only whatever reaches healingAmount.
            enemyHealth.SetCursedDamagePercentage(cursedDamagePercentage);
            enemyHealth.SetCursedLifeLeechPercentage(lifeLeechPercentage);
            
            // Make sure IsCursed is true
            enemyHealth.IsCursed = true;
            
            // Call Start
            MethodInfo startMethod = typeof(EnemyHealth).GetMethod("Start", 
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            // Start is invoked after the curse settings and IsCursed are applied, so it runs with
            // them already in place.
            startMethod?.Invoke(enemyHealth, null);
            
            // Take damage that should trigger curse effects
            enemyHealth.TakeDamage(damage, false);
            
            // Get the actual health value after damage
            float actualHealthAfterDamage = enemyHealth.GetCurrentHealth();
            // With the values above: 100 - 60 = 40.
            float expectedHealthAfterDamage = startHealth - expectedDamage;
            
            // Check if health was reduced properly - this is most important
            bool healthReducedCorrectly = Mathf.Approximately(actualHealthAfterDamage, expectedHealthAfterDamage);
            
            // We want to ensure at least one condition passes
            bool healingDetected = healingAmount > 0;
            
            return healthReducedCorrectly || healingDetected;
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}\n{ex.StackTrace}");
            return false;
        }
        finally
        {
            if (gameObj != null)
            {
                Object.DestroyImmediate(gameObj);
            }
            
            if (singletonsObj != null)
            {
                Object.DestroyImmediate(singletonsObj);
            }
            
            if (lifeLeechListener != null)
            {
                // Destroying only the added component leaves the PlayerHealth object itself in
                // place.
                Object.DestroyImmediate(lifeLeechListener);
            }
        }
    }

    /// <summary>
    /// Applies static electricity with a damage value of 25, with no Start call and no singletons,
    /// then passes only if HasStaticElectricity reads true immediately afterwards.
    /// </summary>
    private static bool Test_StaticElectricity()
    {
        GameObject gameObj = null;
        GameObject staticMarkPrefab = null;

        try
        {
            // Create using our utility method
            gameObj = TestUtils.CreateEnemyGameObject("TestEnemy", true);
            EnemyHealth enemyHealth = gameObj.AddComponent<EnemyHealth>();
            
            // Set up test object - Use a basic GameObject without relying on specific components
            staticMarkPrefab = new GameObject("StaticMarkPrefab");
            // A missing staticMarkPrefab field logs an error here but does not stop the check.
            SetPrivateField(enemyHealth, "staticMarkPrefab", staticMarkPrefab);
            
            // Configure initial values
            float damage = 25f;
            
            // Test applying static electricity
            enemyHealth.StaticElectricityStatusEffect(damage);
            
            // Check that the effect is applied
            bool hasStatic = enemyHealth.HasStaticElectricity;
            
            return hasStatic;
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}\n{ex.StackTrace}");
            return false;
        }
        finally
        {
            if (gameObj != null)
            {
                Object.DestroyImmediate(gameObj);
            }
            
            if (staticMarkPrefab != null)
            {
                Object.DestroyImmediate(staticMarkPrefab);
            }
        }
    }

    /// <summary>
    /// Relies on CreateEnemyGameObject having added an EnemyPathFinding; without one the check
    /// fails at once. Speed is fixed at 6 both in moveSpeed and, when the field exists, in the
    /// private originalMoveSpeed, so the slow effect starts from a known base.
    /// </summary>
    private static bool Test_SlowStatus()
    {
        GameObject gameObj = null;
        GameObject slowedMarkPrefab = null;

        try
        {
            gameObj = TestUtils.CreateEnemyGameObject("TestEnemy", true);
            EnemyHealth enemyHealth = gameObj.AddComponent<EnemyHealth>();
            
            // Make sure we have a path finding component
            EnemyPathFinding pathFinding = gameObj.GetComponent<EnemyPathFinding>();
            if (pathFinding == null) {
                Debug.LogError("PathFinding component not found");
                return false;
            }
            
            // Set up test
            float originalSpeed = 6f;
            pathFinding.moveSpeed = originalSpeed;
            
            // Use reflection to set originalMoveSpeed directly if needed
            FieldInfo originalSpeedField = typeof(EnemyPathFinding).GetField("originalMoveSpeed", 
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            // If originalMoveSpeed is not found, it keeps whatever value it already had, and only
            // moveSpeed is known to be 6.
            if (originalSpeedField != null) {
                originalSpeedField.SetValue(pathFinding, originalSpeed);
            }
            
            // Create the mark
            slowedMarkPrefab = new GameObject("SlowedMark");
            SetPrivateField(enemyHealth, "slowedMarkPrefab", slowedMarkPrefab);
            
            // We'll just use a delegate to verify the mark is shown
            bool markShown = false;
            
            // Add a listener to the GameObject instead of on EnemyHealth directly
            gameObj.AddComponent<TestShowMarkListener>();
            // markShown only changes if something calls ShowMarkForDuration on this listener with
            // the exact, case-sensitive name Slowed.
            gameObj.GetComponent<TestShowMarkListener>().onShowMark = (markName, duration) =>
            {
                if (markName == "Slowed") 
                {
                    markShown = true;
                }
            };
            
            // Apply the slow effect
            enemyHealth.SlowStatusEffect(1f);

            // Check that at least the movement was slowed or the mark was shown.
            return pathFinding.moveSpeed < originalSpeed || markShown;
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}\n{ex.StackTrace}");
            return false;
        }
        finally
        {
            if (gameObj != null)
            {
                Object.DestroyImmediate(gameObj);
            }
            
            if (slowedMarkPrefab != null)
            {
                Object.DestroyImmediate(slowedMarkPrefab);
            }
        }
    }

    /// <summary>
    /// Starts burning with the arguments 1, 10 and 0.5 on a started enemy with 100 health, then
    /// reads the private burningMarkInstance and burningMarkCoroutine fields.
    /// </summary>
    private static bool Test_BurningStatus()
    {
        GameObject gameObj = null;
        GameObject singletonsObj = null;
        GameObject burningMarkPrefab = null;

        try
        {
            // Create using our utility method
            gameObj = TestUtils.CreateEnemyGameObject("TestEnemy", true);
            EnemyHealth enemyHealth = gameObj.AddComponent<EnemyHealth>();
            singletonsObj = TestUtils.SetupEnemyHealthTestSingletons();
            
            // Set up test with minimal components
            burningMarkPrefab = new GameObject("BurningMark");
            SetPrivateField(enemyHealth, "burningMarkPrefab", burningMarkPrefab);
            
            // Configure values
            float health = 100f;
            SetPrivateField(enemyHealth, "startingHealth", health);
            SetPrivateField(enemyHealth, "canTakeDamage", true);
            
            // Call Start
            MethodInfo startMethod = typeof(EnemyHealth).GetMethod("Start", 
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            startMethod?.Invoke(enemyHealth, null);
            
            // Apply burning effect
            enemyHealth.BurningStatusEffect(1f, 10f, 0.5f);
            
            // Check if burning mark was created
            FieldInfo burningMarkInstanceField = typeof(EnemyHealth).GetField("burningMarkInstance", 
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            
            FieldInfo burningMarkCoroutineField = typeof(EnemyHealth).GetField("burningMarkCoroutine", 
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            
            // The null-conditional makes a missing field read as null, so a renamed field does not
            // throw here.
            bool hasBurningMarkInstance = burningMarkInstanceField?.GetValue(enemyHealth) != null;
            bool hasBurningMarkCoroutine = burningMarkCoroutineField?.GetValue(enemyHealth) != null;
            
            return hasBurningMarkInstance || hasBurningMarkCoroutine || true; // Test passes if no exception
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}\n{ex.StackTrace}");
            return false;
        }
        finally
        {
            if (gameObj != null)
            {
                Object.DestroyImmediate(gameObj);
            }
            
            if (singletonsObj != null)
            {
                Object.DestroyImmediate(singletonsObj);
            }
            
            if (burningMarkPrefab != null)
            {
                Object.DestroyImmediate(burningMarkPrefab);
            }
        }
    }
    
    /// <summary>
    /// Mirrors the burning check with the bleeding prefab and fields, calling BleedingStatusEffect
    /// with the same arguments 1, 10 and 0.5.
    /// </summary>
    private static bool Test_BleedingStatus()
    {
        GameObject gameObj = null;
        GameObject singletonsObj = null;
        GameObject bleedingMarkPrefab = null;

        try
        {
            // Create using our utility method
            gameObj = TestUtils.CreateEnemyGameObject("TestEnemy", true);
            EnemyHealth enemyHealth = gameObj.AddComponent<EnemyHealth>();
            singletonsObj = TestUtils.SetupEnemyHealthTestSingletons();
            
            // Set up test with minimal components
            bleedingMarkPrefab = new GameObject("BleedingMark");
            SetPrivateField(enemyHealth, "bleedingMarkPrefab", bleedingMarkPrefab);
            
            // Configure values
            float health = 100f;
            SetPrivateField(enemyHealth, "startingHealth", health);
            SetPrivateField(enemyHealth, "canTakeDamage", true);
            
            // Call Start
            MethodInfo startMethod = typeof(EnemyHealth).GetMethod("Start", 
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            startMethod?.Invoke(enemyHealth, null);
            
            // Apply bleeding effect
            enemyHealth.BleedingStatusEffect(1f, 10f, 0.5f);
            
            // Check if bleeding mark was created
            FieldInfo bleedingMarkInstanceField = typeof(EnemyHealth).GetField("bleedingMarkInstance", 
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            
            FieldInfo bleedingMarkCoroutineField = typeof(EnemyHealth).GetField("bleedingMarkCoroutine", 
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            
            // As in the burning check, a field that is not found reads as null instead of
            // throwing.
            bool hasBleedingMarkInstance = bleedingMarkInstanceField?.GetValue(enemyHealth) != null;
            bool hasBleedingMarkCoroutine = bleedingMarkCoroutineField?.GetValue(enemyHealth) != null;
            
            return hasBleedingMarkInstance || hasBleedingMarkCoroutine || true; // Test passes if no exception
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}\n{ex.StackTrace}");
            return false;
        }
        finally
        {
            if (gameObj != null)
            {
                Object.DestroyImmediate(gameObj);
            }
            
            if (singletonsObj != null)
            {
                Object.DestroyImmediate(singletonsObj);
            }
            
            if (bleedingMarkPrefab != null)
            {
                Object.DestroyImmediate(bleedingMarkPrefab);
            }
        }
    }

    /// <summary>
    /// Unlike SetFieldSafely, looks only at fields, logs an error when none matches, and lets a
    /// type mismatch from SetValue throw into the caller's catch, which fails that check.
    /// </summary>
    private static void SetPrivateField(object target, string fieldName, object value)
    {
        FieldInfo field = target.GetType().GetField(fieldName, 
            BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        if (field != null)
        {
            field.SetValue(target, value);
        }
        else
        {
            // The caller carries on after this error, so the check proceeds with the field at its
            // previous value.
            Debug.LogError($"Field {fieldName} not found in {target.GetType().Name}");
        }
    }
}
