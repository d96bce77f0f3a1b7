/*
 * Wraps an InputActionAsset so game code can reach six action maps (movement, combat, inventory,
 * interaction, skill tree, saving) and their actions through typed properties instead of string
 * lookups. Asset-wide members such as Enable, FindAction, bindingMask and devices forward straight
 * to the asset, which owns every map and action. Each map getter builds a small struct that holds
 * only a reference back to this object, so the action fields and the stored listener live here and
 * every copy of that struct shares them. A listener implements one of the nested interfaces and
 * passes itself to the matching SetCallbacks, which wires its methods to the started, performed
 * and canceled events of each action in that map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Utilities;

public partial class PlayerControls : IInputActionCollection2, IDisposable
{
    /// <summary>
    /// Every map, action, binding and device query in this class forwards to this asset, which has
    /// no setter here; Dispose destroys it.
    /// </summary>
    public InputActionAsset asset { get; }

    // Movement
    private InputActionMap m_Movement;
    /// <summary>
    /// Listener most recently passed to MovementActions.SetCallbacks, kept so the next call can
    /// remove exactly those delegates; null means no listener is attached through that method.
    /// </summary>
    private IMovementActions m_MovementActionsCallbackInterface;
    /// <summary>
    /// Action returned by MovementActions.Move; SetCallbacks subscribes to this object's events, so
    /// the subscriptions outlive any struct copy.
    /// </summary>
    private InputAction m_Movement_Move;

    // Combat
    private InputActionMap m_Combat;
    /// <summary>
    /// Plays the same role as the movement listener field, but for all six combat actions at once.
    /// </summary>
    private ICombatActions m_CombatActionsCallbackInterface;
    /// <summary>
    /// One action per ICombatActions method; CombatActions exposes each one as a property named by
    /// the suffix after m_Combat_.
    /// </summary>
    private InputAction m_Combat_Attack;
    private InputAction m_Combat_Dash;
    private InputAction m_Combat_ESkill;
    private InputAction m_Combat_QSkill;
    private InputAction m_Combat_FSkill;
    private InputAction m_Combat_SlowTime;

    // Inventory
    private InputActionMap m_Inventory;
    /// <summary>
    /// Listener for the inventory map, replaced as a whole by InventoryActions.SetCallbacks.
    /// </summary>
    private IInventoryActions m_InventoryActionsCallbackInterface;
    private InputAction m_Inventory_Primary;
    private InputAction m_Inventory_PrimaryWheelScroll;
    private InputAction m_Inventory_Secondary;

    // Interaction
    private InputActionMap m_Interaction;
    /// <summary>
    /// Listener for the interaction map; only one can be stored, so a later SetCallbacks call
    /// replaces the earlier listener.
    /// </summary>
    private IInteractionActions m_InteractionActionsCallbackInterface;
    private InputAction m_Interaction_MainInteract;
    private InputAction m_Interaction_Cancel;
    private InputAction m_Interaction_KeyBindsTab;

    // SkillTree
    private InputActionMap m_SkillTree;
    /// <summary>
    /// Listener for the single skill tree action.
    /// </summary>
    private ISkillTreeActions m_SkillTreeActionsCallbackInterface;
    private InputAction m_SkillTree_Open;

    // Saving
    private InputActionMap m_Saving;
    /// <summary>
    /// Listener for the two saving actions.
    /// </summary>
    private ISavingActions m_SavingActionsCallbackInterface;
    private InputAction m_Saving_SaveGame;
    private InputAction m_Saving_LoadGame;

    /// <summary>
    /// Destroys the underlying asset through Unity's object destruction; the map, action and
    /// listener fields keep their references afterwards.
    /// </summary>
    public void Dispose()
    {
        UnityEngine.Object.Destroy(asset);
    }

    /// <summary>
    /// Restricts which bindings of every action in the asset take part; null removes the
    /// restriction. Reads and writes go to the asset, so no separate copy is kept here.
    /// </summary>
    public InputBinding? bindingMask
    {
        get => asset.bindingMask;
        set => asset.bindingMask = value;
    }

    /// <summary>
    /// Limits the devices the asset's actions may bind to; null lets them use any matching device.
    /// </summary>
    public ReadOnlyArray<InputDevice>? devices
    {
        get => asset.devices;
        set => asset.devices = value;
    }

    public ReadOnlyArray<InputControlScheme> controlSchemes => asset.controlSchemes;
    public bool Contains(InputAction action) => asset.Contains(action);
    /// <summary>
    /// Enumerates the asset's actions across all maps; the non-generic version below defers to this
    /// one, so both yield the same sequence.
    /// </summary>
    public IEnumerator<InputAction> GetEnumerator() => asset.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    /// <summary>
    /// Enables or disables every map in the asset at once, separately from the per-map Enable and
    /// Disable on the structs below.
    /// </summary>
    public void Enable() => asset.Enable();
    public void Disable() => asset.Disable();
    public IEnumerable<InputBinding> bindings => asset.bindings;

    /// <summary>
    /// Looks an action up by name or ID across the asset; with throwIfNotFound left false, a miss
    /// returns null instead of throwing.
    /// </summary>
    public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false) =>
        asset.FindAction(actionNameOrId, throwIfNotFound);

    /// <summary>
    /// Returns the index of the first binding that matches the mask and outputs the action that
    /// owns it; the asset returns -1 when none match.
    /// </summary>
    public int FindBinding(InputBinding bindingMask, out InputAction action) =>
        asset.FindBinding(bindingMask, out action);

    // Action maps
    public struct MovementActions
    {
        /// <summary>
        /// The struct's only state is this back-reference, so every copy made by the Movement
        /// getter reads and writes the same fields on the owner.
        /// </summary>
        private PlayerControls m_Wrapper;
        public MovementActions(PlayerControls wrapper) { m_Wrapper = wrapper; }
        /// <summary>
        /// Returns the shared action field itself, so events subscribed through it stay attached
        /// after the struct goes out of scope.
        /// </summary>
        public InputAction Move => m_Wrapper.m_Movement_Move;
        /// <summary>
        /// Gives the movement map itself; Enable, Disable, enabled and the implicit conversion all
        /// route through this call.
        /// </summary>
        public InputActionMap Get() => m_Wrapper.m_Movement;
        public void Enable() => Get().Enable();
        public void Disable() => Get().Disable();
        public bool enabled => Get().enabled;
        /// <summary>
        /// Lets the struct be passed wherever an InputActionMap is expected by returning Get().
        /// </summary>
        public static implicit operator InputActionMap(MovementActions set) => set.Get();
        /// <summary>
        /// Swaps the movement listener. A stored previous listener is first detached from all three
        /// phases of Move; then the new one is stored and attached. Passing null only detaches.
        /// Calling twice with the same instance leaves it subscribed once, because removal runs
        /// before the re-add. Handlers added to Move directly are left alone, since only the stored
        /// listener's delegates are removed.
        /// </summary>
        public void SetCallbacks(IMovementActions instance)
        {
            // Removal uses the stored interface rather than the argument, so the delegates removed
            // are the ones added by the previous call.
            if (m_Wrapper.m_MovementActionsCallbackInterface != null)
            {
                Move.started -= m_Wrapper.m_MovementActionsCallbackInterface.OnMove;
                Move.performed -= m_Wrapper.m_MovementActionsCallbackInterface.OnMove;
                Move.canceled -= m_Wrapper.m_MovementActionsCallbackInterface.OnMove;
            }
            // Stored before the null check so that SetCallbacks(null) also clears the field and a
            // later call has nothing left to detach.
            m_Wrapper.m_MovementActionsCallbackInterface = instance;
            if (instance != null)
            {
                // OnMove receives started, performed and canceled alike; the handler can tell them
                // apart through context.phase.
                Move.started += instance.OnMove;
                Move.performed += instance.OnMove;
                Move.canceled += instance.OnMove;
            }
        }
    }

    /// <summary>
    /// Follows the MovementActions pattern over six combat actions, each matched to one
    /// ICombatActions method.
    /// </summary>
    public struct CombatActions
    {
        private PlayerControls m_Wrapper;
        public CombatActions(PlayerControls wrapper) { m_Wrapper = wrapper; }
        public InputAction Attack => m_Wrapper.m_Combat_Attack;
        public InputAction Dash => m_Wrapper.m_Combat_Dash;
        public InputAction ESkill => m_Wrapper.m_Combat_ESkill;
        public InputAction QSkill => m_Wrapper.m_Combat_QSkill;
        public InputAction FSkill => m_Wrapper.m_Combat_FSkill;
        public InputAction SlowTime => m_Wrapper.m_Combat_SlowTime;
        public InputActionMap Get() => m_Wrapper.m_Combat;
        public void Enable() => Get().Enable();
        public void Disable() => Get().Disable();
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(CombatActions set) => set.Get();
        /// <summary>
        /// Detaches all eighteen subscriptions (six actions times three phases) of the stored
        /// listener, then stores and attaches the new one; with null, no listener stays attached
        /// through this method.
        /// </summary>
        public void SetCallbacks(ICombatActions instance)
        {
            if (m_Wrapper.m_CombatActionsCallbackInterface != null)
            {
                Attack.started -= m_Wrapper.m_CombatActionsCallbackInterface.OnAttack;
                Attack.performed -= m_Wrapper.m_CombatActionsCallbackInterface.OnAttack;
                Attack.canceled -= m_Wrapper.m_CombatActionsCallbackInterface.OnAttack;
                Dash.started -= m_Wrapper.m_CombatActionsCallbackInterface.OnDash;
                Dash.performed -= m_Wrapper.m_CombatActionsCallbackInterface.OnDash;
                Dash.canceled -= m_Wrapper.m_CombatActionsCallbackInterface.OnDash;
                ESkill.started -= m_Wrapper.m_CombatActionsCallbackInterface.OnESkill;
                ESkill.performed -= m_Wrapper.m_CombatActionsCallbackInterface.OnESkill;
                ESkill.canceled -= m_Wrapper.m_CombatActionsCallbackInterface.OnESkill;
                QSkill.started -= m_Wrapper.m_CombatActionsCallbackInterface.OnQSkill;
                QSkill.performed -= m_Wrapper.m_CombatActionsCallbackInterface.OnQSkill;
                QSkill.canceled -= m_Wrapper.m_CombatActionsCallbackInterface.OnQSkill;
                FSkill.started -= m_Wrapper.m_CombatActionsCallbackInterface.OnFSkill;
                FSkill.performed -= m_Wrapper.m_CombatActionsCallbackInterface.OnFSkill;
                FSkill.canceled -= m_Wrapper.m_CombatActionsCallbackInterface.OnFSkill;
                SlowTime.started -= m_Wrapper.m_CombatActionsCallbackInterface.OnSlowTime;
                SlowTime.performed -= m_Wrapper.m_CombatActionsCallbackInterface.OnSlowTime;
                SlowTime.canceled -= m_Wrapper.m_CombatActionsCallbackInterface.OnSlowTime;
            }
            // Storing happens between removal and addition, so an exception in neither branch can
            // leave the field pointing at a listener whose delegates were already removed.
            m_Wrapper.m_CombatActionsCallbackInterface = instance;
            if (instance != null)
            {
                Attack.started += instance.OnAttack;
                Attack.performed += instance.OnAttack;
                Attack.canceled += instance.OnAttack;
                Dash.started += instance.OnDash;
                Dash.performed += instance.OnDash;
                Dash.canceled += instance.OnDash;
                ESkill.started += instance.OnESkill;
                ESkill.performed += instance.OnESkill;
                ESkill.canceled += instance.OnESkill;
                QSkill.started += instance.OnQSkill;
                QSkill.performed += instance.OnQSkill;
                QSkill.canceled += instance.OnQSkill;
                FSkill.started += instance.OnFSkill;
                FSkill.performed += instance.OnFSkill;
                FSkill.canceled += instance.OnFSkill;
                SlowTime.started += instance.OnSlowTime;
                SlowTime.performed += instance.OnSlowTime;
                SlowTime.canceled += instance.OnSlowTime;
            }
        }
    }

    /// <summary>
    /// Inventory map wrapper with three actions; PrimaryWheelScroll is a separate action from
    /// Primary and has its own handler.
    /// </summary>
    public struct InventoryActions
    {
        private PlayerControls m_Wrapper;
        public InventoryActions(PlayerControls wrapper) { m_Wrapper = wrapper; }
        public InputAction Primary => m_Wrapper.m_Inventory_Primary;
        public InputAction PrimaryWheelScroll => m_Wrapper.m_Inventory_PrimaryWheelScroll;
        public InputAction Secondary => m_Wrapper.m_Inventory_Secondary;
        public InputActionMap Get() => m_Wrapper.m_Inventory;
        public void Enable() => Get().Enable();
        public void Disable() => Get().Disable();
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(InventoryActions set) => set.Get();
        /// <summary>
        /// Nine subscriptions change here: three actions times started, performed and canceled.
        /// </summary>
        public void SetCallbacks(IInventoryActions instance)
        {
            if (m_Wrapper.m_InventoryActionsCallbackInterface != null)
            {
                Primary.started -= m_Wrapper.m_InventoryActionsCallbackInterface.OnPrimary;
                Primary.performed -= m_Wrapper.m_InventoryActionsCallbackInterface.OnPrimary;
                Primary.canceled -= m_Wrapper.m_InventoryActionsCallbackInterface.OnPrimary;
                PrimaryWheelScroll.started -= m_Wrapper.m_InventoryActionsCallbackInterface.OnPrimaryWheelScroll;
                PrimaryWheelScroll.performed -= m_Wrapper.m_InventoryActionsCallbackInterface.OnPrimaryWheelScroll;
                PrimaryWheelScroll.canceled -= m_Wrapper.m_InventoryActionsCallbackInterface.OnPrimaryWheelScroll;
                Secondary.started -= m_Wrapper.m_InventoryActionsCallbackInterface.OnSecondary;
                Secondary.performed -= m_Wrapper.m_InventoryActionsCallbackInterface.OnSecondary;
                Secondary.canceled -= m_Wrapper.m_InventoryActionsCallbackInterface.OnSecondary;
            }
            m_Wrapper.m_InventoryActionsCallbackInterface = instance;
            if (instance != null)
            {
                Primary.started += instance.OnPrimary;
                Primary.performed += instance.OnPrimary;
                Primary.canceled += instance.OnPrimary;
                PrimaryWheelScroll.started += instance.OnPrimaryWheelScroll;
                PrimaryWheelScroll.performed += instance.OnPrimaryWheelScroll;
                PrimaryWheelScroll.canceled += instance.OnPrimaryWheelScroll;
                Secondary.started += instance.OnSecondary;
                Secondary.performed += instance.OnSecondary;
                Secondary.canceled += instance.OnSecondary;
            }
        }
    }

    /// <summary>
    /// Interaction map wrapper with three actions, following the same shared-field pattern as the
    /// other maps.
    /// </summary>
    public struct InteractionActions
    {
        private PlayerControls m_Wrapper;
        public InteractionActions(PlayerControls wrapper) { m_Wrapper = wrapper; }
        public InputAction MainInteract => m_Wrapper.m_Interaction_MainInteract;
        public InputAction Cancel => m_Wrapper.m_Interaction_Cancel;
        public InputAction KeyBindsTab => m_Wrapper.m_Interaction_KeyBindsTab;
        public InputActionMap Get() => m_Wrapper.m_Interaction;
        public void Enable() => Get().Enable();
        public void Disable() => Get().Disable();
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(InteractionActions set) => set.Get();
        /// <summary>
        /// The listener replaced here is the single one stored on the wrapper, so a second
        /// component calling this drops the first component's subscriptions to these three actions.
        /// </summary>
        public void SetCallbacks(IInteractionActions instance)
        {
            if (m_Wrapper.m_InteractionActionsCallbackInterface != null)
            {
                MainInteract.started -= m_Wrapper.m_InteractionActionsCallbackInterface.OnMainInteract;
                MainInteract.performed -= m_Wrapper.m_InteractionActionsCallbackInterface.OnMainInteract;
                MainInteract.canceled -= m_Wrapper.m_InteractionActionsCallbackInterface.OnMainInteract;
                Cancel.started -= m_Wrapper.m_InteractionActionsCallbackInterface.OnCancel;
                Cancel.performed -= m_Wrapper.m_InteractionActionsCallbackInterface.OnCancel;
                Cancel.canceled -= m_Wrapper.m_InteractionActionsCallbackInterface.OnCancel;
                KeyBindsTab.started -= m_Wrapper.m_InteractionActionsCallbackInterface.OnKeyBindsTab;
                KeyBindsTab.performed -= m_Wrapper.m_InteractionActionsCallbackInterface.OnKeyBindsTab;
                KeyBindsTab.canceled -= m_Wrapper.m_InteractionActionsCallbackInterface.OnKeyBindsTab;
            }
            m_Wrapper.m_InteractionActionsCallbackInterface = instance;
            if (instance != null)
            {
                MainInteract.started += instance.OnMainInteract;
                MainInteract.performed += instance.OnMainInteract;
                MainInteract.canceled += instance.OnMainInteract;
                Cancel.started += instance.OnCancel;
                Cancel.performed += instance.OnCancel;
                Cancel.canceled += instance.OnCancel;
                KeyBindsTab.started += instance.OnKeyBindsTab;
                KeyBindsTab.performed += instance.OnKeyBindsTab;
                KeyBindsTab.canceled += instance.OnKeyBindsTab;
            }
        }
    }

    /// <summary>
    /// Skill tree wrapper with one action, Open.
    /// </summary>
    public struct SkillTreeActions
    {
        private PlayerControls m_Wrapper;
        public SkillTreeActions(PlayerControls wrapper) { m_Wrapper = wrapper; }
        public InputAction Open => m_Wrapper.m_SkillTree_Open;
        public InputActionMap Get() => m_Wrapper.m_SkillTree;
        public void Enable() => Get().Enable();
        public void Disable() => Get().Disable();
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(SkillTreeActions set) => set.Get();
        /// <summary>
        /// Three subscriptions change here: Open's started, performed and canceled.
        /// </summary>
        public void SetCallbacks(ISkillTreeActions instance)
        {
            if (m_Wrapper.m_SkillTreeActionsCallbackInterface != null)
            {
                Open.started -= m_Wrapper.m_SkillTreeActionsCallbackInterface.OnOpen;
                Open.performed -= m_Wrapper.m_SkillTreeActionsCallbackInterface.OnOpen;
                Open.canceled -= m_Wrapper.m_SkillTreeActionsCallbackInterface.OnOpen;
            }
            m_Wrapper.m_SkillTreeActionsCallbackInterface = instance;
            if (instance != null)
            {
                Open.started += instance.OnOpen;
                Open.performed += instance.OnOpen;
                Open.canceled += instance.OnOpen;
            }
        }
    }

    /// <summary>
    /// Saving map wrapper with two actions.
    /// </summary>
    public struct SavingActions
    {
        private PlayerControls m_Wrapper;
        public SavingActions(PlayerControls wrapper) { m_Wrapper = wrapper; }
        public InputAction SaveGame => m_Wrapper.m_Saving_SaveGame;
        public InputAction LoadGame => m_Wrapper.m_Saving_LoadGame;
        public InputActionMap Get() => m_Wrapper.m_Saving;
        public void Enable() => Get().Enable();
        public void Disable() => Get().Disable();
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(SavingActions set) => set.Get();
        /// <summary>
        /// Six subscriptions change here: SaveGame and LoadGame, each across three phases.
        /// </summary>
        public void SetCallbacks(ISavingActions instance)
        {
            if (m_Wrapper.m_SavingActionsCallbackInterface != null)
            {
                SaveGame.started -= m_Wrapper.m_SavingActionsCallbackInterface.OnSaveGame;
                SaveGame.performed -= m_Wrapper.m_SavingActionsCallbackInterface.OnSaveGame;
                SaveGame.canceled -= m_Wrapper.m_SavingActionsCallbackInterface.OnSaveGame;
                LoadGame.started -= m_Wrapper.m_SavingActionsCallbackInterface.OnLoadGame;
                LoadGame.performed -= m_Wrapper.m_SavingActionsCallbackInterface.OnLoadGame;
                LoadGame.canceled -= m_Wrapper.m_SavingActionsCallbackInterface.OnLoadGame;
            }
            m_Wrapper.m_SavingActionsCallbackInterface = instance;
            if (instance != null)
            {
                SaveGame.started += instance.OnSaveGame;
                SaveGame.performed += instance.OnSaveGame;
                SaveGame.canceled += instance.OnSaveGame;
                LoadGame.started += instance.OnLoadGame;
                LoadGame.performed += instance.OnLoadGame;
                LoadGame.canceled += instance.OnLoadGame;
            }
        }
    }

    // Action map getters
    public MovementActions Movement => new MovementActions(this);
    /// <summary>
    /// These getters, Movement above included, build a new struct on each access; because the
    /// struct only points back here, separate calls such as Combat.SetCallbacks(listener) and
    /// Combat.Enable() act on the same shared map and listener field.
    /// </summary>
    public CombatActions Combat => new CombatActions(this);
    public InventoryActions Inventory => new InventoryActions(this);
    public InteractionActions Interaction => new InteractionActions(this);
    public SkillTreeActions SkillTree => new SkillTreeActions(this);
    public SavingActions Saving => new SavingActions(this);

    // Interfaces
    public interface IMovementActions
    {
        /// <summary>
        /// The single movement handler; SetCallbacks wires it to three phases of Move, so one input
        /// can call it more than once.
        /// </summary>
        void OnMove(InputAction.CallbackContext context);
    }

    /// <summary>
    /// A listener has to implement all six methods even if it only cares about some actions,
    /// because SetCallbacks subscribes every one of them.
    /// </summary>
    public interface ICombatActions
    {
        void OnAttack(InputAction.CallbackContext context);
        void OnDash(InputAction.CallbackContext context);
        void OnESkill(InputAction.CallbackContext context);
        void OnQSkill(InputAction.CallbackContext context);
        void OnFSkill(InputAction.CallbackContext context);
        void OnSlowTime(InputAction.CallbackContext context);
    }

    /// <summary>
    /// Inventory listener contract; all three methods are subscribed together by
    /// InventoryActions.SetCallbacks.
    /// </summary>
    public interface IInventoryActions
    {
        void OnPrimary(InputAction.CallbackContext context);
        void OnPrimaryWheelScroll(InputAction.CallbackContext context);
        void OnSecondary(InputAction.CallbackContext context);
    }

    /// <summary>
    /// Interaction listener contract; all three methods are subscribed together by
    /// InteractionActions.SetCallbacks.
    /// </summary>
    public interface IInteractionActions
    {
        void OnMainInteract(InputAction.CallbackContext context);
        void OnCancel(InputAction.CallbackContext context);
        void OnKeyBindsTab(InputAction.CallbackContext context);
    }

    /// <summary>
    /// Skill tree listener contract with one method for Open.
    /// </summary>
    public interface ISkillTreeActions
    {
        void OnOpen(InputAction.CallbackContext context);
    }

    /// <summary>
    /// Saving listener contract; both methods are subscribed together by
    /// SavingActions.SetCallbacks.
    /// </summary>
    public interface ISavingActions
    {
        void OnSaveGame(InputAction.CallbackContext context);
        void OnLoadGame(InputAction.CallbackContext context);
    }
}
