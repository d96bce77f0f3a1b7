/*
 * Mirrors ActiveInventory for the secondary bar. The Secondary action picks a slot by number,
 * shows that slot's child 0 and hides the others', and replaces the current ActiveWeapon with the
 * slot's WeaponInfo prefab. Primary only clears this bar's child 0 objects, while ActiveInventory
 * clears its own on Secondary, so selecting on one bar unmarks the other. It has no scroll input,
 * no skill-icon loading and no per-weapon holder offset.
 */
using UnityEngine;

public class ActiveSecondarySlot : MonoBehaviour
{
    /// <summary>
    /// Zero-based child index, unlike the one-based counter in ActiveInventory.
    /// </summary>
    private int activeSlotIndexNum;
    private PlayerControls playerControls;
    private void Awake()
    {
        playerControls = new PlayerControls();
    }
    
    void Start()
    {
        playerControls.Inventory.Secondary.performed += ctx => ToggleActiveSlot((int)ctx.ReadValue<float>());
        playerControls.Inventory.Primary.performed += ctx => DisableActiveHighlight();
    }

    private void OnEnable()
    {
        playerControls.Enable();
    }
    
    private void ToggleActiveSlot(int numValue)
    {
        if (SceneManagement.Instance.GamePaused) return;
        ToggleActiveHighlight(numValue - 1); 
    }

    private void ToggleActiveHighlight(int indexNum)
    {
        // As on the primary bar, switching is blocked while a skill runs, and both attack
        // hitboxes are turned off so the outgoing weapon's collider doesn't stay live.
        if (PlayerController.Instance.InSkill) return;
        PlayerController.Instance.GetWeaponCollider().gameObject.SetActive(false);
        PlayerController.Instance.GetDaggersCollider().gameObject.SetActive(false);
        activeSlotIndexNum = indexNum;

        foreach (Transform inventorySlot in this.transform)
        {
            inventorySlot.GetChild(0).gameObject.SetActive(false);
        }
        
        // Only child 0 is toggled here. Child 2, which the primary bar switches, is left as it is.
        this.transform.GetChild(indexNum).GetChild(0).gameObject.SetActive(true);
        
        ChangeActiveItem();
    }
    
    private void ChangeActiveItem() {
        // A dead player still gets the highlight change but no item.
        if (PlayerHealth.Instance.IsDead) return;

        if (ActiveWeapon.Instance.CurrentActiveWeapon != null)
        {
            Destroy(ActiveWeapon.Instance.CurrentActiveWeapon.gameObject);
        }
        
        // Reads the slot chosen above. An empty slot leaves the old item destroyed and calls
        // WeaponNull.
        WeaponInfo item = transform.GetChild(activeSlotIndexNum).GetComponentInChildren<InventorySlot>().GetWeaponInfo();
        
        if (item == null)
        {
            ActiveWeapon.Instance.WeaponNull();
            return;
        }
        
        GameObject newItem = Instantiate(item.weaponPrefab, ActiveWeapon.Instance.transform.position, Quaternion.identity);
        // The holder is reset to the local origin for every item, with no name-based offset.
        ActiveWeapon.Instance.transform.localPosition = new Vector3(0,0,0);
        ActiveWeapon.Instance.transform.rotation = Quaternion.Euler(0, 0, 0);
        newItem.transform.parent = ActiveWeapon.Instance.transform;
        ActiveWeapon.Instance.NewWeapon(newItem.GetComponent<MonoBehaviour>());
    }
    
    private void DisableActiveHighlight()
    {
        foreach (Transform inventorySlot in this.transform)
        {
            inventorySlot.GetChild(0).gameObject.SetActive(false);
        }
    }
}
