/*
 * Raises PlayerIsCowardEvent, ending the game as lost, when a player's interaction area exits.
 */
using UnityEngine;


public class PlayableArea : MonoBehaviour {
	void OnTriggerExit(Collider collider) {
		if (collider.gameObject.layer == Layers.PlayerInteractionArea) {
			EventManager.TriggerEvent (Event.PlayerIsCowardEvent);
		}
	}
}
