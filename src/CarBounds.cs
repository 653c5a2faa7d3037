/*
 * Deactivates, rather than destroys, any wreck, car, overhead, weapon or power-up object that
 * enters this trigger.
 */
using UnityEngine;

public class CarBounds : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other) {
		if (other.CompareTag("Wreck") || other.CompareTag("Car") || other.CompareTag("Overhead") || other.CompareTag("Weapon") || other.CompareTag("PowerUp"))
			other.gameObject.SetActive(false);
	}
}
