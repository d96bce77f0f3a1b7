/*
 * Checks EnemyAI's startup state, XP value, weak status and stun on a throwaway enemy assembled by
 * CreateTestEnemyGameObject. RunTests runs the four checks in order, reports each through the
 * runner, and yields a frame between them. The tests reach private members by reflection: they
 * invoke Awake and Start, read state, originPos and isStunned, and write playerXpGain and
 * weakMarkPrefab. Every test destroys its enemy in a finally block and turns any exception into a
 * failed result.
 */
using System.Collections;
using System.Reflection;
using UnityEngine;

public static class EnemyAITests
{
    public static IEnumerator RunTests(SimpleTestRunner runner)
    {
        Debug.Log("Running EnemyAI tests");
        if (runner.outputText)
        {
            runner.outputText.text += "\nEnemyAI Tests:\n";
        }

        bool result = Test_Initialization();
        runner.LogTestResult("EnemyAI_Initialization", result);
        yield return null;

        result = Test_GainXP();
        runner.LogTestResult("EnemyAI_GainXP", result);
        yield return null;

        result = Test_ApplyWeakStatus();
        runner.LogTestResult("EnemyAI_ApplyWeakStatus", result);
        yield return null;

        result = Test_StunEnemy();
        runner.LogTestResult("EnemyAI_StunEnemy", result);
        yield return null;
    }

    private static bool Test_Initialization()
    {
        GameObject enemyObject = null;
        try
        {
            enemyObject = CreateTestEnemyGameObject();
            EnemyAI enemyAI = enemyObject.AddComponent<EnemyAI>();

            // Awake and Start are invoked directly so initialization finishes inside this
            // synchronous call; the null-conditional call skips either one if EnemyAI declares no
            // non-public instance method of that name.
            MethodInfo awakeMethod = typeof(EnemyAI).GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance);
            awakeMethod?.Invoke(enemyAI, null);

            MethodInfo startMethod = typeof(EnemyAI).GetMethod("Start", BindingFlags.NonPublic | BindingFlags.Instance);
            startMethod?.Invoke(enemyAI, null);

            FieldInfo stateField = typeof(EnemyAI).GetField("state", BindingFlags.NonPublic | BindingFlags.Instance);
            // The enum field comes back boxed, so casting to int reads its underlying value, and 0
            // is taken to mean idle.
            bool stateIsIdle = (int)stateField.GetValue(enemyAI) == 0;

            FieldInfo originPosField = typeof(EnemyAI).GetField("originPos", BindingFlags.NonPublic | BindingFlags.Instance);
            Vector2 originPos = (Vector2)originPosField.GetValue(enemyAI);
            // Comparing against the transform position cast to Vector2 drops z, so only x and y
            // must match.
            bool originPosCorrect = originPos == (Vector2)enemyObject.transform.position;

            return stateIsIdle && originPosCorrect;
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}\n{ex.StackTrace}");
            return false;
        }
        finally
        {
            if (enemyObject != null)
            {
                Object.DestroyImmediate(enemyObject);
            }
        }
    }

    private static bool Test_GainXP()
    {
        GameObject enemyObject = null;
        try
        {
            enemyObject = CreateTestEnemyGameObject();
            EnemyAI enemyAI = enemyObject.AddComponent<EnemyAI>();

            float xpValue = 25f;
            FieldInfo xpField = typeof(EnemyAI).GetField("playerXpGain", BindingFlags.NonPublic | BindingFlags.Instance);
            // Writes 25 into the private field and expects GainXP to return that same value within
            // 0.01.
            xpField.SetValue(enemyAI, xpValue);

            float result = enemyAI.GainXP();

            return Mathf.Abs(result - xpValue) < 0.01f;
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}\n{ex.StackTrace}");
            return false;
        }
        finally
        {
            if (enemyObject != null)
            {
                Object.DestroyImmediate(enemyObject);
            }
        }
    }

    private static bool Test_ApplyWeakStatus()
    {
        GameObject enemyObject = null;
        try
        {
            enemyObject = CreateTestEnemyGameObject();
            EnemyAI enemyAI = enemyObject.AddComponent<EnemyAI>();
            // EnemyHealth is added by the test, while EnemyPathFinding comes from the helper; its
            // move speed is set to 3 below alongside an armor of 20.
            EnemyHealth enemyHealth = enemyObject.AddComponent<EnemyHealth>();
            EnemyPathFinding pathFinding = enemyObject.GetComponent<EnemyPathFinding>();

            float initialArmor = 20f;
            float initialMoveSpeed = 3f;
            enemyHealth.armor = initialArmor;
            pathFinding.moveSpeed = initialMoveSpeed;

            GameObject weakMarkPrefab = new GameObject("WeakMark");
            // An empty GameObject is assigned as weakMarkPrefab before the call; if the field is
            // missing, SetPrivateField only logs an error and the test continues.
            SetPrivateField(enemyHealth, "weakMarkPrefab", weakMarkPrefab);

            enemyAI.ApplyWeakStatus(5f);

            // ApplyWeakStatus(5) must halve both values, armor 20 to 10 and move speed 3 to 1.5,
            // each within 0.01.
            bool armorReduced = Mathf.Abs(enemyHealth.armor - (initialArmor / 2f)) < 0.01f;
            bool speedReduced = Mathf.Abs(pathFinding.moveSpeed - (initialMoveSpeed / 2f)) < 0.01f;

            Object.DestroyImmediate(weakMarkPrefab);

            return armorReduced && speedReduced;
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}\n{ex.StackTrace}");
            return false;
        }
        finally
        {
            if (enemyObject != null)
            {
                Object.DestroyImmediate(enemyObject);
            }
        }
    }

    private static bool Test_StunEnemy()
    {
        GameObject enemyObject = null;
        try
        {
            enemyObject = CreateTestEnemyGameObject();
            EnemyAI enemyAI = enemyObject.AddComponent<EnemyAI>();
            Rigidbody2D rigidbody = enemyObject.GetComponent<Rigidbody2D>();
            RigidbodyConstraints2D initialConstraints = rigidbody.constraints;
            rigidbody.velocity = new Vector2(5f, 5f);
            enemyAI.StunEnemy(2f);
            FieldInfo isStunnedField = typeof(EnemyAI).GetField("isStunned", BindingFlags.NonPublic | BindingFlags.Instance);
            // A missing isStunned field yields false instead of throwing, so a renamed field reads
            // as a failed stun rather than an exception.
            bool isNowStunned = isStunnedField != null && (bool)isStunnedField.GetValue(enemyAI);

            return isNowStunned;
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}\n{ex.StackTrace}");
            return false;
        }
        finally
        {
            if (enemyObject != null)
            {
                Object.DestroyImmediate(enemyObject);
            }
        }
    }

    /// <summary>
    /// Builds the component set the tests rely on: a 2D physics body, a capsule collider, a sprite
    /// renderer, path finding at speed 3, and a player detector.
    /// </summary>
    private static GameObject CreateTestEnemyGameObject()
    {
        GameObject enemyObject = new GameObject("TestEnemy");

        enemyObject.AddComponent<Rigidbody2D>();
        enemyObject.AddComponent<CapsuleCollider2D>();
        enemyObject.AddComponent<SpriteRenderer>();

        EnemyPathFinding pathFinding = enemyObject.AddComponent<EnemyPathFinding>();
        pathFinding.moveSpeed = 3f;

        enemyObject.AddComponent<PlayerDetector>();

        // When no PlayerController instance exists, one is created and written into the private
        // static instance field if that field exists; the tests never destroy this object.
        if (PlayerController.Instance == null)
        {
            PlayerController playerController = new GameObject("PlayerController").AddComponent<PlayerController>();
            FieldInfo instanceField = typeof(PlayerController).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic);
            if (instanceField != null)
            {
                instanceField.SetValue(null, playerController);
            }
        }

        return enemyObject;
    }

    private static void SetPrivateField(object target, string fieldName, object value)
    {
        // GetField with these flags finds only fields declared on the runtime type itself, not
        // private fields of base classes.
        FieldInfo field = target.GetType().GetField(fieldName, BindingFlags.NonPublic | BindingFlags.Instance);
        if (field != null)
        {
            field.SetValue(target, value);
        }
        else
        {
            Debug.LogError($"Field {fieldName} not found in {target.GetType().Name}");
        }
    }

    private static void SetTestMethod<T>(object target, string methodName, T methodImplementation)
        where T : System.Delegate
    {
    }
}
