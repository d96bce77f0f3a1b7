using UnityEngine;

/// <summary>
/// This class'purpose is to identify clothing and hold its information.
/// </summary>
public class Clothing : MonoBehaviour, IClothing
{

    /// <summary>
    /// The asset is shared by reference, so upgrades bought in the shop show up on every object
    /// that holds this same ClothingInfo.
    /// </summary>
    [SerializeField] private ClothingInfo clothingInfo;

    /// <summary>
    /// This method returns the clothing information, which
    /// includes the upgrade level.
    /// </summary>
    public ClothingInfo GetClothingInfo()
    {
        return clothingInfo;
    }
}
