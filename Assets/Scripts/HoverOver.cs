/*
 * Shows the assigned object while the pointer is over this UI element and hides it again when the
 * pointer leaves, using the EventSystem pointer callbacks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HoverOver : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    #region Serialized Fields
    [SerializeField] private GameObject objectToShow;
    #endregion

    public void OnPointerEnter(PointerEventData eventData)
    {
        objectToShow.SetActive(true);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        objectToShow.SetActive(false);
    }
}
