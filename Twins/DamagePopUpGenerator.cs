/*
 * Declares a singleton whose CreatePopUp takes a world position, a text and a color.
 */
using TMPro;
using UnityEngine;

public class DamagePopUpGenerator : Singleton<DamagePopUpGenerator>
{
    public void CreatePopUp(Vector3 position, string text, Color color)
    {
    }
}
