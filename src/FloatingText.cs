/*
 * Sets an upward velocity of 1.5 units per second once at start, so the text drifts up at a steady
 * rate.
 */
using UnityEngine;

public class FloatingText : MonoBehaviour {

	void Start() {
		GetComponent<Rigidbody2D>().velocity = new Vector2(0, 1.5f);
	}
}
