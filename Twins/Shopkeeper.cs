/*
 * Reacts to player detection by making the shop text visible through ShopTextVisible(true).
 */
using UnityEngine;

public class Shopkeeper : MonoBehaviour
{
    public void PlayerDetectedActions()
    {
        ShopTextVisible(true);
    }

    public void ShopTextVisible(bool visible)
    {
    }

    public void OpenShop()
    {
    }

    public void CloseShop()
    {
    }

}
