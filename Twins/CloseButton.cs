/*
 * Declares CloseShop and CloseSkillTree as public parameterless methods on a MonoBehaviour.
 */
using UnityEngine;

public class CloseButton : MonoBehaviour
{
    public void CloseShop()
    {
    }

    public void CloseSkillTree()
    {
    }
}
