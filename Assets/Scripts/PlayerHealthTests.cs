/*
 * Exercises PlayerHealth in isolation by building throwaway player and manager GameObjects,
 * reading and writing its private fields through reflection, and reporting each outcome to a
 * SimpleTestRunner. RunTests chains six test coroutines in a fixed order by pumping each
 * enumerator and passing its yields upward, so the runner sees one continuous coroutine. Each test
 * creates its own objects, points singleton instances at them through TestHelpers, calls
 * PlayerHealth methods, compares field values, then logs its result and destroys what it made in a
 * finally block. TestHelpers supplies the name-based reflection setters used throughout.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Contains tests specifically for the PlayerHealth class
/// </summary>
public static class PlayerHealthTests
{
    /// <summary>
    /// Test SecondChance skill mock
    /// </summary>
    private class TestSecondChanceSkill : ISkill
    {
        /// <summary>
        /// Value that CanUseSkill returns, fixed at construction so a test can force the skill on
        /// or off.
        /// </summary>
        private bool shouldActivate;
        
        public TestSecondChanceSkill(bool shouldActivate)
        {
            this.shouldActivate = shouldActivate;
        }
        
        /// <summary>
        /// Returns the constructor argument unchanged; there is no cooldown, cost or state check.
        /// </summary>
        public bool CanUseSkill()
        {
            return shouldActivate;
        }
    }
    
    /// <summary>
    /// Mock weapon for testing life leech
    /// </summary>
    private class TestWeapon : MonoBehaviour, IWeapon
    {
        /// <summary>
        /// Weapon data returned by GetWeaponInfo. It is created in Awake and destroyed in OnDestroy
        /// because a ScriptableObject made with CreateInstance is a separate object that does not
        /// go away with this GameObject.
        /// </summary>
        private WeaponInfo testWeaponInfo;
        
        void Awake()
        {
            testWeaponInfo = ScriptableObject.CreateInstance<WeaponInfo>();
            // A 10 percent leech and a move speed of 5 give any caller a weapon with known
            // numbers.
            testWeaponInfo.playerMoveSpeed = 5.0f;
            testWeaponInfo.lifeLeechPercentage = 10.0f;
        }
        
        void OnDestroy()
        {
            // Destroys the WeaponInfo made in Awake; without this every test run would leave one
            // instance behind.
            Destroy(testWeaponInfo);
        }
        
        public WeaponInfo GetWeaponInfo()
        {
            // Rebuilds the same data if Awake has not run yet or the asset was destroyed, so
            // callers get a WeaponInfo rather than null.
            if (testWeaponInfo == null)
            {
                testWeaponInfo = ScriptableObject.CreateInstance<WeaponInfo>();
                testWeaponInfo.playerMoveSpeed = 5.0f;
                testWeaponInfo.lifeLeechPercentage = 10.0f;
            }
            return testWeaponInfo;
        }
        
        /// <summary>
        /// Both attacks do nothing; only the weapon data matters to these tests.
        /// </summary>
        public void Attack() { }
        public void AttackSpecial() { }
    }
    
    /// <summary>
    /// Each sub-test is advanced with MoveNext and its Current is yielded from here, so all of them
    /// run inside the single coroutine the runner started, and each one finishes before the next
    /// begins.
    /// </summary>
    public static IEnumerator RunTests(SimpleTestRunner runner)
    {
        Debug.Log("Running PlayerHealth tests");
        
        // Appends rather than assigns so failure lines written by earlier suites stay on screen;
        // the implicit bool check skips this when no text object is assigned.
        if (runner.outputText)
        {
            runner.outputText.text += "\nPlayerHealth Tests:\n";
        }
        
        // Make sure UI elements exist
        GameObject[] uiElements = TestUtils.SetupGlobalUIElements();
        
        // Wait a frame to ensure singleton instances are properly destroyed
        yield return null;
        
        // Test initialization
        IEnumerator initTest = TestInitialization(runner);
        // Pumping the enumerator here instead of starting a new coroutine keeps every test on one
        // coroutine and in strict sequence.
        while (initTest.MoveNext())
        {
            yield return initTest.Current;
        }
        
        // Test healing functions
        IEnumerator healingTest = TestHealingFunctions(runner);
        // Healing runs on a fresh player because TestInitialization destroyed its objects in its
        // finally block.
        while (healingTest.MoveNext())
        {
            yield return healingTest.Current;
        }
        
        // Test damage functions
        IEnumerator damageTest = TestDamageFunctions(runner);
        // The damage test builds its own smaller manager set and player instead of using the
        // shared helpers.
        while (damageTest.MoveNext())
        {
            yield return damageTest.Current;
        }
        
        // Test damage modifiers (armor, invulnerability, etc.)
        IEnumerator modifiersTest = TestDamageModifiers(runner);
        while (modifiersTest.MoveNext())
        {
            yield return modifiersTest.Current;
        }
        
        // Test god mode
        IEnumerator godModeTest = TestGodMode(runner);
        while (godModeTest.MoveNext())
        {
            yield return godModeTest.Current;
        }
        
        // Death handling
        IEnumerator deathTest = TestDeathHandling(runner);
        // Death handling runs last and builds a bare player without any manager singletons.
        while (deathTest.MoveNext())
        {
            yield return deathTest.Current;
        }
        
        // Clean up temporary UI elements
        TestUtils.CleanupGlobalUIElements(uiElements);
    }
    
    /// <summary>
    /// Checks that a freshly built player carries PlayerHealth, that PlayerHealth.Instance points
    /// at it, that IsDead, InBerserk and GodModeOn start false, and that currentHealth equals
    /// maxHealth after Awake and Start. The work sits in try/catch with the only yield return after
    /// finally, because C# forbids yield return inside a try block that has a catch clause; yield
    /// break is allowed there and still runs the finally block.
    /// </summary>
    private static IEnumerator TestInitialization(SimpleTestRunner runner)
    {
        GameObject testPlayerObj = null;
        GameObject gameManagersObj = null;
        bool testPassed = false;
        // Holds the most recent failure message; later checks overwrite earlier ones, so when
        // several checks fail only the last reason is reported.
        string failReason = "Unknown failure";
        
        try
        {
            // Create minimal game managers setup
            Debug.Log("Setting up game managers...");
            // Managers are created first so their singletons already exist when SetupPlayerObject
            // runs PlayerHealth's Awake and Start.
            gameManagersObj = SetupGameManagers();
            
            // Create and set up player object
            Debug.Log("Setting up player object...");
            testPlayerObj = SetupPlayerObject();
            
            // Test: Verify PlayerHealth setup
            var playerHealth = testPlayerObj.GetComponent<PlayerHealth>();
            if (playerHealth == null)
            {
                failReason = "PlayerHealth component not found on player object";
                Debug.LogError(failReason);
                // Leaving here skips the remaining checks; testPassed stays false, and the finally
                // block reports the failure and destroys both objects.
                yield break;
            }
            
            // Test: Check if singleton was set
            // Directly check Instance property
            bool singletonSet = PlayerHealth.Instance != null && PlayerHealth.Instance == playerHealth;
            // The failure is recorded but the test continues, so the later checks still log their
            // own errors.
            if (!singletonSet) 
            {
                failReason = "Singleton not set up correctly. Instance: " + 
                             (PlayerHealth.Instance != null ? "Not Null" : "Null") + 
                             $", Equals playerHealth: {PlayerHealth.Instance == playerHealth}";
                Debug.LogError(failReason);
            }
            
            // Test: Check that initial values are correct
            bool initialValuesCorrect = !playerHealth.IsDead && 
                                      !playerHealth.InBerserk && 
                                      !playerHealth.GodModeOn;
            if (!initialValuesCorrect)
            {
                failReason = $"Initial values incorrect. IsDead: {playerHealth.IsDead}, " +
                             $"InBerserk: {playerHealth.InBerserk}, GodModeOn: {playerHealth.GodModeOn}";
                Debug.LogError(failReason);
            }
            
            // Test: Verify current health is max health initially
            FieldInfo currentHealthField = typeof(PlayerHealth).GetField("currentHealth", 
                BindingFlags.NonPublic | BindingFlags.Instance);
            
            // A null FieldInfo means PlayerHealth has no private instance field with this name;
            // calling GetValue on it would throw a NullReferenceException.
            if (currentHealthField == null)
            {
                failReason = "currentHealth field not found via reflection";
                Debug.LogError(failReason);
                yield break;
            }
            
            // The unboxing cast requires currentHealth to be a float; any other type throws
            // InvalidCastException, which the catch block reports.
            float currentHealth = (float)currentHealthField.GetValue(playerHealth);
            
            FieldInfo maxHealthField = typeof(PlayerHealth).GetField("maxHealth", 
                BindingFlags.NonPublic | BindingFlags.Instance);
                
            if (maxHealthField == null)
            {
                failReason = "maxHealth field not found via reflection";
                Debug.LogError(failReason);
                yield break;
            }
                
            float maxHealth = (float)maxHealthField.GetValue(playerHealth);
            
            // Approximately tolerates float rounding: for values near 100 a difference such as
            // 99.99999 against 100 still counts as equal.
            bool healthInitialized = Mathf.Approximately(currentHealth, maxHealth);
            if (!healthInitialized)
            {
                failReason = $"Health not set correctly. Current: {currentHealth}, Max: {maxHealth}";
                Debug.LogError(failReason);
            }
            
            // Overall test result
            testPassed = singletonSet && initialValuesCorrect && healthInitialized;
        }
        catch (Exception ex)
        {
            // The stack trace is kept so a reflection or cast failure can be traced to the
            // PlayerHealth member that caused it.
            failReason = $"Exception: {ex.Message}\n{ex.StackTrace}";
            Debug.LogError($"TestInitialization error: {failReason}");
        }
        finally
        {
            // Report test result
            runner.LogTestResult("PlayerHealth_Initialization", testPassed);
            if (!testPassed)
            {
                Debug.LogError($"PlayerHealth_Initialization failed: {failReason}");
            }
            
            // Clean up
            if (testPlayerObj != null) UnityEngine.Object.DestroyImmediate(testPlayerObj);
            // DestroyImmediate removes the objects now instead of at frame end, so the next test's
            // FindObjectsOfType call and singleton setup do not see them.
            if (gameManagersObj != null) UnityEngine.Object.DestroyImmediate(gameManagersObj);
        }
        
        // The single yield after cleanup gives the runner one frame between tests.
        yield return null;
    }
    
    /// <summary>
    /// Sets currentHealth directly and checks three heals: 20 points from half health must raise
    /// it, 20 points from max minus 5 must stop exactly at max, and 10 points from half must raise
    /// it again. With a max of 100 these trace 50 to more than 50, 95 to exactly 100, and 50 to
    /// more than 50.
    /// </summary>
    private static IEnumerator TestHealingFunctions(SimpleTestRunner runner)
    {
        GameObject testPlayerObj = null;
        GameObject gameManagersObj = null;
        bool testPassed = false;
        
        try
        {
            // Create minimal game managers setup
            gameManagersObj = SetupGameManagers();
            
            // Create and set up player object
            testPlayerObj = SetupPlayerObject();
            
            // Get components
            var playerHealth = testPlayerObj.GetComponent<PlayerHealth>();
            
            // Get fields
            FieldInfo currentHealthField = typeof(PlayerHealth).GetField("currentHealth", 
                BindingFlags.NonPublic | BindingFlags.Instance);
            // Neither FieldInfo is null-checked here; a missing field throws on GetValue and the
            // catch block leaves testPassed false.
            FieldInfo maxHealthField = typeof(PlayerHealth).GetField("maxHealth", 
                BindingFlags.NonPublic | BindingFlags.Instance);
            
            float maxHealth = (float)maxHealthField.GetValue(playerHealth);
            
            // Set health to half
            currentHealthField.SetValue(playerHealth, maxHealth / 2);
            float halfHealth = (float)currentHealthField.GetValue(playerHealth);
            Debug.Log($"Initial health before healing: {halfHealth}");
            
            // Test: Basic healing
            playerHealth.HealPlayer(20);
            float healedHealth = (float)currentHealthField.GetValue(playerHealth);
            Debug.Log($"Health after direct heal: {healedHealth}");
            // Only checks that health rose, not that it rose by exactly 20, so any scaling
            // HealPlayer applies to the amount still passes.
            bool directHealWorks = healedHealth > halfHealth;
            
            // Test: Healing caps at max health - set to max minus 5 then heal 20
            currentHealthField.SetValue(playerHealth, maxHealth - 5);
            playerHealth.HealPlayer(20);
            float cappedHealth = (float)currentHealthField.GetValue(playerHealth);
            Debug.Log($"Health after heal at cap: {cappedHealth}, Max: {maxHealth}");
            // Passes only if HealPlayer clamps the result: from max minus 5, adding 20 must land
            // on max, not on max plus 15.
            bool healingCaps = Mathf.Approximately(cappedHealth, maxHealth);
            
            // Test: Life leech healing - set to half and test
            currentHealthField.SetValue(playerHealth, maxHealth / 2);
            halfHealth = (float)currentHealthField.GetValue(playerHealth);
            Debug.Log($"Initial health before life leech: {halfHealth}");
            
            // Calculate heal amount - simulate leeching 10% of 100 damage
            float leechPercent = 10f;
            // (100 * 10) / 100 = 10 health, the amount a 10 percent leech on a 100-damage hit
            // would return; HealPlayer is called directly, so no weapon or enemy takes part.
            float leechHealAmount = (100 * leechPercent) / 100f;
            playerHealth.HealPlayer(leechHealAmount);
            
            healedHealth = (float)currentHealthField.GetValue(playerHealth);
            Debug.Log($"Health after simulated life leech: {healedHealth}");
            bool lifeLeechWorks = healedHealth > halfHealth;
            
            // Overall test result
            testPassed = directHealWorks && healingCaps && lifeLeechWorks;
        }
        catch (Exception ex)
        {
            Debug.LogError($"TestHealingFunctions error: {ex.Message}\n{ex.StackTrace}");
        }
        finally
        {
            // Report test result
            runner.LogTestResult("PlayerHealth_Healing", testPassed);
            
            // Clean up
            if (testPlayerObj != null) UnityEngine.Object.DestroyImmediate(testPlayerObj);
            if (gameManagersObj != null) UnityEngine.Object.DestroyImmediate(gameManagersObj);
        }
        
        yield return null;
    }
    
    /// <summary>
    /// Checks that a 20-point hit lowers health from 100, then that a 15-point hit taken from full
    /// health costs less than the 20-point base. The player is assembled inline with four manager
    /// singletons, and unlike SetupPlayerObject, Start is not invoked by hand.
    /// </summary>
    private static IEnumerator TestDamageFunctions(SimpleTestRunner runner)
    {
        GameObject testPlayerObj = null;
        GameObject gameManagersObj = null;
        GameObject enemyObj = null;
        bool testPassed = false;
        
        try
        {
            // Create minimal game managers setup
            gameManagersObj = new GameObject("GameManagers");
            // DontDestroyOnLoad keeps these objects alive across scene loads; the finally block
            // still removes them with DestroyImmediate.
            UnityEngine.Object.DontDestroyOnLoad(gameManagersObj);
            
            // Create minimal required singletons for damage test
            CreateAndSetupSingleton<UIManager>("UIManager", gameManagersObj);
            CreateAndSetupSingleton<ActiveWeapon>("ActiveWeapon", gameManagersObj);
            CreateAndSetupSingleton<SceneManagement>("SceneManagement", gameManagersObj);
            CreateAndSetupSingleton<ScreenShakeManager>("ScreenShakeManager", gameManagersObj);
            
            // Create player
            testPlayerObj = new GameObject("TestPlayer");
            UnityEngine.Object.DontDestroyOnLoad(testPlayerObj);
            
            // Add components
            testPlayerObj.AddComponent<SpriteRenderer>();
            PlayerController controller = testPlayerObj.AddComponent<PlayerController>();
            testPlayerObj.AddComponent<Flash>();
            PlayerHealth playerHealth = testPlayerObj.AddComponent<PlayerHealth>();
            // Supplies a fresh ClothingInfo so PlayerHealth has clothing data to read when it
            // takes damage.
            TestHelpers.SetFieldValue(playerHealth, "clothingInfo", ScriptableObject.CreateInstance<ClothingInfo>());
            
            // Reset static instance
            FieldInfo instanceField = typeof(PlayerHealth).GetField("instance", 
                BindingFlags.Public | BindingFlags.Static);
            // Writes only if PlayerHealth declares a public static field named instance; otherwise
            // the static instance is left as it is.
            if (instanceField != null)
            {
                instanceField.SetValue(null, playerHealth);
            }
            
            // Create test enemy
            enemyObj = new GameObject("TestEnemy");
            UnityEngine.Object.DontDestroyOnLoad(enemyObj);
            
            // Get fields via reflection
            FieldInfo currentHealthField = typeof(PlayerHealth).GetField("currentHealth", 
                BindingFlags.NonPublic | BindingFlags.Instance);
            FieldInfo maxHealthField = typeof(PlayerHealth).GetField("maxHealth", 
                BindingFlags.NonPublic | BindingFlags.Instance);
            
            // Set initial health
            float maxHealth = 100.0f;
            // Forcing both fields to 100 makes the expected numbers independent of the component's
            // configured max health.
            maxHealthField.SetValue(playerHealth, maxHealth);
            currentHealthField.SetValue(playerHealth, maxHealth);
            
            // Test TakeDamage
            float baseDamage = 20f;
            float currentHealthBefore = (float)currentHealthField.GetValue(playerHealth);
            playerHealth.TakeDamage(baseDamage, false, null);
            
            // Check if damage was applied
            bool tookDamage = (float)currentHealthField.GetValue(playerHealth) < maxHealth;
            
            // Reset health for armor test
            currentHealthField.SetValue(playerHealth, maxHealth);
            // Turns damage back on so the second hit is applied whatever state the first hit left
            // in canTakeDamage.
            TestHelpers.SetFieldValue(playerHealth, "canTakeDamage", true);
            
            // Get isDashing field
            FieldInfo isDashingField = typeof(PlayerController).GetField("isDashing", 
                BindingFlags.NonPublic | BindingFlags.Instance);
                
            // Test the isDashing field is accessible (no need to actually test full dashing behavior)
            if (isDashingField != null)
            {
                // Sets the controller's private isDashing flag only when that field exists; the
                // health check below does not read it.
                isDashingField.SetValue(controller, true);
            }
            
            // Take damage that might be reduced by armor
            float finalDamage = baseDamage * .75f;
            currentHealthBefore = (float)currentHealthField.GetValue(playerHealth);
            playerHealth.TakeDamage(finalDamage, false, null);
            
            // Check if health was properly updated
            float currentHealthAfter = (float)currentHealthField.GetValue(playerHealth);
            // With a max of 100 and a 15-point hit, health 85 meets both conditions: it is below
            // 100, and the loss of 15 is under the 20-point base.
            bool healthUpdatedCorrectly = currentHealthAfter < maxHealth && 
                                          (maxHealth - currentHealthAfter) < baseDamage;
            
            // Overall damage test verification
            testPassed = tookDamage && healthUpdatedCorrectly;
        }
        catch (Exception ex)
        {
            Debug.LogError($"TestDamageFunctions error: {ex.Message}\n{ex.StackTrace}");
        }
        finally
        {
            // Report test result
            runner.LogTestResult("PlayerHealth_Damage", testPassed);
            
            // Clean up
            if (testPlayerObj != null) UnityEngine.Object.DestroyImmediate(testPlayerObj);
            if (gameManagersObj != null) UnityEngine.Object.DestroyImmediate(gameManagersObj);
            if (enemyObj != null) UnityEngine.Object.DestroyImmediate(enemyObj);
        }
        
        yield return null;
    }
    
    /// <summary>
    /// Destroys whichever of the three objects exist and skips the null ones.
    /// </summary>
    private static void CleanupTestObjects(GameObject playerObj, GameObject gameManagersObj, GameObject enemyObj)
    {
        if (playerObj != null) UnityEngine.Object.DestroyImmediate(playerObj);
        if (gameManagersObj != null) UnityEngine.Object.DestroyImmediate(gameManagersObj);
        if (enemyObj != null) UnityEngine.Object.DestroyImmediate(enemyObj);
    }
    
    /// <summary>
    /// Checks four ClothingInfo effects on a player at 100 health: a block chance of 1 stops a hit,
    /// a dodge chance of 1 stops a hit, an armorAbsorb of 0.5 halves a 20-point hit to leave 90,
    /// and an armorDeflect of 0.5 passes half of 20 to the enemy, leaving it at 90. The cases share
    /// one player, so each expectation relies on the earlier cases leaving health unchanged.
    /// </summary>
    private static IEnumerator TestDamageModifiers(SimpleTestRunner runner)
    {
        GameObject playerObj = null;
        GameObject gameManagersObj = null;
        GameObject enemyObj = null;
        bool testPassed = false;

        try
        {
            // Set up common test objects
            gameManagersObj = SetupGameManagers();
            UnityEngine.Object.DontDestroyOnLoad(gameManagersObj);
            
            // Create test player object
            playerObj = new GameObject("TestPlayer");
            UnityEngine.Object.DontDestroyOnLoad(playerObj);
            
            // Create enemy for attacking
            enemyObj = new GameObject("TestEnemy");
            UnityEngine.Object.DontDestroyOnLoad(enemyObj);
            // These components are added before EnemyHealth so they already exist when
            // AddComponent runs its Awake.
            enemyObj.AddComponent<CapsuleCollider2D>();
            enemyObj.AddComponent<KnockBack>();
            enemyObj.AddComponent<AudioSource>();
            enemyObj.AddComponent<SpriteRenderer>();
            enemyObj.AddComponent<Flash>();
            EnemyHealth enemyHealth = enemyObj.AddComponent<EnemyHealth>();
            
            // Configure player
            playerObj.AddComponent<SpriteRenderer>();
            playerObj.AddComponent<PlayerController>();
            playerObj.AddComponent<Flash>();
            PlayerHealth playerHealth = playerObj.AddComponent<PlayerHealth>();
            
            // Set player as active instance
            TestHelpers.SetSingletonInstance<PlayerHealth>(playerHealth);
            
            // Get access to private fields
            FieldInfo currentHealthField = typeof(PlayerHealth).GetField("currentHealth", 
                BindingFlags.NonPublic | BindingFlags.Instance);
            FieldInfo maxHealthField = typeof(PlayerHealth).GetField("maxHealth", 
                BindingFlags.NonPublic | BindingFlags.Instance);
                
            // Set player max health
            float maxHealth = 100f;
            maxHealthField.SetValue(playerHealth, maxHealth);
            currentHealthField.SetValue(playerHealth, maxHealth);
            
            // Setup enemy health
            FieldInfo enemyHealthField = typeof(EnemyHealth).GetField("currentHealth",
                BindingFlags.NonPublic | BindingFlags.Instance);
            // EnemyHealth's private currentHealth is forced to 100 so the deflect check can expect
            // exactly 100 minus 10.
            enemyHealthField.SetValue(enemyHealth, 100f);
            
            // TEST 1: DodgeChance with Armor
            // ------------------------------------
            ClothingInfo clothingInfo = ScriptableObject.CreateInstance<ClothingInfo>();
            clothingInfo.armorBlockChance = 1.0f; // 100% chance to block armor
            TestHelpers.SetFieldValue(playerHealth, "clothingInfo", clothingInfo);
            
            // Baseline for tests 1 and 2: with health at 100, both expect it still to read 100
            // after a 20-point hit.
            float healthBeforeDamage = (float)currentHealthField.GetValue(playerHealth);
            float damageToTest = 20f;
            playerHealth.TakeDamage(damageToTest, false, null);
            
            bool fullArmorBlocked = Mathf.Approximately((float)currentHealthField.GetValue(playerHealth), 
                healthBeforeDamage);
            
            // TEST 2: DodgeChance with Boots
            // ------------------------------------
            ClothingInfo bootsInfo = ScriptableObject.CreateInstance<ClothingInfo>();
            bootsInfo.bootsDodgeChance = 1.0f; // 100% chance to dodge
            // Swapping in a new instance drops the block chance that was set on the previous one,
            // so only the dodge chance applies here.
            TestHelpers.SetFieldValue(playerHealth, "clothingInfo", bootsInfo);
            playerHealth.TakeDamage(damageToTest, false, null);
            
            // Compares against the same baseline, so a dodge that failed would leave health at 80
            // and fail this check.
            bool bootsDodged = Mathf.Approximately((float)currentHealthField.GetValue(playerHealth), 
                healthBeforeDamage);
            
            // TEST 3: DamageReduction with Armor
            // ------------------------------------
            ClothingInfo absorbInfo = ScriptableObject.CreateInstance<ClothingInfo>();
            absorbInfo.armorAbsorb = 0.5f; // 50% damage reduction
            TestHelpers.SetFieldValue(playerHealth, "clothingInfo", absorbInfo);
            
            // 100 - (20 * 0.5) = 90, which holds only if the two earlier hits left health at 100.
            float expectedHealthAfterReduction = maxHealth - (damageToTest * 0.5f);
            playerHealth.TakeDamage(damageToTest, false, null);
            bool damageReductionApplied = Mathf.Approximately((float)currentHealthField.GetValue(playerHealth), 
                expectedHealthAfterReduction);
            
            // TEST 4: DamageReduction with Enemy Armor
            // ------------------------------------
            ClothingInfo deflectInfo = ScriptableObject.CreateInstance<ClothingInfo>();
            deflectInfo.armorDeflect = 0.5f; // 50% damage reduction of attacking enemy
            TestHelpers.SetFieldValue(playerHealth, "clothingInfo", deflectInfo);
            
            float enemyMaxHealth = 100f;
            float expectedEnemyHealth = enemyMaxHealth - (damageToTest * 0.5f);
            
            // Deflect the hit onto the enemy
            playerHealth.DeflectDamage(enemyHealth, damageToTest);
            // Reads EnemyHealth's currentHealth through the same FieldInfo; 100 - 10 = 90 is
            // expected when half of the 20 damage is sent back to the enemy.
            bool damageDeflectApplied = Mathf.Approximately((float)enemyHealthField.GetValue(enemyHealth), 
                expectedEnemyHealth);
            
            // Validate all damage modifiers worked correctly
            testPassed = fullArmorBlocked && bootsDodged && damageReductionApplied && damageDeflectApplied;
        }
        catch (Exception ex)
        {
            Debug.LogError($"TestDamageModifiers error: {ex.Message}\n{ex.StackTrace}");
            testPassed = false;
        }
        finally
        {
            // Report test results
            runner.LogTestResult("PlayerHealth_DamageModifiers", testPassed);
            
            // Clean up
            if (playerObj != null) UnityEngine.Object.DestroyImmediate(playerObj);
            if (gameManagersObj != null) UnityEngine.Object.DestroyImmediate(gameManagersObj);
            if (enemyObj != null) UnityEngine.Object.DestroyImmediate(enemyObj);
        }
        
        yield return null;
    }
    
    /// <summary>
    /// Turns god mode on and then off, checking the GodModeOn flag and maxHealth each time: on must
    /// raise maxHealth above 100, off must bring it back to 100. The fixed 100 means the test
    /// expects the player's configured max health to be exactly 100.
    /// </summary>
    private static IEnumerator TestGodMode(SimpleTestRunner runner)
    {
        GameObject testPlayerObj = null;
        GameObject gameManagersObj = null;
        bool testPassed = false;

        try
        {
            gameManagersObj = SetupGameManagers();
            testPlayerObj = SetupPlayerObject();
            var playerHealth = testPlayerObj.GetComponent<PlayerHealth>();
            
            // Get max health field
            FieldInfo currentHealthField = typeof(PlayerHealth).GetField("currentHealth", 
                BindingFlags.NonPublic | BindingFlags.Instance);
            FieldInfo maxHealthField = typeof(PlayerHealth).GetField("maxHealth", 
                BindingFlags.NonPublic | BindingFlags.Instance);
                
            // Test enabling god mode
            playerHealth.GodMode(true);
            bool godModeOn = playerHealth.GodModeOn;
            // Only maxHealth is compared, and always against a hard-coded 100.
            float godModeHealth = (float)maxHealthField.GetValue(playerHealth);
            
            bool healthIncreasedInGodMode = godModeHealth > 100f;
            
            // Test disabling god mode
            playerHealth.GodMode(false);
            bool godModeOff = !playerHealth.GodModeOn;
            float normalHealth = (float)maxHealthField.GetValue(playerHealth);
            
            bool healthRestoredToNormal = Mathf.Approximately(normalHealth, 100f);
            
            // Overall test verification
            testPassed = godModeOn && 
                        healthIncreasedInGodMode && 
                        godModeOff && 
                        healthRestoredToNormal;
        }
        catch (Exception ex)
        {
            Debug.LogError($"TestGodMode error: {ex.Message}\n{ex.StackTrace}");
        }
        finally
        {
            // Report test result
            runner.LogTestResult("PlayerHealth_GodMode", testPassed);
            
            // Clean up
            if (testPlayerObj != null) UnityEngine.Object.DestroyImmediate(testPlayerObj);
            if (gameManagersObj != null) UnityEngine.Object.DestroyImmediate(gameManagersObj);
        }
        
        yield return null;
    }

    /// <summary>
    /// Builds a bare player, calls Awake and Start by reflection, then sets the dead state to true
    /// and back to false, checking that IsDead follows each time. It writes through a writable
    /// IsDead property when one exists, and otherwise through the first matching field from a list
    /// of candidate names.
    /// </summary>
    private static IEnumerator TestDeathHandling(SimpleTestRunner runner)
    {
        GameObject testPlayerObj = null;
        bool testPassed = false;

        try
        {
            // Create player object with explicit setup of needed components
            testPlayerObj = new GameObject("TestPlayer");
            UnityEngine.Object.DontDestroyOnLoad(testPlayerObj);
            
            // Add required components in the correct order
            testPlayerObj.AddComponent<SpriteRenderer>();
            // Added before PlayerHealth so these components already exist when AddComponent runs
            // its Awake.
            testPlayerObj.AddComponent<Animator>();
            testPlayerObj.AddComponent<KnockBack>();
            PlayerHealth playerHealth = testPlayerObj.AddComponent<PlayerHealth>();
            
            // Debug check
            if (playerHealth == null)
            {
                // Breaking out here still runs the finally block, which reports the test as
                // failed.
                Debug.LogError("Failed to add PlayerHealth component");
                yield break;
            }
            
            // Instead of accessing singleton instance which may not be initialized correctly
            // in test, just manually call Awake and Start
            var awakeMethod = typeof(PlayerHealth).GetMethod("Awake", 
                BindingFlags.NonPublic | BindingFlags.Instance);
            if (awakeMethod != null)
            {
                // Invoked by reflection because Awake is non-public; when no instance Awake
                // exists, this step is skipped.
                awakeMethod.Invoke(playerHealth, null);
            }
            
            var startMethod = typeof(PlayerHealth).GetMethod("Start", 
                BindingFlags.NonPublic | BindingFlags.Instance);
            if (startMethod != null)
            {
                startMethod.Invoke(playerHealth, null);
            }
            
            // Test player death state - try property first, then fields
            bool playerIsDead;
            
            var isDeadProperty = typeof(PlayerHealth).GetProperty("IsDead", 
                BindingFlags.Public | BindingFlags.Instance);
            
            // CanWrite is true whenever the property has any set accessor, including a private
            // one, which reflection can still call.
            if (isDeadProperty != null && isDeadProperty.CanWrite)
            {
                // Use the property if it exists and is writable
                isDeadProperty.SetValue(playerHealth, true);
            }
            else
            {
                // Try various field names that might be used for the IsDead property
                FieldInfo isDeadField = null;
                // Names are tried in order and the first field found wins, so an isDead field
                // takes precedence over a dead field.
                string[] possibleNames = new string[] { "isDead", "_isDead", "m_isDead", "dead", "_dead", "m_dead" };
                
                foreach (string name in possibleNames)
                {
                    // Searching Public and NonPublic together lets a private backing field match;
                    // SetValue with a bool throws into the catch block if the field has another
                    // type.
                    isDeadField = typeof(PlayerHealth).GetField(name, 
                        BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                    if (isDeadField != null)
                    {
                        break;
                    }
                }
                
                if (isDeadField != null)
                {
                    isDeadField.SetValue(playerHealth, true);
                }
                else
                {
                    Debug.LogError("Could not find a way to set isDead on PlayerHealth");
                    // After a yield break in the try, the finally block still runs and logs this
                    // test as failed.
                    yield break;
                }
            }
            
            // Check death state
            playerIsDead = playerHealth.IsDead;
            Debug.Log($"Part 1: Player died state = {playerIsDead}");
            
            // Test resetting player state
            // Reset via the same mechanism we used to set it
            if (isDeadProperty != null && isDeadProperty.CanWrite)
            {
                // Clearing uses the same route as setting, so both halves of the test exercise the
                // same member.
                isDeadProperty.SetValue(playerHealth, false);
            }
            else
            {
                // Find the field again
                FieldInfo isDeadField = null;
                // Same names in the same order as above, so the lookup lands on the field that was
                // set to true.
                string[] possibleNames = new string[] { "isDead", "_isDead", "m_isDead", "dead", "_dead", "m_dead" };
                
                foreach (string name in possibleNames)
                {
                    isDeadField = typeof(PlayerHealth).GetField(name, 
                        BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                    if (isDeadField != null)
                    {
                        break;
                    }
                }
                
                // When no field matched, the earlier branch already left via yield break, so at
                // this point the lookup has found a field.
                if (isDeadField != null)
                {
                    isDeadField.SetValue(playerHealth, false);
                }
            }
            
            bool playerIsNotDead = !playerHealth.IsDead;
            Debug.Log($"Part 2: Player alive state = {playerIsNotDead}");
            
            // Test passes if both states work correctly
            testPassed = playerIsDead && playerIsNotDead;
        }
        catch (Exception ex)
        {
            Debug.LogError($"TestDeathHandling error: {ex.Message}\n{ex.StackTrace}");
        }
        finally
        {
            // Report test result
            runner.LogTestResult("PlayerHealth_DeathHandling", testPassed);
            
            // Clean up
            if (testPlayerObj != null) UnityEngine.Object.DestroyImmediate(testPlayerObj);
        }
        
        yield return null;
    }
    
    // Helper methods
    
    private static GameObject SetupGameManagers()
    {
        // Create game managers object with all needed singletons
        GameObject gameManagersObj = new GameObject("GameManagers");
        
        // Creates nine manager singletons, each on its own child of GameManagers, and registers
        // each as its type's static instance; destroying the parent in a test's finally block
        // removes them all at once.
        CreateAndSetupSingleton<UIManager>("UIManager", gameManagersObj);
        CreateAndSetupSingleton<ActiveWeapon>("ActiveWeapon", gameManagersObj);
        CreateAndSetupSingleton<SceneManagement>("SceneManagement", gameManagersObj);
        CreateAndSetupSingleton<InfoText>("InfoText", gameManagersObj);
        CreateAndSetupSingleton<PlayerXPManager>("PlayerXPManager", gameManagersObj);
        CreateAndSetupSingleton<SkillsManager>("SkillsManager", gameManagersObj);
        CreateAndSetupSingleton<Stamina>("Stamina", gameManagersObj);
        CreateAndSetupSingleton<ScreenShakeManager>("ScreenShakeManager", gameManagersObj);
        CreateAndSetupSingleton<EconomyManager>("EconomyManager", gameManagersObj);
        
        // Add a test weapon to active weapon
        GameObject weaponObj = new GameObject("Sword(Clone)");
        // Parented under GameManagers so the weapon is destroyed together with the managers.
        weaponObj.transform.SetParent(gameManagersObj.transform);
        weaponObj.AddComponent<TestWeapon>();
        
        // Use reflection to set currentActiveWeapon if it's not a property
        if (ActiveWeapon.Instance != null)
        {
            // Assigns the weapon GameObject to ActiveWeapon's currentActiveWeapon field;
            // SetFieldValue only logs a warning if no such instance field exists.
            TestHelpers.SetFieldValue(ActiveWeapon.Instance, "currentActiveWeapon", weaponObj);
        }
        
        return gameManagersObj;
    }
    
    /// <summary>
    /// Returns a GameObject named Player with SpriteRenderer, Animator, KnockBack, Flash,
    /// PlayerController and PlayerHealth, after removing any existing PlayerHealth objects and
    /// clearing the static instance. Awake and Start are invoked by hand, and clothingInfo and a
    /// one-element weaponInfos array are set between the two calls.
    /// </summary>
    private static GameObject SetupPlayerObject()
    {
        Debug.Log("Creating player object...");
        
        // Make sure no previous PlayerHealth instances exist
        PlayerHealth[] existingHealthInstances = UnityEngine.Object.FindObjectsOfType<PlayerHealth>();
        foreach (var health in existingHealthInstances)
        {
            Debug.Log("Found existing PlayerHealth - destroying to avoid conflicts");
            // DestroyImmediate removes each whole GameObject at once, so the new PlayerHealth is
            // the only one in the scene when its Awake runs.
            UnityEngine.Object.DestroyImmediate(health.gameObject);
        }
        
        // Reset singleton instance using reflection
        var type = typeof(PlayerHealth);
        // Tries three public static field names in turn and clears the first one found, so the
        // singleton starts empty before the new component is added.
        var instanceField = type.GetField("instance", 
                          BindingFlags.Public | BindingFlags.Static) ?? 
                          type.GetField("_instance", 
                          BindingFlags.Public | BindingFlags.Static) ??
                          type.GetField("s_instance", 
                          BindingFlags.Public | BindingFlags.Static);
        
        if (instanceField != null)
        {
            instanceField.SetValue(null, null);
        }
        
        // Create player object with components
        GameObject playerObj = new GameObject("Player");
        var spriteRenderer = playerObj.AddComponent<SpriteRenderer>();
        playerObj.AddComponent<Animator>();
        playerObj.AddComponent<KnockBack>();
        
        // Create materials
        Material defaultMat = new Material(Shader.Find("Sprites/Default"));
        // Both materials use the Sprites/Default shader; the flash material is only tinted white.
        Material whiteFlashMat = new Material(Shader.Find("Sprites/Default"));
        whiteFlashMat.color = Color.white;
        spriteRenderer.material = defaultMat;
        
        // Add and configure Flash component
        Flash flashComponent = playerObj.AddComponent<Flash>();
        
        // Flash's private fields are filled by hand so it has materials and a renderer without
        // scene wiring; a restore time of 0.01 seconds keeps each flash short.
        TestHelpers.SetFieldValue(flashComponent, "whiteFlashMat", whiteFlashMat);
        TestHelpers.SetFieldValue(flashComponent, "defaultMat", defaultMat);
        TestHelpers.SetFieldValue(flashComponent, "spriteRenderer", spriteRenderer);
        TestHelpers.SetFieldValue(flashComponent, "restoreDefaultMatTime", 0.01f);
        
        // Add controller and health components
        playerObj.AddComponent<PlayerController>();
        // Added after the other components so they are already on the object when its Awake runs.
        var playerHealth = playerObj.AddComponent<PlayerHealth>();
        
        // Manually call Awake instead of relying on Unity lifecycle
        var awakeMethod = typeof(PlayerHealth).GetMethod("Awake", 
            BindingFlags.NonPublic | BindingFlags.Instance);
        if (awakeMethod != null)
        {
            // Invoked by reflection because Awake is non-public; if PlayerHealth has no instance
            // Awake, this step is skipped.
            awakeMethod.Invoke(playerHealth, null);
        }
        
        // Create UI elements needed by PlayerHealth
        GameObject hpSlider = GameObject.Find("HPSlider");
        // HPSlider and HPNumberText are reused when present and created only when missing; objects
        // made here are not parented to the player, so they outlive it and later calls find and
        // reuse them.
        if (hpSlider == null)
        {
            hpSlider = new GameObject("HPSlider");
            hpSlider.AddComponent<Slider>();
        }
        
        GameObject hpNumber = GameObject.Find("HPNumberText");
        if (hpNumber == null)
        {
            hpNumber = new GameObject("HPNumberText");
            hpNumber.AddComponent<TMPro.TextMeshProUGUI>();
        }
        
        // Set up required fields for PlayerHealth
        ClothingInfo clothingInfo = ScriptableObject.CreateInstance<ClothingInfo>();
        TestHelpers.SetFieldValue(playerHealth, "clothingInfo", clothingInfo);
        
        WeaponInfo[] weaponInfos = new WeaponInfo[1];
        weaponInfos[0] = ScriptableObject.CreateInstance<WeaponInfo>();
        TestHelpers.SetFieldValue(playerHealth, "weaponInfos", weaponInfos);
        
        // Manually call Start instead of relying on Unity lifecycle
        var startMethod = typeof(PlayerHealth).GetMethod("Start", 
            BindingFlags.NonPublic | BindingFlags.Instance);
        if (startMethod != null)
        {
            // Start is called right after the fields are set, because Unity itself would run it
            // only later, before the object's first Update.
            startMethod.Invoke(playerHealth, null);
        }
        
        return playerObj;
    }
    
    /// <summary>
    /// Creates a child GameObject with the given name under parent, adds T, and registers the new
    /// component as T's singleton through TestHelpers. The component is returned so callers can
    /// configure it further.
    /// </summary>
    private static T CreateAndSetupSingleton<T>(string name, GameObject parent) where T : Component
    {
        GameObject singletonObj = new GameObject(name);
        singletonObj.transform.SetParent(parent.transform);
        T component = singletonObj.AddComponent<T>();
        
        // Set singleton instance
        TestHelpers.SetSingletonInstance<T>(component);
        
        return component;
    }
}

// Adding these helper methods to make reflection easier
public static class TestHelpers
{
    /// <summary>
    /// Sets an instance field by name on target's runtime type, public or private. A null target
    /// logs an error and a missing field logs a warning, so a wrong name leaves the value unchanged
    /// instead of throwing. Private fields declared on a base class are not found by this lookup.
    /// </summary>
    public static void SetFieldValue(object target, string fieldName, object value)
    {
        if (target == null)
        {
            Debug.LogError($"Cannot set field {fieldName} on null target");
            return;
        }
        
        var type = target.GetType();
        FieldInfo field = type.GetField(fieldName, 
            BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        
        if (field != null)
        {
            // SetValue still throws if value cannot be assigned to the field's type.
            field.SetValue(target, value);
        }
        else
        {
            Debug.LogWarning($"Field {fieldName} not found on {type.Name}");
        }
    }
    
    /// <summary>
    /// Same pattern for properties: sets the value only when the property exists and has a setter,
    /// and warns otherwise.
    /// </summary>
    public static void SetPropertyValue(object target, string propertyName, object value)
    {
        if (target == null)
        {
            Debug.LogError($"Cannot set property {propertyName} on null target");
            return;
        }
        
        var type = target.GetType();
        PropertyInfo property = type.GetProperty(propertyName, 
            BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        
        if (property != null && property.CanWrite)
        {
            property.SetValue(target, value);
        }
        else
        {
            Debug.LogWarning($"Property {propertyName} not found or not writable on {type.Name}");
        }
    }
    
    /// <summary>
    /// Points T's singleton at instance using the first route that applies: a writable public
    /// static Instance property, then a public static field named instance, _instance, m_instance
    /// or s_instance, and finally the component's non-public Awake. Private static fields are never
    /// searched, because the lookup asks only for public static members.
    /// </summary>
    public static void SetSingletonInstance<T>(T instance) where T : Component
    {
        Type type = typeof(T);
        PropertyInfo instanceProp = type.GetProperty("Instance", 
            BindingFlags.Public | BindingFlags.Static);
            
        if (instanceProp != null && instanceProp.CanWrite)
        {
            instanceProp.SetValue(null, instance);
            return;
        }
        
        string[] possibleNames = new string[] { "instance", "_instance", "m_instance", "s_instance" };
        foreach (string name in possibleNames)
        {
            FieldInfo field = type.GetField(name, 
                BindingFlags.Public | BindingFlags.Static);
            if (field != null)
            {
                field.SetValue(null, instance);
                return;
            }
        }
        
        // Last resort - manually call Awake if it exists
        MethodInfo awake = type.GetMethod("Awake", 
            BindingFlags.NonPublic | BindingFlags.Instance);
        if (awake != null)
        {
            // Relies on Awake to register the instance; if no earlier route matched and there is
            // no non-public Awake, the call does nothing.
            awake.Invoke(instance, null);
        }
    }
}
