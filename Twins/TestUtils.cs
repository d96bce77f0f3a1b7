/*
 * Builds test objects in code. It adds singleton components, creates player and enemy objects with
 * the children their components look for, and writes private fields through reflection. Several
 * helpers clear Singleton<T>._instance and call Awake by reflection, so that a chosen component
 * becomes Instance. The test coroutines yield the returned GameObjects between steps, and the call
 * order matters: singletons that later Awake or Start code reads are created first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static PlayerHealthTests;

public static class TestUtils
{
    /// <summary>
    /// All of these go on one active GameObject. AddComponent runs each Awake at once, so a
    /// singleton that keeps Singleton's Awake is Instance as soon as it is added. If one of those
    /// types already had an Instance, that Awake would destroy this whole object.
    /// </summary>
    public static GameObject SetupRequiredSingletons()
    {
        GameObject gameObject = new GameObject("SetupRequiredSingletons");
        // Create singleton instances needed for tests - they set themself in Awake
        gameObject.AddComponent<ActiveWeapon>();
        gameObject.AddComponent<ActiveSkill>();
        gameObject.AddComponent<UI_Inventory>();
        gameObject.AddComponent<UnlockManager>();
        gameObject.AddComponent<DataPersistenceManager>();
        gameObject.AddComponent<CameraController>();
        gameObject.AddComponent<MenuControl>();
        gameObject.AddComponent<AudioManager>();
        gameObject.AddComponent<Stamina>();
        gameObject.AddComponent<PlayerHealth>();
        gameObject.AddComponent<Bank>();

        return gameObject;
    }

    /// <summary>
    /// Returns an object that holds only an InventorySlot.
    /// </summary>
    public static GameObject CreateActiveInventoryGameObject()
    {
        // Create required game objects
        var playerInventoryObj = new GameObject("InventorySlot");
        playerInventoryObj.AddComponent<InventorySlot>();
        return playerInventoryObj;
    }

    /// <summary>
    /// Adds UpgradeWeapon and gives its private upgradeCostText a TextMeshProUGUI on a separate
    /// object, through SetPrivateField.
    /// </summary>
    public static GameObject CreateUpgradeWeaponGameObject()
    {
        // Create required game objects
        var upgradeWeaponTestObj = new GameObject("UpgradeWeaponTest");
        var upgradeWeaponComponent = upgradeWeaponTestObj.AddComponent<UpgradeWeapon>();
        GameObject upgradeWeaponCostText = new GameObject("UpgradeTestCostText");
        TextMeshProUGUI upgradeCostText = upgradeWeaponCostText.AddComponent<TextMeshProUGUI>();
        SetPrivateField(upgradeWeaponComponent, "upgradeCostText", upgradeCostText);
        return upgradeWeaponTestObj;
    }

    /// <summary>
    /// Builds an UpgradeArmor and an UpgradeBoot, each with its own text object set through public
    /// fields. Only the armor object is returned; the boots object stays in the scene with no
    /// returned reference.
    /// </summary>
    public static GameObject CreateUpgradeClothingGameObject()
    {

        // Create required game objects
        var upgradeArmorTestObj = new GameObject("UpgradeArmorTest");
        var upgradeArmorComponent = upgradeArmorTestObj.AddComponent<UpgradeArmor>();
        GameObject testFakeCostText = new GameObject("ArmorFakeCostText");
        TextMeshProUGUI armorUpgradeCostText = testFakeCostText.AddComponent<TextMeshProUGUI>();
        upgradeArmorComponent.armorUpgradeCostText = armorUpgradeCostText;

        GameObject upgradeBootTestObj = new GameObject("UpgradeBootsTest");
        var upgradeBootComponent = upgradeBootTestObj.AddComponent<UpgradeBoot>();
        GameObject bootsTestFakeCostText = new GameObject("BootsFakeCostText");
        TextMeshProUGUI bootsUpgradeCostText = bootsTestFakeCostText.AddComponent<TextMeshProUGUI>();
        upgradeBootComponent.bootsUpgradeCostText = bootsUpgradeCostText;
        return upgradeArmorTestObj;
    }

    /// <summary>
    /// Builds the player through SetupPlayerGameObject and adds Player, PlayerController and
    /// SpriteFade, whose Awake calls run now because the object is active.
    /// </summary>
    public static GameObject SetupPlayerSingletons()
    {
        GameObject gameObject = SetupPlayerGameObject();

        gameObject.AddComponent<Player>();
        gameObject.AddComponent<PlayerController>();
        gameObject.AddComponent<SpriteFade>();

        // SetSpriteFade runs only when a PlayerHealth is on this object; SetupPlayerGameObject
        // does not add one.
        PlayerHealth healthComponent = gameObject.GetComponent<PlayerHealth>();
        if (healthComponent != null)
        {
            healthComponent.SetSpriteFade(gameObject.GetComponent<SpriteFade>());
        }

        // Deactivated after Awake has run. SetSingletonInstance and SetupGlobalUIElements
        // reactivate objects like this before calling Awake again.
        gameObject.SetActive(false);
        return gameObject;
    }

    /// <summary>
    /// Builds an enemy with EnemyAI, SpriteFade, Knockback, a white SpriteRenderer, a Canvas and a
    /// CapsuleCollider2D. A default name and withStatusComponents of false give a plain TestEnemy.
    /// </summary>
    public static GameObject CreateEnemyGameObject(string name = "TestEnemy", bool withStatusComponents = false)
    {
        // Create required game objects
        var enemyObj = new GameObject(name);
        enemyObj.AddComponent<EnemyAI>();
        enemyObj.AddComponent<SpriteFade>();
        enemyObj.AddComponent<Knockback>();

        var render = enemyObj.AddComponent<SpriteRenderer>();
        render.color = Color.white;
        enemyObj.AddComponent<Canvas>();

        enemyObj.AddComponent<CapsuleCollider2D>();

        // One Mark object fills both EnemyAI's mark and circleClockCounter.
        var mark = new GameObject("Mark");
        enemyObj.GetComponent<EnemyAI>().mark = mark;
        enemyObj.GetComponent<EnemyAI>().circleClockCounter = mark;


        // With status components, a WeakStatusEffect is added, pointed at this EnemyAI and given a
        // mark object of its own.
        if (withStatusComponents)
        {
            var weakStatusEffect = enemyObj.AddComponent<WeakStatusEffect>();
            weakStatusEffect.enemyAI = enemyObj.GetComponent<EnemyAI>();

            GameObject weakStatusEffectMarkObj = new GameObject("WeakStatusEffectMark");
            weakStatusEffect.weakStatusEffectMark = weakStatusEffectMarkObj;
        }



        return enemyObj;
    }

    /// <summary>
    /// Builds an enemy with status components and adds EnemyHealth last, after the components it is
    /// wired to.
    /// </summary>
    public static GameObject SetupEnemyHealthTestSingletons()
    {
        // Create required game objects
        var enemyObj = CreateEnemyGameObject("TestEnemy", true);

        // Add required components in specific order
        var enemyHealth = enemyObj.AddComponent<EnemyHealth>();
        // The array has exactly three slots, filled in the order Weak, Bleeding,
        // StaticElectricity.
        enemyHealth.enemyStatusBars = new GameObject[3];
        enemyHealth.enemyStatusBars[0] = new GameObject("Weak");
        enemyHealth.enemyStatusBars[1] = new GameObject("Bleeding");
        enemyHealth.enemyStatusBars[2] = new GameObject("StaticElectricity");

        // Add TestEnemy to PrivateFields
        var enemyAI = enemyObj.GetComponent<EnemyAI>();
        // Gives the enemy 3 health and a 0.2 second stun. A name that does not match only logs an
        // error, and the test goes on.
        SetPrivateField(enemyAI, "health", 3);
        SetPrivateField(enemyAI, "enemyStunDuration", 0.2f);

        // Set up initial values
        enemyHealth.SetPlayerKiller(null);
        
        // Awake all singletons
        enemyHealth.Awake();
        // Awake already ran when the component was added. The explicit call above runs again after
        // the fields are set, and isKnockedBack is reset after it, so the enemy starts with no
        // knockback.
        SetPrivateField(enemyAI, "isKnockedBack", false);

        return enemyObj;
    }

    public static void SetPrivateField(object target, string fieldName, object value)
    {
        // Searches only fields declared on the object's own type, so private fields of base
        // classes are not found. A missing name logs an error instead of throwing.
        FieldInfo field = target.GetType().GetField(fieldName, BindingFlags.NonPublic | BindingFlags.Instance);
        if (field != null)
        {
            field.SetValue(target, value);
        }
        else
        {
            Debug.LogError($"Field {fieldName} not found in type {target.GetType().Name}");
        }
    }
    /// <summary>
    /// Builds the player root with a Rigidbody2D and an Animator, plus children: ActiveSlots
    /// (holding ActiveWeapon, ActiveSkill, WeaponSlot and SkillSlot with a Cyclone), an animating
    /// Player child and a Mark child.
    /// </summary>
    public static GameObject SetupPlayerGameObject(string name = "TestPlayer")
    {
        // Create player game object
        var playerObj = new GameObject(name);
        // Needs a layer named Player in the project settings.
        playerObj.layer = LayerMask.NameToLayer("Player");  // Set to Player layer
        var rb = playerObj.AddComponent<Rigidbody2D>();
        // Zero gravity keeps the body from falling during tests.
        rb.gravityScale = 0;
        
        var anim = playerObj.AddComponent<Animator>();
        anim.speed = 1.0f; 
        // An override controller with no base controller gives the Animator a non-null controller
        // that has no states.
        RuntimeAnimatorController dummyController = new AnimatorOverrideController();
        anim.runtimeAnimatorController = dummyController;

        // Add new child with ActiveWeapon and ActiveSkill
        var slotObj = new GameObject("ActiveSlots");
        slotObj.transform.SetParent(playerObj.transform);
        slotObj.AddComponent<ActiveWeapon>();
        slotObj.AddComponent<ActiveSkill>();

        // Add ActiveWeapon's weaponSlot child
        var activeWeaponObj = new GameObject("WeaponSlot");
        activeWeaponObj.transform.SetParent(slotObj.transform);
        
        // Add ActiveSkill's activeSkillSlot child
        var activeSkillObj = new GameObject("SkillSlot");
        activeSkillObj.transform.SetParent(slotObj.transform);
        activeSkillObj.AddComponent<Cyclone>();

        // Add child "Player" for Animating
        var animatingChildObj = new GameObject("Player");
        animatingChildObj.transform.SetParent(playerObj.transform);
        animatingChildObj.AddComponent<Animator>();

        // Add Mark child
        var markObj = new GameObject("Mark");
        markObj.transform.SetParent(playerObj.transform);

        return playerObj;
    }

    /// <summary>
    /// Adds EnemyManager on its own GameManagers object, whose Awake runs at once.
    /// </summary>
    public static GameObject SetupPlayerTestGameManagers()
    {
        var gameManagerObj = new GameObject("GameManagers");
        // Create singleton instances needed for tests
        gameManagerObj.AddComponent<EnemyManager>();

        return gameManagerObj;
    }

    /// <summary>
    /// Creates empty MainUI, SkillTreeUI and KeybindUI objects, then MenuControl and UIManager
    /// objects. Each of the last two is deactivated after its Awake has run. Only the UIManager
    /// object is returned.
    /// </summary>
    public static GameObject SetupPlayerTestUIObjects()
    {
        var mainUI = new GameObject("MainUI");
        var skillTree = new GameObject("SkillTreeUI");
        var keybindUI = new GameObject("KeybindUI");

        var menuControl = new GameObject("TestMenuControl");
        menuControl.AddComponent<MenuControl>();
        menuControl.SetActive(false);

        var uiManager = new GameObject("TestUIManager");
        var uiManagerComponent = uiManager.AddComponent<UIManager>();
        SetUIManagerFields(uiManagerComponent, mainUI, skillTree, keybindUI);
        uiManager.SetActive(false);

        return uiManager;
    }

    /// <summary>
    /// Sets three private fields by name and silently skips any name not found, unlike
    /// SetPrivateField, which logs an error.
    /// </summary>
    public static void SetUIManagerFields(UIManager uiManager, GameObject mainUI, GameObject skillTreeUI, GameObject keyBindsUI)
    {
        FieldInfo mainField = uiManager.GetType().GetField("mainUI", BindingFlags.NonPublic | BindingFlags.Instance);
        if (mainField != null)
        {
            mainField.SetValue(uiManager, mainUI);
        }

        FieldInfo skillField = uiManager.GetType().GetField("skillTreeUI", BindingFlags.NonPublic | BindingFlags.Instance);
        if (skillField != null)
        {
            skillField.SetValue(uiManager, skillTreeUI);
        }

        FieldInfo keyField = uiManager.GetType().GetField("keyBindsUI", BindingFlags.NonPublic | BindingFlags.Instance);
        if (keyField != null)
        {
            keyField.SetValue(uiManager, keyBindsUI);
        }
    }

    /// <summary>
    /// Returns the first name that matches a private instance field, trying names in the given
    /// order. FlattenHierarchy has no effect on instance members, so private fields of base classes
    /// are not searched. If no name matches, it logs a warning and returns null.
    /// </summary>
    public static FieldInfo GetField(Type type, string[] possibleNames)
    {
        foreach (string name in possibleNames)
        {
            FieldInfo field = type.GetField(name,
                BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy);
            if (field != null)
            {
                return field;
            }
        }

        Debug.LogWarning($"Could not find any of fields: {string.Join(", ", possibleNames)}");
        return null;
    }


    /// <summary>
    /// Helper function to set a singleton's instance for testing
    /// </summary>
    /// <param name="instance">The test instance to use</param>
    /// <param name="type">The singleton type</param>
    public static void SetSingletonInstance(Component instance, Type type)
    {
        // type must be the closed Singleton<T> itself, for example typeof(Singleton<Stamina>),
        // because _instance is a private static declared there. Passing typeof(Stamina) finds no
        // field, and SetValue then throws.
        var field = type.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
        // The slot is cleared, not written: Awake destroys the object when it finds the slot set.
        field.SetValue(null, null);

        instance.gameObject.SetActive(true);
        var awakeMethod = type.GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance);
        // Activating an inactive object runs Awake, so the slot is cleared again before this one.
        field.SetValue(null, null);
        // Invoking the base Awake through reflection still runs the most derived override, so
        // Stamina's override runs, and that override calls base.Awake.
        awakeMethod.Invoke(instance, null);
    }

    /// <summary>
    /// Builds Singleton&lt;T&gt; from the component type, so the caller passes the component
    /// itself, as in SetSingletonInstance(stamina).
    /// </summary>
    public static void SetSingletonInstance<T>(T instance) where T : Component
    {
        var singletonType = typeof(Singleton<>).MakeGenericType(typeof(T));
        var field = singletonType.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
        field.SetValue(null, null);

        instance.gameObject.SetActive(true);
        var awakeMethod = singletonType.GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance);
        field.SetValue(null, null);
        awakeMethod.Invoke(instance, null);
    }

    /// <summary>
    /// Sets up global UI elements required by PauseMenuTests
    /// </summary>
    /// <returns>Array of UI GameObjects to be cleaned up after tests</returns>
    public static GameObject[] SetupGlobalUIElements()
    {
        // Create UIFade instance
        GameObject uiFadeObj = UIFade.Instance.gameObject;
        // Reads from the objects already registered as UIFade.Instance, PlayerHealth.Instance and
        // Player.Instance, so all three must exist before this runs.
        CanvasGroup canvasGroup = uiFadeObj.GetComponent<CanvasGroup>();
        Image imageComponent = uiFadeObj.GetComponent<Image>();
        PauseControl pauseControlComponent = uiFadeObj.GetComponent<PauseControl>();

        FieldInfo canvasField = typeof(Singleton<UIFade>).GetField("_instance",
            BindingFlags.Static | BindingFlags.NonPublic);
        // These three writes clear the same _instance field, so the Awake below registers the
        // UIFade.
        canvasField.SetValue(null, null);
        FieldInfo imageField = typeof(Singleton<UIFade>).GetField("_instance",
            BindingFlags.Static | BindingFlags.NonPublic);
        imageField.SetValue(null, null);
        FieldInfo pauseControlField = typeof(Singleton<UIFade>).GetField("_instance",
            BindingFlags.Static | BindingFlags.NonPublic);
        pauseControlField.SetValue(null, null);

        // Activated first, because invoking Awake does nothing to an inactive object's state. The
        // explicit Awake then registers this UIFade.
        uiFadeObj.SetActive(true);
        MethodInfo uiFadeAwakeMethod =
            typeof(Singleton<UIFade>).GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance);
        uiFadeAwakeMethod.Invoke(uiFadeObj.GetComponent<UIFade>(), null);

        // Create PlayerHealth instance
        PlayerHealth playerHealth = PlayerHealth.Instance;
        GameObject playerHealthObj = playerHealth.gameObject;

        PlayerHealth playerHealthComponent = playerHealthObj.GetComponent<PlayerHealth>();
        SpriteFade spriteFade = playerHealthComponent.GetComponent<SpriteFade>();

        FieldInfo spriteFadeField = typeof(PlayerHealth).GetField("spriteFade",
            BindingFlags.Instance | BindingFlags.NonPublic);
        // PlayerHealth's private spriteFade is pointed at the SpriteFade on its own object.
        spriteFadeField.SetValue(playerHealthComponent, spriteFade);

        var spriteRendererField = typeof(SpriteFade)
            .GetField("sprites", BindingFlags.Instance | BindingFlags.NonPublic);
        // SpriteFade gets a one-element array holding its object's SpriteRenderer. That element is
        // null if the object has no SpriteRenderer.
        SpriteRenderer[] sprites = { spriteFade.GetComponent<SpriteRenderer>() };
        spriteRendererField.SetValue(spriteFade, sprites);

        // Cleared like UIFade's, so that the Awake below registers PlayerHealth again.
        typeof(Singleton<PlayerHealth>).GetField("_instance",
            BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        playerHealthObj.SetActive(true);
        MethodInfo playerHealthAwakeMethod =
            typeof(Singleton<PlayerHealth>).GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance);
        playerHealthAwakeMethod.Invoke(playerHealthComponent, null);

        // Create Player instance and attach PlayerHealth
        Player player = Player.Instance;
        GameObject playerObj = Player.Instance.gameObject;
        
        // Player's private Health field is set before Player's Awake runs again, so that Awake
        // sees it.
        FieldInfo healthFieldPlayer = typeof(Player).GetField("Health",
            BindingFlags.Instance | BindingFlags.NonPublic);
        healthFieldPlayer.SetValue(player, playerHealth);
        typeof(Singleton<Player>).GetField("_instance",
            BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        playerObj.SetActive(true);
        MethodInfo playerAwakeMethod =
            typeof(Singleton<Player>).GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance);
        playerAwakeMethod.Invoke(player, null);

        // Returns the UIFade and Player objects for CleanupGlobalUIElements. The PlayerHealth
        // object is destroyed by that call only if it is one of these two.
        return new GameObject[] { uiFadeObj, playerObj };
    }

    /// <summary>
    /// Cleans up global UI elements after tests
    /// </summary>
    /// <param name="elements">Array of UI GameObjects to destroy</param>
    public static void CleanupGlobalUIElements(GameObject[] elements)
    {
        // Skips null entries. Destroy removes objects at the end of the frame, not at once.
        foreach (var element in elements)
        {
            if (element != null)
            {
                GameObject.Destroy(element);
            }
        }
    }

    /// <summary>
    /// Points PlayerHealth's private playerController and activeWeapon fields at the player's own
    /// components. It then hangs a MockWeapon under ActiveWeapon and gives PlayerController a
    /// MockFlash that shares the player's SpriteRenderer.
    /// </summary>
    public static void SetupPlayerWithMockFlash(GameObject playerObj)
    {
        var playerController = playerObj.GetComponent<PlayerController>();
        // Passing true finds ActiveWeapon even on an inactive child, which is then activated.
        var activeWeapon = playerObj.gameObject.GetComponentInChildren<ActiveWeapon>(true);
        activeWeapon.gameObject.SetActive(true);

        var playerHealth = playerObj.GetComponent<PlayerHealth>();
        SetPrivateField(playerHealth, "playerController", playerController);
        SetPrivateField(playerHealth, "activeWeapon", activeWeapon);

        // Create and setup mock weapon
        var weaponObj = new GameObject("TestWeapon");
        weaponObj.transform.SetParent(activeWeapon.transform);
        var mockWeapon = weaponObj.AddComponent<MockWeapon>();

        // Create mock flash
        var mockFlashObj = new GameObject("MockFlash");
        var mockFlash = mockFlashObj.AddComponent<MockFlash>();
        mockFlash.spriteRenderer = playerObj.GetComponent<SpriteRenderer>();
        playerController.mFlash = mockFlash;
    }

    /// <summary>
    /// An IWeapon that does nothing, with null info.
    /// </summary>
    private class MockWeapon : MonoBehaviour, IWeapon
    {
        public WeaponInfo GetWeaponInfo() { return null; }

        public void Attack()
        {
        }

        public void AttackSpecial()
        {
        }
    }

    /// <summary>
    /// FlashRoutine waits one frame and ends. GetRestoreMaxTime always returns one second.
    /// </summary>
    public class MockFlash : MonoBehaviour
    {
        public SpriteRenderer spriteRenderer;
        public IEnumerator FlashRoutine()
        {
            yield return null;
        }

        public float GetRestoreMaxTime()
        {
            return 1f;
        }
    }
}
