/*
 * Drives the primary hotbar. Number keys and mouse-wheel input pick one of the slots under this
 * transform. The chosen slot's child 0 is shown and its child 2 hidden, and every other slot gets
 * the reverse. The slot's WeaponInfo prefab is then spawned under ActiveWeapon, and its Q, E and F
 * skill icons are loaded into the HUD. Every selection path, EquipStartingWeapon included, goes
 * through ToggleActiveHighlight, which refuses to switch while PlayerController reports a skill in
 * progress. The Secondary action clears this bar's child 0 objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActiveInventory : Singleton<ActiveInventory>
{
    /// <summary>
    /// Net wheel notches since the last slot change. Notches in opposite directions cancel, and the
    /// counter goes back to 0 each time a change fires.
    /// </summary>
    private float scrollCounter;

    private const int scrollThreshold = 2; 
    
    /// <summary>
    /// One-based, unlike the zero-based child index that ToggleActiveHighlight takes. The scroll
    /// clamp keeps it in 1..4.
    /// </summary>
    private int activeSlotIndexNum = 1;

    private PlayerControls playerControls;

    protected override void Awake()
    {
        base.Awake();
        // Created in Awake because OnEnable, which enables it, runs before Start.
        playerControls = new PlayerControls();
    }

    void Start()
    {
        // Input values are cast to int before use, so Primary must deliver the slot number, with 1
        // for the first slot. A wheel value between -1 and 1 truncates to 0 and is ignored by the
        // scroll handler.
        playerControls.Inventory.Primary.performed += ctx => ToggleActiveSlot((int)ctx.ReadValue<float>());
        playerControls.Inventory.PrimaryWheelScroll.performed += ctx => ToggleActiveSlotWheelScroll((int)ctx.ReadValue<float>());
        playerControls.Inventory.Secondary.performed += ctx => DisableActiveHighlight();
    }

    private void OnEnable()
    {
        playerControls.Enable();
    }

    public void EquipStartingWeapon()
    {
        ToggleActiveHighlight(0);
    }

    private void ToggleActiveSlot(int numValue)
    {
        if (SceneManagement.Instance.GamePaused)
        {
            return;
        }
        // Converts the one-based key number to the zero-based child index.
        ToggleActiveHighlight(numValue - 1); 
    }

    private void ToggleActiveSlotWheelScroll(float numValue)
    {
        if (SceneManagement.Instance.GamePaused)
        {
            return;
        }

        // Scrolling is ignored unless an object named MainUI exists. Only the sign of the value
        // counts, so a large delta still moves the counter by one.
        if (numValue != 0 && GameObject.Find("MainUI"))
        {
            scrollCounter += Mathf.Sign(numValue);
            
            // Example: on slot 2, two upward notches bring the counter to 2, the index drops to 1
            // and child 0 is selected. One notch up and then one down leaves the counter at 0, and
            // nothing changes.
            if (Mathf.Abs(scrollCounter) >= scrollThreshold)
            {
                if (scrollCounter > 0)
                {
                    // Positive scroll moves toward the first slot and negative scroll toward the
                    // fourth. At either end the clamp keeps the same slot, and that slot is still
                    // re-selected.
                    activeSlotIndexNum = Mathf.Clamp(activeSlotIndexNum - 1, 1, 4);
                }
                else if (scrollCounter < 0)
                {
                    activeSlotIndexNum = Mathf.Clamp(activeSlotIndexNum + 1, 1, 4);
                }

                ToggleActiveHighlight(activeSlotIndexNum - 1);
                scrollCounter = 0;
            }
        }
    
    }

    private void ToggleActiveHighlight(int indexNum)
    {
        // While a skill runs, the switch is refused and a message is shown, unless InfoText's
        // routine is already running, so repeated presses don't stack messages.
        if (PlayerController.Instance.InSkill)
        {
            
            if (!InfoText.Instance.IsCoroutineRunning)
            {
                StartCoroutine(InfoText.Instance.InfoTextRoutine("You are in skill!"));
            }


            return;
        }
        
        // Both attack hitboxes are turned off before the weapon changes, so neither stays active
        // after the swap.
        PlayerController.Instance.GetWeaponCollider().gameObject.SetActive(false);
        PlayerController.Instance.GetDaggersCollider().gameObject.SetActive(false);
        activeSlotIndexNum = indexNum + 1;

        foreach (Transform inventorySlot in this.transform)
        {
            inventorySlot.GetChild(0).gameObject.SetActive(false);
            inventorySlot.GetChild(2).gameObject.SetActive(true);
        }
        
        
        this.transform.GetChild(indexNum).GetChild(0).gameObject.SetActive(true);
       
        this.transform.GetChild(indexNum).GetChild(2).gameObject.SetActive(false);
        ChangeActiveWeapon();
    }

    private void ChangeActiveWeapon()
    {
        // A dead player still gets the new highlight, but no weapon is destroyed or spawned.
        if (PlayerHealth.Instance.IsDead)
        {
            return;
        }
        
        if (ActiveWeapon.Instance.CurrentActiveWeapon != null)
        {
            Destroy(ActiveWeapon.Instance.CurrentActiveWeapon.gameObject);
        }

        // InventorySlot is looked up among the slot's children. For an empty slot (null
        // WeaponInfo), the old weapon is already destroyed, and WeaponNull is called instead of
        // spawning.
        WeaponInfo weaponInfo = transform.GetChild(activeSlotIndexNum - 1).GetComponentInChildren<InventorySlot>().GetWeaponInfo();
        
        if (weaponInfo == null)
        {
            ActiveWeapon.Instance.WeaponNull();
            return;
        }
        
        GameObject weaponToSpawn = weaponInfo.weaponPrefab;
        GameObject newWeapon = Instantiate(weaponToSpawn, ActiveWeapon.Instance.transform.position, Quaternion.identity);
        
        // Only a prefab named exactly "Bow" raises the holder by 0.3 on Y. Every other weapon
        // resets the holder to the local origin.
        if (weaponToSpawn.gameObject.name == "Bow")
        {
            ActiveWeapon.Instance.transform.localPosition = new Vector3(0,0.3f,0);
        }
        else
        {
            ActiveWeapon.Instance.transform.localPosition = new Vector3(0,0,0);
        }
        ActiveWeapon.Instance.transform.rotation = Quaternion.Euler(0, 0, 0);
        newWeapon.transform.parent = ActiveWeapon.Instance.transform;
        // ActiveWeapon receives the first MonoBehaviour found on the new instance's root.
        ActiveWeapon.Instance.NewWeapon(newWeapon.GetComponent<MonoBehaviour>());

        LoadSkillsIcons(weaponInfo.QSkillSprite, weaponInfo.ESkillSprite, weaponInfo.FSkillSprite);
    }

    private void DisableActiveHighlight()
    {
        foreach (Transform inventorySlot in this.transform)
        {
            inventorySlot.GetChild(0).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Finds the HUD objects by name on every call and sets the Image on each one's first child. A
    /// null sprite in WeaponInfo leaves that Image without a sprite.
    /// </summary>
    private void LoadSkillsIcons(Sprite QSkillIcon, Sprite ESkillIcon, Sprite FSkillIcon)
    {
        GameObject.Find("SkillQ").transform.GetChild(0).GetComponent<Image>().sprite = QSkillIcon;
        GameObject.Find("SkillE").transform.GetChild(0).GetComponent<Image>().sprite = ESkillIcon;
        GameObject.Find("SkillF").transform.GetChild(0).GetComponent<Image>().sprite = FSkillIcon;
    }
}
