using UnityEngine;

/// <summary>
/// A clothing item worn in a UI_Inventory clothing slot; its info tells how much maximum stamina
/// it adds.
/// </summary>
public class ClothingEquipment : MonoBehaviour
{
    [SerializeField] private EquipmentInfo clothingInfo = new EquipmentInfo();

    public EquipmentInfo ClothingInfo => clothingInfo;

    [System.Serializable]
    public class EquipmentInfo
    {
        public int StaminaModifier;
    }
}
