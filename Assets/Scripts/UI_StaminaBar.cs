using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws Stamina.Instance.CurrentStamina on the stamina slots, the Image children of the
/// "StaminaContainer" object: one slot per point, lit from the first child on.
/// </summary>
public class UI_StaminaBar : MonoBehaviour
{
    private const string STAMINA_CONTAINER_TEXT = "StaminaContainer";

    private Transform staminaContainer;

    public void UpdateStaminaBar()
    {
        if (staminaContainer == null)
        {
            // Found by name on first use and then cached; throws if the container is missing.
            staminaContainer = GameObject.Find(STAMINA_CONTAINER_TEXT).transform;
        }

        int currentStamina = Singleton<Stamina>.Instance.CurrentStamina;

        for (int slotIndex = 0; slotIndex < staminaContainer.childCount; slotIndex++)
        {
            // Slots past the current stamina are switched off, so the lit slots count the points
            // left; stamina above the slot count shows every slot lit.
            staminaContainer.GetChild(slotIndex).GetComponent<Image>().enabled = slotIndex < currentStamina;
        }
    }
}
