/*
 * Toggles the player's god mode each time a PlayerHealth object enters this trigger: the first
 * entry turns it on and the next turns it off.
 */
using UnityEngine;

public class GODMODE : MonoBehaviour
{
	private bool active;
    private void OnTriggerEnter2D(Collider2D other)
    {
		if (other.gameObject.GetComponent<PlayerHealth>() && !active)
        {
			Singleton<PlayerHealth>.Instance.GodMode(true);
			active = true;
        } else if (other.gameObject.GetComponent<PlayerHealth>() && active)
        {
			Singleton<PlayerHealth>.Instance.GodMode(false);
			active = false;
		}
    }
}
