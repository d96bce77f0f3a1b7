/*
 * Builds a temporary scene of named UI objects, manager components and a player object, then adds
 * a PlayerController and checks that its static Instance is non-null and that IsDashing,
 * IsSkillTreeOpened and IsStunned all start false. RunTests does all of its work before its single
 * yield and reports one pass or fail through runner.LogTestResult. SetFieldValue writes fields by
 * name through reflection, and it is used to wire a TestWeapon into ActiveWeapon and to fill
 * PlayerController's transform and trail fields. Every object the test creates is destroyed at the
 * end of the try block.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections;

public static class PlayerControllerTests
{
    public static IEnumerator RunTests(SimpleTestRunner runner)
    {
        Debug.Log("Starting PlayerController tests with minimal approach");
        // Stays false unless the checks complete, so an exception or a null Instance is reported
        // as a failure.
        bool initTest = false;
        
        // An exception anywhere in this block jumps straight to the catch, which skips both the
        // remaining checks and the DestroyImmediate calls after it.
        try
        {
            // Create UI elements
            Debug.Log("Creating essential UI elements");
            // The UI objects are created before any manager or the PlayerController, so they
            // already exist when those components' Awake methods run.
            GameObject skillPointObject = new GameObject("SkillPointAmountText");
            skillPointObject.AddComponent<TextMeshProUGUI>();

            GameObject healthSlider = new GameObject("HPSlider");
            healthSlider.AddComponent<Slider>();

            GameObject healthText = new GameObject("HPNumberText");
            healthText.AddComponent<TextMeshProUGUI>();

            GameObject xpSlider = new GameObject("XPSlider");
            xpSlider.AddComponent<Slider>();

            GameObject xpText = new GameObject("XPNumberText");
            xpText.AddComponent<TextMeshProUGUI>();
            
            GameObject levelText = new GameObject("LevelText");
            levelText.AddComponent<TextMeshProUGUI>();
            
            GameObject staminaContainer = new GameObject("StaminaContainer");
            // Makes five children, StaminaSlot0 to StaminaSlot4, each with an Image; destroying
            // the container later removes them too.
            for (int i = 0; i < 5; i++)
            {
                GameObject staminaSegment = new GameObject("StaminaSlot" + i);
                staminaSegment.transform.SetParent(staminaContainer.transform);
                staminaSegment.AddComponent<Image>();
            }

            GameObject manaSlider = new GameObject("ManaSlider");
            manaSlider.AddComponent<Slider>();

            GameObject manaText = new GameObject("ManaNumberText");
            manaText.AddComponent<TextMeshProUGUI>();
            
            // Create player GameObject
            Debug.Log("Creating player game object");
            GameObject playerObject = new GameObject("TestPlayer");
            
            // Create manager singletons
            Debug.Log("Creating manager singletons");
            GameObject infoTextObject = new GameObject("InfoText");
            // AddComponent on an active GameObject runs that component's Awake before returning,
            // so each manager is initialised in the order written here.
            infoTextObject.AddComponent<InfoText>();
            
            GameObject xpManagerObject = new GameObject("PlayerXPManager");
            xpManagerObject.AddComponent<PlayerXPManager>();
            
            GameObject screenShakeObject = new GameObject("ScreenShakeManager");
            screenShakeObject.AddComponent<ScreenShakeManager>();
            
            GameObject sceneManagementObject = new GameObject("SceneManagement");
            sceneManagementObject.AddComponent<SceneManagement>();
            
            GameObject economyManagerObject = new GameObject("EconomyManager");
            economyManagerObject.AddComponent<EconomyManager>();
            
            GameObject playerHealthObject = new GameObject("PlayerHealth");
            playerHealthObject.AddComponent<PlayerHealth>();
            
            GameObject uiManagerObject = new GameObject("UIManager");
            uiManagerObject.AddComponent<UIManager>();
            
            GameObject staminaObject = new GameObject("Stamina");
            staminaObject.AddComponent<Stamina>();
            
            GameObject activeWeaponObject = new GameObject("ActiveWeapon");
            ActiveWeapon activeWeapon = activeWeaponObject.AddComponent<ActiveWeapon>();
            
            GameObject skillsManagerObject = new GameObject("SkillsManager");
            skillsManagerObject.AddComponent<SkillsManager>();
            
            // Create a test weapon
            GameObject weaponObject = new GameObject("Sword(Clone)");
            // TestWeapon's Awake runs here and creates its WeaponInfo, so GetWeaponInfo returns
            // non-null from this point on.
            weaponObject.AddComponent<TestWeapon>();
            // If ActiveWeapon has no field by this name, SetFieldValue only logs a warning and the
            // test carries on.
            SetFieldValue(activeWeapon, "currentActiveWeapon", weaponObject);

            // Set up player components
            Debug.Log("Adding components to player object");
            // These components are added before PlayerController, so they are already on the
            // object when its Awake runs.
            playerObject.AddComponent<SpriteRenderer>();
            playerObject.AddComponent<Rigidbody2D>();
            playerObject.AddComponent<Animator>();
            playerObject.AddComponent<KnockBack>();
            TrailRenderer trailRenderer = playerObject.AddComponent<TrailRenderer>();

            // The three children are parented to the player so that destroying playerObject also
            // removes them.
            GameObject weaponColliderObject = new GameObject("WeaponCollider");
            weaponColliderObject.transform.SetParent(playerObject.transform);
            
            GameObject daggersColliderObject = new GameObject("DaggersCollider");
            daggersColliderObject.transform.SetParent(playerObject.transform);

            GameObject spawnPointObject = new GameObject("SlashAnimSpawnPoint");
            spawnPointObject.transform.SetParent(playerObject.transform);

            // Add PlayerController component which will trigger Awake() and Singleton setup
            Debug.Log("Adding PlayerController component");
            // Awake runs inside this call, so everything below sees the state left by Awake.
            PlayerController playerController = playerObject.AddComponent<PlayerController>();
            
            // Set remaining fields
            SetFieldValue(playerController, "weaponCollider", weaponColliderObject.transform);
            // These fields are written only after Awake has already run, so Awake saw whatever
            // values they held before.
            SetFieldValue(playerController, "daggersCollider", daggersColliderObject.transform);
            SetFieldValue(playerController, "slashAnimSpawnPoint", spawnPointObject.transform);
            SetFieldValue(playerController, "myTrailRenderer", trailRenderer);

            // Now test if PlayerController.Instance is set correctly
            Debug.Log("Checking if PlayerController.Instance is set correctly");
            // Reads the static property. A value left over from an earlier PlayerController would
            // also make this true.
            bool instanceSet = PlayerController.Instance != null;
            Debug.Log($"PlayerController.Instance is {(instanceSet ? "set" : "null")}");
            
            if (instanceSet)
            {
                Debug.Log("Testing initial values");
                // Check values that should be set from Awake()
                bool valuesMatch = 
                    !playerController.IsDashing &&
                    !playerController.IsSkillTreeOpened &&
                    !playerController.IsStunned;

                Debug.Log($"Initial values check: {valuesMatch}");
                // instanceSet is always true inside this branch, so initTest ends up equal to
                // valuesMatch.
                initTest = instanceSet && valuesMatch;
            }

            // Clean up
            Debug.Log("Cleaning up test objects");
            // DestroyImmediate removes each object at once instead of at the end of the frame, so
            // nothing is left behind when the coroutine yields.
            Object.DestroyImmediate(playerObject);
            Object.DestroyImmediate(infoTextObject);
            Object.DestroyImmediate(xpManagerObject);
            Object.DestroyImmediate(screenShakeObject);
            Object.DestroyImmediate(sceneManagementObject);
            Object.DestroyImmediate(economyManagerObject);
            Object.DestroyImmediate(playerHealthObject);
            Object.DestroyImmediate(uiManagerObject);
            Object.DestroyImmediate(staminaObject);
            Object.DestroyImmediate(activeWeaponObject);
            Object.DestroyImmediate(skillsManagerObject);
            // Destroying the weapon runs TestWeapon.OnDestroy, which queues its WeaponInfo for
            // destruction.
            Object.DestroyImmediate(weaponObject);
            
            Object.DestroyImmediate(skillPointObject);
            Object.DestroyImmediate(healthSlider);
            Object.DestroyImmediate(healthText);
            Object.DestroyImmediate(xpSlider);
            Object.DestroyImmediate(xpText);
            Object.DestroyImmediate(levelText);
            Object.DestroyImmediate(staminaContainer);
            Object.DestroyImmediate(manaSlider);
            Object.DestroyImmediate(manaText);
        }
        catch (System.Exception ex)
        {
            // The exception is logged and swallowed, so the result is still reported below with
            // initTest false.
            Debug.LogError($"Test failed with exception: {ex.Message}");
            Debug.LogError($"Stack trace: {ex.StackTrace}");
        }

        // Simple assertion logging without using the runner's asserter
        runner.LogTestResult("PlayerController_Initialization", initTest);
        
        // All the work above runs synchronously on the first MoveNext; this single yield just lets
        // the runner's coroutine step once and finish.
        yield return null;
    }
    
    // Helper to set fields using reflection
    private static void SetFieldValue(object target, string fieldName, object value)
    {
        // Finds an instance field, public or non-public, on the runtime type. A private field
        // declared on a base class is not returned by GetField, so it would end up in the warning
        // branch.
        try
        {
            System.Type type = target.GetType();
            System.Reflection.FieldInfo field = type.GetField(fieldName, 
                System.Reflection.BindingFlags.NonPublic | 
                System.Reflection.BindingFlags.Public | 
                System.Reflection.BindingFlags.Instance);
            
            if (field != null)
            {
                // SetValue throws if the value cannot be assigned to the field's type. That
                // exception is caught below, so the caller never sees it.
                field.SetValue(target, value);
            }
            else
            {
                Debug.LogWarning($"Field '{fieldName}' not found in {type.Name}");
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Failed to set field {fieldName}: {ex.Message}");
        }
    }
    
    // Simple TestWeapon implementation that implements IWeapon without inheritance issues
    private class TestWeapon : MonoBehaviour, IWeapon
    {
        /// <summary>
        /// Holds the WeaponInfo returned by GetWeaponInfo; this component both creates and destroys
        /// it.
        /// </summary>
        private WeaponInfo testWeaponInfo;

        private void Awake()
        {
            // Created in Awake, so GetWeaponInfo returns null if it is called before this
            // component has awakened. The ScriptableObject is destroyed with the weapon object.
            testWeaponInfo = ScriptableObject.CreateInstance<WeaponInfo>();
            // Set some test values
            testWeaponInfo.playerMoveSpeed = 5.0f;
            testWeaponInfo.lifeLeechPercentage = 10.0f;
        }

        private void OnDestroy()
        {
            // Object.Destroy is deferred to the end of the frame, even when the weapon itself is
            // removed with DestroyImmediate.
            Destroy(testWeaponInfo);
        }

        public WeaponInfo GetWeaponInfo()
        {
            return testWeaponInfo;
        }

        /// <summary>
        /// Both attack methods are no-ops, since the test only needs an object that satisfies
        /// IWeapon.
        /// </summary>
        public void Attack()
        {
            // Empty implementation for testing
        }

        public void AttackSpecial()
        {
            // Empty implementation for testing
        }
    }
}
