/*
 * Handlers for UI close buttons. One closes the shop of the first Shopkeeper found in the scene,
 * logging a warning if there is none; the other closes the skill tree through PlayerController.
 */
using UnityEngine;

public class CloseButton : MonoBehaviour
{
    public void CloseShop()
    {
        Shopkeeper shopkeeper = GameObject.FindObjectOfType<Shopkeeper>();
        
        if(shopkeeper != null)
        {
            shopkeeper.CloseShop();
        }
        else
        {
            Debug.LogWarning("SHOPKEEPER NOT FOUND IN SCENE!");
        }
    }

    public void CloseSkillTree()
    {
        PlayerController.Instance.CloseSkillTree();
    }
}
