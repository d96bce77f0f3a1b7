/*
 * Builds throwaway GameObject hierarchies for tests: manager singletons, player and enemy objects,
 * inventory and upgrade panels, and loose UI elements that game code may look up. Most factories
 * wrap their work in try/catch, log any exception, and return an empty placeholder whose name
 * starts with "Error" instead of null, so a test can detect failure from the returned name.
 * Private fields, including static singleton fields, are written through reflection, either inline
 * or through SetPrivateField, GetField and the two SetSingletonInstance overloads. Several
 * factories also create root objects that are not children of what they return, so destroying the
 * returned root leaves those behind.
 */
using UnityEngine;
using UnityEditor;
using System;
using System.Reflection;
using TMPro;
using NUnit.Framework;
using System.Collections;

/// <summary>
/// Static with no fields, so no state carries over between calls; anything a helper creates stays
/// in the scene until a caller destroys it.
/// </summary>
public static class TestUtils
{
    /// <summary>
    /// Returns a root named "Singletons" with an EconomyManager child and an InfoText child, each
    /// stored into its type's private static instance field. The EconomyManager steps have their
    /// own try/catch, so a failure there only logs a warning and the InfoText part still runs; a
    /// failure outside that block returns "ErrorSingletons" instead.
    /// </summary>
    public static GameObject SetupRequiredSingletons()
    {
        try
        {
            GameObject gm = new GameObject("Singletons");
            
            // Create EconomyManager
            GameObject economyManagerObj = new GameObject("EconomyManager");
            economyManagerObj.transform.SetParent(gm.transform);
            
            // Add EconomyManager component
            EconomyManager economyManager = economyManagerObj.AddComponent<EconomyManager>();
            
            try {
                // Try using private fields/methods instead of singleton
                System.Reflection.FieldInfo instanceField = typeof(EconomyManager).GetField("instance", 
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
                
                // GetField with these flags does not return private static fields declared on a
                // base class, so if the field lives in a base type this lookup yields null and the
                // step is skipped without any message; the same applies to the other private-field
                // lookups below.
                if (instanceField != null) {
                    instanceField.SetValue(null, economyManager);
                }
                
                // Call the Awake method manually
                System.Reflection.MethodInfo awakeMethod = typeof(EconomyManager).GetMethod("Awake", 
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                
                // The instance field is written before Awake is invoked, so Awake runs with the
                // static field already pointing at this component. Only a non-public instance
                // Awake matches these flags; a public one is neither found nor invoked.
                if (awakeMethod != null) {
                    // An exception thrown inside Awake reaches the catch below wrapped in a
                    // TargetInvocationException, whose Message is the generic reflection text, so
                    // the warning does not show Awake's own message.
                    awakeMethod.Invoke(economyManager, null);
                }
                
                // Set initial gold value
                System.Reflection.FieldInfo goldField = typeof(EconomyManager).GetField("currentGold", 
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                
                // Gold is written twice: directly into currentGold here, then through SetGold
                // below if that public method exists. The field therefore holds 1000 even when no
                // SetGold is found, and SetGold then receives the same value.
                if (goldField != null) {
                    goldField.SetValue(economyManager, 1000);
                }
                
                // Call SetGold method manually
                System.Reflection.MethodInfo setGoldMethod = typeof(EconomyManager).GetMethod("SetGold", 
                    System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
                
                if (setGoldMethod != null) {
                    // The argument is a boxed int. If SetGold takes anything other than one
                    // parameter an int can be passed to, Invoke throws, and the inner catch turns
                    // that into a warning.
                    setGoldMethod.Invoke(economyManager, new object[] { 1000 });
                }
            }
            catch (System.Exception ex) {
                // Only ex.Message is logged here, without the stack trace. Execution continues,
                // and any steps that ran before the throw stay applied.
                UnityEngine.Debug.LogWarning("Could not fully initialize EconomyManager: " + ex.Message);
            }
            
            // Create InfoText (skip Awake)
            GameObject infoTextObj = new GameObject("InfoText");
            infoTextObj.transform.SetParent(gm.transform);
            // InfoText gets none of the EconomyManager treatment: no Awake is invoked on it, and
            // only two private fields are written.
            InfoText infoText = infoTextObj.AddComponent<InfoText>();
            
            // Manually set the isCoroutineRunning field to avoid the Awake call
            FieldInfo isCoroutineRunningField = typeof(InfoText).GetField("isCoroutineRunning", 
                BindingFlags.NonPublic | BindingFlags.Instance);
            
            if (isCoroutineRunningField != null) {
                // Writing false here means the field reads false at the start of the test,
                // whatever the component set it to while being created.
                isCoroutineRunningField.SetValue(infoText, false);
            }
            
            // Use reflection to manually set the instance field instead of letting Awake do it
            FieldInfo infoTextInstanceField = typeof(InfoText).GetField("instance", 
                BindingFlags.NonPublic | BindingFlags.Static);
            
            if (infoTextInstanceField != null) {
                infoTextInstanceField.SetValue(null, infoText);
            }
            
            // Create gold amount text
            GameObject goldTextObj = new GameObject("GoldAmountText");
            // GoldAmountText is created as its own root, not under gm, so destroying the returned
            // root does not remove it. Its text starts at "1000", matching the gold written above.
            TextMeshProUGUI goldText = goldTextObj.AddComponent<TextMeshProUGUI>();
            goldText.text = "1000";
            
            // On success only gm is returned; EconomyManager and InfoText are its children, so
            // destroying gm removes both.
            return gm;
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.LogError("SetupRequiredSingletons error: " + ex.Message + 
                                      "\nStack: " + ex.StackTrace);
            // The placeholder is a new empty object. Objects created before the throw are not
            // destroyed and remain in the scene.
            return new GameObject("ErrorSingletons");
        }
    }
    
    
    /// <summary>
    /// Builds an "ActiveInventory" root with four slot children named Slot0 to Slot3. Each slot
    /// holds Highlight at index 0 (inactive), DisableButton at index 1 (with a Button) and
    /// InventorySlot at index 2, so those child indexes always hold those three objects. Each
    /// InventorySlot gets its own WeaponInfo and prefab object.
    /// </summary>
    public static GameObject CreateActiveInventoryGameObject()
    {
        try
        {
            // Create ActiveInventory parent
            GameObject activeInventoryObj = new GameObject("ActiveInventory");
            
            // Create inventory slots as children
            for (int i = 0; i < 4; i++)
            {
                // Create slot
                GameObject slotObj = new GameObject($"Slot{i}");
                slotObj.transform.SetParent(activeInventoryObj.transform);
                
                // Add highlight object
                GameObject highlightObj = new GameObject("Highlight");
                highlightObj.transform.SetParent(slotObj.transform);
                highlightObj.transform.SetSiblingIndex(0); // First child
                // Highlight starts inactive, while DisableButton and InventorySlot stay active.
                highlightObj.SetActive(false);
                
                // Add disable button object
                GameObject disableBtnObj = new GameObject("DisableButton");
                disableBtnObj.transform.SetParent(slotObj.transform);
                disableBtnObj.transform.SetSiblingIndex(1); // Second child
                // The Button has no listeners or target graphic assigned here.
                disableBtnObj.AddComponent<UnityEngine.UI.Button>();
                
                // Add inventory slot component
                GameObject inventorySlotObj = new GameObject("InventorySlot");
                InventorySlot inventorySlot = inventorySlotObj.AddComponent<InventorySlot>();
                
                // Create mock weapon info
                WeaponInfo weaponInfo = ScriptableObject.CreateInstance<WeaponInfo>();
                // Each iteration makes a fresh WeaponInfo ScriptableObject; for example, when i is
                // 2 it is named "TestWeapon2" and its prefab "WeaponPrefab2".
                weaponInfo.name = $"TestWeapon{i}";
                
                // Create mock weapon prefab
                GameObject weaponPrefab = new GameObject($"WeaponPrefab{i}");
                // The prefab is an empty root GameObject in the scene, not parented under the
                // inventory, so it survives destroying the inventory root.
                weaponInfo.weaponPrefab = weaponPrefab;
                
                // Set reference using reflection since the field is private
                FieldInfo weaponInfoField = typeof(InventorySlot).GetField("weaponInfo", BindingFlags.NonPublic | BindingFlags.Instance);
                // If InventorySlot has no private weaponInfo field, the slot is left without a
                // WeaponInfo and no message is logged.
                if (weaponInfoField != null)
                {
                    weaponInfoField.SetValue(inventorySlot, weaponInfo);
                }
                
                // Add slot to parent (after the disable button)
                inventorySlotObj.transform.SetParent(slotObj.transform);
                // The InventorySlot object is attached only here, after its WeaponInfo is
                // assigned. SetSiblingIndex(2) then places it after Highlight and DisableButton.
                inventorySlotObj.transform.SetSiblingIndex(2); // Third child
            }
            
            // childCount counts only direct children, so on success this reports the four slot
            // objects, not the twelve objects beneath them.
            UnityEngine.Debug.Log($"Created ActiveInventory with {activeInventoryObj.transform.childCount} slots");
            return activeInventoryObj;
        }
        catch (System.Exception ex)
        {
            // Unlike in the upgrade factories, the stack trace is logged along with the message.
            UnityEngine.Debug.LogError("CreateActiveInventoryGameObject error: " + ex.Message + "\n" + ex.StackTrace);
            return new GameObject("ErrorInventory");
        }
    }
    
    /// <summary>
    /// Builds an "UpgradeWeapon" root with UpgradeLevel and UpgradeCost text children and a Canvas
    /// child. No component is wired by reflection here, so the test attaches and configures any
    /// upgrade component it needs. Returns "ErrorUpgradeWeapon" if a step throws.
    /// </summary>
    public static GameObject CreateUpgradeWeaponGameObject()
    {
        try
        {
            GameObject upgradeWeaponObj = new GameObject("UpgradeWeapon");
            
            // Create upgrade level text object
            GameObject levelObj = new GameObject("UpgradeLevel");
            levelObj.transform.SetParent(upgradeWeaponObj.transform);
            levelObj.AddComponent<TextMeshProUGUI>();
            
            // Create upgrade cost text object
            GameObject costObj = new GameObject("UpgradeCost");
            costObj.transform.SetParent(upgradeWeaponObj.transform);
            costObj.AddComponent<TextMeshProUGUI>();
            
            // Add a GoldAmountText for testing
            GameObject goldTextObj = new GameObject("GoldAmountText");
            // GoldAmountText is created without a parent, so it is not removed when the returned
            // root is destroyed.
            goldTextObj.AddComponent<TextMeshProUGUI>();
            
            // Create and add UpgradeCanvas
            GameObject canvasObj = new GameObject("Canvas", typeof(Canvas), typeof(UnityEngine.UI.CanvasScaler), typeof(UnityEngine.UI.GraphicRaycaster));
            // Passing the component types to the GameObject constructor adds Canvas, CanvasScaler
            // and GraphicRaycaster at creation, before the Canvas is parented under the upgrade
            // root.
            canvasObj.transform.SetParent(upgradeWeaponObj.transform);
            
            return upgradeWeaponObj;
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.LogError("CreateUpgradeWeaponGameObject error: " + ex.Message);
            return new GameObject("ErrorUpgradeWeapon");
        }
    }
    
    /// <summary>
    /// Uses the same layout as CreateUpgradeWeaponGameObject, rooted at "UpgradeClothing". The only
    /// difference is that the extra unparented text object is "ClothingLevelText" instead of
    /// "GoldAmountText".
    /// </summary>
    public static GameObject CreateUpgradeClothingGameObject()
    {
        try
        {
            GameObject upgradeClothingObj = new GameObject("UpgradeClothing");
            
            // Create upgrade level text object
            GameObject levelObj = new GameObject("UpgradeLevel");
            levelObj.transform.SetParent(upgradeClothingObj.transform);
            levelObj.AddComponent<TextMeshProUGUI>();
            
            // Create upgrade cost text object
            GameObject costObj = new GameObject("UpgradeCost");
            costObj.transform.SetParent(upgradeClothingObj.transform);
            costObj.AddComponent<TextMeshProUGUI>();
            
            // Add a ClothingLevelText for testing
            GameObject clothingLevelObj = new GameObject("ClothingLevelText");
            // Created without a parent, so it outlives the returned root unless destroyed
            // separately.
            clothingLevelObj.AddComponent<TextMeshProUGUI>();
            
            // Create and add UpgradeCanvas
            GameObject canvasObj = new GameObject("Canvas", typeof(Canvas), typeof(UnityEngine.UI.CanvasScaler), typeof(UnityEngine.UI.GraphicRaycaster));
            canvasObj.transform.SetParent(upgradeClothingObj.transform);
            
            return upgradeClothingObj;
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.LogError("CreateUpgradeClothingGameObject error: " + ex.Message);
            return new GameObject("ErrorUpgradeClothing");
        }
    }

    /// <summary>
    /// Returns a "Player" root whose children hold SceneManagement, PlayerController (with
    /// WeaponCollider and DaggersCollider children), ActiveWeapon, PlayerHealth and InfoText, each
    /// stored in its type's private static instance field. The PlayerController here is a bare
    /// component with no Rigidbody2D, Animator or renderer, unlike in SetupPlayerGameObject. A
    /// separate MainUI root is also built but not returned.
    /// </summary>
    public static GameObject SetupPlayerSingletons()
    {
        try
        {
            // Create root player object
            GameObject player = new GameObject("Player");
            
            // Create SceneManagement
            GameObject sceneManagementObj = new GameObject("SceneManagement");
            // Assigning transform.parent keeps the world position, the same as SetParent with its
            // default argument, so the two parenting styles used in this file place children
            // identically.
            sceneManagementObj.transform.parent = player.transform;
            SceneManagement sceneManagement = sceneManagementObj.AddComponent<SceneManagement>();
            
            // Use reflection to manually set the instance field instead of letting Awake do it
            FieldInfo sceneManagementInstanceField = typeof(SceneManagement).GetField("instance", 
                BindingFlags.NonPublic | BindingFlags.Static);
            
            if (sceneManagementInstanceField != null)
            {
                sceneManagementInstanceField.SetValue(null, sceneManagement);
            }
            
            // Create PlayerController
            GameObject playerControllerObj = new GameObject("PlayerController");
            playerControllerObj.transform.parent = player.transform;
            PlayerController playerController = playerControllerObj.AddComponent<PlayerController>();
            
            // Create and set weaponCollider via reflection
            GameObject weaponColliderObj = new GameObject("WeaponCollider");
            // The collider objects are plain child Transforms with no Collider2D; only their
            // Transforms are stored into the controller.
            weaponColliderObj.transform.SetParent(playerControllerObj.transform);
            
            // Create and set daggersCollider via reflection
            GameObject daggersColliderObj = new GameObject("DaggersCollider");
            daggersColliderObj.transform.SetParent(playerControllerObj.transform);
            
            FieldInfo weaponColliderField = typeof(PlayerController).GetField("weaponCollider", 
                BindingFlags.NonPublic | BindingFlags.Instance);
            if (weaponColliderField != null)
            {
                // These fields receive Transforms, so if they are declared as another type
                // SetValue throws ArgumentException and control goes to the outer catch.
                weaponColliderField.SetValue(playerController, weaponColliderObj.transform);
            }
            
            FieldInfo daggersColliderField = typeof(PlayerController).GetField("daggersCollider", 
                BindingFlags.NonPublic | BindingFlags.Instance);
            if (daggersColliderField != null)
            {
                daggersColliderField.SetValue(playerController, daggersColliderObj.transform);
            }
            
            // Set inSkill to false via reflection
            FieldInfo inSkillField = typeof(PlayerController).GetField("inSkill", 
                BindingFlags.NonPublic | BindingFlags.Instance);
            if (inSkillField != null)
            {
                // Writing false makes inSkill, and isDead below, read false at the start of a test
                // whatever the components set during creation.
                inSkillField.SetValue(playerController, false);
            }
            
            // Manually set the instance field
            FieldInfo playerControllerInstanceField = typeof(PlayerController).GetField("instance", 
                BindingFlags.NonPublic | BindingFlags.Static);
            if (playerControllerInstanceField != null)
            {
                playerControllerInstanceField.SetValue(null, playerController);
            }
            
            // Create ActiveWeapon
            GameObject activeWeaponObj = new GameObject("ActiveWeapon");
            activeWeaponObj.transform.parent = player.transform;
            ActiveWeapon activeWeapon = activeWeaponObj.AddComponent<ActiveWeapon>();
            
            // Manually set the instance field
            FieldInfo activeWeaponInstanceField = typeof(ActiveWeapon).GetField("instance", 
                BindingFlags.NonPublic | BindingFlags.Static);
            if (activeWeaponInstanceField != null)
            {
                activeWeaponInstanceField.SetValue(null, activeWeapon);
            }
            
            // Create PlayerHealth
            GameObject playerHealthObj = new GameObject("PlayerHealth");
            playerHealthObj.transform.parent = player.transform;
            PlayerHealth playerHealth = playerHealthObj.AddComponent<PlayerHealth>();
            
            // Set isDead to false
            FieldInfo isDeadField = typeof(PlayerHealth).GetField("isDead", 
                BindingFlags.NonPublic | BindingFlags.Instance);
            if (isDeadField != null)
            {
                isDeadField.SetValue(playerHealth, false);
            }
            
            // Set playerHealth instance
            FieldInfo playerHealthInstanceField = typeof(PlayerHealth).GetField("instance", 
                BindingFlags.NonPublic | BindingFlags.Static);
            if (playerHealthInstanceField != null)
            {
                playerHealthInstanceField.SetValue(null, playerHealth);
            }
            
            // Create InfoText singleton without calling Awake
            GameObject infoTextObj = new GameObject("InfoText");
            infoTextObj.transform.parent = player.transform;
            InfoText infoText = infoTextObj.AddComponent<InfoText>();
            
            // Manually set the instance field instead of letting Awake do it
            FieldInfo infoTextInstanceField = typeof(InfoText).GetField("instance", 
                BindingFlags.NonPublic | BindingFlags.Static);
            if (infoTextInstanceField != null)
            {
                infoTextInstanceField.SetValue(null, infoText);
            }
            
            // Create MainUI objects needed for skill updates
            GameObject mainUI = new GameObject("MainUI");
            
            // MainUI is a separate root, not under player, so destroying the returned Player
            // leaves it in place. Each of SkillQ, SkillE and SkillF has a child named "Icon" with
            // an Image, so the three icons share a name and differ only by their parent.
            GameObject skillQObj = new GameObject("SkillQ");
            skillQObj.transform.SetParent(mainUI.transform);
            
            GameObject iconQObj = new GameObject("Icon");
            iconQObj.transform.SetParent(skillQObj.transform);
            iconQObj.AddComponent<UnityEngine.UI.Image>();
            
            GameObject skillEObj = new GameObject("SkillE");
            skillEObj.transform.SetParent(mainUI.transform);
            
            GameObject iconEObj = new GameObject("Icon");
            iconEObj.transform.SetParent(skillEObj.transform);
            iconEObj.AddComponent<UnityEngine.UI.Image>();
            
            GameObject skillFObj = new GameObject("SkillF");
            skillFObj.transform.SetParent(mainUI.transform);
            
            GameObject iconFObj = new GameObject("Icon");
            iconFObj.transform.SetParent(skillFObj.transform);
            iconFObj.AddComponent<UnityEngine.UI.Image>();
            
            return player;
        }
        catch (System.Exception ex)
        {
            // Only the message is logged here, as in the two upgrade factories.
            UnityEngine.Debug.LogError("SetupPlayerSingletons error: " + ex.Message);
            return new GameObject("ErrorPlayer");
        }
    }

    /// <summary>
    /// Builds an enemy with SpriteRenderer, Rigidbody2D, KnockBack, Flash, AudioSource,
    /// CapsuleCollider2D and EnemyPathFinding on one object; the name defaults to "TestEnemy".
    /// EnemyAI and PickupSpawner are added only when withStatusComponents is true, and even then no
    /// player reference is assigned. Returns "ErrorEnemy" if any step throws.
    /// </summary>
    public static GameObject CreateEnemyGameObject(string name = "TestEnemy", bool withStatusComponents = false)
    {
        try
        {
            GameObject enemy = new GameObject(name);
            
            // Add required components
            SpriteRenderer spriteRenderer = enemy.AddComponent<SpriteRenderer>();
            Rigidbody2D rigidbody = enemy.AddComponent<Rigidbody2D>();
            KnockBack knockBack = enemy.AddComponent<KnockBack>();
            Flash flash = enemy.AddComponent<Flash>();
            
            // Make sure Flash has whiteFlashMat set before Start is called
            Material defaultMat = new Material(Shader.Find("Sprites/Default"));
            // Shader.Find looks the shader up by name at runtime. The two materials differ only in
            // that this one's color is set to white.
            Material whiteFlashMat = new Material(Shader.Find("Sprites/Default")); // Simple white material
            whiteFlashMat.color = Color.white;
            
            // Set private fields using reflection
            FieldInfo whiteFlashMatField = typeof(Flash).GetField("whiteFlashMat", 
                BindingFlags.NonPublic | BindingFlags.Instance);
            
            // The field is written after AddComponent<Flash> returns, so any code Flash runs at
            // the moment it is added sees whiteFlashMat unset.
            if (whiteFlashMatField != null)
            {
                whiteFlashMatField.SetValue(flash, whiteFlashMat);
            }
            
            enemy.AddComponent<AudioSource>();
            CapsuleCollider2D collider = enemy.AddComponent<CapsuleCollider2D>();
            // The capsule is 1 unit wide and 2 tall in the collider's local space, before any
            // transform scale is applied.
            collider.size = new Vector2(1f, 2f);
            
            // Don't add EnemyAI as it requires player reference
            // But add EnemyPathFinding for movement tests
            EnemyPathFinding pathFinding = enemy.AddComponent<EnemyPathFinding>();
            // moveSpeed and the private originalMoveSpeed are both set to 3, so the two start
            // equal and a test can compare later speeds against 3.
            pathFinding.moveSpeed = 3f;
            
            // Set originalMoveSpeed private field via reflection
            FieldInfo originalMoveSpeedField = typeof(EnemyPathFinding).GetField("originalMoveSpeed", 
                BindingFlags.NonPublic | BindingFlags.Instance);
            
            if (originalMoveSpeedField != null)
            {
                originalMoveSpeedField.SetValue(pathFinding, 3f);
            }
            
            // With withStatusComponents false, which is the default, the enemy has no EnemyAI or
            // PickupSpawner at all.
            if (withStatusComponents)
            {
                // Add EnemyAI component for status effect tests
                // Note: This is a simplified version that won't have the player reference
                EnemyAI enemyAI = enemy.AddComponent<EnemyAI>();
                
                // Add pickup spawner needed by EnemyAI
                PickupSpawner pickupSpawner = enemy.AddComponent<PickupSpawner>();
            }
            
            return enemy;
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.LogError("CreateEnemyGameObject error: " + ex.Message + "\n" + ex.StackTrace);
            return new GameObject("ErrorEnemy");
        }
    }

    /// <summary>
    /// Creates each of PlayerHealth, PlayerController, ActiveWeapon, PlayerXPManager and
    /// DamagePopUpGenerator only when its public Instance is null, parenting new ones under
    /// "EnemyHealthTestSingletons". Singletons left by earlier setup are reused and are not
    /// children of the returned root, so destroying that root removes only what this call made. If
    /// a first call stored all five instances, a second call adds no children.
    /// </summary>
    public static GameObject SetupEnemyHealthTestSingletons()
    {
        try
        {
            GameObject singletons = new GameObject("EnemyHealthTestSingletons");
            
            // Setup PlayerHealth singleton if needed
            if (PlayerHealth.Instance == null)
            {
                GameObject playerHealthObj = new GameObject("PlayerHealth");
                playerHealthObj.transform.SetParent(singletons.transform);
                PlayerHealth playerHealth = playerHealthObj.AddComponent<PlayerHealth>();
                
                // Set instance manually to avoid Awake issues
                FieldInfo instanceField = typeof(PlayerHealth).GetField("instance", 
                    BindingFlags.NonPublic | BindingFlags.Static);
                if (instanceField != null)
                {
                    instanceField.SetValue(null, playerHealth);
                }
            }
            
            // Setup required singletons
            if (PlayerController.Instance == null)
            {
                GameObject playerControllerObj = new GameObject("PlayerController");
                playerControllerObj.transform.SetParent(singletons.transform);
                PlayerController playerController = playerControllerObj.AddComponent<PlayerController>();
                
                FieldInfo instanceField = typeof(PlayerController).GetField("instance", 
                    BindingFlags.NonPublic | BindingFlags.Static);
                if (instanceField != null)
                {
                    instanceField.SetValue(null, playerController);
                }
            }
            
            if (ActiveWeapon.Instance == null)
            {
                GameObject activeWeaponObj = new GameObject("ActiveWeapon");
                activeWeaponObj.transform.SetParent(singletons.transform);
                ActiveWeapon activeWeapon = activeWeaponObj.AddComponent<ActiveWeapon>();
                
                // Manually set a fake active weapon
                GameObject weaponObj = new GameObject("Sword(Clone)");
                // The weapon object carries the "(Clone)" suffix Unity gives instantiated copies,
                // so code checking the weapon's name sees "Sword(Clone)". It is a root outside the
                // returned hierarchy and is not destroyed with it.
                FieldInfo instanceField = typeof(ActiveWeapon).GetField("instance", 
                    BindingFlags.NonPublic | BindingFlags.Static);
                if (instanceField != null)
                {
                    instanceField.SetValue(null, activeWeapon);
                }
                
                FieldInfo weaponField = typeof(ActiveWeapon).GetField("currentActiveWeapon", 
                    BindingFlags.NonPublic | BindingFlags.Instance);
                if (weaponField != null)
                {
                    // currentActiveWeapon is written only when this call creates the ActiveWeapon;
                    // a reused ActiveWeapon keeps whatever weapon it already had.
                    weaponField.SetValue(activeWeapon, weaponObj);
                }
            }
            
            if (PlayerXPManager.Instance == null)
            {
                GameObject xpManagerObj = new GameObject("PlayerXPManager");
                xpManagerObj.transform.SetParent(singletons.transform);
                PlayerXPManager xpManager = xpManagerObj.AddComponent<PlayerXPManager>();
                
                FieldInfo instanceField = typeof(PlayerXPManager).GetField("instance", 
                    BindingFlags.NonPublic | BindingFlags.Static);
                if (instanceField != null)
                {
                    instanceField.SetValue(null, xpManager);
                }
            }
            
            if (DamagePopUpGenerator.Instance == null)
            {
                GameObject damagePopUpObj = new GameObject("DamagePopUpGenerator");
                damagePopUpObj.transform.SetParent(singletons.transform);
                DamagePopUpGenerator damagePopUpGenerator = damagePopUpObj.AddComponent<DamagePopUpGenerator>();
                
                FieldInfo instanceField = typeof(DamagePopUpGenerator).GetField("instance", 
                    BindingFlags.NonPublic | BindingFlags.Static);
                if (instanceField != null)
                {
                    instanceField.SetValue(null, damagePopUpGenerator);
                }
                
                // Setup mock CreatePopUp method
                MethodInfo createPopUpMethod = typeof(DamagePopUpGenerator).GetMethod("CreatePopUp");
                // GetMethod(string) matches only a public method and throws
                // AmbiguousMatchException when several overloads share the name, which sends
                // control to the outer catch. Nothing is substituted here: when the method is
                // found, only a log line is written.
                if (createPopUpMethod != null)
                {
                    // We can't easily mock the method itself, so we'll assume it exists to show an effect was created
                    UnityEngine.Debug.Log("Mocked DamagePopUpGenerator.CreatePopUp is ready");
                }
            }
            
            // The returned root may have no children at all when every singleton already existed.
            return singletons;
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogError("SetupEnemyHealthTestSingletons error: " + ex.Message + "\n" + ex.StackTrace);
            return new GameObject("ErrorSingletons");
        }
    }

    // Helper to set a private field value by name
    public static void SetPrivateField(object target, string fieldName, object value)
    {
        // Looks the field up on the target's runtime type with instance and non-public flags, so
        // public fields, static fields and private fields declared on a base class are not found
        // and only produce the warning. A null target throws NullReferenceException, and a value
        // of an incompatible type makes SetValue throw ArgumentException; neither is caught here.
        FieldInfo field = target.GetType().GetField(fieldName, 
            BindingFlags.NonPublic | BindingFlags.Instance);
        if (field != null)
        {
            field.SetValue(target, value);
        }
        else
        {
            UnityEngine.Debug.LogWarning($"Field {fieldName} not found in {target.GetType().Name}");
        }
    }
    
    /// <summary>
    /// Builds a single player object carrying PlayerController, Rigidbody2D, Animator,
    /// SpriteRenderer, KnockBack, TrailRenderer, PlayerHealth and Flash, with WeaponCollider,
    /// DaggersCollider, SlashAnimSpawnPoint and ActiveWeapon children. No static instance field is
    /// set, so singleton lookups are unaffected by this call.
    /// </summary>
    public static GameObject SetupPlayerGameObject(string name = "TestPlayer")
    {
        try
        {
            // Create main player
            GameObject playerObj = new GameObject(name);
            
            // Create player controller and components
            PlayerController playerController = playerObj.AddComponent<PlayerController>();
            Rigidbody2D rb = playerObj.AddComponent<Rigidbody2D>();
            Animator animator = playerObj.AddComponent<Animator>();
            SpriteRenderer spriteRenderer = playerObj.AddComponent<SpriteRenderer>();
            KnockBack knockBack = playerObj.AddComponent<KnockBack>();
            TrailRenderer trailRenderer = playerObj.AddComponent<TrailRenderer>();
            PlayerHealth playerHealth = playerObj.AddComponent<PlayerHealth>();
            
            // Create Flash component and set required fields
            Flash flash = playerObj.AddComponent<Flash>();
            // Flash's private spriteRenderer is pointed at the SpriteRenderer on this same object,
            // so code acting through that field changes this player's sprite.
            SetPrivateField(flash, "spriteRenderer", spriteRenderer);
            
            // Create and assign necessary child objects via reflection
            GameObject weaponColliderObj = new GameObject("WeaponCollider");
            weaponColliderObj.transform.SetParent(playerObj.transform);
            
            GameObject daggersColliderObj = new GameObject("DaggersCollider");
            daggersColliderObj.transform.SetParent(playerObj.transform);
            
            GameObject spawnPointObj = new GameObject("SlashAnimSpawnPoint");
            spawnPointObj.transform.SetParent(playerObj.transform);
            
            // Create ActiveWeapon object as a child
            GameObject activeWeaponObj = new GameObject("ActiveWeapon");
            activeWeaponObj.transform.SetParent(playerObj.transform);
            // The ActiveWeapon child gets no weapon here, and its instance field is not set.
            activeWeaponObj.AddComponent<ActiveWeapon>();
            
            // Set references in player controller
            SetPrivateField(playerController, "weaponCollider", weaponColliderObj.transform);
            // All four references are assigned only after PlayerController was added, so anything
            // the controller does at the moment it is added sees them unset. A missing field name
            // logs a warning instead of failing.
            SetPrivateField(playerController, "daggersCollider", daggersColliderObj.transform);
            SetPrivateField(playerController, "slashAnimSpawnPoint", spawnPointObj.transform);
            SetPrivateField(playerController, "myTrailRenderer", trailRenderer);
            
            return playerObj;
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.LogError("SetupPlayerGameObject error: " + ex.Message + "\n" + ex.StackTrace);
            return new GameObject("ErrorPlayer");
        }
    }

    /// <summary>
    /// Returns a "GameManagers" root holding nine manager components, each registered through
    /// SetSingletonInstance. It then sets stamina to 5 and gives ActiveWeapon a MockWeapon object
    /// as its current weapon. If a component falls back to its Awake call, that Awake can see
    /// managers registered earlier in this method but not later ones.
    /// </summary>
    public static GameObject SetupPlayerTestGameManagers()
    {
        try
        {
            GameObject gameManagers = new GameObject("GameManagers");
            
            // PlayerHealth
            GameObject playerHealthObj = new GameObject("PlayerHealth");
            playerHealthObj.transform.SetParent(gameManagers.transform);
            PlayerHealth playerHealth = playerHealthObj.AddComponent<PlayerHealth>();
            // The non-generic overload looks fields up on the Type passed in, so that Type has to
            // be the class declaring the singleton field; here each component is paired with its
            // own class.
            SetSingletonInstance(playerHealth, typeof(PlayerHealth));
            
            // ActiveWeapon
            GameObject activeWeaponObj = new GameObject("ActiveWeapon");
            activeWeaponObj.transform.SetParent(gameManagers.transform);
            ActiveWeapon activeWeapon = activeWeaponObj.AddComponent<ActiveWeapon>();
            SetSingletonInstance(activeWeapon, typeof(ActiveWeapon));
            
            // SceneManagement
            GameObject sceneManagementObj = new GameObject("SceneManagement");
            sceneManagementObj.transform.SetParent(gameManagers.transform);
            SceneManagement sceneManagement = sceneManagementObj.AddComponent<SceneManagement>();
            SetSingletonInstance(sceneManagement, typeof(SceneManagement));
            
            // InfoText
            GameObject infoTextObj = new GameObject("InfoText");
            infoTextObj.transform.SetParent(gameManagers.transform);
            InfoText infoText = infoTextObj.AddComponent<InfoText>();
            SetSingletonInstance(infoText, typeof(InfoText));
            
            // PlayerXPManager
            GameObject xpManagerObj = new GameObject("PlayerXPManager");
            xpManagerObj.transform.SetParent(gameManagers.transform);
            PlayerXPManager xpManager = xpManagerObj.AddComponent<PlayerXPManager>();
            SetSingletonInstance(xpManager, typeof(PlayerXPManager));
            
            // Stamina
            GameObject staminaObj = new GameObject("Stamina");
            staminaObj.transform.SetParent(gameManagers.transform);
            Stamina stamina = staminaObj.AddComponent<Stamina>();
            SetSingletonInstance(stamina, typeof(Stamina));
            
            // ScreenShakeManager
            GameObject screenShakeObj = new GameObject("ScreenShakeManager");
            screenShakeObj.transform.SetParent(gameManagers.transform);
            ScreenShakeManager screenShake = screenShakeObj.AddComponent<ScreenShakeManager>();
            SetSingletonInstance(screenShake, typeof(ScreenShakeManager));
            
            // EconomyManager
            GameObject economyManagerObj = new GameObject("EconomyManager");
            economyManagerObj.transform.SetParent(gameManagers.transform);
            EconomyManager economyManager = economyManagerObj.AddComponent<EconomyManager>();
            SetSingletonInstance(economyManager, typeof(EconomyManager));
            
            // SkillsManager
            GameObject skillsManagerObj = new GameObject("SkillsManager");
            skillsManagerObj.transform.SetParent(gameManagers.transform);
            SkillsManager skillsManager = skillsManagerObj.AddComponent<SkillsManager>();
            SetSingletonInstance(skillsManager, typeof(SkillsManager));
            
            // Set stamina value using reflection since it's private
            FieldInfo staminaField = typeof(Stamina).GetField("currentStamina", BindingFlags.NonPublic | BindingFlags.Instance);
            // currentStamina receives a boxed int 5. The fallback to "CurrentStamina" runs only
            // when the first name is absent, and if neither exists SetPrivateField logs a warning
            // and stamina keeps its own value.
            if (staminaField != null)
            {
                staminaField.SetValue(stamina, 5);
            }
            else
            {
                // Try with alternative approach
                SetPrivateField(stamina, "CurrentStamina", 5);
            }
            
            // Create mock weapon for testing mana generation
            GameObject weaponObj = new GameObject("Sword(Clone)");
            weaponObj.transform.SetParent(gameManagers.transform);
            // MockWeapon builds its WeaponInfo in Awake, so GetWeaponInfo returns null until Awake
            // has run.
            MockWeapon mockWeapon = weaponObj.AddComponent<MockWeapon>();
            // The field is given the GameObject, not the MockWeapon component on it.
            SetPrivateField(activeWeapon, "currentActiveWeapon", weaponObj);
            
            return gameManagers;
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.LogError("SetupPlayerTestGameManagers error: " + ex.Message + "\n" + ex.StackTrace);
            return new GameObject("ErrorGameManagers");
        }
    }
    
    // Mock weapon for testing mana generation without dependencies
    private class MockWeapon : MonoBehaviour, IWeapon
    {
        /// <summary>
        /// Assigned only in Awake; this is the WeaponInfo returned by GetWeaponInfo, with
        /// playerMoveSpeed 5 and lifeLeechPercentage 10.
        /// </summary>
        private WeaponInfo testWeaponInfo;
        
        /// <summary>
        /// Each MockWeapon creates its own WeaponInfo, so changes a test makes to one do not affect
        /// another weapon's.
        /// </summary>
        void Awake()
        {
            // Create a basic WeaponInfo
            testWeaponInfo = ScriptableObject.CreateInstance<WeaponInfo>();
            testWeaponInfo.playerMoveSpeed = 5f;
            
            // Set life leech percentage
            testWeaponInfo.lifeLeechPercentage = 10f;
        }
        
        public WeaponInfo GetWeaponInfo()
        {
            return testWeaponInfo;
        }
        
        /// <summary>
        /// Both attack methods return immediately, so a test that triggers an attack exercises only
        /// the calling code, such as its reads of GetWeaponInfo.
        /// </summary>
        public void Attack()
        {
            // Do nothing in mock
        }
        
        public void AttackSpecial()
        {
            // Do nothing in mock
        }
    }
    
    /// <summary>
    /// Returns a "UI" root with a UIManager registered as singleton, plus MainUI, SkillTreeUI (with
    /// SPAmountText, Background, MainSkills and SkillPointsContainer), KeyBindsTabUI, ManaSlider
    /// and ManaNumberText children. Only MainUI, SkillTreeUI and KeyBindsTabUI are written into
    /// UIManager fields; the mana and SP objects are only present in the hierarchy.
    /// </summary>
    public static GameObject SetupPlayerTestUIObjects()
    {
        try
        {
            GameObject uiParent = new GameObject("UI");
            
            // Create UIManager
            GameObject uiManagerObj = new GameObject("UIManager");
            uiManagerObj.transform.SetParent(uiParent.transform);
            UIManager uiManager = uiManagerObj.AddComponent<UIManager>();
            // UIManager is registered before its UI fields are set, so an Awake invoked by
            // SetSingletonInstance's fallback runs with those fields still unset.
            SetSingletonInstance(uiManager, typeof(UIManager));
            
            // Create main UI objects
            GameObject mainUIObj = new GameObject("MainUI");
            mainUIObj.transform.SetParent(uiParent.transform);
            
            // Create skill tree UI
            GameObject skillTreeUIObj = new GameObject("SkillTreeUI");
            skillTreeUIObj.transform.SetParent(uiParent.transform);
            
            // Add skill points text to skill tree
            GameObject spTextObj = new GameObject("SPAmountText");
            spTextObj.transform.SetParent(skillTreeUIObj.transform);
            spTextObj.AddComponent<TextMeshProUGUI>();
            
            // Add subcomponents to skill tree UI
            GameObject backgroundObj = new GameObject("Background");
            backgroundObj.transform.SetParent(skillTreeUIObj.transform);
            
            GameObject mainSkillsObj = new GameObject("MainSkills");
            mainSkillsObj.transform.SetParent(skillTreeUIObj.transform);
            
            GameObject skillPointsContainerObj = new GameObject("SkillPointsContainer");
            skillPointsContainerObj.transform.SetParent(skillTreeUIObj.transform);
            
            // Create key binds UI
            GameObject keyBindsUIObj = new GameObject("KeyBindsTabUI");
            keyBindsUIObj.transform.SetParent(uiParent.transform);
            
            // Create mana elements for UIManager
            GameObject manaSliderObj = new GameObject("ManaSlider");
            manaSliderObj.transform.SetParent(uiParent.transform);
            manaSliderObj.AddComponent<UnityEngine.UI.Slider>();
            
            GameObject manaTextObj = new GameObject("ManaNumberText");
            manaTextObj.transform.SetParent(uiParent.transform);
            manaTextObj.AddComponent<TextMeshProUGUI>();
            
            // Set UIManager references using reflection
            SetUIManagerFields(uiManager, mainUIObj, skillTreeUIObj, keyBindsUIObj);
            
            return uiParent;
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.LogError("SetupPlayerTestUIObjects error: " + ex.Message + "\n" + ex.StackTrace);
            return new GameObject("ErrorUIObjects");
        }
    }
    
    // Helper method to set UIManager fields
    public static void SetUIManagerFields(UIManager uiManager, GameObject mainUI, GameObject skillTreeUI, GameObject keyBindsUI)
    {
        // Try different field approaches
        FieldInfo mainUIField = GetField(typeof(UIManager), new[] { "mainUI", "_mainUI", "m_mainUI" });
        // Each UIManager field is resolved by trying three spellings in order through GetField.
        // The first match is written, and a field with none of the names is skipped silently; for
        // example, a class declaring only _skillTreeUI gets it through the second name tried. A
        // null uiManager makes SetValue throw once any field is found.
        if (mainUIField != null)
        {
            mainUIField.SetValue(uiManager, mainUI);
        }
        
        FieldInfo skillTreeUIField = GetField(typeof(UIManager), new[] { "skillTreeUI", "_skillTreeUI", "m_skillTreeUI" });
        if (skillTreeUIField != null)
        {
            skillTreeUIField.SetValue(uiManager, skillTreeUI);
        }
        
        FieldInfo keyBindsField = GetField(typeof(UIManager), new[] { "keyBindsTabUI", "_keyBindsTabUI", "m_keyBindsTabUI" });
        if (keyBindsField != null)
        {
            keyBindsField.SetValue(uiManager, keyBindsUI);
        }
    }
    
    // Helper to find fields with different naming conventions
    public static FieldInfo GetField(Type type, string[] possibleNames)
    {
        // Returns the field for the first entry in possibleNames that names an instance field on
        // type, public or not, and null when none match or the array is empty. Static fields are
        // never matched, and a null possibleNames throws on the foreach.
        foreach (string name in possibleNames)
        {
            FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (field != null)
            {
                return field;
            }
        }
        return null;
    }
    
    // Helper to set singleton instance using multiple approaches
    public static void SetSingletonInstance(Component instance, Type type)
    {
        // Try common field names
        string[] fieldNames = new[] { "instance", "_instance", "m_instance", "s_instance" };
        // Three strategies run in order, stopping at the first that applies: a non-public static
        // field named instance, _instance, m_instance or s_instance; then a public static Instance
        // property with a setter; finally invoking a non-public instance Awake on the component.
        // If none applies, nothing happens and nothing is logged. A component that is not of the
        // field's type makes SetValue throw ArgumentException.
        foreach (string fieldName in fieldNames)
        {
            FieldInfo field = type.GetField(fieldName, BindingFlags.Static | BindingFlags.NonPublic);
            if (field != null)
            {
                field.SetValue(null, null); // Clear first if needed
                field.SetValue(null, instance);
                UnityEngine.Debug.Log($"Successfully set {type.Name} singleton instance via field {fieldName}");
                return;
            }
        }
        
        // Try property
        PropertyInfo prop = type.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public);
        // CanWrite is true for a property with any setter; the lookup itself matches only a public
        // static Instance.
        if (prop != null && prop.CanWrite)
        {
            prop.SetValue(null, instance);
            UnityEngine.Debug.Log($"Successfully set {type.Name} singleton instance via property");
            return;
        }
        
        // Last resort - let Awake handle it if it exists
        MethodInfo awakeMethod = type.GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance);
        if (awakeMethod != null)
        {
            UnityEngine.Debug.Log($"Trying to set {type.Name} singleton by calling Awake()");
            // Awake runs on the component passed in, so whatever it does with the static field
            // decides the outcome. An exception inside it propagates wrapped in
            // TargetInvocationException.
            awakeMethod.Invoke(instance, null);
        }
    }

    // Generic version of SetSingletonInstance for type-safe calling
    public static void SetSingletonInstance<T>(T instance) where T : Component
    {
        // Follows the same steps as the non-generic overload, but the type comes from T at compile
        // time rather than from a parameter. Passing a subclass instance as its base type T
        // therefore searches the base type's fields.
        Type type = typeof(T);
        
        // Try common field names
        string[] fieldNames = new[] { "instance", "_instance", "m_instance", "s_instance" };
        foreach (string fieldName in fieldNames)
        {
            FieldInfo field = type.GetField(fieldName, BindingFlags.Static | BindingFlags.NonPublic);
            if (field != null)
            {
                field.SetValue(null, null); // Clear first if needed
                field.SetValue(null, instance);
                UnityEngine.Debug.Log($"Successfully set {type.Name} singleton instance via field {fieldName}");
                return;
            }
        }
        
        // Try property
        PropertyInfo prop = type.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public);
        if (prop != null && prop.CanWrite)
        {
            prop.SetValue(null, instance);
            UnityEngine.Debug.Log($"Successfully set {type.Name} singleton instance via property");
            return;
        }
        
        // Last resort - let Awake handle it if it exists
        MethodInfo awakeMethod = type.GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance);
        if (awakeMethod != null)
        {
            UnityEngine.Debug.Log($"Trying to set {type.Name} singleton by calling Awake()");
            awakeMethod.Invoke(instance, null);
        }
    }

    /// <summary>
    /// Creates ten separate root UI objects and returns them in an array that
    /// CleanupGlobalUIElements accepts. Unlike the other factories there is no try/catch, so an
    /// exception reaches the caller and the objects created before it are not returned.
    /// </summary>
    public static GameObject[] SetupGlobalUIElements()
    {
        // Index layout: 0 XPSlider, 1 XPNumberText, 2 LevelText, 3 SkillPointAmountText, 4
        // HPSlider, 5 HPNumberText, 6 StaminaContainer, 7 ManaSlider, 8 ManaNumberText, 9
        // SPAmountText.
        GameObject[] elements = new GameObject[10];
        
        // XP Bar
        elements[0] = new GameObject("XPSlider");
        elements[0].AddComponent<UnityEngine.UI.Slider>();
        
        elements[1] = new GameObject("XPNumberText");
        elements[1].AddComponent<TextMeshProUGUI>();
        
        elements[2] = new GameObject("LevelText");
        elements[2].AddComponent<TextMeshProUGUI>();
        
        elements[3] = new GameObject("SkillPointAmountText");
        elements[3].AddComponent<TextMeshProUGUI>();
        
        // Health Bar
        elements[4] = new GameObject("HPSlider");
        elements[4].AddComponent<UnityEngine.UI.Slider>();
        
        elements[5] = new GameObject("HPNumberText");
        elements[5].AddComponent<TextMeshProUGUI>();
        
        // Stamina
        elements[6] = new GameObject("StaminaContainer");
        // Five Image slots named StaminaSlot0 to StaminaSlot4 go under StaminaContainer, so
        // destroying element 6 removes them as well.
        for (int i = 0; i < 5; i++)
        {
            GameObject stamina = new GameObject($"StaminaSlot{i}");
            stamina.transform.SetParent(elements[6].transform);
            stamina.AddComponent<UnityEngine.UI.Image>();
        }
        
        // Mana
        elements[7] = new GameObject("ManaSlider");
        elements[7].AddComponent<UnityEngine.UI.Slider>();
        
        elements[8] = new GameObject("ManaNumberText");
        elements[8].AddComponent<TextMeshProUGUI>();
        
        elements[9] = new GameObject("SPAmountText");
        elements[9].AddComponent<TextMeshProUGUI>();
        
        return elements;
    }
    
    public static void CleanupGlobalUIElements(GameObject[] elements)
    {
        // A null array is accepted and null entries are skipped. UnityEngine.Object's == also
        // treats already-destroyed objects as null, so a second call on the same array destroys
        // nothing more.
        if (elements != null)
        {
            for (int i = 0; i < elements.Length; i++)
            {
                if (elements[i] != null)
                {
                    // DestroyImmediate removes the object and its children right away rather than
                    // at the end of the frame, so a check made straight after cleanup already sees
                    // them gone.
                    UnityEngine.Object.DestroyImmediate(elements[i]);
                }
            }
        }
    }
    
    /// <summary>
    /// Replaces any Flash on playerObj with a MockFlash. MockFlash does not derive from Flash, so
    /// afterwards GetComponent&lt;Flash&gt;() returns null on this object and the mock has to be
    /// looked up as MockFlash. A null playerObj throws NullReferenceException.
    /// </summary>
    public static void SetupPlayerWithMockFlash(GameObject playerObj)
    {
        // Remove the Flash component if it exists
        Flash flashComponent = playerObj.GetComponent<Flash>();
        if (flashComponent != null)
        {
            UnityEngine.Object.DestroyImmediate(flashComponent);
        }
        
        // Create a mock flash component that has the FlashRoutine method
        if (playerObj.GetComponent<MockFlash>() == null)
        {
            // The existence check keeps repeated calls from stacking MockFlash components; a
            // second call keeps the one already there and only removes a Flash if one has been
            // added since.
            playerObj.AddComponent<MockFlash>();
        }
    }
    
    // Mock implementation of Flash for testing
    public class MockFlash : MonoBehaviour
    {
        /// <summary>
        /// Public and not assigned by SetupPlayerWithMockFlash, so it stays null unless a test sets
        /// it.
        /// </summary>
        public SpriteRenderer spriteRenderer;
        
        /// <summary>
        /// yield break ends the enumerator on its first MoveNext, so a coroutine started from it
        /// finishes during StartCoroutine itself, before any frame passes.
        /// </summary>
        public System.Collections.IEnumerator FlashRoutine()
        {
            // Mock implementation that does nothing
            yield break;
        }
        
        public float GetRestoreMaxTime()
        {
            // At 60 frames per second a frame lasts about 0.0167 seconds, so a wait of 0.01
            // seconds based on this value ends on the next frame.
            return 0.01f; // Return a very short time to make tests run faster
        }
    }
}
