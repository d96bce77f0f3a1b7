using UnityEngine;

/// <summary>
/// The clothing slots the player wears items in, set in the inspector. Stamina adds the stamina
/// modifier of every ClothingEquipment found in them to the player's maximum stamina.
/// </summary>
public class UI_Inventory : Singleton<UI_Inventory>
{
    public ClothingItemSlot[] clothingItemSlotArray = new ClothingItemSlot[0];

    [System.Serializable]
    public class ClothingItemSlot
    {
        /// <summary>
        /// Null when the slot is empty.
        /// </summary>
        [SerializeField] private MonoBehaviour item;

        public MonoBehaviour GetItem()
        {
            return item;
        }
    }
}
