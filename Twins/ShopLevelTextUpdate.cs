/*
 * Declares the four shop categories: Weapon, Clothing, Armor and Boots.
 */
using UnityEngine;
using TMPro;

public class ShopLevelTextUpdate : MonoBehaviour
{
    public enum Type { Weapon, Clothing, Armor, Boots }
}
