/*
 * Contract for items that report their clothing data as a ClothingInfo value.
 */
using UnityEngine;

internal interface IClothing
{
    ClothingInfo GetClothingInfo();
}
