/*
 * Destroys any weapon-tagged object that enters this trigger.
 */
using UnityEngine;

public class RocketBounds : MonoBehaviour {
	
	void OnTriggerEnter2D(Collider2D other) {
		if (other.CompareTag("Weapon")) 
			Destroy(other.gameObject);
	}
}
