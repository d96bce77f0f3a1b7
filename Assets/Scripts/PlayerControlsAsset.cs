/*
 * Turns one JSON description into a live InputActionAsset each time a PlayerControls is
 * constructed, then looks up every map and action by name and stores them in the m_ fields.
 * Because each construction parses the JSON anew, every owner, such as ActiveWeapon in its Awake,
 * gets its own asset and its own actions. Enabling or disabling one owner's copy leaves every
 * other copy as it was. The asset has to exist before any lookup runs, so parsing comes first.
 * Nothing here enables an action: they start disabled and respond only once their owner calls
 * Enable, as ActiveWeapon does in OnEnable.
 */
using UnityEngine.InputSystem;

/// <summary>
/// The constructor half of the PlayerControls wrapper: it builds the input asset from its JSON
/// (six maps; keyboard and mouse bindings only, no control schemes) and caches every map and action
/// the wrapper's map structs read. Inventory.Primary and Inventory.Secondary are buttons whose scale
/// processor turns a pressed key into its 1-based slot number, so ReadValue<float>() on key 3 gives 3.
/// </summary>
public partial class PlayerControls
{
    /// <summary>
    /// Takes no arguments and runs once per instance. If parsing or any lookup throws, the
    /// exception leaves the constructor, so the caller never receives a wrapper with some fields
    /// unset.
    /// </summary>
    public PlayerControls()
    {
        // The map, action and binding names in this text are what the lookups below and accesses
        // such as playerControls.Combat.Attack depend on, so a rename has to be made in both
        // places. Every binding has empty groups and controlSchemes is empty, so no scheme filters
        // any binding and each one is live whenever its action is enabled. The E key appears
        // twice, under Combat.ESkill and Interaction.MainInteract. With both maps enabled, one
        // press of E reaches both actions.
        asset = InputActionAsset.FromJson(@"{
        ""name"": ""PlayerControls"",
        ""maps"": [
            {
                ""name"": ""Movement"",
                ""id"": ""7a9670ca-dedf-53b7-8ca9-a748509d77e4"",
                ""actions"": [
                    {
                        ""name"": ""Move"",
                        ""type"": ""Value"",
                        ""id"": ""867c86ec-11f3-5e6a-8030-ae47702f1dfa"",
                        ""expectedControlType"": ""Vector2"",
                        ""processors"": """",
                        ""interactions"": """",
                        ""initialStateCheck"": true
                    }
                ],
                ""bindings"": [
                    {
                        ""name"": ""WASD"",
                        ""id"": ""a0fc654e-5594-552e-a07b-2be09b320ff1"",
                        ""path"": ""2DVector"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": """",
                        ""action"": ""Move"",
                        ""isComposite"": true,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": ""up"",
                        ""id"": ""1f8ad137-9b21-5cd7-9090-978c6c54f733"",
                        ""path"": ""<Keyboard>/w"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": """",
                        ""action"": ""Move"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": true
                    },
                    {
                        ""name"": ""down"",
                        ""id"": ""55dbc298-fa13-51ec-b909-7a1b31824221"",
                        ""path"": ""<Keyboard>/s"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": """",
                        ""action"": ""Move"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": true
                    },
                    {
                        ""name"": ""left"",
                        ""id"": ""222370b7-12d2-52eb-aa54-1c7d350e2ff6"",
                        ""path"": ""<Keyboard>/a"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": """",
                        ""action"": ""Move"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": true
                    },
                    {
                        ""name"": ""right"",
                        ""id"": ""3c61a43b-af24-525f-a757-d4008ab1355e"",
                        ""path"": ""<Keyboard>/d"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": """",
                        ""action"": ""Move"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": true
                    }
                ]
            },
            {
                ""name"": ""Combat"",
                ""id"": ""f25ffee3-9129-542b-bbf2-2a1bcd9c4d81"",
                ""actions"": [
                    {
                        ""name"": ""Attack"",
                        ""type"": ""Button"",
                        ""id"": ""940d62be-9045-59fb-b2a2-2ba33ffb9516"",
                        ""expectedControlType"": ""Button"",
                        ""processors"": """",
                        ""interactions"": """"
                    },
                    {
                        ""name"": ""Dash"",
                        ""type"": ""Button"",
                        ""id"": ""c2f3c167-09df-595a-8eee-1c55acf1f078"",
                        ""expectedControlType"": ""Button"",
                        ""processors"": """",
                        ""interactions"": """"
                    },
                    {
                        ""name"": ""QSkill"",
                        ""type"": ""Button"",
                        ""id"": ""d89152a9-41f3-5927-863d-efa6ed22a336"",
                        ""expectedControlType"": ""Button"",
                        ""processors"": """",
                        ""interactions"": """"
                    },
                    {
                        ""name"": ""ESkill"",
                        ""type"": ""Button"",
                        ""id"": ""eb4d610f-e3f9-54ac-b41a-f4915774582f"",
                        ""expectedControlType"": ""Button"",
                        ""processors"": """",
                        ""interactions"": """"
                    },
                    {
                        ""name"": ""FSkill"",
                        ""type"": ""Button"",
                        ""id"": ""ba52f554-11a8-534b-b276-eb4f8604cfa0"",
                        ""expectedControlType"": ""Button"",
                        ""processors"": """",
                        ""interactions"": """"
                    },
                    {
                        ""name"": ""SlowTime"",
                        ""type"": ""Button"",
                        ""id"": ""e0e5d4ea-3d43-5e71-b889-05dfcf59b8f9"",
                        ""expectedControlType"": ""Button"",
                        ""processors"": """",
                        ""interactions"": """"
                    }
                ],
                ""bindings"": [
                    {
                        ""name"": """",
                        ""id"": ""aad36aa4-d097-5280-be80-b06f5ffeb79a"",
                        ""path"": ""<Mouse>/leftButton"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": """",
                        ""action"": ""Attack"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""78272a2e-ee09-5c76-88a3-b7a47db694b7"",
                        ""path"": ""<Keyboard>/space"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": """",
                        ""action"": ""Dash"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""8cc6c706-f25b-57ce-a501-6a10ca1ff741"",
                        ""path"": ""<Keyboard>/q"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": """",
                        ""action"": ""QSkill"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""5d44063d-98f3-5c29-bf37-070e715b5a93"",
                        ""path"": ""<Keyboard>/e"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": """",
                        ""action"": ""ESkill"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""cb16eb1d-0591-541b-b88a-097045b4e461"",
                        ""path"": ""<Keyboard>/f"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": """",
                        ""action"": ""FSkill"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""92bef17b-54ba-5799-b386-448d9542c660"",
                        ""path"": ""<Keyboard>/leftShift"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": """",
                        ""action"": ""SlowTime"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    }
                ]
            },
            {
                ""name"": ""Inventory"",
                ""id"": ""b9679615-2273-5177-9958-ea9c57eafdb0"",
                ""actions"": [
                    {
                        ""name"": ""Primary"",
                        ""type"": ""Button"",
                        ""id"": ""a55f1ede-0b09-5a6a-b6c4-f41cb2c5ae2c"",
                        ""expectedControlType"": ""Button"",
                        ""processors"": """",
                        ""interactions"": """"
                    },
                    {
                        ""name"": ""PrimaryWheelScroll"",
                        ""type"": ""Value"",
                        ""id"": ""12d29970-73a0-527b-8a39-def457a3a7f7"",
                        ""expectedControlType"": ""Axis"",
                        ""processors"": """",
                        ""interactions"": """",
                        ""initialStateCheck"": true
                    },
                    {
                        ""name"": ""Secondary"",
                        ""type"": ""Button"",
                        ""id"": ""c4cb86c8-86f2-5c58-a390-db08c6969469"",
                        ""expectedControlType"": ""Button"",
                        ""processors"": """",
                        ""interactions"": """"
                    }
                ],
                ""bindings"": [
                    {
                        ""name"": """",
                        ""id"": ""9dc8e384-3fbe-50f3-a54c-d5f5cce7ffd1"",
                        ""path"": ""<Keyboard>/1"",
                        ""interactions"": """",
                        ""processors"": ""scale(factor=1)"",
                        ""groups"": """",
                        ""action"": ""Primary"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""e3a26c17-9172-50f3-98f5-ba34fc8a7a20"",
                        ""path"": ""<Keyboard>/2"",
                        ""interactions"": """",
                        ""processors"": ""scale(factor=2)"",
                        ""groups"": """",
                        ""action"": ""Primary"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""b59c2e61-395c-58d0-bd57-114611582f5e"",
                        ""path"": ""<Keyboard>/3"",
                        ""interactions"": """",
                        ""processors"": ""scale(factor=3)"",
                        ""groups"": """",
                        ""action"": ""Primary"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""a35a3863-39ba-5b42-96ed-5c5b8497d6fe"",
                        ""path"": ""<Keyboard>/4"",
                        ""interactions"": """",
                        ""processors"": ""scale(factor=4)"",
                        ""groups"": """",
                        ""action"": ""Primary"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""0d041527-d2ef-5b2d-830b-6824906f84ea"",
                        ""path"": ""<Mouse>/scroll/y"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": """",
                        ""action"": ""PrimaryWheelScroll"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""d06aff22-1a76-5e2d-9ef2-540b3d6b2903"",
                        ""path"": ""<Keyboard>/5"",
                        ""interactions"": """",
                        ""processors"": ""scale(factor=1)"",
                        ""groups"": """",
                        ""action"": ""Secondary"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""b79ede3f-e6ce-5362-9b2f-363fa6fffe64"",
                        ""path"": ""<Keyboard>/6"",
                        ""interactions"": """",
                        ""processors"": ""scale(factor=2)"",
                        ""groups"": """",
                        ""action"": ""Secondary"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    }
                ]
            },
            {
                ""name"": ""Interaction"",
                ""id"": ""0894d551-c623-53c8-a905-927d18ffe5e0"",
                ""actions"": [
                    {
                        ""name"": ""MainInteract"",
                        ""type"": ""Button"",
                        ""id"": ""218046a4-c667-56e9-b166-9c8bf1cf72de"",
                        ""expectedControlType"": ""Button"",
                        ""processors"": """",
                        ""interactions"": """"
                    },
                    {
                        ""name"": ""Cancel"",
                        ""type"": ""Button"",
                        ""id"": ""18d6b527-26b9-57e2-9a9e-f47f8456002c"",
                        ""expectedControlType"": ""Button"",
                        ""processors"": """",
                        ""interactions"": """"
                    },
                    {
                        ""name"": ""KeyBindsTab"",
                        ""type"": ""Button"",
                        ""id"": ""0013f29e-d341-5a9f-a69a-db1018179f89"",
                        ""expectedControlType"": ""Button"",
                        ""processors"": """",
                        ""interactions"": """"
                    }
                ],
                ""bindings"": [
                    {
                        ""name"": """",
                        ""id"": ""a42aff90-1865-5b90-ad86-38bb01282871"",
                        ""path"": ""<Keyboard>/e"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": """",
                        ""action"": ""MainInteract"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""9d0ab154-50d0-5baa-97a9-e2c9f2c6dc9a"",
                        ""path"": ""<Keyboard>/escape"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": """",
                        ""action"": ""Cancel"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""eab2bee0-92fe-5ba7-b563-a71da4fbfa47"",
                        ""path"": ""<Keyboard>/tab"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": """",
                        ""action"": ""KeyBindsTab"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    }
                ]
            },
            {
                ""name"": ""SkillTree"",
                ""id"": ""7672c703-e589-5111-b948-ee88c7c7e952"",
                ""actions"": [
                    {
                        ""name"": ""Open"",
                        ""type"": ""Button"",
                        ""id"": ""3b5d07d9-5369-5109-85f9-3db1e7cc21c4"",
                        ""expectedControlType"": ""Button"",
                        ""processors"": """",
                        ""interactions"": """"
                    }
                ],
                ""bindings"": [
                    {
                        ""name"": """",
                        ""id"": ""3aada39f-eda6-5c8e-b23e-444e770e31fa"",
                        ""path"": ""<Keyboard>/k"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": """",
                        ""action"": ""Open"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    }
                ]
            },
            {
                ""name"": ""Saving"",
                ""id"": ""c17f04ae-70be-57aa-90bd-96e1bc904b84"",
                ""actions"": [
                    {
                        ""name"": ""SaveGame"",
                        ""type"": ""Button"",
                        ""id"": ""03699fc0-5bfa-5000-884f-5671426e0c44"",
                        ""expectedControlType"": ""Button"",
                        ""processors"": """",
                        ""interactions"": """"
                    },
                    {
                        ""name"": ""LoadGame"",
                        ""type"": ""Button"",
                        ""id"": ""bede8860-f569-51c4-b263-f4c5b91102e8"",
                        ""expectedControlType"": ""Button"",
                        ""processors"": """",
                        ""interactions"": """"
                    }
                ],
                ""bindings"": [
                    {
                        ""name"": """",
                        ""id"": ""611726c4-4d96-52ed-b72d-2bff890a3fe5"",
                        ""path"": ""<Keyboard>/f5"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": """",
                        ""action"": ""SaveGame"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""366b15fb-c8c3-5575-bf20-f000d8235298"",
                        ""path"": ""<Keyboard>/f9"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": """",
                        ""action"": ""LoadGame"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    }
                ]
            }
        ],
        ""controlSchemes"": []
    }");

        // Movement
        m_Movement = asset.FindActionMap("Movement", throwIfNotFound: true);
        // The map and each action are looked up with throwIfNotFound: true. A name missing from
        // the JSON therefore throws here instead of leaving a null field that would fail only on
        // first use. Move is a Vector2 value fed by the WASD 2DVector composite, whose default
        // mode normalizes its result. W alone gives (0, 1), W with D gives about (0.71, 0.71)
        // rather than (1, 1), and W with S cancels to 0 on y. With initialStateCheck on, a key
        // already held when the map is enabled counts at once instead of waiting for the next
        // press.
        m_Movement_Move = m_Movement.FindAction("Move", throwIfNotFound: true);

        // Combat
        m_Combat = asset.FindActionMap("Combat", throwIfNotFound: true);
        // Attack is a Button on the left mouse button with no interactions. A press raises
        // started, then performed, and the release raises canceled. ActiveWeapon hangs
        // StartAttacking on started and AttackCancel on canceled, which is how a held button keeps
        // attacking until it is let go.
        m_Combat_Attack = m_Combat.FindAction("Attack", throwIfNotFound: true);
        // Dash is the space bar. As a plain Button it triggers once per press; holding the key
        // does not repeat it.
        m_Combat_Dash = m_Combat.FindAction("Dash", throwIfNotFound: true);
        // QSkill, ESkill and FSkill are the Q, E and F keys. Each is its own Button, so
        // subscribers tell the three skills apart by action rather than by reading which key was
        // pressed.
        m_Combat_QSkill = m_Combat.FindAction("QSkill", throwIfNotFound: true);
        // ESkill lives in the Combat map. Disabling Combat silences it, while
        // Interaction.MainInteract on the same key keeps working as long as Interaction stays
        // enabled.
        m_Combat_ESkill = m_Combat.FindAction("ESkill", throwIfNotFound: true);
        // FSkill is a Button like the other two skills. Its canceled phase fires on release, so
        // code that subscribes only to started or performed sees one call per press.
        m_Combat_FSkill = m_Combat.FindAction("FSkill", throwIfNotFound: true);
        // SlowTime is the left Shift key. As a Button, its started and canceled phases mark the
        // press and the release, bounding the time the key is held down.
        m_Combat_SlowTime = m_Combat.FindAction("SlowTime", throwIfNotFound: true);

        // Inventory
        m_Inventory = asset.FindActionMap("Inventory", throwIfNotFound: true);
        // Primary is bound to keys 1 to 4, each through scale(factor=n) with n equal to its own
        // digit, so a pressed key's 1.0 comes out as its slot number. Key 1 reads 1, key 3 reads
        // 1.0 × 3 = 3, and key 4 reads 4. Once the key is released the action's value falls back
        // to 0, which matches no slot.
        m_Inventory_Primary = m_Inventory.FindAction("Primary", throwIfNotFound: true);
        // PrimaryWheelScroll is a Value axis read from the mouse wheel's vertical scroll with no
        // processor, so it carries the raw scroll amount. Its sign gives the direction, positive
        // for scrolling up and negative for down, and it is 0 while the wheel is still.
        m_Inventory_PrimaryWheelScroll = m_Inventory.FindAction("PrimaryWheelScroll", throwIfNotFound: true);
        // Secondary is keys 5 and 6, scaled by 1 and 2, so it numbers its own slots from 1 again:
        // key 5 reads 1 and key 6 reads 2. These are the same values keys 1 and 2 give on Primary,
        // so only the action, not the value, tells the two sets apart.
        m_Inventory_Secondary = m_Inventory.FindAction("Secondary", throwIfNotFound: true);

        // Interaction
        m_Interaction = asset.FindActionMap("Interaction", throwIfNotFound: true);
        // MainInteract is the E key. As a Button in the Interaction map, it can be switched on or
        // off apart from Combat, which holds the other action on E.
        m_Interaction_MainInteract = m_Interaction.FindAction("MainInteract", throwIfNotFound: true);
        // Cancel is the Escape key, a Button that triggers once per press; holding Escape does not
        // repeat it.
        m_Interaction_Cancel = m_Interaction.FindAction("Cancel", throwIfNotFound: true);
        // KeyBindsTab is the Tab key. Its started and canceled phases bracket the time Tab is
        // held, so a subscriber can react to the press, the release, or both.
        m_Interaction_KeyBindsTab = m_Interaction.FindAction("KeyBindsTab", throwIfNotFound: true);

        // SkillTree
        m_SkillTree = asset.FindActionMap("SkillTree", throwIfNotFound: true);
        // SkillTree holds a single action, Open on the K key. Being its own map, it can be enabled
        // or disabled without touching Movement, Combat or any other map.
        m_SkillTree_Open = m_SkillTree.FindAction("Open", throwIfNotFound: true);

        // Saving
        m_Saving = asset.FindActionMap("Saving", throwIfNotFound: true);
        // SaveGame is F5 and LoadGame is F9, kept in a Saving map of their own so they can be
        // switched on or off without affecting the gameplay maps.
        m_Saving_SaveGame = m_Saving.FindAction("SaveGame", throwIfNotFound: true);
        // LoadGame is a separate action from SaveGame, so each key reaches only its own
        // subscribers: pressing F5 never triggers LoadGame.
        m_Saving_LoadGame = m_Saving.FindAction("LoadGame", throwIfNotFound: true);
    }
}
